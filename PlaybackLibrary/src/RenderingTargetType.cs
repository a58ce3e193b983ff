/*
 * Defines rendering target kinds and a numbered list of user operations. RenderingTargetType
 * numbers its nine base members 0 to 8 and adds aliases that reuse those values.
 */
namespace PlaybackLibrary
{

    public enum RenderingTargetType
    {
        D3DImage,
        WinHandle,
        Windowless,
        Undefined,
        NoRender,
        DirectX,
        RenderMovies,
        AVStretchToFilturedOutputRect,
        /// <summary>
        /// This member is 8, the last distinct value; every member after it is an alias.
        /// </summary>
        RENDERING_TARGET_TYPE_D3D_SURFACE,

        // The names parts 003 and 004 read; an existing member of the same meaning gives the value.
        None = NoRender,
        /// <summary>
        /// Both WPF aliases equal D3DImage (0), so parsing either name yields that value.
        /// </summary>
        WPFImage = D3DImage,
        WpfImageSource = D3DImage,
        WindowHandle = WinHandle,
        WindowRendering = WinHandle,
        RenderDisc = Windowless
    }

    /// <summary>
    /// Values are consecutive integers, not bit flags, so combining them with | gives another
    /// member: ChapterSearch | TimeSearch is 1 | 2 = 3, which is SkipToNextPoint.
    /// </summary>
    public enum UserOptionMask
    {
        Undefined = 0,
        ChapterSearch = 1,
        TimeSearch = 2,
        SkipToNextPoint = 3,
        SkipToPreviousPoint = 4,
        Stop = 5,
        PauseOn = 6,
        StillOff = 7,
        ForwardPlay = 8,
        BackwardPlay = 9,
        Resume = 10,
        MoveUpSelectedButton = 11,
        MoveDownSelectedButton = 12,
        MoveLeftSelectedButton = 13,
        MoveRightSelectedButton = 14,
        SelectButton = 15,
        ActivateButton = 16,
        SelectButtonAndActivate = 17,
        PrimaryAudioStreamNumberChanged = 18,
        AngleNumberChange = 19,
        PopupOn = 20,
        PopupOff = 21,
        PGTextSTEnableDisable = 22,
        PGTextSTStreamNumberChange = 23,
        SecondaryVideoEnableDisable = 24,
        SecondaryVideoStreamNumberChange = 25,
        SecondaryAudioEnableDisable = 26,
        SecondaryAudioStreamNumberChange = 27,
        PIPPGTextSTStreamNumberChange = 28
    }
}

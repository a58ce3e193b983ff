/*
 * Defines playback result codes, mouse event kinds and a struct pairing a WPF point with a mouse
 * event. In both enums the trailing members are aliases with an earlier member's value, so a
 * switch cannot list an alias and its original as separate cases.
 */
namespace PlaybackLibrary
{
    public enum PlaybackErrorCode
    {
        Success,
        FatalOnStartup,
        InvalidArgument,
        RegionCodeError,
        CopyProtected,
        UnknownError,
        IOException,
        ComException,
        PatentActivationTimeout,
        LicenseFailure,
        InternalError,
        CPRMNotSupported,

        // The names parts 003 and 004 read; an existing member of the same meaning gives the value.
        None = Success,
        NoError = Success,
        DiscInstantiationError = FatalOnStartup,
    }

    enum MouseEvent
    {
        LeftMouseDown,
        LeftMouseUp,
        RightMouseDown,
        RightMouseUp,
        MiddleMouseDown,
        MiddleMouseUp,
        MouseMove,
        MouseEnter,
        MouseLeave,
        /// <summary>
        /// These equal the Middle members (4 and 5), so ToString on either value may give either
        /// name.
        /// </summary>
        MidMouseDown = MiddleMouseDown,
        MidMouseUp = MiddleMouseUp
    }

    /// <summary>
    /// A mutable struct: assigning or passing it copies both fields.
    /// </summary>
    struct MouseEventParameter
    {
        public System.Windows.Point position;
        public MouseEvent mouseEvent;
    }
}

/*
 * Lists playback events and ties each one except Unknown to a signal key through a
 * PTTPlaybackEvent attribute. Each key is a dotted NMPC.Signal path, two dots, then a braced GUID.
 * Attributes are metadata, so a key can only be read from a member by reflection, not from the
 * enum value itself. Member names and key paths do not always match, so searches by key text must
 * use the strings as written.
 */
namespace PlaybackLibrary
{
    public enum PlaybackEventCode
    {
        /// <summary>
        /// Unknown is 0, the default value of the enum, and is the only member with no signal key.
        /// </summary>
        Unknown,

        [PTTPlaybackEvent("NMPC.Signal.Complete..{CBE3E365-61C5-45d0-A224-240D357C5136}")]
        Complete,

        [PTTPlaybackEvent("NMPC.Signal.Playback.Stop..{968ECE70-8982-4a08-97A3-959C32654F0A}")]
        Stop,

        [PTTPlaybackEvent("NMPC.Signal.Playback.Pause..{563F8DB4-3873-4af1-9C2E-C26E358B65E4}")]
        Pause,

        [PTTPlaybackEvent("NMPC.Signal.Playback.Play..{8B571065-6334-4c1d-82AF-46F1C5588053}")]
        Play,

        [PTTPlaybackEvent("NMPC.Signal.Playback.Video.SizeChanged..{F857397C-09FF-4b21-A168-2DE0E8B7703A}")]
        VideoSizeChanged,

        [PTTPlaybackEvent("NMPC.Signal.Playback.SpeedChanged..{9EFA2512-5EB4-47bc-A0E6-0E73646B8256}")]
        SpeedChanged,

        /// <summary>
        /// Error events share the NMPC.Signal.Error prefix, and so does the Ejected key.
        /// </summary>
        [PTTPlaybackEvent("NMPC.Signal.Error.Read..{5D6A9DB9-FA42-454f-A97B-BF68E2BCFD11}")]
        ErrorRead,

        [PTTPlaybackEvent("NMPC.Signal.Error.Unknown..{16156207-12D0-472a-922E-0B319ECD67EB}")]
        ErrorUnknown,

        [PTTPlaybackEvent("NMPC.Signal.Error.CopyProtection..{62093C9A-433D-4388-B203-6D7A1D9A4985}")]
        CopyProtection,

        [PTTPlaybackEvent("NMPC.Signal.CPRM.License.Dialog..{B5F662FF-AFB3-4024-8E8F-853D333DC5EF}")]
        CPRMLicenseDialog,

        [PTTPlaybackEvent("NMPC.Signal.TitleChanged..{D6DE2D81-9A35-4575-B157-E60B389858BE}")]
        TitleChanged,

        [PTTPlaybackEvent("NMPC.Signal.ChapterStart..{F87781F7-F15E-4a77-9586-AF39652FC424}")]
        ChapterStart,

        [PTTPlaybackEvent("NMPC.Signal.DomainChanged..{712E8759-B303-4ce3-A9D6-7E3E09559FA5}")]
        DomainChanged,

        /// <summary>
        /// This key and the next use Update.Available paths, unlike their NumberOf member names.
        /// </summary>
        [PTTPlaybackEvent("NMPC.Signal.Update.Available.Angles..{217D8239-528E-4f5d-9C42-1CBC0EC3DE02}")]
        NumberOfAnglesChanged,

        [PTTPlaybackEvent("NMPC.Signal.Update.Available.AudioStreams..{3EF4D51C-35CC-4727-B3C6-1127C6441C5B}")]
        NumberOfAudioStreamsChanged,

        /// <summary>
        /// SignalUpdate's key is the bare NMPC.Signal.Update path, a prefix of the two
        /// Update.Available keys but with its own GUID.
        /// </summary>
        [PTTPlaybackEvent("NMPC.Signal.Update..{4AE69135-1451-4073-8810-B5BD446A7F7F}")]
        SignalUpdate,

        [PTTPlaybackEvent("NMPC.Signal.Error.DiskEjected..{36A11A1C-75A0-4a15-B16D-DE98AE35AD00}")]
        Ejected,

        /// <summary>
        /// The key path reads UserOperation.Prohibited for this member.
        /// </summary>
        [PTTPlaybackEvent("NMPC.Signal.UserOperation.Prohibited..{E515A87C-945A-4801-994C-508968B7836A}")]
        UserOperationInvalidated
    }
}

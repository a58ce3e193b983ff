/*
 * Why playing a file failed: while starting, while running, a missing video extension of the
 * system, or a result of the editing engine.
 */
namespace ObvoRio.Playback
{
    public enum PlaybackError
    {
        PlaybackStartAccessDenied,
        PlaybackStartFileLocked,
        PlaybackStartFileCorrupt,
        PlaybackStartFileNotFound,
        PlaybackStartNoAudioDevice,
        PlaybackRunningFileCorrupt,
        PlaybackRunningFileNotFound,
        MPEG2VideoExtensionNotFound,
        HEVCVideoExtensionNotFound,
        VP9VideoExtensionNotFound,
        AV1VideoExtensionNotFound,
        EditingEngineFileLoadingSuccess,
        GeneralEditingEngineError,
    }
}

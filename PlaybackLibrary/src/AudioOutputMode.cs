namespace PlaybackLibrary
{
    public enum AudioOutputMode
    {
        UseWindowsAudioSettings,
        EllemexSurround20,
        AC3SurroundCompatible20,
        EllemexSurround51,
        AC3ProLogic51,
        EllemexSurround71,
        AC3EX71,
        SPDIF,
        HDMI,

        // The names parts 003 and 004 read; an existing member of the same meaning gives the value.
        Automatic = UseWindowsAudioSettings,
        AUTO = UseWindowsAudioSettings,
        STEREO = EllemexSurround20,
        SURROUND51 = EllemexSurround51,
        SURROUND71 = EllemexSurround71
    }
}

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
        HDMI
    }
}

/*
 * The audio output modes of the playback engines, as PlaybackLibrary names them; the option
 * values of ObvoRio.Helper.AudioOutputMode point at them through their Platform attribute.
 */
namespace ObvoRio.Playback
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

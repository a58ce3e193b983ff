/*
 * Defines the audio output choices, each labelled by a localizable resource key and tied through a
 * Platform attribute to a member of the Playback.AudioOutputMode enum.
 */
using EvdaZa.Helper;
using ObvoRio.Playback;
using EnumExtensions=EvdaZa.Helper.EnumExtensions;

namespace ObvoRio.Helper
{
    /// <summary>
    /// Shares its name with Playback.AudioOutputMode, so the attributes write the Playback prefix
    /// to reach that enum rather than this one.
    /// </summary>
    public enum AudioOutputMode
    {
        [LocalizableDescription("IDS_AUDIO_OUTPUT_MODE_USE_WINDOWS_AUDIO_SETTINGS")]
        [Platform(Playback.AudioOutputMode.UseWindowsAudioSettings)]
        UseWindowsAudioSettings,

        [LocalizableDescription("IDS_AUDIO_OUTPUT_MODE_STEREO")]
        [Platform(Playback.AudioOutputMode.EllemexSurround20)]
        Stereo,

        [LocalizableDescription("IDS_AUDIO_OUTPUT_MODE_SURROUND_51")]
        [Platform(Playback.AudioOutputMode.EllemexSurround51)]
        Surround51,

        [LocalizableDescription("IDS_AUDIO_OUTPUT_MODE_SURROUND_71")]
        [Platform(Playback.AudioOutputMode.EllemexSurround71)]
        Surround71,
      
        [LocalizableDescription("IDS_AUDIO_OUTPUT_MODE_SPDIF_HDMI")]
        [Platform(Playback.AudioOutputMode.SPDIF)]
        SPDIF
    }
}

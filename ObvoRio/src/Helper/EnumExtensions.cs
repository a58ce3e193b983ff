/*
 * Turns an audio output option into the engine's audio output mode named by its Platform attribute.
 */
using ObvoRio.Playback;

namespace EvdaZa.Helper
{
    public static class EnumExtensions
    {
        public static AudioOutputMode ToPlatformEnum(this ObvoRio.Helper.AudioOutputMode value)
        {
            PlatformAttribute attribute;
            if (EnumAttributeHelper.TryGetAttribute(value, out attribute) && attribute.Value is AudioOutputMode)
            {
                return (AudioOutputMode)attribute.Value;
            }
            return AudioOutputMode.UseWindowsAudioSettings;
        }
    }
}

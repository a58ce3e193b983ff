/*
 * Lists dynamic range control settings, each with a localizable label key and a Platform string
 * naming the matching player setting value, written as a dotted name followed by a braced GUID.
 */
using EvdaZa.Helper;
using ObvoRio.Playback;

namespace ObvoRio.Helper
{
    public enum DynamicRangeControlType
    {
        [LocalizableDescription("IDS_AUDIO_DYNAMIC_RANGE_CONTROL_AUTO")]
        [Platform("NMPC.Settings.Value.Mode.Audio.Dynamic.Range.Control.Auto..{DA3862F3-4F3C-4452-A4E4-6EA71B56F9D4}")]
        Auto,

        [LocalizableDescription("IDS_AUDIO_DYNAMIC_RANGE_CONTROL_ON")]
        [Platform("NMPC.Settings.Value.Mode.Audio.Dynamic.Range.Control.On..{BABD6357-5B5D-49C0-8C54-019F08620A3A}")]
        On,
        
        [LocalizableDescription("IDS_AUDIO_DYNAMIC_RANGE_CONTROL_OFF")]
        [Platform("NMPC.Settings.Value.Mode.Audio.Dynamic.Range.Control.Off..{8F369D30-E7A3-4F3A-AE9C-931D13351A4B}")]
        Off,
    }
}

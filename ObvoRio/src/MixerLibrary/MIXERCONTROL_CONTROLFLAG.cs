using System;

namespace ObvoRio.MixerLibrary
{
    /// <summary>
    /// Enumeration of mixer control flags. The value of this enumeration type
    /// identifies have multiple channels or disabled devices.
    /// </summary>
    [Flags]
    public enum MIXERCONTROL_CONTROLFLAG : uint
    {
        /// <summary>
        /// Indicates control uniformly affects all channels.
        /// </summary>
        UNIFORM = 0x00000001,
        /// <summary>
        /// Indicates control has multiple channels.
        /// </summary>
        MULTIPLE = 0x00000002,
        /// <summary>
        /// Indicates control is disabled, the control should be ignored.
        /// </summary>
        DISABLED = 0x80000000,
    }
}

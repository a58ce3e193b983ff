namespace ObvoRio.MixerLibrary
{
    /// <summary>
    /// Enumeration of mixer control types.
    /// </summary>
    public enum MIXERCONTROL_CONTROLTYPE : uint
    {
        /// <summary>
        /// Custom control. 
        /// </summary>
        CUSTOM = 0x00000000,

        BOOLEANMETER = 0x10010000,

        SIGNEDMETER = 0x10020000,
        /// <summary>
        /// Peak meter control. 
        /// </summary>
        PEAKMETER = 0x10020001,

        UNSIGNEDMETER = 0x10030000,

        BOOLEAN = 0x20010000,
        /// <summary>
        /// On/Off switch control.
        /// </summary>
        ONOFF = 0x20010001,
        /// <summary>
        /// Mute on/off switch control.
        /// Lowers the sound below an industry-standard level of audibility. 
        /// Select this mute state by setting fValue to a nonzero value 
        /// in a MIXERCONTROLDETAILS_BOOLEAN structure.
        /// </summary>
        MUTE = 0x20010002,
        /// <summary>
        /// Mono on/off switch control.
        /// Used for mixing algorithms with stereo inputs or selection of 
        /// processing algorithms that are mono or stereo based.
        /// </summary>
        MONO = 0x20010003,

        LOUDNESS = 0x20010004,

        STEREOENH = 0x20010005,

        BASS_BOOST = 0x20012277,
        /// <summary>
        /// Button control.
        /// </summary>
        BUTTON = 0x21010000,
        /// <summary>
        /// Signed value that represents user interface units in decibels.
        /// Used for audio controls, it has a minimum value of DSBVOLUME_MIN 
        /// (0xFFFFF100, –3,840) and a maximum value of DSBVOLUME_MAX (0, zero). 
        /// The Microsoft Win32® multimedia volume control scalar 
        /// (0x0000-0xFFFF, 0-65535) is scaled and offset.
        /// </summary>
        DECIBELS = 0x30040000,
        /// <summary>
        /// Signed value that represents a range of 
        /// integer values. Signed values are defined in units that 
        /// are not linear; do not use this control for anything that 
        /// represents a linear scale. The range for this control type, or 
        /// for any other boundless control type, is calculated from 
        /// the lMinimum and lMaximum members of the MIXERCONTROL_BOUNDS structure.
        /// </summary>
        SIGNED = 0x30020000,
        /// <summary>
        /// Unsigned value that represents a range of 
        /// integer values. Unsigned values are defined in units that 
        /// are not linear; do not use this control for anything that 
        /// represents a linear scale.The range for this control type, 
        /// or for any other boundless control type is calculated from 
        /// the dwMinimum and dwMaximum members of the 
        ///  MIXERCONTROL_BOUNDS structure.
        /// </summary>
        UNSIGNED = 0x30030000,
        /// <summary>
        /// Unsigned value that represents a percentage. The unsigned 
        /// values range from 0 to 100, inclusive. Internally the 
        /// unsigned values are rounded up to the nearest tenth percentage.
        /// </summary>
        PERCENT = 0x30050000,
        /// <summary>
        /// Signed value that represents a range of integer values from a 
        /// minimum value to a maximum value that are defined in a 
        /// MIXERCONTROL_BOUNDS structure. Except for a slider’s use of 
        /// the dwMinimum and dwMaximum members, 
        /// SIGNED controls are identical to those of the 
        /// MIXERCONTROL_CONTROLTYPE_SIGNED control type.
        /// </summary>
        SLIDER = 0x40020000,

        PAN = 0x40020001,

        QSOUNDPAN = 0x40020002,
        /// <summary>
        /// Unsigned value that represents a range of integer values 
        /// from a minimum value to a maximum value that are defined 
        /// in a MIXERCONTROL_BOUNDS structure. Except for a slider’s 
        /// use of the dwMinimum and dwMaximum members, UNSIGNED controls 
        /// are identical to those of the MIXERCONTROL_CONTROLTYPE_UNSIGNED 
        /// control type.
        /// </summary>
        FADER = 0x50030000,
        /// <summary>
        /// Specifies a volume control comprising two channels (left and right) 
        /// that scale sound exponentially. Settings results in the greatest 
        /// dynamic range and avoid clipping. Volume controls must have 
        /// the MIXERLINE_COMPONENTTYPE_DST_SPEAKERS component type.
        /// </summary>
        VOLUME = 0x50030001,

        BASS = 0x50030002,

        TREBLE = 0x50030003,

        EQUALIZER = 0x50030004,
        /// <summary>
        /// Specifies a single-selection from a range of mutually exclusive 
        /// choices. Such controls should have MIXERLINE_COMPONENTTYPE_SRC_SPEAKERS, 
        /// MIXERLINE_COMPONENTTYPE_DST_WAVEIN, and MIXERLINE_COMPONENTTYPE_DST_VOICIN 
        /// component types. Note that the wave audio source is efficiently muted when 
        /// the selector is chosen. Therefore, the Volume control needs to be used in 
        /// combination with wave input. (Wave input volume is typically a mixer destination 
        /// control which feeds an internal wave volume mixer source control.) 
        /// This control type can be used in cases where it is not desirable to 
        /// attenuate the signal at mute state. PC Speaker Balance is a good example 
        /// when this type of control is useful. 
        /// </summary>
        SINGLESELECT = 0x70010000,

        MUX = 0x70010001,
        /// <summary>
        /// Specifies an on/off multiple-selection.
        /// </summary>
        MULTIPLESELECT = 0x71010000,

        MIXER = 0x71010001,

        MICROTIME = 0x60030000,

        MILLITIME = 0x61030000
    }
}

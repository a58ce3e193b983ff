using System.Security;
 
namespace ObvoRio.MixerLibrary
{

    /// <summary>
    /// Enumeration for functions imported from dll.
    /// </summary>
    internal enum FuncName 
    { 
        /// <summary>
        /// "waveInOpen" name of function which opens
        /// a wave in device.
        /// </summary>
        fnWaveInOpen,
        /// <summary>
        /// "waveInClose" name of function which closes
        /// a wave in device.
        /// </summary>
        fnWaveInClose, 
        /// <summary>
        /// "waveInGetDevCaps" name of function which return
        /// structure with information about wave in device.
        /// </summary>
        fnWaveInGetDevCaps, 
        /// <summary>
        /// "waveOutOpen" name of function which opens
        /// a wave out device.
        /// </summary>
        fnWaveOutOpen,
        /// <summary>
        /// "waveOutClose" name of function which closes
        /// a wave out device.
        /// </summary>
        fnWaveOutClose, 
        /// <summary>
        /// "waveOutGetDevCaps" name of function which return
        /// structure with information about wave out device.
        /// </summary>
        fnWaveOutGetDevCaps,
        /// <summary>
        /// "mixerOpen" name of function which opens
        /// a mixer device.
        /// </summary>
        fnMixerOpen,
        /// <summary>
        /// "mixerGetID" name of function which return
        /// the mixer device identifier.
        /// </summary>
        fnMixerGetID,
        /// <summary>
        /// "mixerClose" name of function which closes
        /// a mixer device.
        /// </summary>
        fnMixerClose, 
        /// <summary>
        /// "mixerGetLineInfo" name of function which return
        /// information about a specific line.
        /// </summary>
        fnMixerGetLineInfo, 
        /// <summary>
        /// "mixerGetLineControls" name of function which return
        /// information about a single control on an audio line.
        /// </summary>
        fnMixerGetLineControls,
        /// <summary>
        /// "mixerGetControlDetails" name of function which return
        /// state of mixer for specific control.
        /// </summary>
        fnMixerGetControlDetails, 
        /// <summary>
        /// "mixerSetControlDetails" name of function which set
        /// left or right mixer control for specific line.
        /// </summary>
        fnMixerSetControlDetails,  
        /// <summary>
        /// "mixerGetDevCaps" name of function which return structure 
        /// with information about availability of mixer and driver name.
        /// </summary>
        fnMixerGetDevCaps,
        /// <summary>
        /// Custom function.
        /// </summary>
        fnCustom 
    }
}

using System;
 
namespace ObvoRio.MixerLibrary
{
    /// <summary>
    /// Delegate for Windows callback when a mixer control is changed.
    /// </summary>
    /// <param name="hMixer">Handle to mixer.</param>
    /// <param name="controlId">The identifier of control, associated with changed device line.</param>
    internal delegate void CallbackWindowControlChangeHandler(IntPtr hMixer, uint controlId);
    /// <summary>
    /// Delegate for Windows callback when a new mixer 
    /// line has become available or unavailable. 
    /// </summary>
    /// <param name="hMixer">Handle to mixer.</param>
    /// <param name="lineId">The identifier of line.</param>
    internal delegate void CallbackWindowLineChangeHandler(IntPtr hMixer, uint lineId);
}

using System;

namespace ObvoRio.MixerLibrary
{
    /// <summary>
    /// Raised when a winmm mixer function fails, e.g. because no audio device is present.
    /// </summary>
    [Serializable]
    public class MixerException : Exception
    {
        public MixerException(string message, int errorCode)
            : base(message + " (MMRESULT " + errorCode + ")")
        {
        }
    }
}

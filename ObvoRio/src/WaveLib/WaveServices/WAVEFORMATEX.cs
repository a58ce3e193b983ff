using System.Runtime.InteropServices;

namespace WaveLib.WaveServices
{
    /// <summary>
    /// Format of waveform-audio data (mmreg.h), as passed to waveOutOpen / waveInOpen.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public struct WAVEFORMATEX
    {
        public short wFormatTag;
        public short nChannels;
        public int nSamplesPerSec;
        public int nAvgBytesPerSec;
        public short nBlockAlign;
        public short wBitsPerSample;
        public short cbSize;
    }
}

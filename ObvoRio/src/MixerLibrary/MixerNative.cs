using System;
using System.Runtime.InteropServices;

namespace ObvoRio.MixerLibrary
{
    /// <summary>
    /// Component types of mixer lines.
    /// </summary>
    public enum MIXERLINE_COMPONENTTYPE : uint
    {
        /// <summary>
        /// Destination line of the speakers, the master output of a playback mixer.
        /// </summary>
        DST_SPEAKERS = 0x00000004,
    }

    /// <summary>
    /// Structure describing the state and metrics of an audio line (mmsystem.h, packed to 1).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
    internal struct MIXERLINE
    {
        public uint cbStruct;
        public uint dwDestination;
        public uint dwSource;
        public uint dwLineID;
        public uint fdwLine;
        public IntPtr dwUser;
        public uint dwComponentType;
        public uint cChannels;
        public uint cConnections;
        public uint cControls;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szShortName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string szName;
        public uint dwType;
        public uint dwDeviceID;
        public ushort wMid;
        public ushort wPid;
        public uint vDriverVersion;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szPname;
    }

    /// <summary>
    /// Structure asking for the controls of an audio line (mmsystem.h, packed to 1).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct MIXERLINECONTROLS
    {
        public uint cbStruct;
        public uint dwLineID;
        public uint dwControlType;
        public uint cControls;
        public uint cbmxctrl;
        public IntPtr pamxctrl;
    }

    /// <summary>
    /// The winmm mixer functions that <see cref="Mixers"/> uses.
    /// </summary>
    internal static class MixerNative
    {
        public const int MMSYSERR_NOERROR = 0;
        public const int MMSYSERR_NODRIVER = 6;
        public const uint MIXER_OBJECTF_WAVEOUT = 0x10000000;
        public const uint MIXER_GETLINEINFOF_COMPONENTTYPE = 0x00000003;
        public const uint MIXER_GETLINECONTROLSF_ONEBYTYPE = 0x00000002;
        public const uint MIXER_GETCONTROLDETAILSF_VALUE = 0x00000000;
        public const uint MIXER_SETCONTROLDETAILSF_VALUE = 0x00000000;

        [DllImport("winmm.dll")]
        public static extern int mixerOpen(out IntPtr phmx, uint uMxId, IntPtr dwCallback, IntPtr dwInstance, uint fdwOpen);

        [DllImport("winmm.dll")]
        public static extern int mixerClose(IntPtr hmx);

        [DllImport("winmm.dll", CharSet = CharSet.Unicode, EntryPoint = "mixerGetLineInfoW")]
        public static extern int mixerGetLineInfo(IntPtr hmxobj, ref MIXERLINE pmxl, uint fdwInfo);

        [DllImport("winmm.dll", CharSet = CharSet.Unicode, EntryPoint = "mixerGetLineControlsW")]
        public static extern int mixerGetLineControls(IntPtr hmxobj, ref MIXERLINECONTROLS pmxlc, uint fdwControls);

        [DllImport("winmm.dll", EntryPoint = "mixerGetControlDetailsW")]
        public static extern int mixerGetControlDetails(IntPtr hmxobj, IntPtr pmxcd, uint fdwDetails);

        [DllImport("winmm.dll")]
        public static extern int mixerSetControlDetails(IntPtr hmxobj, IntPtr pmxcd, uint fdwDetails);

        /// <summary>
        /// Throws a <see cref="MixerException"/> for any result other than MMSYSERR_NOERROR.
        /// </summary>
        public static void Check(int result, string function)
        {
            if (result != MMSYSERR_NOERROR)
            {
                throw new MixerException(function + " failed", result);
            }
        }
    }
}

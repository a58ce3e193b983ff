using System;
using System.Runtime.InteropServices;

namespace ObvoRio.MixerLibrary
{
    /// <summary>
    /// A mixer line with its volume and mute controls. A control the line lacks reads as 0 / not
    /// muted and ignores writes.
    /// </summary>
    public class MixerLine
    {
        private readonly Mixer mixer;
        private readonly MIXERCONTROL? volumeControl;
        private readonly MIXERCONTROL? muteControl;

        internal MixerLine(Mixer mixer, string name, MIXERCONTROL? volumeControl, MIXERCONTROL? muteControl)
        {
            this.mixer = mixer;
            this.volumeControl = volumeControl;
            this.muteControl = muteControl;
            Name = name;
        }

        public string Name { get; private set; }

        public bool Mute
        {
            get { return muteControl.HasValue && GetValue(muteControl.Value) != 0; }
            set
            {
                if (muteControl.HasValue)
                {
                    SetValue(muteControl.Value, value ? 1u : 0u);
                }
            }
        }

        public int Volume
        {
            get { return volumeControl.HasValue ? (int)GetValue(volumeControl.Value) : 0; }
            set
            {
                if (volumeControl.HasValue)
                {
                    SetValue(volumeControl.Value, (uint)Math.Min(Math.Max(value, VolumeMin), VolumeMax));
                }
            }
        }

        public int VolumeMax
        {
            get { return volumeControl.HasValue ? (int)volumeControl.Value.Bounds.dwMaximum : 0; }
        }

        public int VolumeMin
        {
            get { return volumeControl.HasValue ? (int)volumeControl.Value.Bounds.dwMinimum : 0; }
        }

        // Boolean and unsigned control values share one layout (a single DWORD), so both are read
        // and written as MIXERCONTROLDETAILS_UNSIGNED, as one uniform channel.
        private uint GetValue(MIXERCONTROL control)
        {
            return Transfer(control, null);
        }

        private void SetValue(MIXERCONTROL control, uint value)
        {
            Transfer(control, value);
        }

        private uint Transfer(MIXERCONTROL control, uint? newValue)
        {
            IntPtr value = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MIXERCONTROLDETAILS_UNSIGNED)));
            IntPtr details = IntPtr.Zero;
            try
            {
                Marshal.StructureToPtr(new MIXERCONTROLDETAILS_UNSIGNED { dwValue = newValue ?? 0 }, value, false);
                details = CreateDetails(control.dwControlID, value);

                if (newValue.HasValue)
                {
                    MixerNative.Check(MixerNative.mixerSetControlDetails(mixer.Handle, details, MixerNative.MIXER_SETCONTROLDETAILSF_VALUE), "mixerSetControlDetails");
                    return newValue.Value;
                }

                MixerNative.Check(MixerNative.mixerGetControlDetails(mixer.Handle, details, MixerNative.MIXER_GETCONTROLDETAILSF_VALUE), "mixerGetControlDetails");
                return ((MIXERCONTROLDETAILS_UNSIGNED)Marshal.PtrToStructure(value, typeof(MIXERCONTROLDETAILS_UNSIGNED))).dwValue;
            }
            finally
            {
                if (details != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(details);
                }
                Marshal.FreeHGlobal(value);
            }
        }

        // The packed MIXERCONTROLDETAILS has another layout in 64-bit processes.
        private static IntPtr CreateDetails(uint controlId, IntPtr value)
        {
            uint valueSize = (uint)Marshal.SizeOf(typeof(MIXERCONTROLDETAILS_UNSIGNED));
            if (IntPtr.Size == 8)
            {
                var details = new MIXERCONTROLDETAILS64 { dwControlID = controlId, cChannels = 1, cbDetails = valueSize, paDetails = value };
                details.cbStruct = (uint)Marshal.SizeOf(typeof(MIXERCONTROLDETAILS64));
                IntPtr buffer = Marshal.AllocHGlobal((int)details.cbStruct);
                Marshal.StructureToPtr(details, buffer, false);
                return buffer;
            }
            else
            {
                var details = new MIXERCONTROLDETAILS { dwControlID = controlId, cChannels = 1, cbDetails = valueSize, paDetails = value };
                details.cbStruct = (uint)Marshal.SizeOf(typeof(MIXERCONTROLDETAILS));
                IntPtr buffer = Marshal.AllocHGlobal((int)details.cbStruct);
                Marshal.StructureToPtr(details, buffer, false);
                return buffer;
            }
        }
    }
}

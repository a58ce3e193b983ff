using System;
using System.Runtime.InteropServices;

namespace ObvoRio.MixerLibrary
{
    /// <summary>
    /// The system's winmm mixers. Only the playback mixer, the one of the first wave-out device, is
    /// opened.
    /// </summary>
    public class Mixers : IDisposable
    {
        /// <summary>
        /// The playback mixer; null until <see cref="InitializePlayback"/> has run.
        /// </summary>
        public Mixer Playback { get; private set; }

        /// <summary>
        /// Opens the mixer of the first wave-out device. Throws a <see cref="MixerException"/> if
        /// there is no wave-out device or it has no mixer.
        /// </summary>
        public void InitializePlayback()
        {
            if (Playback != null)
            {
                return;
            }

            if (WaveLib.WaveServices.WaveNative.waveOutGetNumDevs() == 0)
            {
                throw new MixerException("No wave-out device", MixerNative.MMSYSERR_NODRIVER);
            }

            IntPtr handle;
            MixerNative.Check(MixerNative.mixerOpen(out handle, 0, IntPtr.Zero, IntPtr.Zero, MixerNative.MIXER_OBJECTF_WAVEOUT), "mixerOpen");
            Playback = new Mixer(handle, MIXERLINE_COMPONENTTYPE.DST_SPEAKERS);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (Playback != null)
            {
                Playback.Close();
                Playback = null;
            }
        }

        ~Mixers()
        {
            Dispose(false);
        }
    }

    /// <summary>
    /// One opened winmm mixer.
    /// </summary>
    public class Mixer
    {
        internal Mixer(IntPtr handle, MIXERLINE_COMPONENTTYPE componentType)
        {
            Handle = handle;
            ComponentType = componentType;
            Lines = new MixerLines(this);
        }

        internal IntPtr Handle { get; private set; }

        /// <summary>
        /// The component type of this mixer's main destination line.
        /// </summary>
        public MIXERLINE_COMPONENTTYPE ComponentType { get; private set; }

        public MixerLines Lines { get; private set; }

        internal void Close()
        {
            if (Handle != IntPtr.Zero)
            {
                MixerNative.mixerClose(Handle);
                Handle = IntPtr.Zero;
            }
        }
    }

    /// <summary>
    /// Looks up the lines of a mixer.
    /// </summary>
    public class MixerLines
    {
        private readonly Mixer mixer;

        internal MixerLines(Mixer mixer)
        {
            this.mixer = mixer;
        }

        /// <summary>
        /// Returns the first line of the given component type, with its volume and mute controls.
        /// Throws a <see cref="MixerException"/> if the mixer has no such line.
        /// </summary>
        public MixerLine GetMixerFirstLineByComponentType(MIXERLINE_COMPONENTTYPE componentType)
        {
            MIXERLINE line = new MIXERLINE();
            line.cbStruct = (uint)Marshal.SizeOf(typeof(MIXERLINE));
            line.dwComponentType = (uint)componentType;
            MixerNative.Check(MixerNative.mixerGetLineInfo(mixer.Handle, ref line, MixerNative.MIXER_GETLINEINFOF_COMPONENTTYPE), "mixerGetLineInfo");

            MIXERCONTROL? volume = GetControl(line.dwLineID, MIXERCONTROL_CONTROLTYPE.VOLUME);
            MIXERCONTROL? mute = GetControl(line.dwLineID, MIXERCONTROL_CONTROLTYPE.MUTE);
            return new MixerLine(mixer, line.szName, volume, mute);
        }

        private MIXERCONTROL? GetControl(uint lineId, MIXERCONTROL_CONTROLTYPE controlType)
        {
            int controlSize = Marshal.SizeOf(typeof(MIXERCONTROL));
            IntPtr buffer = Marshal.AllocHGlobal(controlSize);
            try
            {
                MIXERLINECONTROLS controls = new MIXERLINECONTROLS
                {
                    cbStruct = (uint)Marshal.SizeOf(typeof(MIXERLINECONTROLS)),
                    dwLineID = lineId,
                    dwControlType = (uint)controlType,
                    cControls = 1,
                    cbmxctrl = (uint)controlSize,
                    pamxctrl = buffer
                };

                if (MixerNative.mixerGetLineControls(mixer.Handle, ref controls, MixerNative.MIXER_GETLINECONTROLSF_ONEBYTYPE) != MixerNative.MMSYSERR_NOERROR)
                {
                    return null;
                }

                return (MIXERCONTROL)Marshal.PtrToStructure(buffer, typeof(MIXERCONTROL));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}

/*
 * Exposes the playback mixer's master line as a volume model, with the same members as the Core
 * Audio model. The constructor opens the playback mixer once and selects its first line matching
 * the playback component type. Each property reads or writes that line. Mixer errors are caught
 * and traced, and a neutral value is returned instead. ReinitializeMixers does nothing, so the
 * line chosen at construction stays in use.
 */
using ObvoRio.MixerLibrary;
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Windows;

namespace ObvoRio.Models
{
    [Export]
    public class WaveLibVolumeControlViewModel : DependencyObject, IVolumeControl
    {
        public const string ContractName = "Core.WaveLibVolumeControlViewModel";

        /// <summary>
        /// Null after a failed initialization; IsAvailable depends on this field only, not on
        /// whether a master line was found.
        /// </summary>
        private Mixers mixers;

        /// <summary>
        /// May stay null even when mixers exist, if no playback mixer or no matching line was
        /// found.
        /// </summary>
        private MixerLine masterVolume;

        public WaveLibVolumeControlViewModel()
        {
            this.CreateMixers();
        }

        private void CreateMixers()
        {
            // Both fields are cleared first, so a failure leaves no half-built state behind.
            masterVolume = null;
            mixers = null;
            try
            {
                mixers = new Mixers();
                mixers.InitializePlayback();
                if (mixers.Playback != null)
                {
                    masterVolume = mixers.Playback.Lines.GetMixerFirstLineByComponentType(mixers.Playback.ComponentType);
                }
            }
            catch (MixerException ex)
            {
                // Only MixerException is caught here; any other exception propagates out of the
                // constructor.
                mixers = null;
                Trace.TraceWarning(ex + " Unable to initialize mixer, probably no audio device present.");
            }
        }

        public double SmallChange => MaxVolume / 100.0;

        public double LargeChange => MaxVolume / 10.0;

        public bool ControlsSystemMixer => true;

        public bool Mute
        {
            get
            {
                try
                {
                    // Reports muted when no line exists or the mixer cannot be read.
                    return masterVolume == null || masterVolume.Mute;
                }
                catch (MixerException ex)
                {
                    Trace.TraceInformation(ex + " Unable to access mixer, probably no audio device present.");
                    return true;
                }
            }
            set
            {
                try
                {
                    if (masterVolume != null)
                    {
                        masterVolume.Mute = value;
                    }
                }
                catch (MixerException ex)
                {
                    Trace.TraceInformation(ex + " Unable to access mixer, probably no audio device present.");
                }
            }
        }

        public double Volume
        {
            get
            {
                try
                {
                    return masterVolume?.Volume ?? 0.0;
                }
                catch (MixerException ex)
                {
                    Trace.TraceInformation(ex + " Unable to access mixer, probably no audio device present.");
                    return 0.0;
                }
            }
            set
            {
                try
                {
                    if (masterVolume != null)
                    {
                        // The value is cast to int, which drops any fractional part, so 1234.9 is
                        // written as 1234.
                        masterVolume.Volume = (int)value;
                    }
                }
                catch (MixerException ex)
                {
                    Trace.TraceInformation(ex + " Unable to access mixer, probably no audio device present.");
                }
            }
        }

        public double MaxVolume
        {
            get
            {
                try
                {
                    // Falls back to 65535, keeping the divisor in VolumePercentage nonzero when
                    // there is no line.
                    return masterVolume?.VolumeMax ?? 65535.0;
                }
                catch (MixerException ex)
                {
                    Trace.TraceInformation(ex + " Unable to access mixer, probably no audio device present.");
                    return 65535.0;
                }
            }
        }

        public double MinVolume
        {
            get
            {
                try
                {
                    return masterVolume?.VolumeMin ?? 0.0;
                }
                catch (MixerException ex)
                {
                    Trace.TraceInformation(ex + " Unable to access mixer, probably no audio device present.");
                    return 0.0;
                }
            }
        }

        /// <summary>
        /// Unlike the Core Audio model, there is no zero guard; for example, Volume 32768 over
        /// 65535 gives about 50.0, clamped to the range 0 to 100.
        /// </summary>
        public double VolumePercentage => Math.Min(100.0, Math.Max(0.0, Volume * 100.0 / MaxVolume));

        /// <summary>
        /// Empty, so a device change never re-selects the mixer line.
        /// </summary>
        public void ReinitializeMixers(string deviceName)
        {
        }

        public string AssociatedDeviceName => string.Empty;

        public bool IsAvailable => mixers != null;
    }
}

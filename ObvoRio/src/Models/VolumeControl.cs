/*
 * Provides two IVolumeControl implementations. SettingsVolumeControlViewModel keeps volume and
 * mute in CommonSettings on a 0 to 1 scale, clamps on both read and write, saves after each real
 * change, and traces and swallows any exception. DummyVolumeControlViewModel keeps Mute and Volume
 * in memory only, on a 0 to 100 scale, and reports a fixed 50 percent. In both classes,
 * SmallChange and LargeChange are one hundredth and one tenth of MaxVolume.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using ObvoRio.Properties;
using EvdaZa.Helper;

namespace ObvoRio.Models
{
    [Export]
    public class SettingsVolumeControlViewModel : DependencyObject, IVolumeControl
    {
        public const string ContractName = "Core.SettingsVolumeControlViewModel";
        public double SmallChange
        {
            // With MaxVolume 1, SmallChange is 0.01 and LargeChange is 0.1.
            get { return this.MaxVolume / 100; }
        }

        public double LargeChange
        {
            get { return this.MaxVolume / 10; }
        }

        public bool ControlsSystemMixer
        {
            get
            {
                return false;
            }
        }

        public bool Mute
        {
            get
            {
                return ObvoRio.Properties.CommonSettings.Instance.Mute;
            }
            set
            {
                try
                {
                    // Saves only when the value changes. If Save throws, the in-memory setting has
                    // already changed and the exception is only traced.
                    if (ObvoRio.Properties.CommonSettings.Instance.Mute != value)
                    {
                        ObvoRio.Properties.CommonSettings.Instance.Mute = value;
                        ObvoRio.Properties.CommonSettings.Instance.Save(false);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }
        }

        public double Volume
        {
            get
            {
                // Clamps the stored value into the 0 to 1 range, so a stored 1.4 reads as 1 and a
                // stored -0.2 reads as 0.
                return Math.Min(Math.Max(ObvoRio.Properties.CommonSettings.Instance.Volume, MinVolume), MaxVolume);
            }

            set
            {
                try
                {
                    // The raw value is compared before clamping. With a stored 1, setting 1.5
                    // counts as a change, stores the clamped 1 again and saves.
                    if (ObvoRio.Properties.CommonSettings.Instance.Volume != value)
                    {
                        ObvoRio.Properties.CommonSettings.Instance.Volume = Math.Min(Math.Max(value, MinVolume), MaxVolume);
                        ObvoRio.Properties.CommonSettings.Instance.Save(false);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }
        }

        public double MinVolume
        {
            get
            {
                return 0;
            }
        }

        public double MaxVolume
        {
            get
            {
                return 1;
            }
        }

        public double VolumePercentage
        {
            get
            {
                // Example: Volume 0.37 gives 37, always bounded to the range 0 to 100.
                return Math.Min(100, Math.Max(0, this.Volume * 100 / this.MaxVolume));
            }
        }

        public void ReinitializeMixers(string deviceName)
        {

        }

        public string AssociatedDeviceName
        {
            get
            {
                return string.Empty;
            }
        }

        public bool IsAvailable
        {
            get
            {
                return true;
            }
        }
    }

    [Export]
    public class DummyVolumeControlViewModel : DependencyObject, IVolumeControl
    {
        public const string ContractName = "Core.DummyVolumeControlViewModel";
        public double SmallChange
        {
            // With MaxVolume 100, SmallChange is 1 and LargeChange is 10.
            get { return this.MaxVolume / 100; }
        }

        public double LargeChange
        {
            get { return this.MaxVolume / 10; }
        }

        public bool ControlsSystemMixer
        {
            get
            {
                return true;
            }
        }

        public bool Mute { get; set; }

        /// <summary>
        /// Plain auto-properties: values are neither clamped nor persisted.
        /// </summary>
        public double Volume { get; set; }

        public double MinVolume
        {
            get
            {
                return 0;
            }
        }

        public double MaxVolume
        {
            get
            {
                return 100;
            }
        }

        public double VolumePercentage
        {
            get
            {
                // Returns 50 regardless of Volume.
                return 50;
            }
        }

        public void ReinitializeMixers(string deviceName)
        {
        }

        public string AssociatedDeviceName
        {
            get
            {
                return string.Empty;
            }
        }

        public bool IsAvailable
        {
            get
            {
                return true;
            }
        }
    }
}

/*
 * Wraps a Core Audio notification client as a bindable master-volume model. CreateMixers builds a
 * fresh client, subscribes to its default-device and volume events, and posts property-change
 * notifications. The device-change handler rebuilds the client through ReinitializeMixers. The
 * volume handler re-announces Volume, VolumePercentage and Mute on the application dispatcher.
 * Every property falls back to a neutral value while no client exists, which happens when
 * construction fails.
 */
using ObvoRio.MixerLibrary.CoreAudio;
using Ellemex.Framework.Wpf;
using EvdaZa.Helper;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Windows;

namespace ObvoRio.Models
{
    [Export]
    public class MMDeviceVolumeControlViewModel : DependencyObject, IVolumeControl, INotifyPropertyChanged
    {
        public const string ContractName = "Core.MMDeviceVolumeControlViewModel";

        /// <summary>
        /// Holds the only client, replaced on each rebuild; null means no device could be opened,
        /// and IsAvailable reports exactly that.
        /// </summary>
        private MMNotificationClient coreAudioNotificationClient;

        public MMDeviceVolumeControlViewModel()
        {
            CreateMixers(string.Empty);
        }

        /// <summary>
        /// Tears down any existing client before building a new one, so at most one client raises
        /// events into this object at a time.
        /// </summary>
        private void CreateMixers(string deviceName)
        {
            // Handlers are detached before Dispose so the old client cannot call back into this
            // object once it is replaced.
            if (coreAudioNotificationClient != null)
            {
                coreAudioNotificationClient.DefaultDeviceChangedEvent -= coreAudioNotificationClient_DefaultDeviceChangedEvent;
                coreAudioNotificationClient.SimpleVolumeChangedEvent -= coreAudioNotificationClient_SimpleVolumeChangedEvent;
                coreAudioNotificationClient.Dispose();
                coreAudioNotificationClient = null;
            }

            try
            {
                // An empty name is passed both at construction and on every rebuild outside major
                // version 6 minor 0.
                coreAudioNotificationClient = new MMNotificationClient(deviceName);
                coreAudioNotificationClient.DefaultDeviceChangedEvent += coreAudioNotificationClient_DefaultDeviceChangedEvent;
                coreAudioNotificationClient.SimpleVolumeChangedEvent += coreAudioNotificationClient_SimpleVolumeChangedEvent;
                UpdateProperties();
            }
            catch (Exception ex)
            {
                // A failed construction is only traced; the field was already set to null above,
                // so every property reports its fallback.
                MHStackTrace.Instance.Trace(ex);
            }
        }

        /// <summary>
        /// With a client, MaxVolume is 1.0, so SmallChange is 0.01 and LargeChange is 0.1; without
        /// one both are 0.
        /// </summary>
        public double SmallChange => MaxVolume / 100.0;

        public double LargeChange => MaxVolume / 10.0;

        public bool ControlsSystemMixer => true;

        public bool Mute
        {
            get
            {
                // Reports muted when there is no client, so a missing device reads as silent.
                return coreAudioNotificationClient == null || coreAudioNotificationClient.Mute;
            }
            set
            {
                if (coreAudioNotificationClient != null)
                {
                    coreAudioNotificationClient.Mute = value;
                }
            }
        }

        public double Volume
        {
            get
            {
                return coreAudioNotificationClient != null ? coreAudioNotificationClient.MasterVolume : 0.0;
            }
            set
            {
                if (coreAudioNotificationClient != null)
                {
                    coreAudioNotificationClient.MasterVolume = value;
                }
            }
        }

        public double MaxVolume => coreAudioNotificationClient != null ? 1.0 : 0.0;

        public double MinVolume => 0.0;

        /// <summary>
        /// The zero guard avoids dividing by a missing MaxVolume; for example, Volume 0.25 over 1.0
        /// gives 25, clamped to the range 0 to 100.
        /// </summary>
        public double VolumePercentage => MaxVolume > 0.0 ? Math.Min(100.0, Math.Max(0.0, Volume * 100.0 / MaxVolume)) : 0.0;

        public void ReinitializeMixers(string deviceName)
        {
            // Only on OS version 6.0 is the requested device name honoured; on every other version
            // the client is rebuilt with an empty name.
            if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 0)
            {
                CreateMixers(deviceName);
            }
            else
            {
                CreateMixers(string.Empty);
            }
        }

        public string AssociatedDeviceName
        {
            get
            {
                return coreAudioNotificationClient != null ? coreAudioNotificationClient.DeviceName : string.Empty;
            }
        }

        public bool IsAvailable => coreAudioNotificationClient != null;

        #region Helpers
        private void coreAudioNotificationClient_DefaultDeviceChangedEvent(object sender, DefaultDeviceChangedEventArgs e)
        {
            // Work is posted to the dispatcher, so the rebuild and its notifications run on the UI
            // thread.
            EllemexApplication.Current.Dispatcher.BeginInvoke((Action)delegate
            {
                // Rebuilds only for the Multimedia role and only on versions above 6.0, so one
                // device switch that fires for several roles triggers one rebuild.
                if ((Environment.OSVersion.Version.Major > 6 || (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor > 0)) && e.Role == Role.Multimedia)
                {
                    Trace.TraceInformation("Reinitializing mixers...");
                    ReinitializeMixers(string.Empty);
                    Trace.TraceInformation("...mixers reinitialized.");
                }
            });
        }

        private void coreAudioNotificationClient_SimpleVolumeChangedEvent(object sender, SimpleVolumeChangedEventArgs e)
        {
            UpdateProperties();
        }

        /// <summary>
        /// Raises only Volume, VolumePercentage and Mute; the other properties are not announced
        /// here.
        /// </summary>
        private void UpdateProperties()
        {
            EllemexApplication.Current.Dispatcher.BeginInvoke((Action)delegate
            {
                OnPropertyChanged("Volume");
                OnPropertyChanged("VolumePercentage");
                OnPropertyChanged("Mute");
            });
        }
        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}

using System;
using System.Runtime.InteropServices;

namespace ObvoRio.MixerLibrary.CoreAudio
{
    public class DefaultDeviceChangedEventArgs : EventArgs
    {
        public DefaultDeviceChangedEventArgs(Role role)
        {
            Role = role;
        }

        public Role Role { get; private set; }
    }

    public class SimpleVolumeChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Master volume and mute of one render endpoint: the one whose friendly name is given, or the
    /// default multimedia endpoint for an empty name. Reports changes of the default render
    /// endpoint and of this endpoint's volume or mute; both events come on Core Audio threads.
    /// </summary>
    [ComVisible(true)]
    public class MMNotificationClient : IMMNotificationClient, IAudioEndpointVolumeCallback, IDisposable
    {
        private IMMDeviceEnumerator enumerator;
        private IMMDevice device;
        private IAudioEndpointVolume endpointVolume;

        public event EventHandler<DefaultDeviceChangedEventArgs> DefaultDeviceChangedEvent;

        public event EventHandler<SimpleVolumeChangedEventArgs> SimpleVolumeChangedEvent;

        public MMNotificationClient(string deviceName)
        {
            enumerator = new MMDeviceEnumeratorClass();
            try
            {
                device = string.IsNullOrEmpty(deviceName)
                    ? enumerator.GetDefaultAudioEndpoint(Dataflow.Render, Role.Multimedia)
                    : FindRenderDevice(deviceName);
                DeviceName = CoreAudioNative.GetFriendlyName(device);

                Guid iid = typeof(IAudioEndpointVolume).GUID;
                endpointVolume = (IAudioEndpointVolume)device.Activate(ref iid, CLSCTX.CLSCTX_INPROC_SERVER, IntPtr.Zero);
                endpointVolume.RegisterControlChangeNotify(this);
                enumerator.RegisterEndpointNotificationCallback(this);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public string DeviceName { get; private set; }

        public double MasterVolume
        {
            get { return endpointVolume.GetMasterVolumeLevelScalar(); }
            set { endpointVolume.SetMasterVolumeLevelScalar((float)Math.Min(Math.Max(value, 0.0), 1.0), null); }
        }

        public bool Mute
        {
            get { return endpointVolume.GetMute(); }
            set { endpointVolume.SetMute(value, null); }
        }

        private IMMDevice FindRenderDevice(string deviceName)
        {
            IMMDeviceCollection devices = enumerator.EnumAudioEndpoints(Dataflow.Render, CoreAudioNative.DEVICE_STATE_ACTIVE);
            try
            {
                uint count = devices.GetCount();
                for (uint i = 0; i < count; i++)
                {
                    IMMDevice candidate = devices.Item(i);
                    if (string.Equals(CoreAudioNative.GetFriendlyName(candidate), deviceName, StringComparison.OrdinalIgnoreCase))
                    {
                        return candidate;
                    }
                    Marshal.ReleaseComObject(candidate);
                }
            }
            finally
            {
                Marshal.ReleaseComObject(devices);
            }

            throw new ArgumentException("No active render device named " + deviceName, "deviceName");
        }

        #region IMMNotificationClient

        int IMMNotificationClient.OnDeviceStateChanged(string pwstrDeviceId, int dwNewState)
        {
            return 0;
        }

        int IMMNotificationClient.OnDeviceAdded(string pwstrDeviceId)
        {
            return 0;
        }

        int IMMNotificationClient.OnDeviceRemoved(string pwstrDeviceId)
        {
            return 0;
        }

        int IMMNotificationClient.OnDefaultDeviceChanged(Dataflow flow, Role role, string pwstrDefaultDeviceId)
        {
            if (flow == Dataflow.Render)
            {
                DefaultDeviceChangedEvent?.Invoke(this, new DefaultDeviceChangedEventArgs(role));
            }
            return 0;
        }

        int IMMNotificationClient.OnPropertyValueChanged(string pwstrDeviceId, PROPERTYKEY key)
        {
            return 0;
        }

        #endregion

        int IAudioEndpointVolumeCallback.OnNotify(IntPtr pNotify)
        {
            SimpleVolumeChangedEvent?.Invoke(this, new SimpleVolumeChangedEventArgs());
            return 0;
        }

        public void Dispose()
        {
            if (endpointVolume != null)
            {
                try
                {
                    endpointVolume.UnregisterControlChangeNotify(this);
                }
                catch (COMException)
                {
                }
                Marshal.ReleaseComObject(endpointVolume);
                endpointVolume = null;
            }

            if (enumerator != null)
            {
                try
                {
                    enumerator.UnregisterEndpointNotificationCallback(this);
                }
                catch (COMException)
                {
                }
                Marshal.ReleaseComObject(enumerator);
                enumerator = null;
            }

            if (device != null)
            {
                Marshal.ReleaseComObject(device);
                device = null;
            }
        }
    }
}

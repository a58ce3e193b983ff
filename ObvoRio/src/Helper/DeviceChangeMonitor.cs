/*
 * Listens for Windows device and shell notifications on a hidden window created on the
 * application's dispatcher, and turns them into drive-level events. The static constructor queues
 * window creation and registration, and starts a background polling thread. WinProcHook decodes
 * WM_DEVICECHANGE arrivals, completed removals, removal queries and custom events, as well as
 * shell media insert and remove messages, into DeviceChanged or QueryDeviceRemove. Per-device
 * handle registrations are kept in deviceHandles, and WM_DESTROY on the hidden window tears the
 * registrations down and stops the thread. When no WPF Application exists, no window or
 * notification registration is created.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using EvdaZa.Helper;

namespace ObvoRio.Helper
{
    /// <summary>
    /// DeviceName is a drive name without a trailing separator, or a device interface path.
    /// IsOffline is true for removals.
    /// </summary>
    public class DeviceChangedEventArgs : EventArgs
    {
        public bool IsOffline { get; set; }
        public string DeviceName { get; set; }
    }

    /// <summary>
    /// A query carries either DeviceName, for volume and interface queries, or Handle, for media
    /// eject requests, but never both.
    /// </summary>
    public class QueryDeviceRemoveEventArgs : EventArgs
    {
        public string DeviceName { get; set; }        
        public IntPtr Handle { get; set; }
        
        /// <summary>
        /// A subscriber sets this to veto a removal query. For a multi-drive volume, a veto from
        /// any one drive denies the whole query.
        /// </summary>
        public bool IsDenied { get; set; }
    }

    /// <summary>
    /// Captures device change notifications and broadcasts just for drives.
    /// We are not interested in any other device notifications, that's why whe
    /// capture the windows message directly rather than using WndProc overloading 
    /// which would receive **all** device notifications.
    /// </summary>
    public static class DeviceChangeMonitor
    {
        /// <summary>
        /// Maps each device handle passed to RegisterNotificationDevice to the notification handle
        /// returned by Windows, which UnregisterNotificationDevice needs later.
        /// </summary>
        private static Dictionary<IntPtr, IntPtr> deviceHandles = new Dictionary<IntPtr, IntPtr>();
        /// <summary>
        /// The hidden window that receives every notification. It stays null until the queued
        /// registration has run on the dispatcher, and becomes null again after WM_DESTROY.
        /// </summary>
        private static HwndSource hwndSource;
        private static IntPtr deviceNotifyHandle;
        /// <summary>
        /// A zero value means no shell registration is active, and UnregisterNotifications relies
        /// on that.
        /// </summary>
        private static uint shellChangeNotifyId;
        private static Thread _thread;

        /// <summary>
        /// Delegate which receives notifications when drives were removed or attached.
        /// </summary>
        public static event EventHandler<DeviceChangedEventArgs> DeviceChanged;

        /// <summary>
        /// Raised both for volume removal queries and for media eject requests, on the hidden
        /// window's thread.
        /// </summary>
        public static event EventHandler<QueryDeviceRemoveEventArgs> QueryDeviceRemove;

        /// <summary>
        /// Registration is only queued here, so the window and its registrations do not exist yet
        /// when this constructor returns.
        /// </summary>
        static DeviceChangeMonitor()
        {
            RegisterNotifications();

            _thread = new Thread(Scan);
            _thread.IsBackground = true;
            _thread.Start();
        }

        /// <summary>
        /// Once a second, enumerates the drives and evaluates IsReady on each, then drops the
        /// result. Any exception is swallowed so that the loop keeps running until the thread is
        /// aborted or the process ends.
        /// </summary>
        static void Scan()
        {
            while (true)
            {
                try
                {
                    System.Linq.Enumerable.ToList(System.Linq.Enumerable
                        .Where(DriveInfo.GetDrives(), o => o.IsReady)
                        .Select(o => o.Name));
                }
                catch (Exception)
                {                    
                }
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// The value -1 is treated as an invalid handle and ignored.
        /// </summary>
        public static void RegisterNotificationDevice(IntPtr device)
        {
            if (device == (IntPtr)(-1))
            {
                return;
            }

            // The check and the registration run on the application dispatcher, which also owns
            // hwndSource. The call is skipped when the hidden window does not exist yet or when
            // the device is already registered.
            Action callback = () => 
            {
                if (null != hwndSource && !deviceHandles.ContainsKey(device))
                {
                    NativeMethods.DEV_BROADCAST_HANDLE dev_broadcast_handle = new NativeMethods.DEV_BROADCAST_HANDLE();
                    dev_broadcast_handle.dbch_devicetype = NativeMethods.DBT_DEVTYPE_HANDLE;
                    dev_broadcast_handle.dbch_handle = device;
                    // The struct's size field must hold its own marshalled size before it is
                    // copied to unmanaged memory.
                    int pref_size = Marshal.SizeOf(dev_broadcast_handle);
                    dev_broadcast_handle.dbch_size = (UInt32)pref_size;
                    IntPtr ptr = Marshal.AllocHGlobal(pref_size);
                    Marshal.StructureToPtr(dev_broadcast_handle, ptr, true);
                    
                    IntPtr notificationHandle = NativeMethods.RegisterDeviceNotification(hwndSource.Handle, ptr, NativeMethods.DEVICE_NOTIFY_WINDOW_HANDLE);
                    // The buffer is freed right after the call, because registration only reads it
                    // during the call.
                    Marshal.FreeHGlobal(ptr);
                    
                    // A failed registration leaves no entry, so a later call for the same device
                    // tries again.
                    if (notificationHandle != IntPtr.Zero)
                    {
                        deviceHandles[device] = notificationHandle;
                    }
                }
            };

            var app = Application.Current;
            if (null != app)
            {
                // Runs at once when already on the UI thread, and is queued otherwise. Without an
                // Application the request is dropped.
                if (app.Dispatcher == Dispatcher.CurrentDispatcher)
                {
                    callback();
                }
                else
                {
                    app.Dispatcher.BeginInvoke(callback);
                }
            }            
        }

        /// <summary>
        /// Does nothing for a device that was never registered or once the hidden window is gone.
        /// Otherwise the device is removed from deviceHandles after its registration is released.
        /// </summary>
        public static void UnregisterNotificationDevice(IntPtr device)
        {
            IntPtr handle = IntPtr.Zero;
            if (null != hwndSource && deviceHandles.TryGetValue(device, out handle))
            {
                if (handle != IntPtr.Zero)
                {
                    NativeMethods.UnregisterDeviceNotification(handle);
                    handle = IntPtr.Zero;
                }
                deviceHandles.Remove(device);
            }
        }

        private static void RegisterNotifications()
        {
            var app = Application.Current;
            if (null != app)
            {
                // The window must be created on the application dispatcher so that its messages,
                // and so every event raised from WinProcHook, arrive on that thread.
                app.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        HwndSourceParameters p = new HwndSourceParameters("HiddenCBD", 0, 0);
                        p.WindowStyle = 0x00040000; // WS_THICKFRAME
                        hwndSource = new HwndSource(p);
                        // The hook must be attached before registering, so that notifications from
                        // the first moment are routed to WinProcHook.
                        hwndSource.AddHook(WinProcHook);

                        NativeMethods.DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface = new NativeMethods.DEV_BROADCAST_DEVICEINTERFACE();
                        devBroadcastDeviceInterface.dbch_devicetype = NativeMethods.DBT_DEVTYPE_DEVICEINTERFACE;
                        devBroadcastDeviceInterface.dbch_reserved = 0;
                        // Subscribes to arrival and removal of device interfaces of the class in
                        // WPD_DEVINTERFACE, addressed to the hidden window.
                        devBroadcastDeviceInterface.dbch_eventguid = NativeMethods.WPD_DEVINTERFACE;
                        int size = Marshal.SizeOf(devBroadcastDeviceInterface);
                        devBroadcastDeviceInterface.dbch_size = (uint)size;
                        IntPtr prt = Marshal.AllocHGlobal(size);

                        Marshal.StructureToPtr(devBroadcastDeviceInterface, prt, true);
                        deviceNotifyHandle = NativeMethods.RegisterDeviceNotification(hwndSource.Handle, prt, NativeMethods.DEVICE_NOTIFY_WINDOW_HANDLE);
                        Marshal.FreeHGlobal(prt);                        

                        IntPtr desktopPIDL;
                        // A non-zero return means the desktop item identifier could not be
                        // obtained, and shell notifications are then not registered at all.
                        uint code = NativeMethods.SHGetSpecialFolderLocation(hwndSource.Handle, NativeMethods.SpecialFolder.CSIDL_DESKTOP, out desktopPIDL);
                        if (code == 0)
                        {
                            NativeMethods.SHChangeNotifyEntry lpscne = new NativeMethods.SHChangeNotifyEntry();
                            lpscne.pidl = desktopPIDL;
                            lpscne.Recursively = true;
                            // Watches the desktop recursively with an event mask that has every
                            // bit set. Matching events arrive as WM_SHELLNOTIFY messages to the
                            // hidden window.
                            shellChangeNotifyId = NativeMethods.SHChangeNotifyRegister(hwndSource.Handle, NativeMethods.SHCNF.SHCNF_TYPE, (NativeMethods.SHCNE)uint.MaxValue, NativeMethods.WM_SHELLNOTIFY, 1, ref lpscne);
                            
                            // The identifier is released once registration has returned.
                            Marshal.FreeCoTaskMem(desktopPIDL);
                        }
                    }));
            }            
        }

        /// <summary>
        /// Handles are reset to zero or null after release so that a second call does nothing.
        /// </summary>
        private static void UnregisterNotifications()
        {
            if (deviceNotifyHandle != IntPtr.Zero)
            {
                NativeMethods.UnregisterDeviceNotification(deviceNotifyHandle);
                deviceNotifyHandle = IntPtr.Zero;
            }

            if (null != hwndSource)
            {
                hwndSource.Dispose();
                hwndSource = null;
            }

            // Shell Change unregister
            if (shellChangeNotifyId != 0)
            {
                NativeMethods.SHChangeNotifyUnregister(shellChangeNotifyId);
                shellChangeNotifyId = 0;
            }
        }

        /// <summary>
        /// Runs on the hidden window's thread. The return value is ignored by Windows unless
        /// handled is set to true, which happens only for a denied removal query.
        /// </summary>
        private static IntPtr WinProcHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == NativeMethods.WM_DESTROY)
            {
                // Teardown happens when the hidden window is destroyed. The registrations are
                // released first and the polling thread is then aborted, and errors from stopping
                // the thread are ignored.
                UnregisterNotifications();
                try
                {
                    if (null != _thread && _thread.IsAlive)
                    {
                        _thread.Abort();
                    }
                }
                catch { }
            }
            else if (msg == NativeMethods.WM_DEVICECHANGE)
            {
                // Any other device-change code falls through and returns zero.
                switch ((int)wParam) 
                {
                    case NativeMethods.DBT_DEVICEARRIVAL:
                        ReportDeviceChange(lParam, false);
                        break;

                    case NativeMethods.DBT_DEVICEREMOVECOMPLETE:
                        ReportDeviceChange(lParam, true);
                        break;

                    case NativeMethods.DBT_DEVICEQUERYREMOVE:
                        {
                            IntPtr queryResult = ReportQueryRemoveDevice(lParam);
                            // Zero means the query is allowed and is left unhandled for the
                            // default processing. A deny value marks the message handled so that
                            // Windows receives it.
                            handled = queryResult != IntPtr.Zero;
                            return queryResult;
                        }

                    case NativeMethods.DBT_CUSTOMEVENT:
                        ReportCustomEvent(lParam);
                        break;
                }
            }

            // Shell Notification
            else if (msg == NativeMethods.WM_SHELLNOTIFY)
            {
                // For these messages wParam points to the notification data and lParam holds the
                // event code.
                ReportSDCardChange(wParam, lParam);
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Reports media eject requests on custom events.
        /// </summary>
        private static void ReportCustomEvent(IntPtr lParam)
        {
            // The broadcast is decoded only when a subscriber exists, and only handle-type
            // broadcasts carrying the media eject request GUID raise the event. IsDenied is
            // ignored here, so an eject request cannot be vetoed through this path.
            var handler = QueryDeviceRemove;
            if (null != handler)
            {
                NativeMethods.DEV_BROADCAST_HDR hdr = (NativeMethods.DEV_BROADCAST_HDR)Marshal.PtrToStructure(lParam, typeof(NativeMethods.DEV_BROADCAST_HDR));
                // The common header is read first to learn which larger structure lParam actually
                // points to.
                if (hdr.dbch_devicetype == NativeMethods.DBT_DEVTYPE_HANDLE)
                {
                    NativeMethods.DEV_BROADCAST_HANDLE broadcastHandle = (NativeMethods.DEV_BROADCAST_HANDLE)Marshal.PtrToStructure(lParam, typeof(NativeMethods.DEV_BROADCAST_HANDLE));
                    if (broadcastHandle.dbch_eventguid == NativeMethods.IO_MEDIA_EJECT_REQUEST)
                    {
                        var args = new QueryDeviceRemoveEventArgs()
                            {
                                Handle = broadcastHandle.dbch_handle
                            };

                        handler(null, args);
                    }
                }                
            }
        }

        /// <summary>
        /// The result starts at zero, which allows the removal, and becomes the deny value once any
        /// subscriber sets IsDenied.
        /// </summary>
        private static IntPtr ReportQueryRemoveDevice(IntPtr lParam)
        {
            IntPtr result = IntPtr.Zero;

            var handler = DeviceChangeMonitor.QueryDeviceRemove;
            if (null != handler)
            {
                NativeMethods.DEV_BROADCAST_HDR hdr = (NativeMethods.DEV_BROADCAST_HDR)Marshal.PtrToStructure(lParam, typeof(NativeMethods.DEV_BROADCAST_HDR));
                if (NativeMethods.IsVolume(hdr))
                {
                    NativeMethods.DEV_BROADCAST_VOLUME volume = (NativeMethods.DEV_BROADCAST_VOLUME)Marshal.PtrToStructure(lParam, typeof(NativeMethods.DEV_BROADCAST_VOLUME));
                    try
                    {
                        // A single volume notification can cover several drive letters, and the
                        // event is raised once per drive.
                        foreach (var driveName in NativeMethods.DriveNames(volume))
                        {
                            var args = new QueryDeviceRemoveEventArgs()
                            {
                                DeviceName = driveName
                            };

                            handler(null, args);

                            // A later subscriber that does not deny cannot reset a denial made for
                            // an earlier drive.
                            if (args.IsDenied)
                            {
                                result = (IntPtr)NativeMethods.BROADCAST_QUERY_DENY;
                            }                            
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception from a subscriber stops the remaining drives but keeps any
                        // denial already recorded.
                        MHStackTrace.Instance.Trace(ex);
                    }
                }
                else if (NativeMethods.IsInterface(hdr))
                {
                    // The device interface name is read as a UTF-16 string starting four bytes
                    // before the marshalled size of the interface struct.
                    int offset = Marshal.SizeOf(typeof(NativeMethods.DEV_BROADCAST_DEVICEINTERFACE)) - 4;
                    string filename = Marshal.PtrToStringUni((IntPtr)(lParam.ToInt64() + offset));
                    var args = new QueryDeviceRemoveEventArgs()
                    {
                        DeviceName = filename
                    };

                    handler(null, args);

                    if (args.IsDenied)
                    {
                        result = (IntPtr)NativeMethods.BROADCAST_QUERY_DENY;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Applies the same header dispatch as the removal query but only informs subscribers.
        /// Exceptions thrown by subscribers for volume drives are traced, and the remaining drives
        /// in that volume are skipped.
        /// </summary>
        private static void ReportDeviceChange(IntPtr lParam, bool isOffline)
        {
            var handler = DeviceChangeMonitor.DeviceChanged;
            if (null != handler)
            {
                NativeMethods.DEV_BROADCAST_HDR hdr = (NativeMethods.DEV_BROADCAST_HDR)Marshal.PtrToStructure(lParam, typeof(NativeMethods.DEV_BROADCAST_HDR));
                if (NativeMethods.IsVolume(hdr))
                {
                    NativeMethods.DEV_BROADCAST_VOLUME volume = (NativeMethods.DEV_BROADCAST_VOLUME)Marshal.PtrToStructure(lParam, typeof(NativeMethods.DEV_BROADCAST_VOLUME));
                    try
                    {
                        foreach (var driveName in NativeMethods.DriveNames(volume))
                        {
                            DeviceChangedEventArgs args = new DeviceChangedEventArgs
                            {
                                DeviceName = driveName,
                                IsOffline = isOffline,
                            };
                            handler(null, args);
                        }
                    }
                    catch (Exception ex)
                    {
                        MHStackTrace.Instance.Trace(ex);
                    }
                }
                else if (NativeMethods.IsInterface(hdr))
                {
                    int offset = Marshal.SizeOf(typeof(NativeMethods.DEV_BROADCAST_DEVICEINTERFACE)) - 4;
                    string filename = Marshal.PtrToStringUni((IntPtr)(lParam.ToInt64() + offset));
                    DeviceChangedEventArgs args = new DeviceChangedEventArgs
                    {
                        DeviceName = filename,
                        IsOffline = isOffline,
                    };
                    handler(null, args);
                }
            }
        }

        private static void ReportSDCardChange(IntPtr wParam, IntPtr lParam)
        {
            // The low bits of lParam carry the shell event code.
            NativeMethods.NotifyInfos notifyInfos = new NativeMethods.NotifyInfos((NativeMethods.SHCNE)(uint)lParam);

            // Only media inserted and media removed events are reported, and every other shell
            // event is dropped.
            if ((notifyInfos.Notification != NativeMethods.SHCNE.SHCNE_MEDIAINSERTED) && (notifyInfos.Notification != NativeMethods.SHCNE.SHCNE_MEDIAREMOVED))
            {
                return;
            }

            // dwItem1 holds the item identifier of the affected media, which is turned into a file
            // system path below.
            NativeMethods.SHNOTIFYSTRUCT shNotifyStruct = (NativeMethods.SHNOTIFYSTRUCT)Marshal.PtrToStructure(wParam, typeof(NativeMethods.SHNOTIFYSTRUCT));

            // The buffer is pre-filled with MAX_PATH NUL characters, and the unused NUL tail is
            // trimmed after a successful lookup.
            string PathStr = new string('\0', NativeMethods.MAX_PATH);
            if (NativeMethods.SHGetPathFromIDList(shNotifyStruct.dwItem1, PathStr))
            {
                PathStr = PathStr.ToString().TrimEnd('\0');
            }
            else
            {
                PathStr = "";
            }

            // An item with no file system path is ignored.
            if (string.IsNullOrEmpty(PathStr))
            {
                return;
            }

            try
            {
                System.IO.DriveInfo drive = new DriveInfo(PathStr);
                // CD-ROM drives are skipped here because their changes are reported through
                // WM_DEVICECHANGE and reach DeviceAdapter that way.
                if (drive != null && drive.DriveType == DriveType.CDRom)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // When the drive type cannot be determined, the change is still reported.
                MHStackTrace.Instance.Trace(ex);
            }

            // A trailing separator is dropped so the name matches the shape of the volume names,
            // for example "F:\" becomes "F:".
            if (PathStr.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                PathStr = PathStr.Remove(PathStr.LastIndexOf(Path.DirectorySeparatorChar));
            }

            // A media removal gives IsOffline true, and an insertion gives false.
            DeviceChangedEventArgs args = new DeviceChangedEventArgs()
            {
                DeviceName = PathStr,
                IsOffline = (notifyInfos.Notification == NativeMethods.SHCNE.SHCNE_MEDIAINSERTED) ? false : true,
            };

            if (null != DeviceChanged)
            {
                DeviceChanged(null, args);    
            }    
        }
    }
}

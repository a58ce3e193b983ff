/*
 * Turns drive notifications from DeviceChangeMonitor, and drive enumeration on request, into
 * disc-loading events for CD-ROM drives. The static constructor subscribes to
 * DeviceChangeMonitor.DeviceChanged, which also triggers that class's own static setup. On an
 * arrival or a ListDevices call, each supported drive goes through LoadDriveInfo, which raises
 * LoadingDiscStarted, builds a DiscInfo and then raises LoadingDiscFinished. A removal raises
 * DeviceRemoved straight away. The loading events are raised from SimpleTaskThreadPool work items
 * rather than from the notifying call.
 */
using AppFormatCOM.Interop;
using ObvoRio;
using ObvoRio.Extensions;
using Ellemex.Framework.Wpf;
using EvdaZa.Diagnostics;
using EvdaZa.Helper;
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace ObvoRio.Helper
{
    public class DeviceEventArgs : EventArgs
    {
        public DeviceEventArgs(string drive)
        {
            this.Drive = drive;
        }

        /// <summary>
        /// For loading events this holds DriveInfo.Name, and for removals it holds the device name
        /// plus a separator, so both take the same shape, such as "E:\".
        /// </summary>
        public string Drive { get; private set; }
    }

    public class DiscChangeEventArgs : EventArgs
    {
        public DiscChangeEventArgs(string drive, bool isReady, DiscInfo discInfo)
        {
            this.Drive = drive;
            this.IsReady = isReady;
            this.DiscInfo = discInfo;
        }

        public string Drive { get; private set; }
        /// <summary>
        /// Read from DriveInfo when LoadingDiscFinished is raised, not when loading started.
        /// </summary>
        public bool IsReady {get; private set;}
        /// <summary>
        /// Null when building the DiscInfo threw, because LoadDriveInfo still raises the finished
        /// event in that case.
        /// </summary>
        public DiscInfo DiscInfo { get; private set; }
    }

    public static class DeviceAdapter
    {        
        /// <summary>
        /// Always followed by LoadingDiscFinished for the same drive, including when the disc could
        /// not be read.
        /// </summary>
        public static event EventHandler<DeviceEventArgs> LoadingDiscStarted;

        public static event EventHandler<DiscChangeEventArgs> LoadingDiscFinished;

        /// <summary>
        /// Raised synchronously on the thread that delivered the device notification.
        /// </summary>
        public static event EventHandler<DeviceEventArgs> DeviceRemoved;

        static DeviceAdapter()
        {
			Trace.SetMark(typeof(DeviceAdapter).FullName + " (.cctor)");

            // This subscription is the first access to DeviceChangeMonitor, and it runs that
            // class's static constructor, which creates the hidden notification window and the
            // polling thread.
            DeviceChangeMonitor.DeviceChanged += DeviceChangeMonitor_DeviceChanged;
        }

        public static void ListDevices()
        {
            // Enumeration is skipped entirely while no application main window exists, and nothing
            // is queued for later.
            if (null == EllemexApplication.Current || null == EllemexApplication.Current.MainWindow)
            {
                return;
            }

            // Waits until the current thread's dispatcher is idle, then moves the drive scan off
            // this thread by queuing it to the pool.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                SimpleTaskThreadPool.QueueUserWorkItem(new Action(ListDevicesInternal));
            }));
        }

        private static void DeviceChangeMonitor_DeviceChanged(object sender, DeviceChangedEventArgs e)
        {
            ProcessDeviceChanged(e.DeviceName, e.IsOffline);
        }

        /// <summary>
        /// Removal is reported without touching the drive. For example, "E:" becomes "E:\" so that
        /// it matches the Drive value of the loading events.
        /// </summary>
        private static void ProcessDeviceChanged(string deviceName, bool isOffline)
        {
            if (isOffline)
            {
                ProcessDeviceRemoved(deviceName + Path.DirectorySeparatorChar);
                return;
            }

            // DriveInfo is built inside the work item, so an invalid device name is caught and
            // traced there rather than thrown to the notification source.
            SimpleTaskThreadPool.QueueUserWorkItem(new Action(() =>
                {
                    try
                    {
                        DriveInfo driveInfo = new DriveInfo(deviceName);

                        // Non-CD-ROM devices, such as the SD card paths reported by the monitor,
                        // are ignored here.
                        if (driveInfo.DriveType.IsDriveTypeSupported())
                        {
                            LoadDriveInfo(driveInfo);
                        }
                    }
                    catch (Exception ex)
                    {
                        MHStackTrace.Instance.Trace(ex);
                    }
                }));
        }

        private static void ProcessDeviceRemoved(string drive)
        {
            // Copying the delegate first keeps a subscriber that unsubscribes between the check
            // and the call from causing a null invocation.
            var handler = DeviceRemoved;
            if (null != handler)
            {
                handler(null, new DeviceEventArgs(drive));
            }
        }

        /// <summary>
        /// Each CD-ROM drive is loaded in its own work item, so events for different drives may
        /// interleave in any order.
        /// </summary>
        private static void ListDevicesInternal()
        {            
            foreach (var info in DriveInfo.GetDrives())
            {
                if (info.DriveType.IsDriveTypeSupported())
                {
                    // The DriveInfo is passed as the work item state and cast back inside the
                    // callback.
                    SimpleTaskThreadPool.QueueUserWorkItem(new WaitCallback((drive) =>
                        {
                            LoadDriveInfo(drive as DriveInfo);
                        }), info);
                }
            }            
        }
        
        /// <summary>
        /// Failures from the DiscInfo constructor are traced and swallowed, so the started and
        /// finished events stay paired.
        /// </summary>
        private static void LoadDriveInfo(DriveInfo driveInfo)
        {
            DiscInfo discInfo = null;

            OnLoadingDiscStarted(driveInfo.Name);
            try
            {
                discInfo = new DiscInfo(driveInfo);
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
            OnLoadingDiscFinished(driveInfo, discInfo);
        }

        private static void OnLoadingDiscStarted(string drive)
        {
            var handler = LoadingDiscStarted;
            if (null != handler)
            {
                handler(null, new DeviceEventArgs(drive));
            }
        }

        private static void OnLoadingDiscFinished(DriveInfo driveInfo, DiscInfo discInfo)
        {
            // it can happend, that the DeviceChange guy fires, but in the meantime another one comes in.
            // if the meantime DeviceChange is removed, the drive info is null here
            if (null == driveInfo)
            {
                return;
            }

            var handler = LoadingDiscFinished;
            if (null != handler)
            {
                // The event arguments are built only when a subscriber exists, so IsReady is not
                // queried for nobody.
                var ea = new DiscChangeEventArgs(driveInfo.Name, driveInfo.IsReady, discInfo);
                handler(null, ea);
            }
        }
    }
}

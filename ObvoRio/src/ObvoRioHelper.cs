/*
 * Holds process-wide helpers: launching an installed companion executable, a cached license flag,
 * and dedicated dispatcher threads. LaunchEllemexStart gets the executable path from getAppPath,
 * which reads every string value under an installer registry key named after the numeric
 * application ID. It keeps only entries whose name is an existing file and picks the one whose
 * value parses as the latest date. CreateDispatcher starts a background thread that runs its own
 * WPF message loop and returns that thread's Dispatcher, and LicenseCheckDispatcher creates one
 * such thread on first use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;

using Microsoft.Win32;

using TorsaLia;

using EvdaZa;
using EvdaZa.Helper;
using Ellemex.License;

namespace ObvoRio
{
    public static class ObvoRioHelper
    {
        #region EllemexStart
        /// <summary>
        /// Returns true once Start succeeds, and false when no path resolves, the file is gone, or
        /// Start throws; disposing the Process object only releases this side's handle, and the
        /// launched program keeps running.
        /// </summary>
        public static bool LaunchEllemexStart(string arguments)
        {
            string appPath = getAppPath(EllemexApplicationId.ELLEMEX_NEROSTART);
            if (!string.IsNullOrEmpty(appPath) && File.Exists(appPath))
            {
                using (Process ellemexStart = new Process())
                {
                    ellemexStart.StartInfo.FileName = appPath;
                    if (!string.IsNullOrEmpty(arguments))
                    {
                        ellemexStart.StartInfo.Arguments = arguments;
                    }
                    try
                    {
                        ellemexStart.Start();
                    }
                    catch (Exception exc)
                    {
                        MHStackTrace.Instance.Trace(exc);
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        #endregion

        private static string getAppPath(EllemexApplicationId appId)
        {
            // Convert.ToInt32 turns the enum into its number, so the key name ends in digits
            // rather than in the member name.
            string subkey = @"Software\Microsoft\Windows\CurrentVersion\Installer\neropack\" + Convert.ToInt32(appId);
            List<KeyValuePair<string, string>> valuesList = new List<KeyValuePair<string, string>>();
            GetAllValuesFromKey(subkey, valuesList);

            string strPath = string.Empty;
            string strdateTime = string.Empty;

            if (valuesList.Any())
            {
                foreach (var pair in valuesList)
                {
                    if (IsFileExist(pair.Key))
                    {
                        // The first existing file is taken as is; a later one replaces it only
                        // when its value parses as a newer date.
                        if (strPath == string.Empty)
                        {
                            strPath = pair.Key;
                            strdateTime = pair.Value;
                        }
                        else
                        {
                            // If either date fails to parse, that entry is skipped; when the first
                            // kept entry's date cannot be parsed, every comparison throws and that
                            // first path stays chosen.
                            try
                            {
                                DateTime tempDate = DateTime.Parse(pair.Value);
                                DateTime tempDateStr = DateTime.Parse(strdateTime);

                                if (tempDate > tempDateStr)
                                {
                                    strPath = pair.Key;
                                    strdateTime = pair.Value;
                                }
                            }
                            catch (Exception) //Ignore invalid values in Registry.
                            {

                            }
                        }
                    }
                }
            }

            // Empty when the key is missing or when none of the listed files exists.
            return strPath;
        }

        private static bool? canOpenWebLink;
        public static bool CanOpenWebLink
        {
            get
            {
                if (canOpenWebLink == null)
                {
                    // The same license query as GAnalyticsHelper.CanCollectData, evaluated on
                    // first read and then cached.
                    canOpenWebLink = EllemexLicenseWrap.License_Check(257, 551);
                }

                return canOpenWebLink.Value;
            }
        }

        private static bool IsFileExist(string path)
        {
            if (path == "")
            {
                return false;
            }

            if (File.Exists(path))
            {
                return true; ;
            }

            return false;
        }

        /// <summary>
        /// Fills the caller's list with string-typed values only, since the as cast turns
        /// non-string values such as DWORDs into null; it returns -1 when the subkey is absent and
        /// 0 otherwise, including after an exception.
        /// </summary>
        private static int GetAllValuesFromKey(string subKey, List<KeyValuePair<string, string>> values)
        {
            RegistryKey registryKey;
            try
            {
                // Opens the 32-bit registry view explicitly, so a 64-bit process reads the same
                // entries a 32-bit installer wrote.
                using (RegistryKey registryKey2 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                using (registryKey = registryKey2.OpenSubKey(subKey, false))
                if (registryKey != null)
                {
                    string[] valueNames = registryKey.GetValueNames();
                    if (valueNames != null)
                    {
                        string[] array = valueNames;
                        for (int i = 0; i < array.Length; i++)
                        {
                            string text = array[i];
                            string text2 = registryKey.GetValue(text) as string;
                            if (text2 != null)
                            {
                                values.Add(new KeyValuePair<string, string>(text, text2));
                            }
                        }
                    }
                }
                else
                {
                    int result = -1;
                    return result;
                }
            }
            catch (System.Exception)
            {
            }
            return 0;
        }

        private static Dispatcher licenseCheckDispatcher;
        public static Dispatcher LicenseCheckDispatcher
        {
            get
            {
                // Created lazily on first read; assigning a new value replaces the stored
                // dispatcher without shutting down one created earlier.
                if (licenseCheckDispatcher == null)
                {
                    licenseCheckDispatcher = CreateDispatcher("LicenseCheckDispatcher");
                }
                return ObvoRioHelper.licenseCheckDispatcher;
            }
            set
            {
                licenseCheckDispatcher = value;
            }
        }

        public static Dispatcher CreateDispatcher(string name)
        {
            // The caller blocks on this event until the new thread has created its Dispatcher, so
            // Dispatcher.FromThread below does not return null.
            var dispatcherReadyEvent = new ManualResetEvent(false);
            var dispatcherThread = new Thread(() =>
            {
                Dispatcher.CurrentDispatcher.UnhandledException += Dispatcher_UnhandledException;
                // Dispatcher.CurrentDispatcher creates the thread's dispatcher on first access,
                // and Invoke from its own thread runs the lambda at once, before Run starts the
                // loop.
                Dispatcher.CurrentDispatcher.Invoke(() => dispatcherReadyEvent.Set());
                try
                {
                    Dispatcher.Run();
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.TraceMessage(ex.ToString());
                    throw ex;
                }
            })
            {
                // The name shows up in debuggers; as a background thread, it does not keep the
                // process alive when the application exits.
                Name = name,
                IsBackground = true
            };

            dispatcherThread.SetApartmentState(ApartmentState.MTA);
            dispatcherThread.Start();
            dispatcherReadyEvent.WaitOne();
            return Dispatcher.FromThread(dispatcherThread);
        }

        /// <summary>
        /// Marking the exception as handled keeps Dispatcher.Run looping, so a failing work item is
        /// traced instead of ending the thread.
        /// </summary>
        private static void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            MHStackTrace.Instance.TraceMessage(e.Exception.ToString());
            e.Handled = true;
        }
    }
}

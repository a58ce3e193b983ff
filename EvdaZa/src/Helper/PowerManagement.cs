/*
 * Keeps the system, display or screensaver from idling while PowerManagement instances are alive,
 * by reference counting each requested mode in static counters. Constructors increment the
 * counters for their flags and Dispose decrements them, and both recompute the execution state on
 * the application's dispatcher. A window-procedure hook, added to open windows and to each window
 * that loads later, swallows screensaver and monitor-off commands while their counters are
 * positive and raises SystemSuspending on suspend.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using EvdaZa.Diagnostics; 

namespace EvdaZa.Helper
{
    /// <summary>
    /// Allows you to prevent system idle sleep.
    /// </summary>
    public sealed class PowerManagement : IDisposable
    {
        /// <summary>
        /// Shared by all instances and changed only through Interlocked, so counts stay exact when
        /// instances change on different threads.
        /// </summary>
        static int preventSystemSleepCounter;
        static int preventScreenSleepCounter;
        static int preventScreensaverCounter;
        static int preventShutdownCounter;
        static Application application;

        /// <summary>
        /// Flags this instance counted, so Dispose decrements exactly those; it is zeroed
        /// afterwards, so a second Dispose changes no counter.
        /// </summary>
        PowerManagementModes activatedMode;

        public static event EventHandler<EventArgs> SystemSuspending;

        static PowerManagement()
        {
            EvdaZa.Diagnostics.Trace.SetMark(typeof(PowerManagement).FullName + " (.cctor)");

            // register wndproc hooks on the main UI thread
            application = Application.Current;
            if (application != null)
            {
                // Deferred to the dispatcher so the window list is read on the UI thread,
                // whichever thread first touches the class.
                application.Dispatcher.BeginInvoke(new Action(() => {
                    foreach (var window in application.Windows)
                        RegisterWindowHook((Window)window);
                    })
                );
            }

            // The class handler covers windows loaded after this point, of every Window type.
            EventManager.RegisterClassHandler(typeof(Window), FrameworkElement.LoadedEvent, (RoutedEventHandler)Window_Loaded);
        }

        /// <summary>
        /// Instantiates an PowerManagement object allowing you to activate prevent computer sleep.
        /// When disposing this object the power management settings goes back to normal again.
        /// </summary>
        /// <remarks>Call Dispose to turn allow the computer to sleep again.</remarks>
        public PowerManagement(PowerManagementModes mode)
        {
            Trace.SetMark(GetType().FullName + " (.ctor)");

            // Example: PreventScreensaver | PreventSystemSleep raises those two counters by one
            // and leaves the other two unchanged.
            if ((mode & PowerManagementModes.PreventScreensaver) != 0)
                Interlocked.Increment(ref preventScreensaverCounter);

            if ((mode & PowerManagementModes.PreventScreenSleep) != 0)
                Interlocked.Increment(ref preventScreenSleepCounter);

            if ((mode & PowerManagementModes.PreventShutdown) != 0)
                Interlocked.Increment(ref preventShutdownCounter);

            if ((mode & PowerManagementModes.PreventSystemSleep) != 0)
                Interlocked.Increment(ref preventSystemSleepCounter);

            UpdateApplicationExecutionState();
            this.activatedMode = mode;
        }

        /// <summary>
        /// Returns the power management settings to normal again.
        /// </summary>
        public void Dispose()
        {
            if ((activatedMode & PowerManagementModes.PreventScreensaver) != 0)
                Interlocked.Decrement(ref preventScreensaverCounter);

            if ((activatedMode & PowerManagementModes.PreventScreenSleep) != 0)
                Interlocked.Decrement(ref preventScreenSleepCounter);

            if ((activatedMode & PowerManagementModes.PreventShutdown) != 0)
                Interlocked.Decrement(ref preventShutdownCounter);

            if ((activatedMode & PowerManagementModes.PreventSystemSleep) != 0)
                Interlocked.Decrement(ref preventSystemSleepCounter);

            UpdateApplicationExecutionState();
            this.activatedMode = 0;
        }

        static void RegisterWindowHook(Visual window)
        {
            if (window == null) return;
            var source = PresentationSource.FromVisual(window) as HwndSource;
            if (source != null)
            {
                source.AddHook(WndProc);
            }
        }

        static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Handled becomes true only while the matching counter is positive, which stops
            // default processing; otherwise the command proceeds as usual.
            if (msg == 0x0112 && wParam == (IntPtr)61760) // WM_SYSCOMMAND && SC_SCREENSAVE
                handled = preventScreensaverCounter > 0; // prevent the screensaver from starting

            else if (msg == 0x0112 && wParam == (IntPtr)61808) // WM_SYSCOMMAND && SC_MONITORPOWER
                handled = preventScreenSleepCounter > 0; // prevent the display from turning off

            else if (msg == 0x0218 && wParam == (IntPtr)4) // WM_POWERBROADCAST && PBT_APMSUSPEND
                if (SystemSuspending != null)
                    SystemSuspending(null, new EventArgs());

            // Zero is returned for every message; the suspend branch never sets handled and raises
            // SystemSuspending with a null sender.
            return IntPtr.Zero;
        }

        static void UpdateApplicationExecutionState()
        {
            if (application != null)
            {
                // With both relevant counters at zero, ES_CONTINUOUS alone clears earlier
                // requirements so the system may idle again; the screensaver and shutdown counters
                // play no part here.
                var state = NativeMethods.ExecutionState.ES_CONTINUOUS;
                if (preventSystemSleepCounter > 0) state |= NativeMethods.ExecutionState.ES_SYSTEM_REQUIRED;
                if (preventScreenSleepCounter > 0) state |= NativeMethods.ExecutionState.ES_DISPLAY_REQUIRED;

                // SetThreadExecutionState applies to the calling thread, so it runs on the
                // application's dispatcher thread rather than the caller's.
                application.Dispatcher.BeginInvoke(new Action(() => {
                    NativeMethods.SetThreadExecutionState(state);
                    })
                );
            }
        }

        static void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Refreshes the cached application, which the static constructor may have found null.
            application = Application.Current;
            RegisterWindowHook((Window)sender);
        }

        public static bool IsShutdownBlocked
        {
            get
            {
                // This only reports the counter; nothing in this class blocks shutdown itself.
                return preventShutdownCounter > 0;
            }
        }
    }
}

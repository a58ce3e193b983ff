/*
 * Sets a named, session-local event whose name includes the current process id, which wakes
 * whatever waits on that name. Failures to create or set the event are swallowed, so
 * HideSplashScreen never passes these errors to its caller.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Ellemex.Framework.Toolkit
{
    public static class SplashScreenCommunication
    {
        private static EventWaitHandle splashScreenEvent;

        public static void HideSplashScreen()
        {
            try
            {
                // The constructor opens the event if it already exists and creates it otherwise.
                // Auto-reset means each Set releases one waiting thread.
                splashScreenEvent = new EventWaitHandle(false, EventResetMode.AutoReset, getEventName());
                splashScreenEvent.Set();
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (WaitHandleCannotBeOpenedException)
            {
            }
            catch (ArgumentException)
            {
            }
        }

        private static string getEventName()
        {
            using (var thisProcess = Process.GetCurrentProcess())
            {
                int pid = thisProcess.Id;
                return "Local\\Ellemex.Framework.Bootstrapper.Close.pid:" + pid.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}

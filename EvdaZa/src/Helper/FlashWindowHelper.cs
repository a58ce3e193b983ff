/*
 * Flashes a window's taskbar button a given number of times through the Win32 FlashWindowEx call,
 * filling a FLASHWINFO with the window's handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace EvdaZa.Helper
{
    public static class FlashWindowHelper
    {
        private static uint maxTimes = 3;
        private static Window flashWindow;

        public static void Flash(uint times, Window window)
        {
            if (window == null)
            {
                throw new ArgumentNullException("window");
            }

            flashWindow = window;

            // A count of zero reuses the last positive count, which starts at 3.
            if (times > 0)
            {
                maxTimes = times;
            }

            // Flash the taskbar button of the window
            var info = new NativeMethods.FLASHWINFO();
            info.cbSize = (uint)Marshal.SizeOf(info);
            info.hwnd = new WindowInteropHelper(flashWindow).Handle;
            info.dwFlags = 2u; // FLASHW_TRAY
            info.uCount = maxTimes;
            // A zero timeout uses the system's default flash rate.
            info.dwTimeout = 0;
            NativeMethods.FlashWindowEx(ref info);
        }
    }
}

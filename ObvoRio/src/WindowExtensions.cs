/*
 * Extension helpers that find a WPF element's native window handle and show or hide that window
 * through Win32.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;

namespace ObvoRio
{
    public static class WindowExtensions
    {
        public static void ShowWindow(this DependencyObject window, int cmdShow)
        {
            IntPtr handle = GetHandle(window);
            if (cmdShow == NativeMethods.SW_SHOW && NativeMethods.IsWindowVisible(handle))
                return;
            NativeMethods.ShowWindow(handle, cmdShow);
        }

        public static IntPtr GetHandle(this DependencyObject window)
        {
            HwndSource hWndSource = PresentationSource.FromDependencyObject(window) as HwndSource;
            if (hWndSource != null)
                return hWndSource.Handle;

            Trace.TraceWarning("unable to get window handle");
            // Returns zero when the element has no HwndSource yet, for example before its window
            // is shown; ShowWindow passes that value on unchanged.
            return IntPtr.Zero;
        }
    }
}

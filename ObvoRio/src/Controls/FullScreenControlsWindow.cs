/*
 * Makes a control window that ignores close requests and the system move command, and forwards its
 * Loaded and Unloaded events to virtual hooks for subclasses. Moving is blocked by hooking the
 * native message loop once the window handle exists. Closing is refused in OnClosing, so Close
 * never takes effect through this class.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using EvdaZa.Extensions;


namespace ObvoRio.Controls
{
    public class FullScreenControlsWindow : FadeInWindow
    {
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_MOVE = 0xF010;

        public FullScreenControlsWindow()
        {
            this.Loaded += new RoutedEventHandler(Window_Loaded);
            this.Unloaded += new RoutedEventHandler(Window_Unloaded);
            this.SourceInitialized += new EventHandler(BackWindow_SourceInitialized);
        }

        void Window_Loaded(object sender, RoutedEventArgs args)
        {
            this.OnLoaded(args);
        }

        protected virtual void OnLoaded(RoutedEventArgs args)
        {
        }

        void Window_Unloaded(object sender, RoutedEventArgs args)
        {
            this.OnUnloaded(args);
        }

        protected virtual void OnUnloaded(RoutedEventArgs args)
        {
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        /// <summary>
        /// SourceInitialized is the first point at which the native handle exists, so the hook
        /// cannot be installed earlier, for example in the constructor.
        /// </summary>
        void BackWindow_SourceInitialized(object sender, EventArgs e)
        {
            WindowInteropHelper wih = new WindowInteropHelper(this);
            HwndSource main = HwndSource.FromHwnd(wih.Handle);
            main.AddHook(new HwndSourceHook(WndProc));
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam,
                               ref bool handled)
        {
            if (msg == WM_SYSCOMMAND)
            {
                // Windows uses the low four bits of the command internally, so they are masked
                // off. A title-bar drag arrives as 0xF012, which masks to 0xF010 and is blocked as
                // well.
                int command = wParam.ToInt32() & 0xfff0;
                if (command == SC_MOVE)
                {
                    // This disables moving
                    handled = true;
                }
            }
            return IntPtr.Zero;
        }

        protected override bool CanHide
        {
            get
            {
                return base.CanHide;
            }
        }

        /// <summary>
        /// Cancel is always set and base is not called. Close from any caller is refused, and
        /// handlers of the Closing event never run.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // Cancel closing of this window. It may only be hidden or closed
            // when the main window closes.
            e.Cancel = true;
            System.Diagnostics.Trace.TraceInformation("FullScreenControlsWindow.OnClosing: Ignore the wish to close this window");
        }
        
    }
}

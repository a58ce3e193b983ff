/*
 * Shows a window that covers the whole monitor holding the application's main window, maximizes it
 * on load, and keeps its owner disabled while it is shown. Size and position are set in the
 * constructor, so Application.Current.MainWindow must already exist. Closing re-enables, activates
 * and raises the owner. IsScreensaverRunning is an independent static query.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;

using EvdaZa.Extensions;
using WF = System.Windows.Forms;


namespace ObvoRio.Controls
{
    public class FullScreenViewWindow : Window
    {
        public FullScreenViewWindow()
        {
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            this.PseudoMaximize();

            this.Loaded += new RoutedEventHandler(Window_Loaded);
        }

        void Window_Loaded(object sender, RoutedEventArgs args)
        {
            if (this.WindowState == System.Windows.WindowState.Normal)
            {
                // This does not work at startup (initial startup or after opening a movie
                // when no movie is currently playing.
                Debug.WriteLine("Full screen show");
                this.WindowState = System.Windows.WindowState.Maximized;
            }

            this.Activate();
            // Disabling the owner keeps input from reaching it while this window is up. OnClosing
            // undoes this.
            EvdaZa.Extensions.WindowExtensions.EnableWindow(this.Owner, false);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            if (this.Owner != null)
            {
                EvdaZa.Extensions.WindowExtensions.EnableWindow(this.Owner, true);
                this.Owner.Activate();
                // The cast yields null when the owner has no presentation source, and in that case
                // the native raise is skipped.
                HwndSource ownerHwndSource = (HwndSource)PresentationSource.FromDependencyObject(this.Owner);
                if (ownerHwndSource != null)
                {
                    NativeMethods.BringWindowToTop(ownerHwndSource.Handle);
                }
            }
        }

        public static bool IsScreensaverRunning()
        {
            bool b = false;
            NativeMethods.SystemParametersInfo((uint)NativeConstants.SPI_GETSCREENSAVERRUNNING, 0, ref b, 0);

            return b;
        }

        private void PseudoMaximize()
        {
            // Screen.FromHandle picks the monitor showing the largest part of the main window,
            // which is not necessarily the primary one. Its bounds are in device pixels and are
            // converted before they become window coordinates.
            var primaryScreenBounds = WF.Screen.FromHandle(Application.Current.MainWindow.GetHandle()).Bounds;
            this.Left = DpiHelpers.ConvertPixelToDIU(primaryScreenBounds.Left);
            this.Top = DpiHelpers.ConvertPixelToDIU(primaryScreenBounds.Top);
            this.Width = DpiHelpers.ConvertPixelToDIU(primaryScreenBounds.Width);
            this.Height = DpiHelpers.ConvertPixelToDIU(primaryScreenBounds.Height);
        }

    }
}

/*
 * Draws a shadow window around a target window. The shadow is 9 device-independent units larger on
 * every side, follows the target's moves, size changes and window-state changes, and moves itself
 * directly beneath the target in z-order whenever either window is activated. Show(Window) must be
 * used so the target is known before Loaded, where the handlers on the target are attached.
 * Closing the target detaches those handlers and closes the shadow.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.ComponentModel;

namespace ObvoRio
{
    /// <summary>
    /// Interaction logic for ShadowWindow.xaml
    /// </summary>
    public partial class ShadowWindow : Window
    {
        /// <summary>
        /// Set only by Show(Window). self_Loaded dereferences it, so it must be set before the
        /// window loads.
        /// </summary>
        private Window targetWindow;

        public Thickness ShadowThickness { get; private set; }

        public ShadowWindow()
        {
            ShadowThickness = new Thickness(9);
            this.Loaded += new RoutedEventHandler(self_Loaded);
            InitializeComponent();
        }

        /// <summary>
        /// Hides Window.Show so that a call without a target fails at once instead of reaching
        /// self_Loaded with no target.
        /// </summary>
        public new void Show()
        {
            if (targetWindow == null)
                throw new InvalidOperationException("Please call Show with parameter (Window target).");
            base.Show();
        }

        public void Show(Window target)
        {
            this.targetWindow = target;
            base.Show();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
        }

        /// <summary>
        /// Activating the shadow passes activation on to the target, so the target rather than the
        /// shadow becomes the active window.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            if (targetWindow != null)
                targetWindow.Activate();
            CorrectZOrder();
        }


        private void self_Loaded(object sender, RoutedEventArgs e)
        {
            IntPtr hwnd = this.GetHandle();
            int style = NativeMethods.GetWindowLong(hwnd, NativeMethods.GWL_EXSTYLE);
            // WS_EX_TOOLWINDOW keeps the shadow off the taskbar and out of the Alt+Tab list.
            NativeMethods.SetWindowLong(hwnd, NativeMethods.GWL_EXSTYLE, style | 0x00000080/*WS_EX_TOOLWINDOW*/);

            this.Activated += new EventHandler(ShadowWindow_Activated);
            targetWindow.LocationChanged += new EventHandler(target_LocationChanged);
            targetWindow.SizeChanged += new SizeChangedEventHandler(target_SizeChanged);
            targetWindow.Closing += new CancelEventHandler(targetWindow_Closing);
            targetWindow.StateChanged += new EventHandler(targetWindow_StateChanged);
            targetWindow.Activated += new EventHandler(targetWindow_Activated);
            targetWindow.Deactivated += new EventHandler(targetWindow_Activated);

            // Sets the initial placement. The handlers are called by hand because no change event
            // has fired yet; they ignore their arguments.
            target_LocationChanged(null, null);
            target_SizeChanged(null, null);

            LayoutRoot.Visibility = Visibility.Visible;
        }

        void ShadowWindow_Activated(object sender, EventArgs e)
        {
            CorrectZOrder();
        }

        /// <summary>
        /// Named like an event handler but called only from targetWindow_Closing. Removing a newly
        /// created delegate works because delegates compare by target and method.
        /// </summary>
        private void self_Unloaded()
        {
            if (targetWindow != null)
            {
                targetWindow.LocationChanged -= new EventHandler(target_LocationChanged);
                targetWindow.SizeChanged -= new SizeChangedEventHandler(target_SizeChanged);
                targetWindow.Closing -= new CancelEventHandler(targetWindow_Closing);
                targetWindow.StateChanged -= new EventHandler(targetWindow_StateChanged);
                targetWindow.Activated -= new EventHandler(targetWindow_Activated);
                targetWindow.Deactivated -= new EventHandler(targetWindow_Activated);
            }
        }

        private void target_LocationChanged(object sender, EventArgs e)
        {
            NativeMethods.RECT clientRC = new NativeMethods.RECT();
            // GetWindowRect returns the outer frame in screen pixels, which is converted to DIU
            // before the offset is applied. Example: if the left edge converts to 100, the
            // shadow's Left becomes 91.
            NativeMethods.GetWindowRect(new WindowInteropHelper(targetWindow).Handle, out clientRC);


            double left = NativeMethods.ConvertPixelToDIU(clientRC.Left);
            double top = NativeMethods.ConvertPixelToDIU(clientRC.Top);
            this.Left = left - this.ShadowThickness.Left;
            this.Top = top - this.ShadowThickness.Top;
        }

        private void target_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Skipped while the shadow is hidden, so size changes made during that time are
            // applied only at the next size change.
            if (!this.IsVisible)
                return;

            // Example: an 800 by 600 DIU target gives an 818 by 618 DIU shadow, which is converted
            // to pixels for SetWindowPos.
            double newWidth = targetWindow.ActualWidth + ShadowThickness.Left + ShadowThickness.Right;
            double newHeight = targetWindow.ActualHeight + ShadowThickness.Top + ShadowThickness.Bottom;
            this.Dispatcher.Invoke(new Action(delegate()
            {
                int nWidth = NativeMethods.ConvertDIUToPixel(newWidth);
                int nHeight = NativeMethods.ConvertDIUToPixel(newHeight);
                // These flags change only the size; position, z-order and activation stay as they
                // are.
                NativeMethods.SetWindowPos(((HwndSource)PresentationSource.FromDependencyObject(this)).Handle, IntPtr.Zero,
                    0, 0, nWidth, nHeight, NativeMethods.SWP_NOOWNERZORDER |
                    NativeMethods.SWP_NOMOVE | NativeMethods.SWP_NOACTIVATE | NativeMethods.SWP_NOZORDER);
            }));
        }

        private void targetWindow_Closing(object sender, CancelEventArgs e)
        {
            this.Closing -= new CancelEventHandler(targetWindow_Closing);
            // Detaches from the target before closing, so no target event later reaches the closed
            // shadow.
            self_Unloaded();
            this.Close();
        }

        private void targetWindow_StateChanged(object sender, EventArgs e)
        {
            switch (targetWindow.WindowState)
            {
                // The shadow's own state stays Normal while the target is maximized, so the Normal
                // case only has to restore opacity and show the window again.
                case WindowState.Maximized:
                    this.ShowWindow(NativeMethods.SW_HIDE);
                    this.Opacity = 0.0;
                    this.WindowState = System.Windows.WindowState.Normal;
                    break;
                case WindowState.Minimized:
                    this.WindowState = System.Windows.WindowState.Minimized;
                    this.Opacity = 0.0;
                    break;
                case WindowState.Normal:
                    this.WindowState = System.Windows.WindowState.Normal;
                    this.Opacity = 1.0;
                    this.ShowWindow(NativeMethods.SW_SHOW);
                    break;
                default:
                    Trace.Fail("Unexpected window state");
                    break;
            }
        }

        /// <summary>
        /// GW_HWNDNEXT returns the window just below the target in z-order. If that window is not
        /// the shadow, SetWindowPos with the target as the insert-after handle places the shadow
        /// directly under it without moving, sizing or activating it.
        /// </summary>
        public void CorrectZOrder()
        {
            if (targetWindow == null)
                return;

            HwndSource targetSource = PresentationSource.FromDependencyObject(targetWindow) as HwndSource;
            HwndSource shadowWindowSource = PresentationSource.FromDependencyObject(this) as HwndSource;

            // Either window may not have an HWND yet, for example before it is shown.
            if (targetSource == null || shadowWindowSource == null)
                return;

            if (NativeMethods.GetWindow(
                targetSource.Handle, NativeMethods.GW_HWNDNEXT) != shadowWindowSource.Handle)
            {
                NativeMethods.SetWindowPos(shadowWindowSource.Handle, targetSource.Handle,
                    0, 0, 0, 0, NativeMethods.SWP_NOACTIVATE | NativeMethods.SWP_NOMOVE | NativeMethods.SWP_NOSIZE);
            }
        }

        void targetWindow_Activated(object sender, EventArgs e)
        {
            CorrectZOrder();
        }

    }
}

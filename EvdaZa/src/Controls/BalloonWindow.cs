/*
 * The top-level window that a BalloonTip shows. On load it takes the anchor's window as its Owner,
 * subscribes to moves and resizes of both the owner and the anchor, and may start a timeout. Each
 * of those events calls UpdatePosition, which places the window at an arrow point computed on the
 * anchor. Unloading removes every subscription and stops the timer. The window closes after the
 * timeout, on the Close command or when the anchor unloads, and mouse or keyboard input hands
 * activation back to the owner.
 */
using System.Diagnostics;
using System.Windows;
using System;
using System.Windows.Input;
using System.Windows.Threading;
using System.ComponentModel;

namespace EvdaZa.Controls
{
    public class BalloonWindow : Window
    {
        private BalloonTip hostingControl;
        private DispatcherTimer timeoutTimer;

        public BalloonWindow(BalloonTip hostingControl)
        {
            if (hostingControl is null)
                throw new ArgumentNullException(nameof(hostingControl));

            this.hostingControl = hostingControl;

            Loaded += self_Loaded;
            Unloaded += self_Unloaded;
            // Lets the style's bindings read the anchor's Content and other properties.
            DataContext = hostingControl;
            Style = hostingControl.WindowStyle;
            // A Close command raised from inside the content, such as by a button, is handled
            // here.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, close_Executed));
        }

        private void self_Loaded(object sender, RoutedEventArgs e)
        {
            // If the anchor has no containing window, no subscriptions, timeout or initial
            // placement are set up.
            Owner = GetWindow(hostingControl);
            if (Owner == null)
                return;

            try
            {                
                // Activation failures are logged only, so setup carries on.
                Owner.Activate();

            }
            catch (Win32Exception ex)
            {

                Trace.TraceWarning($"{ex}");
            }

            Owner.StateChanged += Owner_StateChanged;
            Owner.LocationChanged += Owner_LocationChanged;
            Owner.SizeChanged += Owner_SizeChanged;
            hostingControl.SizeChanged += hostingControl_SizeChanged;
            hostingControl.LayoutUpdated += hostingControl_LayoutUpdated;
            hostingControl.Unloaded += hostingControl_Unloaded;

            if (hostingControl.Timeout != TimeSpan.Zero)
            {
                // This constructor starts the timer at once, and ApplicationIdle priority means a
                // tick waits until the application is idle.
                timeoutTimer = new DispatcherTimer(hostingControl.Timeout, DispatcherPriority.ApplicationIdle, timeoutTimer_Tick, Dispatcher.CurrentDispatcher);
            }

            UpdatePosition();
        }

        private void hostingControl_Unloaded(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void self_Unloaded(object sender, RoutedEventArgs e)
        {
            // Owner can be null here when self_Loaded found no window.
            if (Owner is not null)
            {
                Owner.LocationChanged -= Owner_LocationChanged;
                Owner.SizeChanged -= Owner_SizeChanged;
                Owner.StateChanged -= Owner_StateChanged;
                Owner = null;
            }

            if (timeoutTimer is not null)
            {
                timeoutTimer.Stop();
                timeoutTimer = null;
            }

            // Removing a handler that was never added has no effect, so these run whether or not
            // self_Loaded finished.
            hostingControl.Unloaded -= hostingControl_Unloaded;
            hostingControl.SizeChanged -= hostingControl_SizeChanged;
            hostingControl.LayoutUpdated -= hostingControl_LayoutUpdated;
        }

        private void timeoutTimer_Tick(object sender, EventArgs e)
        {
            Close();
        }

        private void close_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
            // Only this path marks the balloon as dismissed by the user.
            hostingControl.IsBalloonWindowClosed = true;
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            // Returns focus to the main window after any click or key press on the balloon.
            if (Owner is not null)
                Owner.Activate();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (Owner is not null)
                Owner.Activate();
        }

        /// <summary>
        /// LayoutUpdated fires after every layout pass, so the position tracks the anchor through
        /// any layout change.
        /// </summary>
        private void hostingControl_LayoutUpdated(object sender, EventArgs e)
        {
            UpdatePosition();
        }

        private void Owner_StateChanged(object sender, EventArgs e)
        {
            UpdatePosition();
        }

        private void Owner_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdatePosition();
        }

        private void Owner_LocationChanged(object sender, EventArgs e)
        {
            UpdatePosition();
        }

        private void hostingControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdatePosition();
        }

        /// <summary>
        /// The window's own size matters because the Bottom and Right placements subtract
        /// ActualWidth and ActualHeight.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            UpdatePosition();
        }

        private void UpdatePosition()
        {
            if (!hostingControl.IsVisible)
                return;

            // The arrow tip starts at the anchor's center. A positive HorizontalOffset moves it to
            // the left edge and a negative one to the right edge; a positive VerticalOffset moves
            // it to the bottom edge and a negative one to the top edge.
            Point arrowTipPixel = new Point(hostingControl.ActualWidth / 2, hostingControl.ActualHeight / 2);

            if (hostingControl.HorizontalOffset > 0)
                arrowTipPixel.X = 0;

            if (hostingControl.HorizontalOffset < 0)
                arrowTipPixel.X = hostingControl.ActualWidth;

            if (hostingControl.VerticalOffset > 0)
                arrowTipPixel.Y = hostingControl.ActualHeight;

            if (hostingControl.VerticalOffset < 0)
                arrowTipPixel.Y = 0;

            var arrowTipDIP = NativeMethods.ConvertPixelToDIU(hostingControl.PointToScreen(arrowTipPixel));

            double arrowPointToLeft = 0d;
            double arrowPointToTop = 0d;

            // Top placements put the window's top at the tip, Bottom placements its bottom, and
            // Right placements its right edge. For TopLeft with the tip at (500, 300),
            // VerticalOffset 10, HorizontalArrowOffset 20 and HorizontalOffset 10, Top = 290 and
            // Left = 490.
            switch (hostingControl.ArrowPlacement)
            {
                // With no arrow, or one on a side, the balloon is placed as for the top corner on that side.
                default:
                case BalloonTipArrowPlacement.Left:
                case BalloonTipArrowPlacement.TopLeft:
                    arrowPointToTop = arrowTipDIP.Y - hostingControl.VerticalOffset;
                    arrowPointToLeft = arrowTipDIP.X - hostingControl.HorizontalArrowOffset + hostingControl.HorizontalOffset;
                    break;
                case BalloonTipArrowPlacement.Right:
                case BalloonTipArrowPlacement.TopRight:
                    arrowPointToTop = arrowTipDIP.Y - hostingControl.VerticalOffset;
                    arrowPointToLeft = arrowTipDIP.X - ActualWidth - hostingControl.HorizontalArrowOffset + hostingControl.HorizontalOffset;
                    break;
                case BalloonTipArrowPlacement.BottomLeft:
                    arrowPointToTop = (arrowTipDIP.Y - ActualHeight) - hostingControl.VerticalOffset;
                    arrowPointToLeft = arrowTipDIP.X - hostingControl.HorizontalArrowOffset + hostingControl.HorizontalOffset;
                    break;
                case BalloonTipArrowPlacement.BottomRight:
                    arrowPointToTop = arrowTipDIP.Y - ActualHeight - hostingControl.VerticalOffset;
                    arrowPointToLeft = arrowTipDIP.X - ActualWidth - hostingControl.HorizontalArrowOffset + hostingControl.HorizontalOffset;
                    break;
            }

            // The balloon should not exceed the boundaries of the clipping element
            var clipping = hostingControl.ClippingElement;

            if (clipping is not null)
            {
                var clippingTopLeft = NativeMethods.ConvertPixelToDIU(clipping.PointToScreen(new Point(0, 0)));
                var clippingYX = NativeMethods.ConvertPixelToDIU(clipping.PointToScreen(new Point(clipping.ActualWidth, clipping.ActualHeight)));

                // Min is applied before Max, so the left or top bound wins when the window is
                // larger than the clipping area. With a clip from 0 to 800 and a width of 300, a
                // Left of 600 becomes 500.
                arrowPointToLeft = Math.Max(clippingTopLeft.X, Math.Min(arrowPointToLeft, clippingYX.X - ActualWidth));
                arrowPointToTop = Math.Max(clippingTopLeft.Y, Math.Min(arrowPointToTop, clippingYX.Y - ActualHeight));
            }

            Left = arrowPointToLeft;
            Top = arrowPointToTop;
        }
    }
}

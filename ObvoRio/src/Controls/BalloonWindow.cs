/*
 * Shows a balloon as a separate top-level window that follows an element, the hosting control, and
 * takes its style, data context and timeout from it. On load it makes the window containing the
 * hosting control its owner and subscribes to move, resize, state and layout events of both. Each
 * of those events, and any size change of the balloon itself, reruns UpdatePosition. Unloading
 * removes the subscriptions and stops the timer. The balloon closes on timeout, when the hosting
 * control unloads, or on the Close command, which also turns the balloon setting off for later.
 */
namespace ObvoRio.Controls
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;

    using ObvoRio.Properties;
    using EvdaZa.Helper;

    public class BalloonWindow : Window
    {
        /// <summary>
        /// Set once in the constructor, which rejects null; supplies every value the balloon reads,
        /// from its style to its offsets.
        /// </summary>
        private BalloonTip hostingControl;
        /// <summary>
        /// Null unless the balloon loaded with an owner and a nonzero Timeout; cleared again on
        /// unload.
        /// </summary>
        private DispatcherTimer timeoutTimer;

        public BalloonWindow(BalloonTip hostingControl)
        {
            if (hostingControl == null)
            {
                throw new ArgumentNullException("hostingControl");
            }

            this.hostingControl = hostingControl;
            this.Loaded += this.self_Loaded;
            this.Unloaded += this.self_Unloaded;

            // Bindings in the window style resolve against the hosting control's properties
            // through this data context.
            this.DataContext = hostingControl;
            this.Style = hostingControl.WindowStyle;
            // An element in the style that raises ApplicationCommands.Close reaches
            // close_Executed, the only path here that also changes the saved setting.
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, this.close_Executed));
        }

        // Keywords: Initialization
        private void self_Loaded(object sender, RoutedEventArgs e)
        {
            // setup owner
            this.Owner = GetWindow(this.hostingControl);

            // setup events and timer only if owner window is found
            if (this.Owner == null)
            {
                // Without an owner no handlers are attached and no timer starts, so the balloon
                // moves only when its own size changes and does not close by itself.
                return;
            }

            try
            {
                // Activate owner window as balloon is visible, so that when the balloon is closed the parent window gets activated.
                this.Owner.Activate();
            }
            catch (Win32Exception ex)
            {
                // A failed activation is only traced; the subscriptions and the timer below are
                // set up anyway.
                Trace.TraceWarning("{0}", ex);
            }

            this.Owner.StateChanged += this.Owner_StateChanged;
            this.Owner.LocationChanged += this.Owner_LocationChanged;
            this.Owner.SizeChanged += this.Owner_SizeChanged;
            this.hostingControl.SizeChanged += this.hostingControl_SizeChanged;
            this.hostingControl.LayoutUpdated += this.hostingControl_LayoutUpdated;
            // Closing when the hosting control unloads keeps the balloon from outliving the
            // element it follows.
            this.hostingControl.Unloaded += this.hostingControl_Unloaded;

            // Start timer
            if (this.hostingControl.Timeout != TimeSpan.Zero)
            {
                // This constructor starts the timer at once, and timeoutTimer_Tick then closes the
                // window. ApplicationIdle priority lets the tick wait for pending input and
                // rendering. A zero Timeout means no automatic closing.
                this.timeoutTimer = new DispatcherTimer(
                    this.hostingControl.Timeout, DispatcherPriority.ApplicationIdle, this.timeoutTimer_Tick, Dispatcher.CurrentDispatcher);
            }

            // initial update
            this.UpdatePosition();
        }

        private void hostingControl_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        // Keywords: Unitialization
        private void self_Unloaded(object sender, RoutedEventArgs e)
        {
            // remove eventhandlers, stop timer
            if (this.Owner != null)
            {
                this.Owner.LocationChanged -= this.Owner_LocationChanged;
                this.Owner.SizeChanged -= this.Owner_SizeChanged;
                this.Owner.StateChanged -= this.Owner_StateChanged;

                this.Owner = null;
            }

            if (this.timeoutTimer != null)
            {
                this.timeoutTimer.Stop();
                this.timeoutTimer = null;
            }

            // These are removed unconditionally; removing a handler that was never added, as when
            // no owner was found, does nothing.
            this.hostingControl.Unloaded -= this.hostingControl_Unloaded;
            this.hostingControl.SizeChanged -= this.hostingControl_SizeChanged;
            this.hostingControl.LayoutUpdated -= this.hostingControl_LayoutUpdated;
        }

        private void timeoutTimer_Tick(object sender, EventArgs e)
        {
            this.Close();
        }

        private void close_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Closing comes first, so a failure while saving below is only traced and the balloon
            // is gone either way.
            this.Close();

            try
            {
                // Saving the cleared flag makes the choice last; closing by timeout or unload
                // leaves the setting as it is.
                Settings.Default.IsShowBalloonTip = false;
                Settings.Default.Save();
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            // activate owner window to avoid the balloon being hidden below parent window.
            if (this.Owner != null)
            {
                this.Owner.Activate();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // activate owner window to avoid the balloon being hidden below parent window.
            if (this.Owner != null)
            {
                this.Owner.Activate();
            }
        }

        /// <summary>
        /// This handler and the four below all recompute the position; LayoutUpdated can fire
        /// often, and UpdatePosition returns early while the hosting control is hidden.
        /// </summary>
        private void hostingControl_LayoutUpdated(object sender, EventArgs e)
        {
            this.UpdatePosition();
        }

        private void Owner_StateChanged(object sender, EventArgs e)
        {
            this.UpdatePosition();
        }

        private void Owner_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.UpdatePosition();
        }

        private void Owner_LocationChanged(object sender, EventArgs e)
        {
            this.UpdatePosition();
        }

        private void hostingControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.UpdatePosition();
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // The balloon's own size matters because the Right and Bottom placements subtract its
            // ActualWidth or ActualHeight.
            this.UpdatePosition();
        }

        private void UpdatePosition()
        {
            // A hidden hosting control has no screen position to follow, so the window stays where
            // it is.
            if (!this.hostingControl.IsVisible)
            {
                return;
            }

            // The anchor starts at the control's center and moves to an edge by the sign of each
            // offset. A positive HorizontalOffset picks the left edge and a negative one the
            // right. A positive VerticalOffset picks the bottom and a negative one the top. A zero
            // offset keeps the center on that axis.
            Point unitPoint = new Point(this.hostingControl.ActualWidth / 2, this.hostingControl.ActualHeight / 2);

            if (this.hostingControl.HorizontalOffset > 0)
            {
                unitPoint.X = 0;
            }

            if (this.hostingControl.HorizontalOffset < 0)
            {
                unitPoint.X = this.hostingControl.ActualWidth;
            }

            if (this.hostingControl.VerticalOffset > 0)
            {
                unitPoint.Y = this.hostingControl.ActualHeight;
            }

            if (this.hostingControl.VerticalOffset < 0)
            {
                unitPoint.Y = 0;
            }

            // Convert point into pixel point. HostingControl is an element within a window.
            Point hostingPixelPoint = NativeMethods.ConvertPixelToDIU(this.hostingControl.PointToScreen(unitPoint));

            // Example: a 100x40 control with HorizontalOffset 10 and VerticalOffset -5 is anchored
            // at its top-left corner. If that corner lands at (500, 300) in device-independent
            // units and HorizontalArrowOffset is 20, TopLeft gives top 300 + 5 = 305 and left 500
            // - 20 + 10 = 490.
            double left = 0;
            double top = 0;
            switch (this.hostingControl.ArrowPlacement)
            {
                // With no arrow, or one on a side, the balloon is placed as for the top corner on that side.
                default:
                case BalloonTipArrowPlacement.Left:
                case BalloonTipArrowPlacement.TopLeft:
                    top = hostingPixelPoint.Y - this.hostingControl.VerticalOffset;
                    left = hostingPixelPoint.X - this.hostingControl.HorizontalArrowOffset + this.hostingControl.HorizontalOffset;
                    break;
                // Right placements shift the balloon left by its own width; Bottom placements
                // below shift it up by its own height.
                case BalloonTipArrowPlacement.Right:
                case BalloonTipArrowPlacement.TopRight:
                    top = hostingPixelPoint.Y - this.hostingControl.VerticalOffset;
                    left = hostingPixelPoint.X - this.ActualWidth - this.hostingControl.HorizontalArrowOffset + this.hostingControl.HorizontalOffset;
                    break;
                case BalloonTipArrowPlacement.BottomLeft:
                    top = hostingPixelPoint.Y - this.ActualHeight - this.hostingControl.VerticalOffset;
                    left = hostingPixelPoint.X - this.hostingControl.HorizontalArrowOffset + this.hostingControl.HorizontalOffset;
                    break;
                case BalloonTipArrowPlacement.BottomRight:
                    top = hostingPixelPoint.Y - this.ActualHeight - this.hostingControl.VerticalOffset;
                    left = hostingPixelPoint.X - this.ActualWidth - this.hostingControl.HorizontalArrowOffset + this.hostingControl.HorizontalOffset;
                    break;
            }

            FrameworkElement clipElement = this.hostingControl.ClippingElement;
            if (clipElement != null)
            {
                Point topLeft = NativeMethods.ConvertPixelToDIU(clipElement.PointToScreen(new Point(0, 0)));
                Point bottomRight = NativeMethods.ConvertPixelToDIU(clipElement.PointToScreen(new Point(clipElement.ActualWidth, clipElement.ActualHeight)));

                // Clamping keeps the balloon inside the clipping element's screen rectangle. Max
                // is applied last, so a balloon wider than that area aligns with its left edge.
                // Example: an area 0..800 wide and a balloon 300 wide turn left 650 into min(650,
                // 500) = 500.
                left = Math.Max(topLeft.X, Math.Min(left, bottomRight.X - this.ActualWidth));
                top = Math.Max(topLeft.Y, Math.Min(top, bottomRight.Y - this.ActualHeight));
            }

            this.Left = left;
            this.Top = top;
        }
    }
}

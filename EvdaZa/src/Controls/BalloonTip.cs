/*
 * An anchor control that stays in the visual tree and shows its Content in a separate
 * BalloonWindow. IsBalloonVisible, which binds two-way by default, creates and shows the window or
 * hides it. The window uses this control as its DataContext and reads the placement, timeout and
 * clipping settings from it. The window is created only after the control has loaded, closed when
 * the control unloads, and when the window itself unloads the flag is reset to false so the
 * binding source learns the balloon is gone.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;

namespace EvdaZa.Controls
{
    /// <summary>
    /// Lets a XAML child element become the balloon's Content.
    /// </summary>
    [ContentProperty("Content")]
    public class BalloonTip : Control
    {
        /// <summary>
        /// Applied once when a window is created; a later change does not restyle a window that
        /// already exists.
        /// </summary>
        public static readonly DependencyProperty WindowStyleProperty = DependencyProperty.Register("WindowStyle", typeof(Style), typeof(BalloonTip));

        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(BalloonTip));

        /// <summary>
        /// Subtracted from the window's left position so the arrow drawn in the template lands on
        /// the anchor point.
        /// </summary>
        public static readonly DependencyProperty HorizontalArrowOffsetProperty = DependencyProperty.Register("HorizontalArrowOffset", typeof(double), typeof(BalloonTip));

        /// <summary>
        /// The sign chooses the anchor edge: positive uses the left edge and negative the right;
        /// the value also shifts the window sideways.
        /// </summary>
        public static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(BalloonTip));

        public static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.Register("VerticalOffset", typeof(double), typeof(BalloonTip));

        public static readonly DependencyProperty ArrowPlacementProperty = DependencyProperty.Register("ArrowPlacement", typeof(BalloonTipArrowPlacement), typeof(BalloonTip));

        /// <summary>
        /// TimeSpan.Zero, which is the default, means the window never closes on its own.
        /// </summary>
        public static readonly DependencyProperty TimeoutProperty = DependencyProperty.Register("Timeout", typeof(TimeSpan), typeof(BalloonTip));

        /// <summary>
        /// When set, the window's position is clamped inside this element's screen bounds.
        /// </summary>
        public static readonly DependencyProperty ClippingElementProperty = DependencyProperty.Register("ClippingElement", typeof(FrameworkElement), typeof(BalloonTip));

        public static readonly DependencyProperty IsBalloonVisibleProperty = DependencyProperty.Register("IsBalloonVisible", typeof(bool), typeof(BalloonTip), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, IsBalloonVisible_Changed));

        /// <summary>
        /// Set to true only when the Close command runs, not when the window times out or the
        /// anchor unloads.
        /// </summary>
        public static readonly DependencyProperty IsBalloonWindowClosedProperty = DependencyProperty.Register("IsBalloonWindowClosed", typeof(bool), typeof(BalloonTip), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Null when no window exists; the window is reused across hide and show and built again
        /// after it closes.
        /// </summary>
        private BalloonWindow balloonWindow;

        public Style WindowStyle
        {
            get { return (Style)GetValue(WindowStyleProperty); }
            set { SetValue(WindowStyleProperty, value); }
        }

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public double HorizontalArrowOffset
        {
            get { return (double)GetValue(HorizontalArrowOffsetProperty); }
            set { SetValue(HorizontalArrowOffsetProperty, value); }
        }

        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        public double VerticalOffset
        {
            get { return (double)GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }

        public BalloonTipArrowPlacement ArrowPlacement
        {
            get { return (BalloonTipArrowPlacement)GetValue(ArrowPlacementProperty); }
            set { SetValue(ArrowPlacementProperty, value); }
        }

        public TimeSpan Timeout
        {
            get { return (TimeSpan)GetValue(TimeoutProperty); }
            set { SetValue(TimeoutProperty, value); }
        }

        public FrameworkElement ClippingElement
        {
            get { return (FrameworkElement)GetValue(ClippingElementProperty); }
            set { SetValue(ClippingElementProperty, value); }
        }

        public bool IsBalloonVisible
        {
            get { return (bool)GetValue(IsBalloonVisibleProperty); }
            set { SetValue(IsBalloonVisibleProperty, value); }
        }

        public bool IsBalloonWindowClosed
        {
            get { return (bool)GetValue(IsBalloonWindowClosedProperty); }
            set { SetValue(IsBalloonWindowClosedProperty, value); }
        }

        public BalloonTip()
        {
            Loaded += self_Loaded;
            Unloaded += self_Unloaded;
        }


        #region Events

        private void self_Loaded(object sender, RoutedEventArgs e)
        {
            // Deferred so that a value set before loading takes effect once IsLoaded is true.
            this.Dispatcher.BeginInvoke(new Action(() => this.IsBalloonVisible_Changed()));
        }

        private void self_Unloaded(object sender, RoutedEventArgs e)
        {
            // Closing, clearing the reference and resetting the flag are deferred to a later
            // dispatcher pass. Setting the flag does not reopen the window, because the control is
            // no longer loaded.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (balloonWindow is not null)
                {
                    balloonWindow.Close();
                    balloonWindow = null;
                    IsBalloonVisible = false;
                }
            }));
        }

        private static void IsBalloonVisible_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var balloonTip = d as BalloonTip;

            balloonTip?.IsBalloonVisible_Changed();
        }

        private void IsBalloonVisible_Changed()
        {
            // While the control is unloaded, the value is only stored, and self_Loaded applies it
            // later.
            if (!IsLoaded)
                return;

            if (IsBalloonVisible)
            {
                if (balloonWindow is null)
                {
                    balloonWindow = new BalloonWindow(this);
                    balloonWindow.Unloaded += balloonWindow_Unloaded;
                }

                balloonWindow.Show();
            }
            else
            {
                if (balloonWindow is not null)
                    balloonWindow.Hide();
            }
        }

        /// <summary>
        /// Runs whenever the window unloads: after a timeout, after the Close command, or after the
        /// anchor unloads. The flag is reset while the reference is still set, and then the
        /// reference is dropped so the next true builds a new window.
        /// </summary>
        private void balloonWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            if (balloonWindow is not null)
            {
                IsBalloonVisible = false;
                balloonWindow.Unloaded -= balloonWindow_Unloaded;
                balloonWindow = null;
            }
        }

        #endregion
    }
}

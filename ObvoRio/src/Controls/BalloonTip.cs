/*
 * Shows this control's Content in a separate BalloonWindow whose visibility follows the two-way
 * IsBalloonVisible property, gated by the IsShowBalloonTip user setting. Loading switches the
 * balloon on and unloading closes it, both deferred through the dispatcher. The window is created
 * on first show, hidden rather than closed when switched off, and dropped when it unloads. The
 * style, offset, arrow, timeout and clipping properties are not read in this class; BalloonWindow
 * is handed this control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;
using System.Windows.Markup;
using System.Windows.Interop;
using ObvoRio.Properties;

namespace ObvoRio.Controls
{
	[ContentProperty("Content")]
	public class BalloonTip : Control
	{
		BalloonWindow balloonWindow;

		public static readonly DependencyProperty WindowStyleProperty =
			DependencyProperty.Register("WindowStyle", typeof(Style), typeof(BalloonTip)
			);

		public Style WindowStyle
		{
			get { return (Style)GetValue(WindowStyleProperty); }
			set { SetValue(WindowStyleProperty, value); }
		}

		public static readonly DependencyProperty ContentProperty =
			DependencyProperty.Register("Content", typeof(object), typeof(BalloonTip)
			);

		public object Content
		{
			get { return GetValue(ContentProperty); }
			set { SetValue(ContentProperty, value); }
		}

		public static readonly DependencyProperty HorizontalArrowOffsetProperty =
			DependencyProperty.Register("HorizontalArrowOffset", typeof(double), typeof(BalloonTip));

		public double HorizontalArrowOffset
		{
			get { return (double)GetValue(HorizontalArrowOffsetProperty); }
			set { SetValue(HorizontalArrowOffsetProperty, value); }
		}

		public static readonly DependencyProperty HorizontalOffsetProperty =
			DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(BalloonTip));

		public double HorizontalOffset
		{
			get { return (double)GetValue(HorizontalOffsetProperty); }
			set { SetValue(HorizontalOffsetProperty, value); }
		}

		public static readonly DependencyProperty VerticalOffsetProperty =
			DependencyProperty.Register("VerticalOffset", typeof(double), typeof(BalloonTip));

		public double VerticalOffset
		{
			get { return (double)GetValue(VerticalOffsetProperty); }
			set { SetValue(VerticalOffsetProperty, value); }
		}

		public static readonly DependencyProperty ArrowPlacementProperty =
			DependencyProperty.Register("ArrowPlacement", typeof(BalloonTipArrowPlacement), typeof(BalloonTip));

		public BalloonTipArrowPlacement ArrowPlacement
		{
			get { return (BalloonTipArrowPlacement)GetValue(ArrowPlacementProperty); }
			set { SetValue(ArrowPlacementProperty, value); }
		}

		public static readonly DependencyProperty TimeoutProperty =
			DependencyProperty.Register("Timeout", typeof(TimeSpan), typeof(BalloonTip));

		public TimeSpan Timeout
		{
			get { return (TimeSpan)GetValue(TimeoutProperty); }
			set { SetValue(TimeoutProperty, value); }
		}

		public static readonly DependencyProperty ClippingElementProperty =
			DependencyProperty.Register("ClippingElement", typeof(FrameworkElement), typeof(BalloonTip));

		public FrameworkElement ClippingElement
		{
			get { return (FrameworkElement)GetValue(ClippingElementProperty); }
			set { SetValue(ClippingElementProperty, value); }
		}

		public BalloonTip()
		{
			Loaded += this.self_Loaded;
			Unloaded += this.self_Unloaded;
		}

		void self_Loaded(object sender, RoutedEventArgs e)
		{
			// Setting the property and then calling the handler directly makes the balloon show
			// even when IsBalloonVisible was already true, because an unchanged value fires no
			// change callback.
			Dispatcher.BeginInvoke(new Action(() =>
				{
					IsBalloonVisible = true;
					IsBalloonVisible_Changed();
				}));
		}

		void self_Unloaded(object sender, RoutedEventArgs e)
		{
			// The null check covers a balloon that was never created or has already been dropped.
			Dispatcher.BeginInvoke(new Action(() =>
			{
				if (balloonWindow != null)
				{
					balloonWindow.Close();
					balloonWindow = null;
					IsBalloonVisible = false;
				}
			}));
		}

		/// <summary>
		/// Two-way by default, so a bound source also receives the false written when the balloon
		/// closes or unloads.
		/// </summary>
		public static readonly DependencyProperty IsBalloonVisibleProperty =
			DependencyProperty.Register("IsBalloonVisible", typeof(bool), typeof(BalloonTip),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, IsBalloonVisible_Changed));

		public bool IsBalloonVisible
		{
			get { return (bool)GetValue(IsBalloonVisibleProperty); }
			set { SetValue(IsBalloonVisibleProperty, value); }
		}

		static void IsBalloonVisible_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var balloonTip = d as BalloonTip;
			if (balloonTip != null)
				balloonTip.IsBalloonVisible_Changed();
		}

		void IsBalloonVisible_Changed()
		{
			// Changes made before loading are ignored; self_Loaded applies the state afterwards.
			if (!IsLoaded)
				return;

			// The user setting wins: with IsShowBalloonTip off, the balloon stays hidden even
			// while IsBalloonVisible is true.
			if (IsBalloonVisible && Settings.Default.IsShowBalloonTip)
			{
				// A single window is reused across show and hide cycles.
				if (balloonWindow == null)
				{
					balloonWindow = new BalloonWindow(this);
					balloonWindow.Unloaded += balloonWindow_Unloaded;
				}
				balloonWindow.Show();
			}
			else
			{
				if (balloonWindow != null)
					balloonWindow.Hide();
			}
		}

		/// <summary>
		/// Resets the flag and drops the reference so the next show builds a new window. Nothing
		/// happens once the reference is already cleared.
		/// </summary>
		void balloonWindow_Unloaded(object sender, RoutedEventArgs e)
		{
			if (balloonWindow != null)
			{
				IsBalloonVisible = false;
				balloonWindow.Unloaded -= balloonWindow_Unloaded;
				balloonWindow = null;
			}
		}
	}
}

/*
 * Slider that sets the two-way IsZooming property to true while its thumb is dragged or the left
 * mouse button is held on it, and back to false on release.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ObvoRio.Controls
{
	public class ZoomSlider : Slider
	{
		public static readonly DependencyProperty IsZoomingProperty = DependencyProperty.Register(
			"IsZooming",
			typeof(bool),
			typeof(ZoomSlider),
			new FrameworkPropertyMetadata
			{
				BindsTwoWayByDefault = true
			}
		);

		public bool IsZooming
		{
			get { return (bool)GetValue(IsZoomingProperty); }
			set { SetValue(IsZoomingProperty, value); }
		}

		/// <summary>
		/// Set before the base call, and cleared only after the base call in the completion
		/// handlers, so value changes raised by the base handling happen while IsZooming is true.
		/// </summary>
		protected override void OnThumbDragStarted(DragStartedEventArgs e)
		{
			IsZooming = true;
			base.OnThumbDragStarted(e);
		}

		protected override void OnThumbDragCompleted(DragCompletedEventArgs e)
		{
			base.OnThumbDragCompleted(e);
			IsZooming = false;
		}

		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			IsZooming = true;
			base.OnPreviewMouseLeftButtonDown(e);
		}

		protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonUp(e);
			IsZooming = false;
		}
	}
}

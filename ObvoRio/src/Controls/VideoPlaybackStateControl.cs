/*
 * Anchor control whose child window is a VideoPlaybackStateWindow, which is given this control so
 * it can bind to its DataContext. Changes to the current anchor point and the opacity are copied
 * onto that window.
 */
using System.Windows;

using ObvoRio.Helper;

namespace ObvoRio.Controls
{
	public class VideoPlaybackStateControl : Anchor
	{
		#region Properties
		protected VideoPlaybackStateWindow Child
		{
			get { return (VideoPlaybackStateWindow) base.Child; }
		}
		#endregion

		#region Overrides
		protected override Window CreateChild()
		{
			return new VideoPlaybackStateWindow(this);
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			VideoPlaybackStateWindow child = this.Child;
			// Until the child exists, changes only reach the base class.
			if (child == null)
			{
				base.OnPropertyChanged(e);
				return;
			}

			if (e.Property == CurrentAnchorPointProperty)
			{
				child.AnchorPoint = this.CurrentAnchorPoint;
			}
			else if (e.Property == OpacityProperty)
			{
				child.Opacity = (double)e.NewValue;				
			}

			base.OnPropertyChanged(e);
		}
		#endregion
	}
}

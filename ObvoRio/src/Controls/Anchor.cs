/*
 * Keeps a separate child window placed against this control's rectangle on screen, and follows the
 * host window as it moves or resizes. On load the control finds its host window and gets the child
 * from CreateChild, unless InitializeChild has already made one. It then sets the child's Owner
 * according to ZOrder, places the child and shows it. UpdateChildPosition does all the placing,
 * triggered by host moves and resizes, child resizes and visibility changes. It either parks the
 * child far off screen or aligns a point of the child to a point of this control, trying fallback
 * anchor points while the result lies off screen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using EvdaZa;

namespace ObvoRio.Controls
{
	/// <summary>
	/// Anchor anchors a child window to a parent.
	/// 
	/// The child is kept in sync with parameters defined:
	///		- CreateChild is invoked to create the child to be anchored.
	///		- Anchor assigns the host property of the child with its own host e.g. Owner = host.
	///		- UpdateChildPosition is invoked to position the child when necessary.
	///		- child_SizeChanged is invoked to always keep the child in sync with its own size.
	/// </summary>
	public abstract class Anchor : Control
	{
		/// <summary>
		/// Read on load to choose the child's Owner: AboveCurrentWindow makes the host window the
		/// owner, and any other value makes the host's own owner the owner.
		/// </summary>
		public static readonly DependencyProperty ZOrderProperty = DependencyProperty.Register("ZOrder", typeof(ZOrder),
			typeof(Anchor), new UIPropertyMetadata(ZOrder.AboveCurrentWindow));

		/// <summary>
		/// Points on this control the child can attach to. Only the first is used unless fallbacks
		/// are needed, and a point's index here selects the matching entry in AnchoredPoints.
		/// </summary>
		public static readonly DependencyProperty AnchorPointsProperty = DependencyProperty.Register("AnchorPoints", typeof(IList<AnchorPoint>), 
			typeof(Anchor), new UIPropertyMetadata(new List<AnchorPoint>() { AnchorPoint.Center }));

		/// <summary>
		/// Set by UpdateChildPosition to the anchor point it actually used after trying fallbacks.
		/// </summary>
		public static readonly DependencyProperty CurrentAnchorPointProperty = DependencyProperty.Register("CurrentAnchorPoint", typeof(AnchorPoint),
			typeof(Anchor), new UIPropertyMetadata(AnchorPoint.Center));

		/// <summary>
		/// Points on the child that are laid onto the anchor point. When the count equals
		/// AnchorPoints' count, entries pair up by index; otherwise the first entry serves every
		/// anchor.
		/// </summary>
		public static readonly DependencyProperty AnchoredPointsProperty = DependencyProperty.Register("AnchoredPoints", typeof(IList<AnchoredPoint>), 
			typeof(Anchor), new UIPropertyMetadata(new List<AnchoredPoint>() { AnchoredPoint.Center }));

		/// <summary>
		/// Anchor points tried in order for as long as the computed child position is off screen.
		/// </summary>
		public static readonly DependencyProperty AnchorPointFallbackProperty = DependencyProperty.Register("AnchorPointFallback", typeof(IList<AnchorPoint>),
			typeof(Anchor), new UIPropertyMetadata(new List<AnchorPoint>()));

		public ZOrder ZOrder
		{
			get { return (ZOrder)GetValue(ZOrderProperty); }
			set { SetValue(ZOrderProperty, value); }
		}

		[TypeConverter(typeof(EnumValueListConverter<AnchorPoint>))]
		public IList<AnchorPoint> AnchorPoints
		{
			get { return (IList<AnchorPoint>)GetValue(AnchorPointsProperty); }
			set { SetValue(AnchorPointsProperty, value); }
		}

		public AnchorPoint CurrentAnchorPoint
		{
			get { return (AnchorPoint)GetValue(CurrentAnchorPointProperty); }
			set { SetValue(CurrentAnchorPointProperty, value); }
		}

		[TypeConverter(typeof(EnumValueListConverter<AnchoredPoint>))]
		public IList<AnchoredPoint> AnchoredPoints
		{
			get { return (IList<AnchoredPoint>)GetValue(AnchoredPointsProperty); }
			set { SetValue(AnchoredPointsProperty, value); }
		}

		[TypeConverter(typeof(EnumValueListConverter<AnchorPoint>))]
		public IList<AnchorPoint> AnchorPointFallbacks
		{
			get { return (IList<AnchorPoint>)GetValue(AnchorPointFallbackProperty); }
			set { SetValue(AnchorPointFallbackProperty, value); }
		}

		/// <summary>
		/// When true, UpdateChildPosition moves the child to offscreenOffset instead of anchoring
		/// it. It is set from the child's height and this control's Visibility.
		/// </summary>
		protected bool ForceOffScreen { get; set; } 

		Window host;
		Window child;
		/// <summary>
		/// Parking position in screen DIUs, used to put the child out of view by moving it rather
		/// than hiding it.
		/// </summary>
		Point offscreenOffset = new Point(-10000, -10000);

		/// <summary>
		/// Fractions of this control's width and height. For example, BottomCenter (0.5, 1) means
		/// half the width across and the full height down from the top-left corner.
		/// </summary>
		readonly Dictionary<AnchorPoint, Vector> anchorPointToOffset = new Dictionary<AnchorPoint, Vector>()
		{
			{ AnchorPoint.TopLeft, new Vector(0, 0) },
			{ AnchorPoint.TopCenter, new Vector(0.5, 0) },
			{ AnchorPoint.TopRight, new Vector(1, 0) },
			{ AnchorPoint.CenterLeft, new Vector(0, 0.5) },
			{ AnchorPoint.Center, new Vector(0.5, 0.5) },
			{ AnchorPoint.CenterRight, new Vector(1, 0.5) },
			{ AnchorPoint.BottomLeft, new Vector(0, 1) },
			{ AnchorPoint.BottomCenter, new Vector(0.5, 1) },
			{ AnchorPoint.BottomRight, new Vector(1, 1) }
		};

		/// <summary>
		/// The same fractions applied to the child's size and subtracted, so that the named point
		/// of the child lands on the anchor point.
		/// </summary>
		readonly Dictionary<AnchoredPoint, Vector> anchoredPointToOffset = new Dictionary<AnchoredPoint, Vector>()
		{
			{ AnchoredPoint.Northwest, new Vector(0, 0) },
			{ AnchoredPoint.North, new Vector(0.5, 0) },
			{ AnchoredPoint.Northeast, new Vector(1, 0) },
			{ AnchoredPoint.West, new Vector(0, 0.5) },
			{ AnchoredPoint.Center, new Vector(0.5, 0.5) },
			{ AnchoredPoint.East, new Vector(1, 0.5) },
			{ AnchoredPoint.Southwest, new Vector(0, 1) },
			{ AnchoredPoint.South, new Vector(0.5, 1) },
			{ AnchoredPoint.Southeast, new Vector(1, 1) }
		};

		protected Anchor()
		{
			Focusable = false;
			// Each control gets lists of its own, so adding points to one leaves the shared defaults alone.
			SetCurrentValue(AnchorPointsProperty, new List<AnchorPoint>() { AnchorPoint.Center });
			SetCurrentValue(AnchoredPointsProperty, new List<AnchoredPoint>() { AnchoredPoint.Center });
			SetCurrentValue(AnchorPointFallbackProperty, new List<AnchorPoint>());
			// Setup waits for Loaded because Window.GetWindow only finds a host once the control
			// sits in a window's tree.
			Loaded += self_Loaded;
			Unloaded += self_Unloaded;
		}

		/// <summary>
		/// Called by self_Loaded only while child is null. Because self_Unloaded closes and clears
		/// the child, each reload builds a new window.
		/// </summary>
		abstract protected Window CreateChild();

		protected Window Child => child;

		/// <summary>
		/// Creates the child before the control loads; self_Loaded then reuses it instead of
		/// calling CreateChild.
		/// </summary>
		protected void InitializeChild()
		{
			child = CreateChild();
		}

		void self_Loaded(object sender, RoutedEventArgs e)
		{
			// Kept so that self_Unloaded can detach the same handlers and child_Activated can
			// reactivate this window.
			host = Window.GetWindow(this);
			host.LocationChanged += host_LocationChanged;
			host.SizeChanged += host_SizeChanged;

			if(child == null)
				child = CreateChild();

			// These handlers are attached on every load and detached in self_Unloaded.
			child.Activated += child_Activated;
			child.SizeChanged += child_SizeChanged;
			if (ZOrder == ZOrder.AboveCurrentWindow)
				child.Owner = host;
			else
				child.Owner = host.Owner;

			// The position is set before Show, so the child first appears at its anchored place.
			UpdateChildPosition();
			child.Show();
		}

		private void child_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// The child is parked off screen when it is less than 3 units tall or this control is
			// not Visible.
			ForceOffScreen = e.NewSize.Height < 3 || Visibility != Visibility.Visible;
			UpdateChildPosition();
		}

		/// <summary>
		/// A failure to read this control's screen position reaches here as InternalException from
		/// GetChildPositionFor; it is traced and the child stays where it was.
		/// </summary>
		protected void UpdateChildPosition()
		{
			try
			{
				var child = this.child;
				if (ForceOffScreen)
				{
					if (child != null)
					{
						child.Top = offscreenOffset.Y;
						child.Left = offscreenOffset.X;
					}
				}
				else
				{
					// With no anchor points, nothing moves and a warning is traced.
					if (!AnchorPoints.Any())
					{
						Trace.TraceWarning("UpdateChildPosition does not work. No anchor points in the list.");
						return;
					}

					AnchorPoint anchorPoint = AnchorPoints.First();
					// The first guess pairs the first anchor point with the first anchored point.
					Point childPosition = GetChildPositionFor(anchorPoint, AnchoredPoints.First());

					// Index pairing applies only when both lists have equal counts. For example,
					// AnchorPoints {BottomCenter, TopCenter} with AnchoredPoints {North, South}
					// pairs a TopCenter fallback with South, while a single AnchoredPoints entry
					// is used for every fallback.
					bool useFirstAnchoredPoint = AnchoredPoints.Count() != AnchorPoints.Count();

					// Check for fallback points
					for (int idx = 0; IsOffScreen(childPosition) && idx < AnchorPointFallbacks.Count; idx++)
					{
						// The loop stops at the first fallback whose position is on screen. If all
						// of them are off screen, the last fallback's position is used anyway.
						AnchorPoint tryThisAnchorPoint = AnchorPointFallbacks.ElementAt(idx);

						AnchoredPoint tryThisAnchoredPoint;
						// A fallback that is not listed in AnchorPoints has no paired entry, so it
						// also uses the first anchored point.
						if (useFirstAnchoredPoint || !AnchorPoints.Contains(tryThisAnchorPoint))
						{
							tryThisAnchoredPoint = AnchoredPoints.First();
						}
						else
						{
							int anchoredPointIdx = AnchorPoints.IndexOf(tryThisAnchorPoint);
							tryThisAnchoredPoint = AnchoredPoints.ElementAt(anchoredPointIdx);
						}

						childPosition = GetChildPositionFor(tryThisAnchorPoint, tryThisAnchoredPoint);

						anchorPoint = tryThisAnchorPoint;
					}

					// Updated only on this anchored path; parking off screen leaves the previously
					// reported point in place.
					CurrentAnchorPoint = anchorPoint;

					if(child != null)
					{
						child.Top = childPosition.Y;
						child.Left = childPosition.X;
					}
				}
			}
			catch (InternalException exception)
			{ 
				Trace.TraceWarning("UpdatePosition failed {0}", exception);
			}
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			if (e.Property == UIElement.VisibilityProperty)
			{
				// A value other than Visible always forces off screen. Visible still forces it
				// while the child is missing or less than 3 units tall, which is the same height
				// rule as child_SizeChanged.
				var newForceOffScreenValue = ((Visibility)e.NewValue != Visibility.Visible) || ((Visibility)e.NewValue == Visibility.Visible && (this.child == null || this.child.ActualHeight < 3));

				// Repositions only when the flag flips. For example, going from Hidden to
				// Collapsed keeps it true and moves nothing.
				if (ForceOffScreen != newForceOffScreenValue)
				{
					ForceOffScreen = newForceOffScreenValue;
					UpdateChildPosition();
				}
			}

			base.OnPropertyChanged(e);
		}

		/// <summary>
		/// Converts the DIU point to pixels to find the monitor that contains it, then tests it
		/// against that monitor's working area. Negative DIU coordinates count as off screen, as do
		/// pixel coordinates beyond the right or bottom edge.
		/// </summary>
		public static bool IsOffScreen(Point point)
		{
			System.Drawing.Point p = new System.Drawing.Point(NativeMethods.ConvertDIUToPixel(point.X), NativeMethods.ConvertDIUToPixel(point.Y));
			System.Drawing.Rectangle rc = System.Windows.Forms.Screen.FromPoint(p).WorkingArea;
			return (point.X < 0 || point.Y < 0 || p.X > rc.Right || p.Y > rc.Bottom);
		}

		private Point GetChildPositionFor(AnchorPoint anchorPoint, AnchoredPoint anchoredPoint)
		{
			var position = new Point();
			try
			{
				// This control's origin in screen pixels, converted to DIUs so that offsets based
				// on ActualWidth and ActualHeight can be added. PointToScreen throws
				// InvalidOperationException when the visual has no presentation source.
				position = NativeMethods.ConvertPixelToDIU(PointToScreen(new Point(0, 0)));
			}
			catch (System.InvalidOperationException e)
			{
				// Wrapped as InternalException so that the catch in UpdateChildPosition traces it
				// instead of letting it escape an event handler.
				throw new InternalException("The visual might be disconnected at this point.", e);
			}

			// Example: a control at (100, 200) sized 80x20 with anchor BottomCenter (0.5, 1) gives
			// (140, 220). A 60x30 child anchored at North (0.5, 0) then subtracts (30, 0), so its
			// top-left goes to (110, 220), centred under the control.
			var offset = anchorPointToOffset[anchorPoint];
			position.X += offset.X * ActualWidth;
			position.Y += offset.Y * ActualHeight;
			offset = anchoredPointToOffset[anchoredPoint];
			position.X -= offset.X * child.ActualWidth;
			position.Y -= offset.Y * child.ActualHeight;
			return position;
		}

		void self_Unloaded(object sender, RoutedEventArgs e)
		{
			// Host handlers are removed only if a host was found on load.
			if (host != null)
			{
				host.LocationChanged -= host_LocationChanged;
				host.SizeChanged -= host_SizeChanged;
			}

			if (child != null)
			{
				child.Activated -= child_Activated;
				child.SizeChanged -= child_SizeChanged;

				child.Close();
				child = null;
			}
		}

		void child_Activated(object sender, EventArgs e)
		{
			// Whenever the child becomes active, the host window is activated in its place.
			host.Activate();
		}

		/// <summary>
		/// Host moves and host resizes both re-run the full placement, including the fallbacks.
		/// </summary>
		void host_LocationChanged(object sender, EventArgs e)
		{
			UpdateChildPosition();
		}

		void host_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			UpdateChildPosition();
		}
	}
}

/*
 * Keeps a movable, resizable crop rectangle inside layoutRoot, stored as the sizes of four grid
 * tracks (left, width, top, height) and mirrored as 0–1 fractions in NormalizedSelection. Mouse
 * handlers capture a handle on button-down, then on each move either translate the rectangle or
 * resize it around an anchor point picked by the handle's Directions name, with an optional fixed
 * or Shift-held aspect ratio and Ctrl-centred sizing. Mouse edits, rotation and AspectRatio go
 * through the Selection setter, which clips to Bounds and refreshes NormalizedSelection. When
 * layoutRoot resizes, the tracks are rescaled from those fractions, or Reset builds a default when
 * none exist.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using EvdaZa.Extensions;

namespace EvdaZa.Controls
{
    public partial class SelectionRectangleControl
    {
        /// <summary>
        /// Pointer position and selection saved at button-down; every move is computed from these,
        /// so each result depends only on the total drag distance.
        /// </summary>
        private Point mouseDownPosition;
        private Rect mouseDownSelection;
        /// <summary>
        /// Fixed width/height ratio; 0 means unconstrained.
        /// </summary>
        private double aspectRatio;
        /// <summary>
        /// Ctrl state is sampled at button-down only, so pressing Ctrl mid-drag does not switch to
        /// centred sizing.
        /// </summary>
        private bool controlKeyPressed;

        public SelectionRectangleControl()
        {
            this.InitializeComponent();

            // Re-derives the tracks from NormalizedSelection whenever the host area changes size.
            layoutRoot.SizeChanged += new System.Windows.SizeChangedEventHandler(layoutRoot_SizeChanged);
        }
        
        public double AspectRatio
        {
            get
            {
                return this.aspectRatio;
            }
            set
            {
                // This method doesn't support rotating
                this.aspectRatio = value;

                // Zero turns the lock off and leaves the current selection untouched.
                if (this.aspectRatio != 0)
                {
                    // Starts from the zoom-adjusted bounds rather than the current selection,
                    // giving the largest centred rectangle of that shape. Example: bounds 800x600,
                    // ratio 2: width 1200 fails IsValidSelection, so the fallback keeps width 800,
                    // sets height 400 and centres it at (400,300).
                    Rect newSelection = this.ZoomAdjustedBounds;
                    Point center = newSelection.CenterPoint();
                    newSelection.Width = newSelection.Height * this.aspectRatio;
                    newSelection.Offset(center - newSelection.CenterPoint());
                    if (!this.IsValidSelection(newSelection))
                    {
                        newSelection = this.ZoomAdjustedBounds;
                        newSelection.Height = newSelection.Width / this.aspectRatio;
                        newSelection.Offset(center - newSelection.CenterPoint());
                    }

                    this.Selection = newSelection;
                }
            }
        }

        //Rotates selected area, center of the selection stays the same
        public void RotateSelectedRectangle()
        {
            Rect oldSelection = Selection;
            double aspectRatio = 0.0;

            // Inverting swaps the orientation, e.g. 2 becomes 0.5. Assigning AspectRatio runs its
            // setter, which rewrites Selection, but the rotation below works from oldSelection
            // captured earlier. With no ratio lock nothing is rotated.
            if (AspectRatio != 0)
            {
                aspectRatio = AspectRatio = 1/AspectRatio;
            }

            if (aspectRatio != 0)
            {
                Rect bounds = Bounds;
                Point center = oldSelection.CenterPoint();
                // Width and height are swapped with the origin at (0,0); the offsets that follow
                // position the rectangle.
                Rect newSelection = new Rect { Width = oldSelection.Height, Height = oldSelection.Width };
                bool overflow = false;

                // An overflowing width is clamped to the bounds width and the height re-derived
                // from the ratio; only Y is centred on the old centre, X stays 0.
                if (newSelection.Width > bounds.Width) 
                {
                    newSelection.Width  = bounds.Width;
                    newSelection.Height = newSelection.Width / aspectRatio;

                    // Offset below is done vertically, because after the rotation we always have right (left) negative space in video player
                    newSelection.Offset(0, center.Y - (newSelection.Height/2));
                    overflow = true;
                }

                // Both clamps can fire in turn; this one then re-derives the width from the
                // clamped height.
                if (newSelection.Height > bounds.Height) 
                {
                    newSelection.Height = bounds.Height;
                    newSelection.Width = newSelection.Height * aspectRatio;

                    // Offset below is done horizontally, because after the rotation we always have top (bottom) negative space in video player
                    newSelection.Offset(center.X - (newSelection.Width / 2), 0);
                    overflow = true;
                }

                // Without clamping, the swapped rectangle is centred on the old centre.
                if (!overflow)
                {
                    newSelection.Offset(center - newSelection.CenterPoint());
                }

                // These four corrections shift any part still outside Bounds back inside without
                // resizing; e.g. a rectangle at Left -30 moves 30 to the right.
                double leftCorrection = bounds.Left - newSelection.Left;
                if (leftCorrection > 0)
                {
                    newSelection.Offset(leftCorrection, 0);
                }

                double rightCorrection = bounds.Right - newSelection.Right;
                if (rightCorrection < 0)
                {
                    newSelection.Offset(rightCorrection, 0);
                }

                double topCorrection = bounds.Top - newSelection.Top;
                if (topCorrection > 0)
                {
                    newSelection.Offset(0, topCorrection);
                }

                double bottomCorrection = bounds.Bottom - newSelection.Bottom;
                if (bottomCorrection < 0)
                {
                    newSelection.Offset(0, bottomCorrection);
                }

                this.Selection = newSelection;
            }
        }

        /// <summary>
        /// Selection as fractions of layoutRoot's actual size, e.g. a left track of 200 and width
        /// 400 in an 800-wide root give X 0.25 and Width 0.5. Rect.Empty means no fractions have
        /// been computed yet.
        /// </summary>
        public Rect NormalizedSelection
        {
            get { return (Rect)GetValue(NormalizedSelectionProperty); }
            set { SetValue(NormalizedSelectionProperty, value); }
        }

        public static readonly DependencyProperty NormalizedSelectionProperty =
            DependencyProperty.Register("NormalizedSelection", typeof(Rect), typeof(SelectionRectangleControl), new PropertyMetadata(Rect.Empty));

        /// <summary>
        /// Used by ZoomAdjustedBounds, which starts its bounds at the negated value when
        /// TargetContainer is narrower than layoutRoot.
        /// </summary>
        public double LeftImageOffset
        {
            get { return (double)GetValue(LeftImageOffsetProperty); }
            set { SetValue(LeftImageOffsetProperty, value); }
        }
        public static readonly DependencyProperty LeftImageOffsetProperty = DependencyProperty.Register("LeftImageOffset",
            typeof(double),
            typeof(SelectionRectangleControl),
            new PropertyMetadata(0.0));

        /// <summary>
        /// Vertical counterpart of LeftImageOffset.
        /// </summary>
        public double TopImageOffset 
        {
            get { return (double)GetValue(TopImageOffsetProperty); }
            set { SetValue(TopImageOffsetProperty, value); }
        }
        public static readonly DependencyProperty TopImageOffsetProperty = DependencyProperty.Register("TopImageOffset",
            typeof(double), 
            typeof(SelectionRectangleControl),
            new PropertyMetadata(0.0));

        /// <summary>
        /// When its actual size is smaller than layoutRoot, it narrows ZoomAdjustedBounds on that
        /// axis; null means the full layoutRoot is used.
        /// </summary>
        public FrameworkElement TargetContainer
        {
            get { return (FrameworkElement)GetValue(TargetContainerProperty); }
            set { SetValue(TargetContainerProperty, value); }
        }
        public static readonly DependencyProperty TargetContainerProperty = DependencyProperty.Register("TargetContainer",
            typeof(FrameworkElement),
            typeof(SelectionRectangleControl),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Whole layoutRoot area in its own coordinates with origin (0,0); clipping and validation
        /// use this, not ZoomAdjustedBounds.
        /// </summary>
        private Rect Bounds
        {
            get
            {
                return new Rect(0, 0, layoutRoot.ActualWidth, layoutRoot.ActualHeight);
            }
        }

        /// <summary>
        /// Each axis is chosen separately. Example: root 800 wide, container 600, LeftImageOffset
        /// 100 gives X -100 and Width 600; a container at least as wide as the root gives X 0 and
        /// Width 800.
        /// </summary>
        private Rect ZoomAdjustedBounds
        {
            get 
            {
                if(this.TargetContainer != null)
                {
                    Rect bounds = new  Rect();

                    if(this.TargetContainer.ActualWidth < layoutRoot.ActualWidth)
                    {
                        bounds.X = -this.LeftImageOffset;
                        bounds.Width = this.TargetContainer.ActualWidth;
                    }
                    else
                    {
                        bounds.X = 0;
                        bounds.Width = layoutRoot.ActualWidth;
                    }

                    if (this.TargetContainer.ActualHeight < layoutRoot.ActualHeight)
                    {
                        bounds.Y = -this.TopImageOffset;
                        bounds.Height = this.TargetContainer.ActualHeight;
                    }
                    else
                    {
                        bounds.Y = 0;
                        bounds.Height = layoutRoot.ActualHeight;
                    }

                    return bounds;
                }

                return Bounds;
            }
        }

        /// <summary>
        /// Reads and writes the selection as the four grid tracks: left and top give the origin,
        /// width and height the size.
        /// </summary>
        private Rect Selection
        {
            get 
            {
                // Need to update layout in case of selection is changed just after crop setting opening
                this.UpdateLayout();

                return new Rect(left.ActualWidth, top.ActualHeight, width.ActualWidth, height.ActualHeight); 
            }
            set 
            {
                // Clips to Bounds first; a result that HasEmptyArea reports as empty is ignored
                // and the old tracks stay.
                value.Intersect(Bounds);

                if (value.HasEmptyArea())
                    return;

                left.Width = new GridLength(value.Left);
                top.Height = new GridLength(value.Top);
                width.Width = new GridLength(value.Width);
                height.Height = new GridLength(value.Height);

                // Keeps NormalizedSelection in step so a later resize restores the same relative
                // region.
                this.CalculateNormalizedSelection();
            }
        }

        /// <summary>
        /// Divisors used by Reset: with the defaults 4 and 2, an 800-wide area gets left 200 and
        /// width 400, a centred half-size selection.
        /// </summary>
        private double leftFactor = 4;
        private double widthFactor = 2;
        private double topFactor = 4;
        private double heightFactor = 2;

        /// <summary>
        /// Same rescaling as layoutRoot_SizeChanged but from the event's new size, and with no
        /// stored fractions it leaves the tracks alone.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (NormalizedSelection.HasEmptyArea())
                return;

            left.Width = new GridLength(e.NewSize.Width * NormalizedSelection.Left);
            width.Width = new GridLength(e.NewSize.Width * NormalizedSelection.Width);

            top.Height = new GridLength(e.NewSize.Height * NormalizedSelection.Top);
            height.Height = new GridLength(e.NewSize.Height * NormalizedSelection.Height);
        }

        void layoutRoot_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // No stored fractions yet, e.g. on first layout: build the default selection instead
            // of scaling.
            if (NormalizedSelection.HasEmptyArea())
            {
                this.Reset();
                return;   
            }

            // Fractions are multiplied back into pixels, e.g. X 0.25 at a new width of 1000 gives
            // a left track of 250.
            left.Width = new GridLength(layoutRoot.ActualWidth * NormalizedSelection.Left);
            width.Width = new GridLength(layoutRoot.ActualWidth * NormalizedSelection.Width);

            top.Height = new GridLength(layoutRoot.ActualHeight * NormalizedSelection.Top);
            height.Height = new GridLength(layoutRoot.ActualHeight * NormalizedSelection.Height);
        }

        private void handle_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Taken relative to layoutRoot so it is comparable with Selection coordinates.
            this.mouseDownPosition = e.GetPosition(layoutRoot);
            this.mouseDownSelection = this.Selection;
            this.controlKeyPressed = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
            // Capture keeps move and up events going to this handle after the pointer leaves it;
            // MouseMove checks it to ignore stray moves.
            Mouse.Capture((IInputElement)sender);
            e.Handled = true;
        }

        private void handle_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only the element holding capture releases it, so a button-up over another handle
            // does nothing.
            if (sender.Equals(Mouse.Captured))
            {
                Mouse.Capture(null);
                e.Handled = true;
            }
        }

        private void handle_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!sender.Equals(Mouse.Captured))
                return;

            if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
                return;

            e.Handled = true;

            // Get the new pointer position
            Point newPosition = e.GetPosition(layoutRoot);

            // Calculate the change
            Vector delta = newPosition - this.mouseDownPosition;

            // Caculate rectangle dimensions
            Rect newSelection = this.mouseDownSelection;

            // The element named selection drags the whole rectangle; any other sender is a resize
            // handle.
            if (sender.Equals(selection))
            {
                // Moving mode
                newSelection.X = Math.Max(0, Math.Min(this.Bounds.Width - this.mouseDownSelection.Width, this.mouseDownSelection.X + delta.X));
                // Both coordinates are clamped to 0 through bound size minus selection size; e.g.
                // width 300 in an 800-wide root limits X to 0..500.
                newSelection.Y = Math.Max(0, Math.Min(this.Bounds.Height - this.mouseDownSelection.Height, this.mouseDownSelection.Y + delta.Y));
                this.Selection = newSelection;
            }
            else
            {
                // Sizing mode
                string handle = (sender as FrameworkElement).Name;
                // The handle's Name must match a Directions member, compared case-insensitively
                // (e.g. sizenw); any other name makes Enum.Parse throw.
                Directions affectedEdge = (Directions)Enum.Parse(typeof(Directions), handle, true);

                double aspectRatio = this.AspectRatio;

                // Flipping for the north and west edges makes a positive delta always mean growth,
                // since dragging those edges up or left enlarges the rectangle.
                if (affectedEdge.Affects(Directions.SizeN))
                {
                    // Invert deltaY
                    delta.Y = -delta.Y;
                }

                if (affectedEdge.Affects(Directions.SizeW))
                {
                    // Invert deltaX
                    delta.X = -delta.X;
                }

                // Side handles change one axis only, so the other component is discarded.
                if (!affectedEdge.Affects(Directions.SizeN | Directions.SizeS))
                {
                    // Zero vertical
                    delta.Y = 0;
                }

                if (!affectedEdge.Affects(Directions.SizeE | Directions.SizeW))
                {
                    // Zero horizontal
                    delta.X = 0;
                }

                // Doubling the delta and anchoring at the centre moves both opposite edges,
                // keeping the centre fixed while the dragged edge follows the pointer.
                if (this.controlKeyPressed)
                {
                    delta.X *= 2;
                    delta.Y *= 2;
                    affectedEdge = Directions.SizeAll;
                }

                // Shift borrows the mouse-down selection's ratio only when no fixed ratio is set.
                if (aspectRatio == 0 && (Keyboard.Modifiers & ModifierKeys.Shift) != 0)
                {
                    // Preserve aspect ratio when holding Shift key
                    aspectRatio = this.mouseDownSelection.Width / this.mouseDownSelection.Height;
                }

                // Point that must stay put during the resize: the opposite edge centre or corner,
                // or the centre for SizeAll.
                Point anchorPoint = this.mouseDownSelection.GetAnchorPoint(affectedEdge);

                // Derives the missing component from the other axis; when both moved, the axis
                // whose ratio-projected pointer offset from the anchor is longer wins. Example:
                // ratio 2, offset (100,20): X projection (100,50) has squared length 12500, Y
                // projection (40,20) 2000, so X drives.
                if (aspectRatio != 0)
                {
                    if (delta.X == 0)
                    {
                        delta = new Vector(delta.Y * aspectRatio, delta.Y);
                    }
                    else if (delta.Y == 0)
                    {
                        delta = new Vector(delta.X, delta.X / aspectRatio);
                    }
                    else
                    {
                        Vector d1 = newPosition - anchorPoint;
                        Vector x1 = new Vector(d1.X, d1.X / aspectRatio);
                        Vector y1 = new Vector(d1.Y * aspectRatio, d1.Y);

                        if (x1.LengthSquared > y1.LengthSquared)
                        {
                            delta = new Vector(delta.X, delta.X / aspectRatio);
                        }
                        else
                        {
                            delta = new Vector(delta.Y * aspectRatio, delta.Y);
                        }
                    }

                    // A drag that would give a negative size under the ratio is ignored for this
                    // move.
                    if ((newSelection.Height + delta.Y < 0) || (newSelection.Width + delta.X < 0))
                    {
                        return;
                    }
                }

                if (aspectRatio != 0)
                {
                    newSelection.Height += delta.Y;
                    newSelection.Width += delta.X;

                    // Shrinking below 16 on either side snaps to the minimum shape, shorter side
                    // 16: ratio 0.5 gives width 16, height 32; ratio 2 gives height 16, width 32.
                    if (newSelection.Height < 16 || newSelection.Width < 16)
                    {
                        if (aspectRatio < 1)
                        {
                            newSelection.Height = 16 / aspectRatio;
                            newSelection.Width = 16;
                        }
                        else
                        {
                            newSelection.Width = 16 * aspectRatio;
                            newSelection.Height = 16;
                        }
                    }
                }
                else
                {
                    // Without a ratio each side is held at 16 or more independently.
                    newSelection.Height = Math.Max(16, newSelection.Height + delta.Y);
                    newSelection.Width = Math.Max(16, newSelection.Width + delta.X);
                }

                // Shifts the resized rectangle so its anchor matches the mouse-down anchor, e.g.
                // for SizeSE the top-left corner stays fixed.
                newSelection.Offset(anchorPoint - newSelection.GetAnchorPoint(affectedEdge));

                // Ratio-locked results must lie wholly inside Bounds, since clipping would break
                // their shape; unlocked ones are clipped by the Selection setter.
                if (aspectRatio == 0 || this.IsValidSelection(newSelection))
                {
                    this.Selection = newSelection;
                }
            }
        }

        /// <summary>
        /// Only positive factors replace the current ones; zero or negative keeps the previous
        /// factor. The selection is rebuilt at once.
        /// </summary>
        public void SetDefaultSelection(double newLeftFactor, double newWidthFactor, double newTopFactor, double newHeightFactor)
        {
            if (newLeftFactor > 0)
            {
                this.leftFactor = newLeftFactor;
            }

            if (newWidthFactor > 0)
            {
                this.widthFactor = newWidthFactor;
            }

            if (newTopFactor > 0)
            {
                this.topFactor = newTopFactor;
            }

            if (newHeightFactor > 0)
            {
                this.heightFactor = newHeightFactor;
            }

            this.Reset();
        }

        public void Reset()
        {
            // With no layout size yet the fractions are cleared, so the first layoutRoot size
            // change calls Reset again.
            if (layoutRoot.ActualWidth != 0 && layoutRoot.ActualHeight != 0)
            {
                Rect currentBounds = this.ZoomAdjustedBounds;

                // A negative bounds origin is ignored, so the left and top tracks never start
                // before 0.
                left.Width = new GridLength(currentBounds.Width / this.leftFactor + Math.Max(currentBounds.Left, 0));
                width.Width = new GridLength(currentBounds.Width / this.widthFactor);
                top.Height = new GridLength(currentBounds.Height / this.topFactor + Math.Max(currentBounds.Top, 0));
                height.Height = new GridLength(currentBounds.Height / this.heightFactor);

                CalculateNormalizedSelection();
            }
            else
            {
                this.NormalizedSelection = Rect.Empty;
            }
        }

        public void SetOriginalRatio()
        {
            // Locks the ratio to layoutRoot's own shape, applied through the AspectRatio setter.
            this.AspectRatio = layoutRoot.ActualWidth / layoutRoot.ActualHeight;
        }

        #region Private

        private void CalculateNormalizedSelection()
        {
            // Need to update layout for correct ActualWidth and ActualHeight calculations
            this.UpdateLayout();

            // Fractions use the tracks' actual sizes, which layout may make differ from the
            // requested GridLengths.
            this.NormalizedSelection = new Rect
                                           {
                                               X = left.ActualWidth / layoutRoot.ActualWidth,
                                               Width = width.ActualWidth / layoutRoot.ActualWidth,
                                               Y = top.ActualHeight / layoutRoot.ActualHeight,
                                               Height = height.ActualHeight / layoutRoot.ActualHeight,
                                           };
        }

        /// <summary>
        /// True only when the rectangle lies entirely in Bounds; touching an edge counts as inside.
        /// </summary>
        private bool IsValidSelection(Rect rectangle)
        {
            Rect bounds = this.Bounds;

            // The bounding rectangle has origin at (0, 0), so comparisons from left and top are safe
            return rectangle.Left >= bounds.Left
                && rectangle.Top >= bounds.Top
                && rectangle.Right <= bounds.Right
                && rectangle.Bottom <= bounds.Bottom;
        }

        #endregion
    }

    internal static class LocalExtensions
    {
        #region Directions

        /// <summary>
        /// True when the two share any flag, so SizeNE affects both SizeN and SizeE.
        /// </summary>
        public static bool Affects(this Directions self, Directions value)
        {
            return (self & value) != 0;
        }

        #endregion

        #region Rect

        public static Point BottomCenter(this Rect self)
        {
            return new Point(self.Left + self.Width / 2, self.Bottom);
        }

        public static Point TopCenter(this Rect self)
        {
            return new Point(self.Left + self.Width / 2, self.Top);
        }

        public static Point LeftCenter(this Rect self)
        {
            return new Point(self.Left, self.Top + self.Height / 2);
        }

        public static Point RightCenter(this Rect self)
        {
            return new Point(self.Right, self.Top + self.Height / 2);
        }

        public static Point CenterPoint(this Rect self)
        {
            return new Point(self.Left + self.Width / 2, self.Top + self.Height / 2);
        }

        /// <summary>
        /// Maps a handle to the opposite edge centre or corner, and SizeAll to the centre.
        /// Combinations such as SizeN|SizeS have no case and throw.
        /// </summary>
        public static Point GetAnchorPoint(this Rect self, Directions directions)
        {
            switch (directions)
            {
                case Directions.SizeN:
                    return self.BottomCenter();
                case Directions.SizeE:
                    return self.LeftCenter();
                case Directions.SizeS:
                    return self.TopCenter();
                case Directions.SizeW:
                    return self.RightCenter();
                case Directions.SizeNW:
                    return self.BottomRight;
                case Directions.SizeNE:
                    return self.BottomLeft;
                case Directions.SizeSW:
                    return self.TopRight;
                case Directions.SizeSE:
                    return self.TopLeft;
                case Directions.SizeAll:
                    return self.CenterPoint();
                default:
                    throw new ArgumentException("Not supported enum value", "directions");
            }
        }
        #endregion
    }
}

/*
 * Lays items out in equal-sized cells that wrap into rows, or into columns when horizontal
 * scrolling is on, and realizes containers only for cells around the visible area. Each measure
 * pass computes extent and viewport, picks an item range from the animated offsets, recycles
 * containers outside that range and generates the missing ones. Arrange then places every child
 * from the item index the generator reports for it. _realizedChildren mirrors the containers in
 * item order, while the visual children can hold leftover recycled elements until
 * DisconnectRecycledContainers removes them. Changing ItemWidth or ItemHeight queues one deferred
 * remeasure, which during zooming keeps a remembered item in view.
 */
using EvdaZa.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace EvdaZa
{
    public sealed class VirtualizingWrapPanel : VirtualizingSelectionRectPanel
    {
        /// <summary>
        /// New values pass IsValidLength, and each change schedules a deferred remeasure instead of
        /// an immediate one.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ItemWidthProperty =
            System.Windows.DependencyProperty.Register("ItemWidth",
                                                       typeof(double),
                                                       typeof(VirtualizingWrapPanel),
                                                       new FrameworkPropertyMetadata(70D,
                                                                                     (sender, e) => (sender as VirtualizingWrapPanel).BeginInvalidateMeasure()),
                                                       IsValidLength);

        public static readonly System.Windows.DependencyProperty ItemHeightProperty =
            System.Windows.DependencyProperty.Register("ItemHeight",
                                                       typeof(double),
                                                       typeof(VirtualizingWrapPanel),
                                                       new FrameworkPropertyMetadata(70D,
                                                                                     (sender, e) => (sender as VirtualizingWrapPanel).BeginInvalidateMeasure()),
                                                       IsValidLength);

        /// <summary>
        /// Updated whenever the animated vertical offset changes, to the item that starts the
        /// topmost visible row.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", MessageId = "EvdaZa.VirtualizingWrapPanel.TopItemProperty")]
        public static readonly System.Windows.DependencyProperty TopItemProperty =
            System.Windows.DependencyProperty.Register("TopItem", typeof(object), typeof(VirtualizingWrapPanel));

        /// <summary>
        /// Updated to the item that starts the row at the bottom viewport edge, clamped to the last
        /// item.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", MessageId = "EvdaZa.VirtualizingWrapPanel.BottomItemProperty")]
        public static readonly System.Windows.DependencyProperty BottomItemProperty =
            System.Windows.DependencyProperty.Register("BottomItem", typeof(object), typeof(VirtualizingWrapPanel));

        /// <summary>
        /// True while a remeasure queued by BeginInvalidateMeasure is pending; MeasureOverride
        /// clears it so that the next size change can queue another.
        /// </summary>
        private bool measurePlaned;
        /// <summary>
        /// Realized containers in item order, kept apart from InternalChildren; null until first
        /// needed and again after unload.
        /// </summary>
        private List<UIElement> _realizedChildren;
        /// <summary>
        /// Index of the item to keep in view while zooming, captured when zooming starts; -1 when
        /// not zooming.
        /// </summary>
        private int zoomingItemIndex = -1;
        /// <summary>
        /// Constraint of the last measure pass, reused by the deferred zoom callback, which runs
        /// outside any measure.
        /// </summary>
        private Size AvailableSize { get; set; }

        [TypeConverter(typeof(LengthConverter))]
        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        [TypeConverter(typeof(LengthConverter))]
        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        public object TopItem { get { return GetValue(TopItemProperty); } set { SetValue(TopItemProperty, value); } }
        public object BottomItem { get { return GetValue(BottomItemProperty); } set { SetValue(BottomItemProperty, value); } }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == AnimatedVerticalOffsetProperty
                && !ItemsOwner.Items.IsNullOrEmpty())
            {
                // Example: offset 150, ItemHeight 70 and ExtentWidth 350 give row 2 and 5 items
                // per row, so topIndex is 10.
                int topIndex = ((int)(AnimatedVerticalOffset / ItemHeight)) * CalculateItemsPerRow(ExtentWidth);

                if (topIndex < ItemsOwner.Items.Count && topIndex >= 0)
                    TopItem = ItemsOwner.Items.GetItemAt(topIndex);

                // This is the first index of the row at the bottom edge; with a viewport of 300 in
                // the example above, (450 / 70) gives row 6 and index 30.
                int bottomIndex = ((int)((AnimatedVerticalOffset + ViewportHeight) / ItemHeight)) * CalculateItemsPerRow(ExtentWidth);
                // The collection is known to be non-empty here, so clamping to Count - 1 gives a
                // valid index.
                if (bottomIndex >= ItemsOwner.Items.Count)
                    bottomIndex = ItemsOwner.Items.Count - 1;
                BottomItem = ItemsOwner.Items.GetItemAt(bottomIndex);
            }
        }

        /// <summary>
        /// Brings the data item specified by index into view.
        /// </summary>
        /// <param name="index">Index of the bring into view. Negative indexes are ignored.</param>
        protected override void BringIndexIntoView(int index)
        {
            base.BringIndexIntoView(index);
            if (index < 0)
                return;
            if (CanHorizontallyScroll)
                HorizontalBringIndexIntoView(index);
            else
                VerticalBringIndexIntoView(index);
        }

        private void HorizontalBringIndexIntoView(int index)
        {
            int itemsPersColumn = CalculateItemsPerColumn(ExtentHeight);
            int desiredColumn = index / itemsPersColumn;

            // Ceiling counts a column that is partly scrolled off as not visible, so such a column
            // is brought fully into view.
            int firstVisibleColumn = (int)Math.Ceiling(HorizontalOffset / ItemWidth);
            // This is the last column whose right edge fits inside the viewport; a target at or
            // past it is aligned to the right edge instead of the left.
            int lastVisibleColumn = (int)Math.Ceiling((ViewportWidth + HorizontalOffset - ItemWidth) / ItemWidth);

            if (desiredColumn < firstVisibleColumn)
                SetHorizontalOffset(desiredColumn * ItemWidth);
            else if (desiredColumn >= lastVisibleColumn)
                SetHorizontalOffset((1 + desiredColumn) * ItemWidth - ViewportWidth);
        }

        private void VerticalBringIndexIntoView(int index)
        {
            int itemsPerRow = CalculateItemsPerRow(ExtentWidth);
            int desiredRow = index / itemsPerRow;

            int firstVisibleRow = (int)Math.Ceiling(VerticalOffset / ItemHeight);
            // Example: ItemHeight 70, viewport 300 and offset 0 give rows 0 to 4; row 4 is
            // scrolled to 5*70-300 = 50 so its bottom meets the viewport bottom, while row 3
            // already fits and is left alone.
            int lastVisibleRow = (int)Math.Ceiling((ViewportHeight + VerticalOffset - ItemHeight) / ItemHeight);

            if (desiredRow < firstVisibleRow)
                SetVerticalOffset(desiredRow * ItemHeight);
            else if (desiredRow >= lastVisibleRow)
                SetVerticalOffset((1 + desiredRow) * ItemHeight - ViewportHeight);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // Clearing the flag lets the next ItemWidth or ItemHeight change queue a new deferred
            // pass.
            this.measurePlaned = false;
            // Determine how many items we can fit in the available size
            int itemCount = ItemsOwner.Items.Count;
            // Determine how large the panel is
            Size extent = CalculateExtent(availableSize, itemCount);

            // Scroll info is invalidated only on a real change, so the scroll owner is not
            // notified on every pass.
            if (extent.Width != ExtentWidth || extent.Height != ExtentHeight)
            {
                this.ExtentWidth = extent.Width;
                this.ExtentHeight = extent.Height;
                this.InvalidateScrollInfo();
            }

            // The viewport is capped at the extent, so content shorter than the available space
            // reports a viewport equal to its own size.
            double viewportWidth = Math.Min(ExtentWidth, availableSize.Width);
            double viewportHeight = Math.Min(ExtentHeight, availableSize.Height);

            if (viewportWidth != ViewportWidth
                || viewportHeight != ViewportHeight)
            {
                this.ViewportWidth = viewportWidth;
                this.ViewportHeight = viewportHeight;
                this.InvalidateScrollInfo();
            }

            // The current offsets are passed back through the setters after the extent and
            // viewport may have changed.
            SetVerticalOffset(this.VerticalOffset);
            SetHorizontalOffset(this.HorizontalOffset);

            int firstItemIndex, lastItemIndex;
            if (CanVerticallyScroll)
            {
                // Rows come from the animated offset, so containers exist for whatever is drawn
                // during a scroll animation.
                int firstVisibleRow = Math.Max(0, (int)Math.Floor(AnimatedVerticalOffset / ItemHeight));
                int lastVisibleRow = ((int)Math.Ceiling((ViewportHeight + AnimatedVerticalOffset) / ItemHeight));
                int itemsPerRow = CalculateItemsPerRow(ExtentWidth);
                firstItemIndex = firstVisibleRow * itemsPerRow;
                // One extra row past the last visible one is realized. Example: offset 150,
                // viewport 300, ItemHeight 70 and 5 per row give rows 2 to 7 and items 10 to 39;
                // any indexes past the item count end generation early.
                lastItemIndex = Math.Max(0, (lastVisibleRow + 1) * itemsPerRow - 1);
            }
            else
            {
                int firstVisibleColumn = Math.Max(0, (int)Math.Floor(AnimatedHorizontalOffset / ItemWidth));
                int lastVisibleColumn = (int)Math.Ceiling((ViewportWidth + AnimatedHorizontalOffset) / ItemWidth);
                int itemsPersColumn = CalculateItemsPerColumn(ExtentHeight);
                firstItemIndex = firstVisibleColumn * itemsPersColumn;
                lastItemIndex = Math.Max(0, (lastVisibleColumn + 1) * itemsPersColumn - 1);
            }

            // Recycling runs before generation, so containers leaving the range can be reused for
            // items entering it.
            EnsureRealizedChildren();
            RecycleItems(firstItemIndex, lastItemIndex);
            GenerateVisuals(firstItemIndex, lastItemIndex);
            SetScrollBarVisibility(availableSize.Height);
            AvailableSize = availableSize;
            return extent;
        }

        /// <summary>
        /// Coalesces size changes into one callback at Input priority. Without zoom it only
        /// invalidates measure. While zooming it first recomputes extent and viewport for the new
        /// item size against the last AvailableSize, then scrolls the remembered item's row or
        /// column to the start.
        /// </summary>
        private void BeginInvalidateMeasure()
        {
            if (!this.measurePlaned)
            {
                this.measurePlaned = true;
                this.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        int index = this.zoomingItemIndex;
                        if (index >= 0)
                        {
                            Size extent = CalculateExtent(AvailableSize, ItemsOwner.Items.Count);
                            if (extent.Width != ExtentWidth || extent.Height != ExtentHeight)
                            {
                                this.ExtentWidth = extent.Width;
                                this.ExtentHeight = extent.Height;
                                this.InvalidateScrollInfo();
                            }

                            double viewportWidth = Math.Min(ExtentWidth, AvailableSize.Width);
                            double viewportHeight = Math.Min(ExtentHeight, AvailableSize.Height);

                            if (viewportWidth != ViewportWidth
                                || viewportHeight != ViewportHeight)
                            {
                                this.ViewportWidth = viewportWidth;
                                this.ViewportHeight = viewportHeight;
                                this.InvalidateScrollInfo();
                            }

                            var vVerticalOffset = VerticalOffset;
                            var vHorizontalOffset = HorizontalOffset;

                            this.ScrollZoomingItemToView(index);

                            // A measure is requested here only when neither offset moved; when one
                            // did move, no explicit request is made.
                            if (vVerticalOffset == VerticalOffset && vHorizontalOffset == HorizontalOffset)
                                this.InvalidateMeasure();
                        }
                        else
                        {
                            this.InvalidateMeasure();
                        }
                    }),
                    DispatcherPriority.Input);
            }
        }

        /// <summary>
        /// Picks the item to keep in view during a zoom, using the item size from before the zoom:
        /// the first selected item in the visible range, else the first visible item. Returns -1
        /// when there is no owner, no collection or no item.
        /// </summary>
        private int GetZoomItemIndex(Size itemSize)
        {
            var itemsOwner = this.ItemsOwner;
            if (itemsOwner == null)
                return -1;

            var items = itemsOwner.Items;
            if (items == null)
                return -1;

            int itemCount = itemsOwner.Items.Count;
            if (itemCount == 0)
                return -1;

            double itemHeight = itemSize.Height;
            double itemWidth = itemSize.Width;

            int firstItemIndex, lastItemIndex;
            if (CanVerticallyScroll)
            {
                // Adding 0.5 before truncating rounds to the nearest row: offset 100 with height
                // 70 gives 1.93 and row 1, while offset 120 gives 2.21 and row 2.
                int firstVisibleRow = Math.Max(0, (int)((this.VerticalOffset) / itemHeight + 0.5));
                int lastVisibleRow = ((int)((ViewportHeight + this.VerticalOffset) / itemHeight + 0.5));
                int itemsPerRow = CalculateItemsPerRun(ExtentWidth, itemWidth);
                // The first index is clamped to the last item; the last index covers at least one
                // full run after the first and never passes the last item.
                firstItemIndex = Math.Min(firstVisibleRow * itemsPerRow, itemCount - 1);
                lastItemIndex = Math.Min(Math.Max(Math.Max(0, (lastVisibleRow) * itemsPerRow - 1), firstItemIndex + itemsPerRow - 1), itemCount - 1);
            }
            else
            {
                int firstVisibleColumn = Math.Max(0, (int)((this.HorizontalOffset) / itemWidth + 0.5));
                int lastVisibleColumn = ((int)((ViewportWidth + this.HorizontalOffset) / itemWidth + 0.5));
                int itemsPersColumn = CalculateItemsPerRun(ExtentHeight, itemHeight);
                firstItemIndex = Math.Min(firstVisibleColumn * itemsPersColumn, itemCount - 1);
                lastItemIndex = Math.Min(Math.Max(Math.Max(0, (lastVisibleColumn) * itemsPersColumn - 1), firstItemIndex + itemsPersColumn - 1), itemCount - 1);
            }

            // Scans the range in order and checks each item against the owner's SelectedItems.
            for (int item = firstItemIndex; item <= lastItemIndex; item++)
                if (itemsOwner.SelectedItems.Contains(items[item]))
                    return item;

            return firstItemIndex;
        }

        /// <summary>
        /// Aligns the run holding index with the top edge, or the left edge in horizontal mode;
        /// e.g. index 12 with 5 per row sets the vertical offset to 2 * ItemHeight.
        /// </summary>
        private void ScrollZoomingItemToView(int index)
        {
            if (index < 0)
                throw new ArgumentException("index must be larger than or equal to zero.");
            if (CanVerticallyScroll)
            {
                int itemsPerRow = this.CalculateItemsPerRow(ExtentWidth);
                int columnIndex = index / itemsPerRow;
                SetVerticalOffset(columnIndex * ItemHeight);
            }
            else
            {
                int itemsPerColumn = this.CalculateItemsPerColumn(ExtentHeight);
                int rowIndex = index / itemsPerColumn;
                this.SetHorizontalOffset(rowIndex * ItemWidth);
            }
        }

        protected override void OnIsZoomingChanged()
        {
            base.OnIsZoomingChanged();
            // ItemSize still holds the sizes current at this call, so the index is computed
            // against the layout as it stands when zooming starts.
            this.zoomingItemIndex = this.IsZooming ? this.GetZoomItemIndex(this.ItemSize) : -1;
        }

        /// <summary>
        /// Accepts only boxed doubles that are at least 5, finite and not NaN; a value of any other
        /// boxed type fails the cast and is rejected.
        /// </summary>
        private static bool IsValidLength(object value)
        {
            try
            {
                double length = (double)value;
                return length >= 5 && !double.IsInfinity(length) && !double.IsNaN(length);
            }
            catch (InvalidCastException)
            {
                return false;
            }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Each child gets its item index from the generator, so children keep no stored
            // position.
            IItemContainerGenerator generator = this.ItemContainerGenerator;
            int itemsPerRow = this.CalculateItemsPerRow(finalSize.Width);
            int itemsPerColumn = this.CalculateItemsPerColumn(finalSize.Height);
            Size itemSize = new Size(ItemWidth, ItemHeight);

            for (int i = 0; i < this.InternalChildren.Count; i++)
            {
                UIElement child = this.InternalChildren[i];

                int itemIndex = generator.IndexFromGeneratorPosition(new GeneratorPosition(i, 0));
                // Horizontal mode fills columns top to bottom, and vertical mode fills rows left
                // to right; e.g. in vertical mode index 12 with 5 per row is row 2, column 2.
                int row = CanHorizontallyScroll ? itemIndex % itemsPerColumn : itemIndex / itemsPerRow;
                int column = CanHorizontallyScroll ? itemIndex / itemsPerColumn : itemIndex % itemsPerRow;

                // Children are placed with the animated offsets subtracted, which is how the
                // content appears to scroll.
                child.Arrange(new Rect(column * itemSize.Width - AnimatedHorizontalOffset, row * itemSize.Height - AnimatedVerticalOffset, itemSize.Width, itemSize.Height));
            }

            return finalSize;
        }

        private void GenerateVisuals(int firstItemIndex, int lastItemIndex)
        {
            UIElementCollection children = this.InternalChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;

            // Offset 0 means the first item already has a container at child Index; otherwise the
            // item lies after that child, so insertion starts at Index + 1.
            GeneratorPosition firstPosition = generator.GeneratorPositionFromIndex(firstItemIndex);
            int childIndex = (firstPosition.Offset == 0) ? firstPosition.Index : firstPosition.Index + 1;

            bool recycledVisual = false;

            // Recycled containers need the owner's SelectedItems to restore selection, so an owner
            // that is not a ListBox throws.
            ListBox itemsOwner = ItemsControl.GetItemsOwner(this) as ListBox;
            if (itemsOwner == null) throw new InvalidCastException("ItemsOwner is not of type ListBox");

            // allowStartAtRealizedItem is true, so items that already have containers are returned
            // again instead of skipped.
            using (generator.StartAt(firstPosition, GeneratorDirection.Forward, true))
            {
                for (int itemIndex = firstItemIndex; itemIndex <= lastItemIndex; itemIndex++, childIndex++)
                {
                    bool newlyRealized;

                    // Get or create the child
                    FrameworkElement child = generator.GenerateNext(out newlyRealized) as FrameworkElement;
                    // Generation yields null once it passes the last item, which ends the loop for
                    // ranges beyond the count.
                    if (child == null)
                        break;

                    // A fresh container is inserted, and if its item implements IVirtualizingAware
                    // it is told rendering started; the DataContextChanged hook keeps that notice
                    // in step when the container later shows another item.
                    if (newlyRealized)
                    {
                        this.InsertNewContainerEx(childIndex, child);
                        var virtualizing = child.DataContext as IVirtualizingAware;
                        if (virtualizing != null)
                        {
                            child.DataContextChanged += this.child_DataContextChanged;
                            virtualizing.RenderingStarted(child);
                        }
                    }
                    else
                    {
                        // Check if the child is at the correct position
                        if (childIndex >= this.RealizedChildren.Count || this.RealizedChildren[childIndex] != child)
                        {
                            // A realized container that is not at its expected mirror slot is a
                            // recycled one, now reused for this item.
                            var listBoxItem = child as ListBoxItem;
                            if (listBoxItem == null) throw new InvalidCastException("Container is not of type ListBoxItem");
                            // IsSelected is set again from the owner's SelectedItems when the item
                            // the container now shows is selected.
                            if (!listBoxItem.IsSelected)
                            {
                                var subchild = listBoxItem.DataContext;
                                if (subchild != null && itemsOwner.SelectedItems.Contains(subchild))
                                {
                                    listBoxItem.IsSelected = true;
                                }
                            }

                            var virtualizing = child.DataContext as IVirtualizingAware;
                            if (virtualizing != null)
                            {
                                child.DataContextChanged += this.child_DataContextChanged;
                                virtualizing.RenderingStarted(child);
                            }

                            // Records whether any existing visual was moved rather than inserted,
                            // which decides the InvalidateZState call below.
                            recycledVisual |= this.InsertRecycledContainer(childIndex, child);
                        }
                    }

                    // Measure the child so all children have a DesiredSize
                    child.Measure(new Size(ItemWidth, ItemHeight));
                }
            }

            // Leftover visual children that were recycled but not reused in this pass are removed.
            this.DisconnectRecycledContainers();
            if (recycledVisual) this.InvalidateZState();
        }

        /// <summary>
        /// Calculates the next index to focus based on the current index and pressed key.
        /// </summary>
        /// <remarks>
        /// The return value must be >= 0 and &lt; Items.Count
        /// </remarks>
        protected override int GetTargetIndexForKeyNavigation(Key key)
        {
            // Row and page sizes come from the viewport, not the extent.
            int focusedIndex = this.FocusedItemIndex;
            int itemsPerRow = this.CalculateItemsPerRow(this.ViewportWidth);
            int itemsPerColumn = this.CalculateItemsPerColumn(this.ViewportHeight);
            switch (key)
            {
                case Key.Left:
                    return Math.Max(0, focusedIndex - 1);
                case Key.Right:
                    return Math.Min(ItemsOwner.Items.Count - 1, focusedIndex + 1);
                case Key.Up:
                    // In the first row, Up keeps the focus where it is.
                    return focusedIndex >= itemsPerRow ? focusedIndex - itemsPerRow : Math.Max(0, focusedIndex);
                case Key.Down:
                    return Math.Min(ItemsOwner.Items.Count - 1, focusedIndex + itemsPerRow);
                case Key.PageUp:
                    // PageUp moves one screen of cells back; e.g. 5 per row and 4 rows make 20,
                    // and from index 13 it falls to 13 % 5 = 3, the same column in the first row.
                    if (focusedIndex >= itemsPerRow * itemsPerColumn)
                        return focusedIndex - itemsPerRow * itemsPerColumn;
                    else
                        return focusedIndex % itemsPerRow;
                case Key.PageDown:
                    // PageDown moves one screen forward, or stops at the last item when a full
                    // screen would run past it.
                    if (focusedIndex + itemsPerRow * itemsPerColumn < ItemsOwner.Items.Count)
                        return focusedIndex + itemsPerRow * itemsPerColumn;
                    else
                        return ItemsOwner.Items.Count - 1;
                default:
                    throw new InvalidOperationException("Unsupported key");
            }
        }

        protected override void OnUnloaded()
        {
            base.OnUnloaded();
            // Dropping the mirror makes it rebuild from InternalChildren on next use.
            _realizedChildren = null;
        }

        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            if (args == null) throw new ArgumentNullException("args");
            base.OnItemsChanged(sender, args);

            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    // Position.Index is negative when the affected items had no container;
                    // otherwise their ItemUICount entries leave the mirror so it stays aligned
                    // with the generator. Add and Reset change nothing here.
                    if (args.Position.Index >= 0 && this._realizedChildren != null)
                    {
                        this._realizedChildren.RemoveRange(args.Position.Index, args.ItemUICount);
                    }
                    break;
            }
        }

        // Event handler for an item's DataContext changed event.
        private void child_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Moves the rendering notice from the old item to the new one when a container is
            // reassigned to another item.
            if (e.OldValue != null)
            {
                var virtualizing = e.OldValue as IVirtualizingAware;
                if (virtualizing != null)
                    virtualizing.RenderingStopped((FrameworkElement)sender);
            }
            if (e.NewValue != null)
            {
                var virtualizing = e.NewValue as IVirtualizingAware;
                if (virtualizing != null)
                    virtualizing.RenderingStarted((FrameworkElement)sender);
            }
        }

        private IList RealizedChildren
        {
            get
            {
                this.EnsureRealizedChildren();
                return _realizedChildren;
            }
        }

        private void EnsureRealizedChildren()
        {
            // The mirror is rebuilt as a straight copy of the children whenever it is missing or
            // its count no longer matches Children.
            if (_realizedChildren == null || _realizedChildren.Count != Children.Count)
            {
                var children = InternalChildren;
                _realizedChildren = new List<UIElement>(children.Count);
                for (int i = 0; i < children.Count; i++)
                {
                    _realizedChildren.Add(children[i]);
                }
            }
        }

        /// <summary>
        /// Maps a mirror index to a visual child index. Visual children can hold extra recycled
        /// elements, so the visual index is never lower and the search runs forward from the same
        /// index; the given index is returned when it lies past the mirror or the child is not
        /// found.
        /// </summary>
        private int ChildIndexFromRealizedIndex(int realizedChildIndex)
        {
            if (realizedChildIndex < _realizedChildren.Count)
            {
                UIElement child = _realizedChildren[realizedChildIndex];
                var children = InternalChildren;
                for (int i = realizedChildIndex; i < children.Count; i++)
                {
                    if (children[i] == child)
                    {
                        return i;
                    }
                }
            }
            return realizedChildIndex;
        }

        /// <summary>
        /// Recycle containers with item index greater the lastVisibleItemIndex or smaller the firstVisibleItemIndex.
        /// </summary>
        /// <param name="firstVisibleItemIndex">The first visible item index.</param>
        /// <param name="lastVisibleItemIndex">The last visible item index.</param>
        private void RecycleItems(int firstVisibleItemIndex, int lastVisibleItemIndex)
        {
            var realizedChildren = RealizedChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;

            // Go through all children in reverse order so we can disconnect children as needed
            for (int childIndex = realizedChildren.Count - 1; childIndex >= 0; childIndex--)
            {
                // The loop walks backwards so removals do not shift the indexes still to visit;
                // GeneratorPosition(childIndex, 0) addresses the childIndex-th realized container.
                GeneratorPosition position = new GeneratorPosition(childIndex, 0);
                int itemIndex = generator.IndexFromGeneratorPosition(position);

                // If this item is before the start or after the end, recycle it
                if (itemIndex < firstVisibleItemIndex || itemIndex > lastVisibleItemIndex)
                {
                    // Children with no item index (-1) are left in place.
                    if (itemIndex >= 0)
                    {
                        var fe = realizedChildren[childIndex] as FrameworkElement;
                        if (fe != null)
                        {
                            var virtualizing = fe.DataContext as IVirtualizingAware;
                            if (virtualizing != null)
                            {
                                fe.DataContextChanged -= this.child_DataContextChanged;
                                virtualizing.RenderingStopped(fe);
                            }
                        }
                        ((IRecyclingItemContainerGenerator)generator).Recycle(position, 1);
                        this._realizedChildren.RemoveRange(childIndex, 1);
                        this.RemoveInternalChildRange(childIndex, 1);
                    }
                }
            }
        }

        private void InsertNewContainerEx(int childIndex, UIElement container)
        {
            this.InsertContainer(childIndex, container, false);
        }

        private bool InsertRecycledContainer(int childIndex, UIElement container)
        {
            return this.InsertContainer(childIndex, container, true);
        }

        /// <summary>
        /// Inserts a container at mirror index childIndex, with its visual placed just after the
        /// visual of the preceding realized child; returns true when an existing visual was moved
        /// instead of added.
        /// </summary>
        private bool InsertContainer(int childIndex, UIElement container, bool isRecycled)
        {
            bool recycledVisual = false;

            var children = InternalChildren;
            int visualIndex = 0;
            if (childIndex > 0)
            {
                visualIndex = ChildIndexFromRealizedIndex(childIndex - 1);
                visualIndex++;
            }

            // A recycled container already sitting at the target slot needs no visual change.
            if (!isRecycled || visualIndex >= children.Count || children[visualIndex] != container)
            {
                if (visualIndex < children.Count)
                {
                    // Insert in between
                    int index = visualIndex;
                    // A recycled container that still has a visual parent is moved instead of
                    // being inserted a second time.
                    if (isRecycled && VisualTreeHelper.GetParent(container) != null)
                    {
                        children.MoveVisualChild(container, children[index]);
                        recycledVisual = true;
                    }
                    else
                    {
                        InsertInternalChild(index, container);
                    }
                }
                else
                {
                    // Insert at end
                    if (isRecycled && VisualTreeHelper.GetParent(container) != null)
                    {
                        children.MoveVisualChild(container, null);
                        recycledVisual = true;
                    }
                    else
                    {
                        AddInternalChild(container);
                    }
                }
            }

            // The mirror insert and container preparation happen on every path.
            this._realizedChildren.Insert(childIndex, container);
            this.ItemContainerGenerator.PrepareItemContainer(container);

            return recycledVisual;
        }

        /// <summary>
        /// Disconnects children that have been recycled.
        /// </summary>
        private void DisconnectRecycledContainers()
        {
            // Walks the visual children against the mirror in order: a child matching the next
            // expected realized child advances the pointer, and any other child is removed.
            // Example: children A, X, B with mirror A, B removes X.
            int childIndex = 0;
            UIElement realizedChild = _realizedChildren.Count > 0 ? _realizedChildren[0] : null;
            var children = InternalChildren;
            for (int i = 0; i < children.Count; i++)
            {
                if (children[i] == realizedChild)
                {
                    childIndex++;
                    if (childIndex < _realizedChildren.Count)
                    {
                        realizedChild = _realizedChildren[childIndex];
                    }
                    else
                    {
                        realizedChild = null;
                    }
                }
                else
                {
                    // This child was removed and hasn't shown up in the realized children again yet
                    RemoveInternalChildRange(i, 1);
                    // Stepping back rechecks the child that slid into this index.
                    i--;
                }
            }
        }

        [Conditional("DEBUG")]
        private void debug_VerifyRealizedChildren()
        {
            // Debug, verify that all children in the panel can still be reached by 
            // going through the ItemContainerGenerator with IndexFromContainer.
            // It is really easy to forget to re-insert items.
            ItemContainerGenerator generator = ItemContainerGenerator as ItemContainerGenerator;
            ItemsControl itemsOwner = ItemsControl.GetItemsOwner(this);
            if (generator != null && itemsOwner != null)
            {
                foreach (UIElement child in InternalChildren)
                {
                    // If this is an index the ItemsControl created, it should be able to find it in IndexFromContainer
                    int index = generator.IndexFromContainer(child);
                    if (index != -1)
                    {
                        ItemContainerGenerator.GeneratorPositionFromIndex(index);
                    }
                }
            }
        }

        [Conditional("DEBUG")]
        private void debug_AssertRealizedChildrenEqualVisualChildren()
        {
            var children = InternalChildren;
            for (int i = 0; i < children.Count; i++)
            {
            }
        }

        private Size CalculateExtent(Size availableSize, int itemCount) { return CalculateExtent(availableSize, new Size(ItemWidth, ItemHeight), itemCount); }

        /// <summary>
        /// Horizontal mode derives column height from the available height; vertical mode derives
        /// row width from the available width.
        /// </summary>
        private Size CalculateExtent(Size availableSize, Size itemSize, int itemCount)
        {
            if (CanHorizontallyScroll)
            {
                return CalculateExtentHorizontalScrollMode(availableSize.Height, itemSize, itemCount);
            }
            else
            {
                return CalculateExtentVerticalScrollMode(availableSize.Width, itemSize, itemCount);
            }
        }

        public static Size CalculateExtentVerticalScrollMode(double availableWidth, Size itemSize, int itemCount)
        {
            int itemsPerRow = CalculateItemsPerRun(availableWidth, itemSize.Width);
            // Example: width 360 and item width 70 give 5 per row; 23 items need ceil(4.6) = 5
            // rows, so the extent is 350 by 350. With no items the height is 0.
            return new Size(itemsPerRow * itemSize.Width, itemSize.Height * Math.Ceiling((double)itemCount / itemsPerRow));
        }

        public static Size CalculateExtentHorizontalScrollMode(double availableHeight, Size itemSize, int itemCount)
        {
            int itemsPerColumn = CalculateItemsPerRun(availableHeight, itemSize.Height);
            return new Size(itemSize.Width * Math.Ceiling((double)itemCount / itemsPerColumn), itemsPerColumn * itemSize.Height);
        }

        private int CalculateItemsPerColumn(double availableHeight) { return CalculateItemsPerRun(availableHeight, ItemHeight); }
        private int CalculateItemsPerRow(double availableWidth) { return CalculateItemsPerRun(availableWidth, ItemWidth); }

        /// <summary>
        /// Floors to whole cells but never returns less than 1, so a run shorter than one item
        /// still holds one cell and the divisions by items per run elsewhere never divide by zero.
        /// </summary>
        public static int CalculateItemsPerRun(double runLength, double itemLength) { return Math.Max(1, (int)Math.Floor(runLength / itemLength)); }

        private void CalculateVisibleRows(out int firstVisibleRow, out int lastVisibleRow)
        {
            firstVisibleRow = Math.Max(0, (int)Math.Floor(AnimatedVerticalOffset / ItemHeight));
            lastVisibleRow = ((int)Math.Ceiling((ViewportHeight + AnimatedVerticalOffset) / ItemHeight));
        }

        private void CalculateVisibleColumns(out int firstVisibleColumn, out int lastVisibleColumn)
        {
            firstVisibleColumn = Math.Max(0, (int)Math.Floor(AnimatedHorizontalOffset / ItemWidth));
            lastVisibleColumn = (int)Math.Ceiling((ViewportWidth + AnimatedHorizontalOffset) / ItemWidth);
        }

        /// <summary>
        /// Read by OnIsZoomingChanged to locate the zoom item.
        /// </summary>
        protected override Size ItemSize
        {
            get { return new Size(ItemWidth, ItemHeight); }
        }

        protected override double MouseWheelLineFactor
        {
            get { return 1.0; }
        }

        /// <summary>
        /// Hit-tests every item, realized or not, against both rectangles, which arrive in content
        /// coordinates.
        /// </summary>
        protected override bool UpdateSelection(Rect newRectangle, Rect oldRectangle)
        {
            bool selectionChanged = false;

            // selection rectangle is initialized
            var itemsOwner = this.ItemsOwner;

            if (itemsOwner.Items.IsEmpty) return selectionChanged;

            // wrap panel use equal size
            Thickness itemMargin = new Thickness();
            // All cells share one size, so the first child's margin is applied to every item.
            if (this.Children.Count > 0)
            {
                var child = this.Children[0] as FrameworkElement;
                if (child != null)
                    itemMargin = child.Margin;
            }
            Size itemSize = new Size(ItemWidth, ItemHeight);
            int itemCount = itemsOwner.Items.Count;
            // Items per row come from an extent computed at the panel's actual size, not from
            // ExtentWidth.
            Size extent = CalculateExtent(new Size(this.ActualWidth, this.ActualHeight), itemSize, itemCount);
            // CalculateItemsPerRow does not fit for zooming
            int itemsPerRow = CalculateItemsPerRun(extent.Width, itemSize.Width);
            Rect panelRect = new Rect(0, 0, extent.Width, extent.Height);
            panelRect.Offset(this.Margin.Left, this.Margin.Top);

            // if the panel rectangle does not intersect with the old or new selection rectangle, there is no need for updating
            if (panelRect.IntersectsWith(newRectangle) || panelRect.IntersectsWith(oldRectangle))
            {
                for (int i = 0; i < itemCount; i++)
                {
                    // Example: index 7 with 5 per row sits at row 1, column 2, i.e. at (140, 70)
                    // for 70 by 70 cells before margins.
                    int currentRow = i / itemsPerRow;
                    int currentColumn = i % itemsPerRow;

                    // item rectangle contained by wrap panel body
                    Point point = new Point(0, 0);
                    point.Offset(currentColumn * itemSize.Width, currentRow * itemSize.Height);
                    Rect itemRect = new Rect(point, itemSize);
                    // itemsPanelTemplate rect is the same with panel rect
                    itemRect.Offset(this.Margin.Left, this.Margin.Top);

                    itemRect.X += itemMargin.Left;
                    itemRect.Y += itemMargin.Top;
                    itemRect.Width -= itemMargin.Left + itemMargin.Right;
                    itemRect.Height -= itemMargin.Top + itemMargin.Bottom;

                    // IntersectsWith is false for an empty rectangle, so on the first update only
                    // the new rectangle decides.
                    bool newSelection = itemRect.IntersectsWith(newRectangle);

                    bool oldSelection = itemRect.IntersectsWith(oldRectangle);

                    // Only items whose coverage changed are touched, so items selected before the
                    // drag and lying outside both rectangles stay selected.
                    if (newSelection != oldSelection)
                    {
                        // item selection state changed
                        object item = ItemsOwner.Items[i];
                        if (newSelection)
                        {
                            if (!itemsOwner.SelectedItems.Contains(item))
                            {
                                itemsOwner.SelectedItems.Add(item);
                                selectionChanged = true;
                            }
                        }
                        else
                        {
                            if (itemsOwner.SelectedItems.Contains(item))
                            {
                                itemsOwner.SelectedItems.Remove(item);
                                selectionChanged = true;
                            }
                        }
                    }
                }
            }
            return selectionChanged;
        }
    }
}

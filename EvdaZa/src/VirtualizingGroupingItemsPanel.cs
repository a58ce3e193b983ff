using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using EvdaZa.Extensions;

namespace EvdaZa
{
    public class VirtualizingGroupingItemsPanel : VirtualizingPanel, IVirtualizingScroll
    {
        private List<UIElement> _realizedChildren;
        CollectionViewGroup group;
        double verticalOffset;
        double viewportHeight;
        double? headerPanelHeight;

        struct MeasureConstraints : IEquatable<MeasureConstraints>
        {
            public Size AvailableSize;
            public int FirstVisibleItemIndex;
            public int LastVisibleItemIndex;
            public int ItemCount;
            public Size ItemSize;
            public bool IsItemsUpdated;

            public bool Equals(MeasureConstraints other)
            {
                return AvailableSize == other.AvailableSize
                    && FirstVisibleItemIndex == other.FirstVisibleItemIndex
                    && LastVisibleItemIndex == other.LastVisibleItemIndex
                    && ItemCount == other.ItemCount
                    && ItemSize == other.ItemSize
                    && IsItemsUpdated == other.IsItemsUpdated;

            }
        }
        MeasureConstraints lastMeasureConstraints;
        #region Dependency Properties

        /// <summary>
        /// The id of the dependency property
        /// that indicates the size of each item as a System.Windows.Size structure.
        /// </summary>
        public static readonly DependencyProperty ItemSizeProperty =
            DependencyProperty.RegisterAttached("ItemSize", typeof(Size), typeof(VirtualizingGroupingItemsPanel),
            new FrameworkPropertyMetadata(new Size(70.0, 70.0), FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.Inherits));

        public static readonly DependencyProperty GroupingItemsPanelProperty =
            DependencyProperty.RegisterAttached("GroupingItemsPanel", typeof(VirtualizingGroupingItemsPanel), typeof(VirtualizingGroupingItemsPanel));
        /// <summary>
        /// The id of the dependency property
        /// that indicates the margin around each item.
        /// </summary>
        public static readonly DependencyProperty ItemMarginProperty =
            DependencyProperty.RegisterAttached("ItemMargin", typeof(Thickness), typeof(VirtualizingGroupingItemsPanel),
            new FrameworkPropertyMetadata(new Thickness(3.5), FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.Inherits));

        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(VirtualizingGroupingItemsPanel),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsMeasure));

        /// <summary>
        /// Sets the value of the dependency property
        /// identified by <see cref="ItemSizeProperty"/>.
        /// </summary>
        /// <param name="obj">The dependency property needed to change.  The item must derive from <a href="http://msdn.microsoft.com/en-us/library/system.windows.dependencyobject.aspx">DependencyObject</a>.</param>
        /// <param name="value">The <a href="http://msdn.microsoft.com/en-us/library/system.windows.size.aspx">Size</a> value that represents the item size.</param>
        /// <exception cref="System.ArgumentNullException">Raised when the specified initial DependencyObject is null.</exception>
        public static void SetItemSize(DependencyObject obj, Size value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            obj.SetValue(ItemSizeProperty, value);
        }

        /// <summary>
        /// Retrieves the value of the dependency property identified by <see cref="ItemSizeProperty"/>.
        /// </summary>
        /// <param name="obj">The dependency object that contains the property needed.  The item must derive from <a href="http://msdn.microsoft.com/en-us/library/system.windows.dependencyobject.aspx">DependencyObject</a>.</param>
        /// <returns>The <a href="http://msdn.microsoft.com/en-us/library/system.windows.size.aspx">Size</a> value of the corresponding property.</returns>
        /// <exception cref="System.ArgumentNullException">Raised when the specified initial DependencyObject is null.</exception>
        public static Size GetItemSize(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return (Size)obj.GetValue(ItemSizeProperty);
        }

        public static VirtualizingGroupingItemsPanel GetGroupingItemsPanel(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return (VirtualizingGroupingItemsPanel)obj.GetValue(GroupingItemsPanelProperty);
        }

        public static void SetGroupingItemsPanel(DependencyObject obj, VirtualizingGroupingItemsPanel value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            obj.SetValue(GroupingItemsPanelProperty, value);
        }

        /// <summary>
        /// Sets the value of the dependency property
        /// identified by <see cref="ItemMarginProperty"/>.
        /// </summary>
        /// <param name="obj">The dependency property needed to change.  The item must derive from <a href="http://msdn.microsoft.com/en-us/library/system.windows.dependencyobject.aspx">DependencyObject</a>.</param>
        /// <param name="value">The <a href="http://msdn.microsoft.com/en-us/library/system.windows.thickness.aspx">Thickness</a> value of the margin.</param>
        /// <exception cref="System.ArgumentNullException">Raised when the specified initial DependencyObject is null.</exception>
        public static void SetItemMargin(DependencyObject obj, Thickness value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            obj.SetValue(ItemMarginProperty, value);
        }

        /// <summary>
        /// Retrieves the value of the dependency property identified by <see cref="ItemMarginProperty"/>.
        /// </summary>
        /// <param name="obj">The dependency object that contains the property needed.  The item must derive from <a href="http://msdn.microsoft.com/en-us/library/system.windows.dependencyobject.aspx">DependencyObject</a>.</param>
        /// <returns>The <a href="http://msdn.microsoft.com/en-us/library/system.windows.thickness.aspx">Thickness</a> value of the corresponding property.</returns>
        /// <exception cref="System.ArgumentNullException">Raised when the specified initial DependencyObject is null.</exception>
        public static Thickness GetItemMargin(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return (Thickness)obj.GetValue(ItemMarginProperty);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the panel's group is expanded or collapsed.  This is a dependency property.
        /// </summary>
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Provides access to the realized children. Initializes the
        /// list in case it is null.
        /// </summary>
        private IList RealizedChildren
        {
            get
            {
                EnsureRealizedChildren();
                return _realizedChildren;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Populates the realized children list based on the information
        /// from the Children list.
        /// </summary>
        private void EnsureRealizedChildren()
        {
            if (_realizedChildren == null)
            {
                UIElementCollection children = InternalChildren;

                _realizedChildren = new List<UIElement>(children.Count);

                for (int i = 0; i < children.Count; i++)
                {
                    _realizedChildren.Add(children[i]);
                }
            }
        }

        /// <summary>
        /// Determines the child index in the visual children list for a
        /// container given its realized children index. 
        /// This is necessary to take into account containers that might have
        /// been realized but are currently recycled.
        /// </summary>
        /// <param name="realizedChildIndex">The index in the realized children list.</param>
        /// <returns>The index in the visual children for the given container.</returns>
        private int ChildIndexFromRealizedIndex(int realizedChildIndex)
        {
            if (realizedChildIndex < _realizedChildren.Count)
            {
                UIElement realizedChild = _realizedChildren[realizedChildIndex];
                UIElementCollection children = InternalChildren;

                for (int childIndex = realizedChildIndex; childIndex < children.Count; childIndex++)
                {
                    if (children[childIndex] == realizedChild)
                    {
                        return childIndex;
                    }
                }
            }

            return realizedChildIndex;
        }

        private void InsertNewContainer(int childIndex, UIElement container)
        {
            InsertContainer(childIndex, container, false);
        }

        private bool InsertRecycledContainer(int childIndex, UIElement container)
        {
            // The panel returns true for and the containers will move, unless
            // the container is already in the right place, in which case insertContainer 
            // will make no changes and return false.
            return InsertContainer(childIndex, container, true);
        }

        /// <summary>
        /// Inserts a new or existing container into the internal children.
        /// This called for both new containers and recycled containers.
        /// It handles containers in the wrong spot (caused by recycling containers out of order)
        /// and newly entire containers.
        /// </summary>
        /// <param name="childIndex">The index in the realized children to insert the container.</param>
        /// <param name="container">The container to insert.</param>
        /// <param name="isRecycled"><c>true</c> if the container is recycled, <c>false</c> if it is newly realized.</param>
        /// <returns><c>true</c> if the container moved, <c>false</c> if the container was already in the right place.</returns>
        private bool InsertContainer(int childIndex, UIElement container, bool isRecycled)
        {
            bool containerMoved = false;
            UIElementCollection children = InternalChildren;

            // Determine where we should insert the child in the visual children list.
            int insertChildIndex = 0;
            if (childIndex > 0)
            {
                // We're inserting the container after another known container.
                insertChildIndex = ChildIndexFromRealizedIndex(childIndex - 1);
                insertChildIndex++;
            }

            if (!isRecycled || insertChildIndex >= children.Count || children[insertChildIndex] != container)
            {
                if (insertChildIndex < children.Count)
                {
                    // We're inserting in the middle and we need to make
                    // sure to account for containers that were realized but
                    // recycled.
                    int visualInsertIndex = insertChildIndex;

                    if (isRecycled && VisualTreeHelper.GetParent(container) != null)
                    {
                        children.MoveVisualChild(container, children[insertChildIndex]);
                        containerMoved = true;
                    }
                    else
                    {
                        InsertInternalChild(visualInsertIndex, container);
                    }
                }
                else
                {
                    // We're adding at the end and we need to make
                    // sure to account for containers that were realized but
                    // recycled.
                    if (isRecycled && VisualTreeHelper.GetParent(container) != null)
                    {
                        children.MoveVisualChild(container, null);
                        containerMoved = true;
                    }
                    else
                    {
                        AddInternalChild(container);
                    }
                }
            }

            _realizedChildren.Insert(childIndex, container);
            ItemContainerGenerator.PrepareItemContainer(container);

            return containerMoved;
        }

        /// <summary>
        /// Disconnects the recycled containers. Called during a Measure loop
        /// to make sure unused containers are disconnected in one pass.
        /// </summary>
        private void DisconnectRecycledContainers()
        {
            int firstRealizedIndex = 0;
            UIElement firstRealizedChild = _realizedChildren.Count > 0 ? _realizedChildren[0] : null;
            UIElementCollection children = InternalChildren;

            for (int i = 0; i < children.Count; i++)
            {
                if (children[i] == firstRealizedChild)
                {
                    // This is a realized container - advance our pointer and
                    // continue;
                    firstRealizedIndex++;

                    if (firstRealizedIndex < _realizedChildren.Count)
                    {
                        firstRealizedChild = _realizedChildren[firstRealizedIndex];
                    }
                    else
                    {
                        firstRealizedChild = null;
                    }
                }
                else
                {
                    // This is a container that needs to be disconnected.
                    RemoveInternalChildRange(i, 1);
                    i--;
                }
            }
        }

        #endregion

        #region Debug Helpers

        /// <summary>
        /// Verifies that each realized child is in the right position
        /// relative to the item container generator.
        /// </summary>
        [Conditional("DEBUG")]
        private void debug_VerifyRealizedChildren()
        {
            ItemContainerGenerator icg = ItemContainerGenerator as ItemContainerGenerator;
            ItemsControl itemsControl = ItemsControl.GetItemsOwner(this);

            if (icg != null && itemsControl != null)
            {
                foreach (UIElement child in InternalChildren)
                {
                    int itemIndex = icg.IndexFromContainer(child);

                    if (itemIndex != -1)
                    {
                        GeneratorPosition position = ItemContainerGenerator.GeneratorPositionFromIndex(itemIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Verifies that each realized child and each visual child are the same.
        /// </summary>
        [Conditional("DEBUG")]
        private void debug_AssertRealizedChildrenEqualVisualChildren()
        {
            UIElementCollection children = InternalChildren;
            for (int i = 0; i < children.Count; i++)
            {
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Invoked when the object has been initialized.
        /// </summary>
        /// <param name="e">Event arguments for the initialized event.</param>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            group = this.DataContext as CollectionViewGroup;
            GroupItem ancestor = this.TryFindAncestor<GroupItem>();
            if (ancestor != null)
            {
                SetGroupingItemsPanel(ancestor, this);
            }

            Loaded += self_Loaded;
            Unloaded += self_Unloaded;
        }

        void self_Loaded(object sender, RoutedEventArgs e)
        {
        }

        void self_Unloaded(object sender, RoutedEventArgs e)
        {
            IItemContainerGenerator gg = ItemContainerGenerator as IItemContainerGenerator;
            if (gg != null)
            {
                gg.RemoveAll();
            }
            RemoveInternalChildRange(0, InternalChildren.Count);
            _realizedChildren?.Clear();
            lastMeasureConstraints = default(MeasureConstraints);
        }

        #endregion


        #region IVirtualizingScroll Members

        public double VerticalOffset
        {
            get { return verticalOffset; }
            set
            {
                if (value != verticalOffset)
                {
                    verticalOffset = value;
                    InvalidateMeasure();
                }
            }
        }

        public double ViewportHeight
        {
            get { return viewportHeight; }
            set
            {
                if (value != viewportHeight)
                {
                    viewportHeight = value;
                    InvalidateMeasure();
                }
            }
        }

        public double? HeaderPanelHeight
        {
            get { return headerPanelHeight; }
            set
            {
                if (value != headerPanelHeight)
                {
                    headerPanelHeight = value;
                    InvalidateMeasure();
                }
            }
        }
        #endregion

        protected override Size MeasureOverride(Size availableSize)
        {
            if (group == null)
            {
                return new Size(availableSize.Width, 0);
            }

            int itemCount = group.ItemCount;
            Size extent = this.CalculateExtent(availableSize.Width, itemCount);
            if (HeaderPanelHeight != null && itemCount > 0)
            {
                int itemsPerRow = CalculateItemsPerRow(extent.Width);
                double itemHeight = ItemSize.Height;
                double offset = VerticalOffset + HeaderPanelHeight.Value;

                if (offset + extent.Height > 0 && offset < ViewportHeight)
                {
                    int firstRow = Math.Max(0, (int)Math.Floor(-offset / itemHeight));
                    int lastRow = (int)Math.Ceiling((ViewportHeight - offset) / itemHeight);

                    var constraints = new MeasureConstraints
                    {
                        AvailableSize = availableSize,
                        FirstVisibleItemIndex = firstRow * itemsPerRow,
                        LastVisibleItemIndex = lastRow * itemsPerRow - 1,
                        ItemCount = itemCount,
                        ItemSize = ItemSize,
                        IsItemsUpdated = false
                    };

                    // Check to see if we need to update anything in this measure loop.
                    if (constraints.Equals(lastMeasureConstraints)) return extent;
                    lastMeasureConstraints = constraints;

                    EnsureRealizedChildren();

                    CleanUpItems(constraints.FirstVisibleItemIndex, constraints.LastVisibleItemIndex);

                    if (constraints.FirstVisibleItemIndex < itemCount)
                    {
                        UIElementCollection children = InternalChildren;
                        IItemContainerGenerator gg = ItemContainerGenerator;

                        // Figure out where to start generating children from
                        GeneratorPosition childGeneratorPosition = gg.GeneratorPositionFromIndex(constraints.FirstVisibleItemIndex);
                        int realChildIndex = (childGeneratorPosition.Offset == 0 ? childGeneratorPosition.Index : childGeneratorPosition.Index + 1);
                        bool containerMoved = false;
                        ListBox ownerList = ItemsControl.GetItemsOwner(this) as ListBox;
                        if (ownerList == null)
                        {
                            throw new InvalidCastException("ItemsOwner is not of type ListBox");
                        }

                        using (gg.StartAt(childGeneratorPosition, GeneratorDirection.Forward, true))
                        {
                            for (int itemIndex = constraints.FirstVisibleItemIndex; itemIndex <= constraints.LastVisibleItemIndex; itemIndex++)
                            {
                                bool newlyRealized;
                                FrameworkElement child = gg.GenerateNext(out newlyRealized) as FrameworkElement;
                                if (child == null) break;

                                if (newlyRealized)
                                {
                                    // Hook logic is very specific here.  At this point both the databinding and the host's logic might want to run which
                                    // might cause some interesting behavior, so the designer of this control is responsible for hooking to the 
                                    // DataContextChanged instead of the DataContext, ensuring RenderinStarted gets run after all the other changes.
                                    // On recycle the same control might be used to play an animation, but on added or removed it might not because they
                                    // were actually added or removed to the backend.
                                    InsertNewContainer(realChildIndex, child);

                                    if (child.DataContext is IVirtualizingAware vChild)
                                    {
                                        child.DataContextChanged += child_DataContextChanged;
                                        vChild.RenderingStarted(child);
                                    }
                                }
                                else
                                {
                                    // The child has already been created; let's be sure it's in the right spot
                                    IList realInternalChildren = RealizedChildren;
                                    if (realChildIndex >= realInternalChildren.Count || realInternalChildren[realChildIndex] != child)
                                    {
                                        ListBoxItem container = child as ListBoxItem;
                                        if (container == null) throw new InvalidCastException("Container is not of type ListBoxItem");

                                        // Scroll viewer virtualization is going to recycle ListBoxItems.  Since we are gutting the listbox we need to account
                                        // for the selection logic ourselves.
                                        if (!container.IsSelected)
                                        {
                                            object dataItem = container.DataContext;
                                            if (dataItem != null && ownerList.SelectedItems.Contains(dataItem)) container.IsSelected = true;
                                        }

                                        if (child.DataContext is IVirtualizingAware vChild)
                                        {
                                            child.DataContextChanged += child_DataContextChanged;
                                            vChild.RenderingStarted(child);
                                        }

                                        containerMoved |= this.InsertRecycledContainer(realChildIndex, child);
                                    }
                                }

                                // Measure the child
                                Size measureSize = ItemSize;
                                if (measureSize.Width.IsInfinityOrNaN()) measureSize.Width = availableSize.Width;
                                child.Measure(measureSize);

                                realChildIndex++;
                            }
                        }

                        DisconnectRecycledContainers();

                        // If anything moves we need to invalidate the visual child index (z-index).  There is a LOT of code in charge
                        // of z-index and it's really expensive, but it's the only way to ensure that things don't paint over each other
                        // strangely when recycling.
                        if (containerMoved) this.InvalidateZState();
                    }
                }
            }

            return extent;
        }

        void child_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null)
            {
                if (e.OldValue is IVirtualizingAware r)
                {
                    r.RenderingStopped((FrameworkElement)sender);
                }
            }
            if (e.NewValue != null)
            {
                if (e.NewValue is IVirtualizingAware r)
                {
                    r.RenderingStarted((FrameworkElement)sender);
                }
            }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            IItemContainerGenerator gg = ItemContainerGenerator;
            int itemsPerRow = CalculateItemsPerRow(finalSize.Width);

            // If the item width as specified is infinity or NaN then lay items
            // out using the full available width
            Size itemSize = ItemSize;
            if (itemSize.Width.IsInfinityOrNaN())
            {
                itemSize.Width = finalSize.Width;
            }

            for (int i = 0; i < InternalChildren.Count; i++)
            {
                UIElement child = InternalChildren[i];

                // Determine where the next element goes
                int itemIndex = gg.IndexFromGeneratorPosition(new GeneratorPosition(i, 0));
                int row = itemIndex / itemsPerRow;
                int column = itemIndex % itemsPerRow;

                // Lay the child out
                child.Arrange(new Rect(column * itemSize.Width, row * itemSize.Height, itemSize.Width, itemSize.Height));
            }

            return finalSize;
        }

        private void CleanUpItems(int firstVisibleItemIndex, int lastVisibleItemIndex)
        {
            IList realChildren = RealizedChildren;
            IItemContainerGenerator gg = ItemContainerGenerator;

            for (int i = realChildren.Count - 1; i >= 0; i--)
            {
                GeneratorPosition position = new GeneratorPosition(i, 0);
                int itemIndex = gg.IndexFromGeneratorPosition(position);
                if (itemIndex < firstVisibleItemIndex || itemIndex > lastVisibleItemIndex)
                {
                    // You need to remove our databinding hook here as well.  Because the UI is being recycled for another piece of data it might
                    // not show up from the RenderingStopped (the standard WPF data templates varsigh)!
                    if (realChildren[i] is FrameworkElement child)
                    {
                        if (child.DataContext is IVirtualizingAware vChild)
                        {
                            child.DataContextChanged -= child_DataContextChanged;
                            vChild.RenderingStopped(child);
                        }
                    }

                    ((IRecyclingItemContainerGenerator)gg).Recycle(position, 1);
                    _realizedChildren.RemoveRange(i, 1);
                }
            }
        }

        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
                    if (args.Position.Index >= 0) _realizedChildren.RemoveRange(args.Position.Index, args.ItemUICount);
                    lastMeasureConstraints.IsItemsUpdated |= args.ItemUICount > 0;
                    break;
            }
        }

        public FrameworkElement ScrollablePanel
        {
            get
            {
                return this.TryFindAncestor<VirtualizingListBoxPanel>();
            }
        }

        private Size CalculateExtent(double availableWidth, int itemCount)
        {
            return CalculateExtent(availableWidth, ItemSize, itemCount);
        }

        public static Size CalculateExtent(double availableWidth, Size itemSize, int itemCount)
        {
            int itemsPerRow = CalculateItemsPerRow(availableWidth, itemSize);
            double width = itemSize.Width.IsInfinityOrNaN() ? availableWidth : (itemSize.Width * itemsPerRow);
            double height = itemSize.Height * Math.Ceiling((double)itemCount / itemsPerRow);

            return new Size(width, height);
        }

        private Size ItemSize
        {
            get { return GetItemSize(this); }
        }

        private Thickness ItemMargin
        {
            get { return GetItemMargin(this); }
        }

        private int CalculateItemsPerRow(double availableWidth)
        {
            return CalculateItemsPerRow(availableWidth, ItemSize);
        }

        public static int CalculateItemsPerRow(double availableWidth, Size itemSize)
        {
            return Math.Max(1, (int)Math.Floor(availableWidth / itemSize.Width));
        }
    }

    internal static class PanelRecycleExtensions
    {
        private static MethodInfo moveVisualChildMethod = typeof(System.Windows.Controls.UIElementCollection).GetMethod("MoveVisualChild", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        private static MethodInfo invalidateZStateMethod = typeof(System.Windows.Controls.Panel).GetMethod("InvalidateZState", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

        public static void MoveVisualChild(this UIElementCollection collection, Visual visual, Visual destination)
        {
            moveVisualChildMethod.Invoke(collection, new object[] { visual, destination });
        }

        public static void InvalidateZState(this System.Windows.Controls.Panel panel)
        {
            invalidateZStateMethod.Invoke(panel, new object[] { });
        }
    }
}

/*
 * Works out, during a drag over an items control, an IItemsHost or any other element, which item
 * container lies under the pointer, where a drop would insert, and how far the target should
 * auto-scroll. PrepareAutoScrolling is the entry point and fills the protected fields
 * targetItemContainer, targetItemsControl, orientation and isInFirstHalf, along with
 * insertionIndex and TargetItem. Subclasses read those fields to place their adorners, so it has
 * to run on each drag move before ShowAdorner or UpdateAdornerPosition. The returned vector is
 * zero unless the pointer sits near the leading or trailing edge of the target along its scroll
 * axis.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EvdaZa.Extensions;

namespace EvdaZa
{
    /// <summary>
    /// A simple scrollable insertion marker class (used in movement of tabs in "top-level" control group - for example in the Workspace control).
    /// </summary>
    internal class ScrollableInsertion : SimpleInsertion
    {
        /// <summary>
        /// The insertion index.
        /// </summary>
        private int insertionIndex = -1;

        /// <summary>
        /// Gets the insertion index in item collection.
        /// </summary>
        public override int? InsertionIndex
        {
            // Is -1 until PrepareAutoScrolling first runs. Afterwards it is 0 for an empty or
            // unresolved target, the item count for an append, or a container index plus one when
            // the pointer is past that container's middle. It is never null here.
            get { return insertionIndex; }
        }

        /// <summary>
        /// The stored auto-scroll velocity.
        /// </summary>
        private Point autoScrollVelocity = new Point(1, 1);

        /// <summary>
        /// The target item container.
        /// </summary>
        protected FrameworkElement targetItemContainer;

        /// <summary>
        /// The target's items control.
        /// </summary>
        protected ItemsControl targetItemsControl;

        /// <summary>
        /// The marker's DragDropOrientation.
        /// </summary>
        protected DragDropOrientations orientation;

        /// <summary>
        /// True if the dragged item is over the first-half of the target item's area.
        /// </summary>
        protected bool isInFirstHalf;

        /// <summary>
        /// Removes the the target adorner.
        /// </summary>
        public override void RemoveAdorner()
        {
        }

        /// <summary>
        /// Prepares the target's scrolling.
        /// </summary>
        public override Vector PrepareAutoScrolling(DragEventArgs e, FrameworkElement targetElement, TargetType ttype)
        {
            // Every early exit returns this zero vector, so those cases never scroll.
            Vector offset = new Vector(0, 0);
            int items = 0;
            bool isAdorner = false;

            // ItemsControl wins when an element is both kinds. In the IItemsHost branch
            // targetItemsControl stays null, which makes the IGroupHost size lookup below fall
            // back to the default size.
            targetItemsControl = targetElement as ItemsControl;
            IItemsHost itemsHost = targetElement as IItemsHost;

            if (targetItemsControl != null)
            {
                items = targetItemsControl.Items.Count;

                // With no items the drop goes to index 0, and there is no container to measure.
                if (items <= 0) // Check if it's even possible to calculate new position.
                {
                    targetItemContainer = null;
                    insertionIndex = 0;
                    TargetItem = null;
                    return offset;
                }

                // Containers are resolved in falling order of precision: first the container
                // holding the element under the pointer, then the container whose centre is
                // nearest the pointer, then an enclosing GroupItem.
                targetItemContainer = DragDropUtilities.GetItemContainer(targetItemsControl, e.OriginalSource as DependencyObject);

                if (targetItemContainer == null)
                {
                    targetItemContainer = DragDropUtilities.GetNearestContainer(targetItemsControl, e);
                    if (targetItemContainer == null)
                    {
                        targetItemContainer = (e.OriginalSource as DependencyObject).TryFindAncestor<GroupItem>(targetItemsControl, item => true);
                    }

                    // A container found only by proximity or grouping still sets the position. For
                    // content or hover targets, isAdorner makes TargetItem null further down, so
                    // no target item is reported for a container the pointer is not on.
                    if (ttype == TargetType.ShowContent || ttype == TargetType.ShowHover)
                    {
                        isAdorner = true;
                    }
                }

                if (targetItemContainer == null)
                {
                    // With no container found, the insertion point becomes the end of the list
                    // (index equals the item count), measured against the last container. Content
                    // and hover targets get no container at all.
                    targetItemContainer = targetItemsControl.ItemContainerGenerator.ContainerFromIndex(items - 1) as FrameworkElement;
                    insertionIndex = items;
                    isInFirstHalf = false;

                    if (ttype == TargetType.ShowContent || ttype == TargetType.ShowHover)
                    {
                        targetItemContainer = null;
                    }

                    TargetItem = targetItemContainer != null ? targetItemContainer.DataContext : null;
                    return offset;
                }

                orientation = DragDropHelper.GetOrientation(targetItemsControl, targetItemContainer);
                // Dropping onto a group container appends after all items instead of using the
                // group's own index.
                if (targetItemContainer is GroupItem)
                {
                    insertionIndex = items;
                }
                else
                {
                    insertionIndex = targetItemsControl.ItemContainerGenerator.IndexFromContainer(targetItemContainer);
                }
            }
            else if (itemsHost != null)
            {
                items = itemsHost.Items.Count;

                if (items <= 0) // Check if it's even possible to calculate new position.
                {
                    targetItemContainer = null;
                    insertionIndex = 0;
                    TargetItem = null;
                    return offset;
                }

                // Uses the same fallback chain as the ItemsControl branch, but the group fallback
                // searches for ContentControl ancestors that are IGroupHost.
                targetItemContainer = DragDropUtilities.GetItemContainer(itemsHost, e.OriginalSource as DependencyObject);

                if (targetItemContainer == null)
                {
                    targetItemContainer = DragDropUtilities.GetNearestContainer(itemsHost, e);
                    if (targetItemContainer == null)
                    {
                        targetItemContainer = (e.OriginalSource as DependencyObject).TryFindAncestor<ContentControl>(targetElement, item => item is IGroupHost);
                    }

                    if (ttype == TargetType.ShowContent || ttype == TargetType.ShowHover)
                    {
                        isAdorner = true;
                    }
                }

                if (targetItemContainer == null)
                {
                    targetItemContainer = itemsHost.ContainerFromIndex(items - 1) as FrameworkElement;
                    insertionIndex = items;
                    isInFirstHalf = false;

                    if (ttype == TargetType.ShowContent || ttype == TargetType.ShowHover)
                    {
                        targetItemContainer = null;
                    }

                    TargetItem = targetItemContainer != null ? targetItemContainer.DataContext : null;
                    return offset;
                }

                orientation = DragDropHelper.GetOrientation(targetElement, targetItemContainer);
                if (targetItemContainer is IGroupHost)
                {
                    insertionIndex = items;
                }
                else
                {
                    insertionIndex = itemsHost.IndexFromContainer(targetItemContainer);
                }
            }
            else
            {
                // For any other target, the nearest IDropTargetItem ancestor of the element under
                // the pointer becomes the container. The insert is fixed to vertical and before
                // that item, and no scrolling is done.
                targetItemContainer = null;
                FrameworkElement feElement = e.OriginalSource as FrameworkElement;
                if (feElement != null)
                {
                    targetItemContainer = TryFindDropTargetItem(feElement);
                    TargetItem = targetItemContainer != null ? targetItemContainer.DataContext : null;
                    isInFirstHalf = true;
                    orientation = DragDropOrientations.VerticalInsert;
                    return offset;
                }
            }

            if (targetItemContainer != null)
            {
                // From here the pointer position and an item length along the scroll axis decide
                // the scroll. AutoScrollVelocity is read on every call, so a change to the
                // property takes effect on the next drag move.
                autoScrollVelocity = (Point)targetElement.GetValue(DragDropHelper.AutoScrollVelocityProperty);

                double defaultShift;
                double elementLength;
                double elementCenter;
                double scrollMargin;
                double velocity;
                Size? sizeTmp = null;

                // Group containers are measured by the item size the grouping panel reports. It
                // falls back to 70 by 70 when that size is empty, zero, unavailable
                // (InvalidOperationException), or, for an IGroupHost in the IItemsHost branch,
                // when there is no items control. Group targets always count as the first half.
                if (targetItemContainer is GroupItem)
                {
                    try
                    {
                        Size size = VirtualizingGroupingItemsPanel.GetItemSize(targetItemsControl);
                        if (!size.IsEmpty && size.Width != 0 && size.Height != 0)
                            sizeTmp = size;
                        else
                            sizeTmp = defaultItemSize;
                    }
                    catch (InvalidOperationException)
                    {
                        sizeTmp = defaultItemSize;
                    }

                    isInFirstHalf = true;
                }
                else if (targetItemContainer is IGroupHost)
                {
                    Size size = targetItemsControl != null ? VirtualizingGroupingItemsPanel.GetItemSize(targetItemsControl) : Size.Empty;
                    if (!size.IsEmpty && size.Width != 0 && size.Height != 0)
                        sizeTmp = size;
                    else
                        sizeTmp = defaultItemSize;
                    
                    isInFirstHalf = true;
                }
                else
                {
                    Point clickedPoint = e.GetPosition(targetItemContainer);
                    isInFirstHalf = DragDropUtilities.IsInFirstHalf(targetItemContainer, clickedPoint, orientation.IsOrientationSet(DragDropOrientations.VerticalInsert));

                    // Past the middle of the container the drop goes after it: with the pointer in
                    // the second half of the container at index 3, insertionIndex becomes 4.
                    if (!isInFirstHalf)
                    {
                        insertionIndex++;
                    }
                }

                TargetItem = isAdorner ? null : targetItemContainer.DataContext;

                // The VerticalScroll flag picks the Y axis, otherwise X is used. elementLength is
                // one less than the item's length on that axis.
                if (orientation.IsOrientationSet(DragDropOrientations.VerticalScroll))
                {
                    defaultShift = e.GetPosition(targetElement).Y;
                    scrollMargin = targetElement.ActualHeight;

                    if (sizeTmp.HasValue)
                    {
                        elementLength = sizeTmp.Value.Height - 1;
                    }
                    else
                    {
                        elementLength = targetItemContainer.ActualHeight - 1;
                    }

                }
                else
                {
                    defaultShift = e.GetPosition(targetElement).X;
                    scrollMargin = targetElement.ActualWidth;

                    if (sizeTmp.HasValue)
                    {
                        elementLength = sizeTmp.Value.Width - 1;
                    }
                    else
                    {
                        elementLength = targetItemContainer.ActualWidth - 1;
                    }

                }

                // The edge zone is one item length deep but never more than a third of the
                // target's length, so the leading and trailing zones cannot overlap.
                elementCenter = elementLength;
                if (elementCenter > scrollMargin / 3)
                {
                    elementCenter = scrollMargin / 3;
                }

                // The speed is chosen by the HorizontalScroll flag, which is checked separately
                // from the VerticalScroll flag that chose the axis above. The stored velocity is
                // then scaled by 5.
                velocity = orientation.IsOrientationSet(DragDropOrientations.HorizontalScroll) ? autoScrollVelocity.X : autoScrollVelocity.Y;
                velocity *= 5;

                // Example with VerticalScroll set, HorizontalScroll clear, a 300 tall target, a 70
                // item (elementLength 69, zone 69) and velocity 1 scaled to 5: a pointer at Y 20
                // gives offset.Y = -5 * (69 - 20) = -245, scrolling backwards. A pointer at Y 290
                // is past 300 - 69 = 231 and gives 5 * (290 - 231) = 295. Between 69 and 231 the
                // offset stays zero.
                if (defaultShift < elementCenter)
                {
                    if (orientation.IsOrientationSet(DragDropOrientations.HorizontalScroll))
                    {
                        offset.X = -velocity * (elementLength - defaultShift);
                    }
                    else
                    {
                        offset.Y = -velocity * (elementLength - defaultShift);
                    }
                }
                else if (scrollMargin - elementCenter < defaultShift)
                {
                    if (orientation.IsOrientationSet(DragDropOrientations.HorizontalScroll))
                    {
                        offset.X = velocity * (defaultShift - (scrollMargin - elementLength));
                    }
                    else
                    {
                        offset.Y = velocity * (defaultShift - (scrollMargin - elementLength));
                    }
                }
            }
            else
            {
                // Reached only when the target is neither kind of items host and the pointer's
                // source is not a FrameworkElement. The state is reset to index 0 with no
                // container and no target item.
                targetItemContainer = null;
                insertionIndex = 0;
                isInFirstHalf = false;
                TargetItem = null;
            }

            return offset;
        }

        /// <summary>
        /// Tries to find the drop target item - an IDropTargetItem parent of a given item object.
        /// </summary>
        public static FrameworkElement TryFindDropTargetItem(DependencyObject item)
        {
            // The walk starts at the parent, so the element passed in is never itself returned.
            // Visual parents are followed for Visuals and logical parents otherwise; the first
            // IDropTargetItem found is returned, or null once the root is passed.
            while (item != null)
            {
                if (item is Visual)
                {
                    item = VisualTreeHelper.GetParent(item);
                }
                else
                {
                    item = LogicalTreeHelper.GetParent(item);
                }

                IDropTargetItem result = item as IDropTargetItem;
                if (result != null)
                    return (FrameworkElement)result;
            }

            return null;
        }

        /// <summary>
        /// Fallback size for group containers when the panel reports no usable item size.
        /// </summary>
        private static readonly Size defaultItemSize = new Size(70, 70);
    }
}

/*
 * Keeps the container bookkeeping for a virtualizing panel: it inserts generated containers,
 * discards those outside a visible item range, and drops children when the owner's items are
 * removed, replaced or moved. A data context that implements IVirtualizingAware gets
 * RenderingStarted and RenderingStopped calls when a container showing it enters or leaves the
 * panel. The DataContextChanged handler keeps those calls paired when a realized container is
 * rebound to another item. VirtualizingImageHeapPanel calls InsertNewContainer and CleanUpItems
 * from its measure pass.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace EvdaZa
{
    public abstract class VirtualizingPanelBase : VirtualizingPanel
    {
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // Only Remove, Replace and Move change the children here; other actions leave them as
            // they are.
            switch (args.Action)
            {
                // args.Position gives the generator position of the first affected container and
                // ItemUICount the number of realized containers, so the matching run of children
                // is dropped.
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    // Search for children that contain removed items and remove them
                    RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
                    break;
            }
        }

        protected void CleanUpItems(int firstVisibleItemIndex, int lastVisibleItemIndex)
        {
            UIElementCollection children = this.InternalChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;

            // Walks backwards so that removing child i does not shift the children still to be
            // visited.
            for (int i = children.Count - 1; i >= 0; i--)
            {
                var childGeneratorPos = new GeneratorPosition(i, 0);
                // Offset 0 addresses the i-th realized container, which maps to its item index; a
                // negative result skips the generator steps, and the child is only removed from
                // the panel.
                int itemIndex = generator.IndexFromGeneratorPosition(childGeneratorPos);
                if (itemIndex < firstVisibleItemIndex || lastVisibleItemIndex < itemIndex)
                {
                    if (!children[i].IsFocused)
                    {
                        // Only remove those items which are not focused
                        // If its removed, we could loose the keyboard focus.
                        if (itemIndex >= 0)
                        {
                            // Only remove those items which were generated (not those that generated Containers)
                            var child = children[i] as FrameworkElement;
                            if (child != null)
                            {
                                var item = child.DataContext as IVirtualizingAware;
                                if (item != null)
                                {
                                    // Detaches the handler added in InsertNewContainer and reports
                                    // that the item is no longer shown, which balances the earlier
                                    // RenderingStarted.
                                    child.DataContextChanged -= child_DataContextChanged;
                                    item.RenderingStopped(child);
                                }
                            }

                            // Remove the item from the logical generator
                            generator.Remove(childGeneratorPos, 1);
                        }

                        // Remove the item from the panel.
                        RemoveInternalChildRange(i, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a newly realized container at childIndex, or appends it when the index is at or
        /// past the end, and then has the generator prepare it. The DataContextChanged handler is
        /// attached only when the current DataContext implements IVirtualizingAware.
        /// </summary>
        protected void InsertNewContainer(int childIndex, FrameworkElement child)
        {
            if (child == null)
                throw new ArgumentNullException("child");

            // hook dataContextChanged
            var item = child.DataContext as IVirtualizingAware;
            if (item != null)
            {
                child.DataContextChanged += child_DataContextChanged;
                item.RenderingStarted(child);
            }

            // insert
            if (childIndex >= this.InternalChildren.Count)
            {
                AddInternalChild(child);
            }
            else
            {
                InsertInternalChild(childIndex, child);
            }
            // Preparation runs only after the container is among the panel's children.
            ItemContainerGenerator.PrepareItemContainer(child);
        }

        /// <summary>
        /// When a hooked container is rebound, the previous item is told it stopped rendering and
        /// the new one that it started, each only if it implements IVirtualizingAware, so each
        /// item's start and stop calls stay matched.
        /// </summary>
        private void child_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null)
            {
                var item = e.OldValue as IVirtualizingAware;
                if (item != null)
                {
                    item.RenderingStopped((FrameworkElement)sender);
                }
            }
            if (e.NewValue != null)
            {
                var item = e.NewValue as IVirtualizingAware;
                if (item != null)
                {
                    item.RenderingStarted((FrameworkElement)sender);
                }
            }
        }
    }
}

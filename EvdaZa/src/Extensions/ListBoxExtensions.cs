/*
 * Adds ListBox helpers that select a range or set of items, scroll an index into view, and check
 * item and group indices. Selection and scrolling reach ListBox.SetSelectedItems,
 * ItemsControl.ItemsHost and VirtualizingPanel.BringIndexIntoView through reflection handles
 * resolved once in static fields. Scrolling defers itself to the dispatcher while item containers
 * are not yet generated, so it can be called before the list has laid out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using System.Windows.Controls;

namespace EvdaZa.Extensions
{
    public static class ListBoxExtensions
    {
        /// <summary>
        /// NonPublic in the flags lets these handles resolve even for members that are not public.
        /// </summary>
        private static MethodInfo setSelectedItemsMethod = typeof(ListBox).GetMethod("SetSelectedItems",
            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

        private static PropertyInfo getItemsHostProperty = typeof(ItemsControl).GetProperty("ItemsHost",
            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

        private static MethodInfo bringIndexIntoViewMethod = typeof(VirtualizingPanel).GetMethod("BringIndexIntoView",
            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

        public static bool SetSelectedItemRange(this ListBox listBox, int firstItemIndex, int lastItemIndex)
        {
            if (listBox == null)
                throw new System.ArgumentNullException("listBox");

            // The range includes both ends: firstItemIndex 2 and lastItemIndex 4 give
            // Skip(2).Take(3), which is items 2, 3 and 4. ToList snapshots the items before the
            // selection changes, and a last index below the first yields an empty list.
            IEnumerable items = ((IEnumerable)listBox.Items).Cast<object>().Skip(firstItemIndex).Take(lastItemIndex - firstItemIndex + 1).ToList();

            return (bool)setSelectedItemsMethod.Invoke(listBox, new object[] { items });
        }

        public static bool SetSelectedItemCollection(this ListBox listBox, IEnumerable items)
        {
            return (bool)setSelectedItemsMethod.Invoke(listBox, new object[] { items });
        }

        public static void ScrollIndexIntoView(this ListBox listBox, int itemIndex)
        {
            if (listBox == null)
                throw new System.ArgumentNullException("listBox");

            // Scrolling happens at once only when containers already exist. Otherwise the call is
            // queued at Loaded priority, which the dispatcher runs after pending layout and render
            // work.
            if (listBox.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                InternalScrollIndexIntoView(listBox, itemIndex);
            }
            else
            {
                // The queued lambda captures listBox and itemIndex, and it applies the index to
                // whatever items the list holds when it runs.
                listBox.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(() =>
                    InternalScrollIndexIntoView(listBox, itemIndex)));
            }
        }

        private static void InternalScrollIndexIntoView(ListBox listBox, int itemIndex)
        {
            if (listBox == null)
                throw new System.ArgumentNullException("listBox");

            // An out-of-range index returns silently, which also covers items that changed between
            // queuing and running.
            if (listBox.Items == null || itemIndex < 0 || itemIndex >= listBox.Items.Count)
                return;

            VirtualizingPanel itemsHost = getItemsHostProperty.GetValue(listBox, null) as VirtualizingPanel;

            if (itemsHost != null)
            {
                // Scrolling by index lets a virtualizing panel bring in the container for that
                // index. Other panels fall back to ScrollIntoView with the item object.
                bringIndexIntoViewMethod.Invoke(itemsHost, new object[] { itemIndex });
            }
            else
            {
                listBox.ScrollIntoView(listBox.Items[itemIndex]);
            }
        }

        public static bool HasItems(this ListBox listBox)
        {
            if (listBox == null)
                throw new System.ArgumentNullException("listBox");

            return listBox.Items != null && listBox.Items.Count > 0;
        }

        public static bool HasGroups(this ListBox listBox)
        {
            if (listBox == null)
                throw new System.ArgumentNullException("listBox");

            // A list with no items counts as having no groups, and Groups must be non-null and
            // non-empty.
            return HasItems(listBox) && listBox.Items.Groups != null && listBox.Items.Groups.Count > 0;
        }

        public static bool IsValidItemIndex(this ListBox listBox, int itemIndex)
        {
            if (listBox == null)
                throw new System.ArgumentNullException("listBox");

            // HasItems runs first, so on an empty list every index is reported invalid.
            return HasItems(listBox) && listBox.Items.IsValidIndex(itemIndex);
        }

        public static bool IsValidGroupIndex(this ListBox listBox, int groupIndex)
        {
            if (listBox == null)
                throw new System.ArgumentNullException("listBox");

            return HasGroups(listBox) && listBox.Items.Groups.IsValidIndex(groupIndex);
        }
    }
}

/*
 * Wraps collections in WPF collection views and queries or moves within them. CreateView builds a
 * view through a CollectionViewSource and is reused by the filtered and enum overloads. The
 * grouping helpers walk the view's top-level groups linearly, and the cursor helper falls back to
 * the first entry.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Data;


namespace ObvoRio
{
    /// <summary>
    /// A set of extension methods for easier working with a ICollectionView.
    /// </summary>
    public static class CollectionViewExtensions
    {
        /// <summary>
        /// Creates a view from the given collection and installes the filter.
        /// </summary>
        /// <param name="collectionSource">The collection to be viewed.</param>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public static ICollectionView CreateView(this IEnumerable collectionSource, Predicate<object> filter)
        {
            var view = collectionSource.CreateView();
            // Setting Filter on a view whose CanFilter is false throws NotSupportedException. A
            // null filter leaves every item visible.
            view.Filter = filter;
            return view;
        }

        /// <summary>
        /// Creates a view from the given collection.
        /// </summary>
        /// <param name="collectionSource">The collection to be viewed.</param>
        /// <returns></returns>
        public static ICollectionView CreateView(this IEnumerable collectionSource)
        {
            CollectionViewSource s = new CollectionViewSource { Source = collectionSource };
            return s.View;
        }

        /// <summary>
        /// Creates a view from the given enum type. That is, the view contains all possible values of the enum.
        /// </summary>
        /// <param name="enumType">The type of the enum.</param>
        /// <returns></returns>
        public static ICollectionView CreateViewFromEnum(this Type enumType)
        {
            if (enumType == null)
            {
                throw new ArgumentNullException("enumType");
            }

            if (enumType.IsEnum)
            {
                // The view lists the values in the order Enum.GetValues returns them, sorted by
                // their underlying values, and the cursor starts on the first one.
                var view = CollectionViewExtensions.CreateView(Enum.GetValues(enumType));
                view.MoveCurrentToFirst();
                return view;
            }
            // For a non-enum type the failure is reported to the trace listeners. If execution
            // continues, an empty view is returned so the caller still receives a view.
            Trace.Fail("Invalid state.");
            return CollectionViewExtensions.CreateView(new System.Collections.Generic.List<string>());
        }

        /// <summary>
        /// Gets the group, the specified item would be grouped in.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="currentItem">The current item.</param>
        /// <returns></returns>
        /// <remarks><b>Internals:</b>This is just a workaround, because the GroupDescriptions does not expose a
        /// binary search method.</remarks>
        public static CollectionViewGroup GetGroupFromCurrentItem(this ICollectionView view, object currentItem)
        {
            if (view != null && currentItem != null)
            {
                // Only the first group description is used, at level 0, so the view must have at
                // least one. Groups are matched by Equals on the name, scanning top-level groups
                // in order, and null is returned when none matches.
                object groupName = view.GroupDescriptions[0].GroupNameFromItem(currentItem, 0, CultureInfo.CurrentCulture);

                return view.Groups.Cast<CollectionViewGroup>().FirstOrDefault(group => group.Name.Equals(groupName));
            }

            return null;
        }

        /// <summary>
        /// Gets the index of the grouped group from the given index of an unsorted item.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="itemIndex">Index of the item.</param>
        /// <returns></returns>
        public static int GetGroupIndexFromItemIndex(this ICollectionView view, int itemIndex)
        {
            if (view != null)
            {
                // Subtracts each group's count until the index falls inside a group. With group
                // sizes 3, 2 and 4, index 4 skips the first group (4 - 3 = 1) and returns 1
                // because 1 < 2. Index 9 or more returns -1.
                int groupIndex = 0;
                foreach (CollectionViewGroup group in view.Groups)
                {
                    if (itemIndex < group.ItemCount)
                    {
                        return groupIndex;
                    }

                    ++groupIndex;
                    itemIndex -= group.ItemCount;
                }
            }

            return -1;
        }

        /// <summary>
        /// Moves the view cursor to the item or to the first if the item is null or does not exist in the view.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="item">The item to move on.</param>
        public static void MoveCurrentToItemOrFirst(this ICollectionView view, object item)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            // An item absent from the view, for example one that is filtered out, falls back to
            // the first entry. On an empty view no item becomes current.
            if (item != null && view.Contains(item))
            {
                view.MoveCurrentTo(item);
            }
            else
            {
                view.MoveCurrentToFirst();
            }
        }

        /// <summary>
        /// Determines whether this view is null or empty.
        /// </summary>
        /// <param name="self">The view itself.</param>
        public static bool IsNullOrEmpty(this ICollectionView self)
        {
            // IsEmpty reflects the view after filtering, so a view over a non-empty source can
            // still count as empty.
            return self == null || self.IsEmpty;
        }

    }

}

/*
 * Compares two objects for sorting by walking up to three ordered groups of SortDescription
 * entries: prefix, main and suffix. Compare tries each description in turn and returns the first
 * non-zero result, so earlier descriptions decide the order and later ones only break ties.
 * SortColumnInternal resolves dotted property paths by reflection, caching the split paths in
 * propMap, and then hands both resolved values to the overridable SortColumn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace ObvoRio.Helper
{
    public class CustomSort : IComparer
    {
        public SortDescriptionCollection PrefixSortDescriptions
        {
            get;
            private set;
        }
        public SortDescriptionCollection SortDescriptions
        {
            get;
            private set;
        }
        public SortDescriptionCollection SuffixSortDescriptions
        {
            get;
            private set;
        }

        /// <summary>
        /// Caches each property path already split on dots, keyed by the full path, so that
        /// repeated comparisons during a sort split each path once.
        /// </summary>
        private Dictionary<string, string[]> propMap = new Dictionary<string, string[]>();

        /// <summary>
        /// Leaves the prefix and suffix groups null, and Compare then skips them.
        /// </summary>
        public CustomSort(SortDescriptionCollection sortDescriptions)
        {
            this.SortDescriptions = sortDescriptions;
        }

        public CustomSort(SortDescriptionCollection sortDescriptions, SortDescriptionCollection prefixSortDescriptions, SortDescriptionCollection suffixSortDescriptions)
        {
            this.PrefixSortDescriptions = prefixSortDescriptions;
            this.SortDescriptions = sortDescriptions;
            this.SuffixSortDescriptions = suffixSortDescriptions;
        }

        /// <summary>
        /// Both arguments must be non-null. Passing the same reference twice returns 0 without
        /// reading any property.
        /// </summary>
        public virtual int Compare(object x, object y)
        {
            if (null == x)
            {
                throw new ArgumentNullException("x");
            }
            if (null == y)
            {
                throw new ArgumentNullException("y");
            }

            if (x == y)
            {
                return 0;
            }

            // The prefix and suffix groups may be null, but the main SortDescriptions collection
            // is enumerated without a check and must be set.
            int result = 0;

            // Prefixing
            if (null != this.PrefixSortDescriptions)
            {
                foreach (var desc in this.PrefixSortDescriptions)
                {
                    result = SortColumnInternal(desc, x, y);
                    if (result != 0)
                    {
                        return result;
                    }
                }
            }

            // Sorting
            foreach (var desc in this.SortDescriptions)
            {
                result = SortColumnInternal(desc, x, y);
                if (result != 0)
                {
                    return result;
                }
            }

            // Suffixing
            if (null != this.SuffixSortDescriptions)
            {
                foreach (var desc in this.SuffixSortDescriptions)
                {
                    result = SortColumnInternal(desc, x, y);
                    if (result != 0)
                    {
                        return result;
                    }
                }
            }
            // Reaching this point means every description compared equal, so the result is 0.
            return result;
        }

        private int SortColumnInternal(SortDescription sortDescription, object x, object y)
        {
            string[] splitProperties = null;

            // The first use of a path such as "Disc.Title" stores { "Disc", "Title" }, and later
            // comparisons reuse that array.
            if (!propMap.TryGetValue(sortDescription.PropertyName, out splitProperties))
            {
                splitProperties = sortDescription.PropertyName.Split('.');
                propMap.Add(sortDescription.PropertyName, splitProperties);
            }

            foreach (string prop in splitProperties)
            {
                // Each segment is looked up on the runtime type of the current value, and must
                // name a public instance property there. Once a value becomes null it stays null
                // for the remaining segments, so a null intermediate compares like a null leaf.
                x = (null == x) ? null : x.GetType().GetProperty(prop).GetValue(x, null);
                y = (null == y) ? null : y.GetType().GetProperty(prop).GetValue(y, null);
            }

            // The direction becomes a bool: Ascending gives true, and any other direction is
            // treated as descending.
            return this.SortColumn(sortDescription.PropertyName, sortDescription.Direction == ListSortDirection.Ascending, x, y);
        }

        /// <summary>
        /// Override this to customise how resolved values compare; the default uses IComparable on
        /// the left and right values.
        /// </summary>
        protected virtual int SortColumn(string propertyName, bool ascending, object leftValue, object rightValue)
        {
            IComparable left = leftValue as IComparable;
            IComparable right = rightValue as IComparable;

            if (null != left)
            {
                if (null != right)
                {
                    // Descending order is produced by swapping the operands rather than negating
                    // the result, so right.CompareTo(left) runs.
                    return (ascending) ? left.CompareTo(rightValue) : right.CompareTo(leftValue);
                }
                // Only the left value is comparable, for example left 5 and right null. Ascending
                // returns -1 and puts comparable values before the others, while descending
                // returns 1.
                return (ascending) ? -1 : 1;
            }
            if (null != right)
            {
                // Mirror of the case above: a comparable right value sorts first in ascending
                // order.
                return (ascending) ? 1 : -1;
            }

            // Values that are both null or both non-comparable count as equal, which passes the
            // decision to the next description.
            return 0;
        }
    }
}

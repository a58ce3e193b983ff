using System.Collections.Generic;

namespace Ellemex.DVDPlayerManager
{
    /// <summary>
    /// A multiset: counts how often each entry was added and not yet removed.
    /// </summary>
    public class Bag<T>
    {
        private readonly Dictionary<T, int> counts = new Dictionary<T, int>();

        /// <summary>
        /// Number of entries, repeats included.
        /// </summary>
        public int Count { get; private set; }

        /// <summary>
        /// Number of distinct entries.
        /// </summary>
        public int NumberOfDifferentEntries
        {
            get { return counts.Count; }
        }

        public void Add(T item)
        {
            int count;
            counts.TryGetValue(item, out count);
            counts[item] = count + 1;
            ++Count;
        }

        /// <summary>
        /// Removes one occurrence; returns false if the item is not in the bag.
        /// </summary>
        public bool Remove(T item)
        {
            int count;
            if (!counts.TryGetValue(item, out count))
            {
                return false;
            }

            if (count == 1)
            {
                counts.Remove(item);
            }
            else
            {
                counts[item] = count - 1;
            }
            --Count;
            return true;
        }

        public int HowMany(T item)
        {
            int count;
            counts.TryGetValue(item, out count);
            return count;
        }
    }
}

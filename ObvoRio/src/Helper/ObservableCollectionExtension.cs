/*
 * Removes items that match a predicate from an observable collection and reports how many were
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ObvoRio.Helper
{
    public static class ObservableCollectionExtension
    {
        public static int RemoveAll<T>(this ObservableCollection<T> coll, Func<T, bool> condition)
        {
            // Matches are copied into a list first, so the collection is not changed while it is
            // being enumerated.
            List<T> itemsToRemove = coll.Where(condition).ToList();

            foreach (T item in itemsToRemove)
            {
                // Each removal raises its own change notification. For example, three matches
                // produce three Remove calls and three notifications, and the method returns 3.
                coll.Remove(item);
            }
            return itemsToRemove.Count;
        }
    }
}

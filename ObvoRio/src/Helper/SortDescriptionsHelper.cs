/*
 * Returns the sort descriptions that actually control the order of a collection view, so that
 * binding to them changes the real sort.
 */
using System.Windows;
using System.ComponentModel;
using System.Windows.Data;

namespace ObvoRio.Helper
{
    public static class SortDescriptionsHelper
    {
        /// <summary>
        /// Gets the link of the sort descriptions via the dependency property for two way data binding purpose.
        /// </summary>
        /// <param name="collectionView"></param>
        /// <returns></returns>
        public static SortDescriptionCollection GetSortDescriptionsFromCollectionView(ICollectionView collectionView)
        {
            // A ListCollectionView whose CustomSort is a CustomSort keeps its sort rules in that
            // comparer, so those descriptions are returned. Any other view returns its own
            // SortDescriptions, and a null view returns null.
            ListCollectionView listCollectionView =  collectionView as ListCollectionView;
            if (listCollectionView != null)
            {
                CustomSort customSort = listCollectionView.CustomSort as CustomSort;
                if (customSort != null)
                    return customSort.SortDescriptions;
            }
            if (collectionView != null)
                return collectionView.SortDescriptions;
            else
                return null;
        }

    }
}

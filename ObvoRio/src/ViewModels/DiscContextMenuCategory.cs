using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System;
using System.Globalization;

namespace ObvoRio.ViewModels
{
    /// <summary>
    /// Represents an editable media item related to the status category in the disc browser
    /// </summary>
    public class DiscContextMenuCategory : DiscContextMenuSubitem
    {
        #region Member

        /// <summary>
        /// Defines the minimum number of titles before we clump into groups
        /// </summary>
        private const int minGroupingItemCount = 40;

        /// <summary>
        /// Defines how how many titles in a group
        /// </summary>
        private const int eachGroupItemCount = 20;

        private DiscContextMenuSubitem currentItem;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DiscContextMenuCategory class.
        /// </summary>
        /// <param name="name">The name of the category media item.</param>
        /// <param name="index">Index of the title.</param>
        /// <param name="parentIndex">The index of the parent. ParenIndex corresponds to titleNumber in NeFX viewModel</param>
        public DiscContextMenuCategory( string name, int index, int parentIndex )
            : base( name, index, parentIndex ) {
            Items = new ObservableCollection<DiscContextMenuSubitem>();
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// Returns true of the titles are grouped
        /// </summary>
        private bool IsItemGrouped { get; set; }

        #endregion

        public DiscContextMenuSubitem this[int index] {
            get {
                var item = GetItem( index );
                if ( item != null && IsItemGrouped ) {
                    var category = item as DiscContextMenuCategory;
                    if ( category != null ) {
                        return category[index];
                    }
                }
                return item;
            }
        }

        /// <summary>
        /// Gets the items beloning to the collection
        /// </summary>
        public ObservableCollection<DiscContextMenuSubitem> Items { get; private set; }

        /// <summary>
        /// Mark the entire category as not-selected.
        /// </summary>
        public void Deactivate() {
            
            if ( currentItem == null )
                return;
            currentItem.IsActiveItem = false;
            var cat = currentItem as DiscContextMenuCategory;
            while ( cat != null ) { 
                // if we cast succesfully the sub item can only be a category!
                DiscContextMenuSubitem i = Interlocked.Exchange( ref cat.currentItem, null );
                if ( i != null )
                    i.IsActiveItem = false;
                cat = i as DiscContextMenuCategory;
            }
             currentItem = null;
        }

        /// <summary>
        /// Retrieves the item by the given index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private DiscContextMenuSubitem GetItem( int index ) {
            if ( this.IsItemGrouped ) {
                // make sure we are in the proper category or this index does not exist at all
                // This will also make sure we are not searching for titles in a sub-categories

                var firstItem = this.Items.FirstOrDefault();
                if ( firstItem == null || index < firstItem.ItemIndex ) {
                    // uupps index is lower than supported!
                    return null;
                }

                return this.Items.FirstOrDefault( item => {
                    var c = item as DiscContextMenuCategory;
                    // for sub categories we check if the current index could be in the range. Otherwise we do a simple check for equality
                    return c != null ?
                        item.ItemIndex <= index && index <= item.ParentIndex :
                        item.ItemIndex == index;
                });
            }
            return Items.FirstOrDefault( item => item.ItemIndex == index );
        }

        public DiscContextMenuSubitem SelectIndex( int index ) {

            var item = this.GetItem( index );

            // active this entire category when an item is selected
            if ( item != currentItem ) {                
                this.Deactivate();                
                if ( item != null )
                    item.IsActiveItem = true;
                currentItem = item;
            }

            var cat = item as DiscContextMenuCategory;
            if ( cat != null && IsItemGrouped ) {
                var subItem = cat.Items.FirstOrDefault( i => i.ItemIndex == index );

                if ( cat.currentItem != subItem ) {
                    if ( cat.currentItem != null ) {
                        var subCat = cat.currentItem as DiscContextMenuCategory;
                        if ( subCat != null )
                            subCat.Deactivate();
                            cat.currentItem.IsActiveItem = false;                        
                        cat.currentItem = null;
                    }
                    if ( subItem != null )
                        subItem.IsActiveItem = true;
                    cat.currentItem = subItem;
                    
                }
                return subItem;
            }

            return item;
        }

        /// <summary>
        /// Selects (activates) an item from the given index, deactivated currently selected item
        /// </summary>
        /// <param name="index"></param>
        public DiscContextMenuSubitem SelectIndex( int index, bool isActive ) {

            var item = this.GetItem( index );

            // active this entire category when an item is selected
            if ( item != null )
                item.IsActiveItem = isActive;

            var cat = item as DiscContextMenuCategory;
            if ( cat != null && IsItemGrouped ) {
                var subItem = cat.Items.FirstOrDefault( i => i.ItemIndex == index );

                if ( cat.currentItem != subItem ) {
                    if ( cat.currentItem != null ) {
                        cat.currentItem.IsActiveItem = false;

                        cat.currentItem = null;
                    }
                    if ( subItem != null )
                        subItem.IsActiveItem = isActive;
                    cat.currentItem = subItem;

                }
                return subItem;
            }

            return item;
        }
        /// <summary>
        /// Clears the current selection and removes all titles
        /// </summary>
        public void Clear() {
            currentItem = null;
            Items.Clear();
            IsItemGrouped = false;
        }

        /// <summary>
        /// Adds the given titles. If required reguralize the titles into categories
        /// </summary>
        /// <param name="titles"></param>
        public void Replace( IEnumerable<DiscContextMenuSubitem> source, string getGroupTitleHeader ) {
            if ( source == null ) {
                throw new ArgumentNullException( "source" );
            }

            // Clear current items
            Clear();

            // If there are more than 40 titles, group them in sets of 20
            if ( source.Count() >= minGroupingItemCount &&
                !string.IsNullOrEmpty( getGroupTitleHeader ) ) {
                // Create new ViewModel title objects and put them into categories of 20
                this.IsItemGrouped = true;

                int from = 0;
                int count = Math.Min( eachGroupItemCount, source.Count() );
                while ( from < source.Count() ) {
                    DiscContextMenuSubitem firstItem = source.ElementAt( from );
                    DiscContextMenuSubitem lastItem = source.ElementAt( count - 1 );

                    DiscContextMenuCategory cat = new DiscContextMenuCategory(
                        String.Format( CultureInfo.CurrentCulture, "{0} {1}-{2}", getGroupTitleHeader,
                        ( firstItem.ItemIndex + 1 ), ( lastItem.ItemIndex + 1 ) ),                        
                        firstItem.ItemIndex,
                        lastItem.ItemIndex );

                    for ( int j = from; j < count; j++ ) {
                        cat.Items.Add( source.ElementAt( j ) );
                    }
                    this.Items.Add( cat );

                    from = count;
                    count = Math.Min( count + eachGroupItemCount, source.Count() );
                }
            }
            else {
                // Anf finally append the original context menu items
                foreach ( var item in source ) {
                    this.Items.Add( item );
                }
            }          
        }
    }
}

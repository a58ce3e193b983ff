using System;

namespace ObvoRio.ViewModels
{
    /// <summary>
    /// Represents an item in the menu list returned by DVDControl.GetMenuItems
    /// </summary>
    public class DiscContextMenuSubitem : DiscContextMenuItem
    {
        /// <summary>
        /// Initializes a new instance of the DiscContextMenuSubitem class.
        /// </summary>
        /// <param name="name">The name of the sub media item.</param>
        /// <param name="index">Index of the title.</param>
        /// <param name="parentIndex">The index of the parent. ParenIndex corresponds to titleNumber in NeFX viewModel</param>
        public DiscContextMenuSubitem( string name, int index, int parentIndex )
            : base( name, index, parentIndex ) { }
    }
}

using System;
using System.Collections;
using System.Collections.ObjectModel;

namespace EvdaZa.Extensions
{
	/// <summary>
	/// This class provides extension methods for the ObservableCollection class.
	/// </summary>
	public static class ObservableCollectionExtensions
	{
		#region Move
		/// <summary>
		/// Moves the items of <paramref name="list"/> so that insertPosition designates the index of the first re-ordered item.
		/// Raises <see cref="ObservableCollection{T}.CollectionChanged"/> individually for all moved items.
		/// </summary>
		/// <param name="insertPosition">Specifies the new position for the moved item.</param>
		/// <param name="list">The list with the same dispatcher</param>
		public static void Move<T>(this ObservableCollection<T> self, IList list, int insertPosition)
		{
			if(null == self)
			{
				throw new ArgumentNullException("self");
			}
			if(null == list)
			{
				throw new ArgumentNullException("list");
			}
			if(insertPosition < 0)
			{
				throw new ArgumentOutOfRangeException("insertPosition");
			}
			int newIndex = insertPosition;
			foreach(object o in list)
			{
				if(!(o is T))
				{
					throw new ArgumentException("list item has invalid type", "list");
				}
				int oldIndex = self.IndexOf((T)o);
				if(oldIndex < 0)
				{
					throw new ArgumentException("list item not found", "list");
				}
				if(oldIndex < newIndex - 1)
				{
					// item is moved downwards, so the following items are shifted upwards after removal of the item:
					// +---+---+---+---+---+---+---+     +---+---+---+---+---+---+---+
					// |   |///|   |   |   |   |   |     |   |   |   |   |   |   |   |
					// +---+---+---+---+---+---+---+ --> +---+---+---+---+---+---+---+
					//    oldIndex       newIndex - 1        oldIndex      newIndex
					self.Move(oldIndex, newIndex - 1);
				}
				else if(oldIndex > newIndex)
				{
					// item is moved upwards, so the following items must be shifted downwards to find the new position:
					// +---+---+---+---+---+---+---+     +---+---+---+---+---+---+---+
					// |   |   |   |   |///|   |   |     |   |   |///|   |   |   |   |
					// +---+---+---+---+---+---+---+ --> +---+---+---+---+---+---+---+
					//    newIndex      oldIndex          newIndex --^       oldIndex
					self.Move(oldIndex, newIndex);
					++newIndex;
				}
				else if(oldIndex == newIndex)
				{
					++newIndex;
				}
			}
		}
		#endregion Move
	}
}

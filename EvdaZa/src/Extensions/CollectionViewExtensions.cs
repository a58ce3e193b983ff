/*
 * Helpers that build ICollectionView instances through CollectionViewSource and navigate their
 * current item and top-level groups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace EvdaZa.Extensions
{
	/// <summary>
	/// This class provides extension methods for CollectionView classes.
	/// </summary>
	public static class CollectionViewExtensions
	{
		#region CreateView
		public static ICollectionView CreateView(this IEnumerable collectionSource, Predicate<object> filter)
		{
			ICollectionView view = collectionSource.CreateView();
			view.Filter = filter;
			return view;
		}

		public static ICollectionView CreateView(this IEnumerable collectionSource)
		{
			CollectionViewSource viewSource = new CollectionViewSource();
			viewSource.Source = collectionSource;
			// The view comes from a CollectionViewSource wrapping collectionSource; the Filter
			// overload sets its predicate on this view.
			return viewSource.View;
		}

		public static ICollectionView CreateViewFromEnum(Type enumType)
		{
			if(null == enumType)
			{
				throw new ArgumentNullException("enumType");
			}
			if(enumType.IsEnum)
			{
				ICollectionView view = (Enum.GetValues(enumType) as IEnumerable).CreateView();
				view.MoveCurrentToFirst();
				return view;
			}
			else
			{
				// A non-enum type fails a trace assertion and yields a view over an empty list
				// instead of throwing.
				Trace.Fail("Invalid state.");
				return (new List<string>() as IEnumerable).CreateView();
			}
		}
		#endregion CreateView

		public static CollectionViewGroup GetGroupFromCurrentItem(this ICollectionView view, object currentItem)
		{
			if(null != view && null != currentItem)
			{
				// Only the first group description at level 0 is consulted, so the view needs at
				// least one; the item's group name is then matched against each top-level group's
				// Name with Equals.
				object groupName = view.GroupDescriptions[0].GroupNameFromItem(currentItem, 0, CultureInfo.CurrentCulture);
				return (from @group in view.Groups.Cast<CollectionViewGroup>()
				        where @group.Name.Equals(groupName)
				        select @group).FirstOrDefault();
			}
			return null;
		}

		public static int GetGroupIndexFromItemIndex(this ICollectionView view, int itemIndex)
		{
			if(null != view)
			{
				int index = 0;
				foreach(CollectionViewGroup group in view.Groups)
				{
					// Item counts are subtracted group by group: with groups of 3, 2 and 4 items,
					// itemIndex 4 becomes 1 after the first group and lands in group 1; past the
					// last group, or on a null view, the result is -1.
					if(itemIndex < group.ItemCount)
					{
						return index;
					}
					++index;
					itemIndex -= group.ItemCount;
				}
			}
			return -1;
		}

		#region MoveCurrentToItemOrFirst
		/// <summary>
		/// Move to specified item or to first item in collection.
		/// </summary>
		public static void MoveCurrentToItemOrFirst(this ICollectionView view, object item)
		{
			if(null == view)
			{
				throw new ArgumentNullException("view");
			}
			// if item could be determined move current to it, otherwise move to first.
			if(null != item && view.Contains(item))
			{
				view.MoveCurrentTo(item);
			}
			else
			{
				view.MoveCurrentToFirst();
			}
		}
		#endregion MoveCurrentToItemOrFirst

		public static bool IsNullOrEmpty(this ICollectionView self)
		{
			return (null == self) || self.IsEmpty;
		}

	}
}

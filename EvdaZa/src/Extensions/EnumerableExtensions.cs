using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace EvdaZa.Extensions
{
	/// <summary>
	/// Provides extension methods for enumerables.
	/// </summary>
	public static class EnumerableExtensions
	{
		#region IndexOf
		public static int IndexOf<T>(this IEnumerable<T> items, T item)
		{
			IList iList = items as IList;
			if(null != iList)
			{
				return iList.IndexOf(item);
			}
			return items.FindIndex(i => EqualityComparer<T>.Default.Equals(i, item));
		}
		#endregion IndexOf

		#region FindIndex
		/// <summary>
		/// Searches the List for the given object and returns the zero-based index of the first occurrence within the entire IEnumerable&lt;T&gt;.
		/// If the object is not found, though, it will return -1.
		/// </summary>
		/// <param name="list">The list to search in.</param>
		/// <param name="match">predicate for the object to search for.</param>
		/// <returns>The zero-based index of the first occurrence of item within the entire IEnumerable&lt;T&gt;. If the object is not found, it returns -1.</returns>
		public static int FindIndex<T>(this IEnumerable<T> list, Predicate<T> match)
		{
			if(null == list)
			{
				throw new ArgumentNullException("list");
			}
			if(null == match)
			{
				throw new ArgumentNullException("match");
			}
			int index = 0;
			foreach(T item in list)
			{
				if(match(item))
				{
					return index;
				}
				++index;
			}
			return -1;
		}
		#endregion FindIndex

		#region EqualAll
		/// <summary>
		/// Determines whether two sequences are equal by comparing each
		/// of their elements with the given comparer
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="equals"/> is null.</exception>
		public static bool EqualAll<T>(this IEnumerable<T> first, IEnumerable<T> second, Func<object, object, bool> equals)
		{
			if(null == equals)
			{
				throw new ArgumentNullException("equals");
			}
			if(null == first)
			{
				return null == second;
			}
			if(null == second)
			{
				return false;
			}
			using(IEnumerator<T> enum1 = first.GetEnumerator())
			using(IEnumerator<T> enum2 = second.GetEnumerator())
			{
				while(enum1.MoveNext())
				{
					if(!enum2.MoveNext())
					{
						return false;
					}
					if(!equals(enum1.Current, enum2.Current))
					{
						return false;
					}
				}
				if(enum2.MoveNext())
				{
					return false;
				}
			}
			return true;
		}

		public static bool EqualAll<T>(this IEnumerable<T> first, IEnumerable<T> second)
		{
			return first.EqualAll(second, object.Equals);
		}
		#endregion EqualAll

		#region ForEach
		public static void ForEach<T>(this IEnumerable<T> self, Action<T> actionForEach)
		{
			if(null == self)
			{
				throw new ArgumentNullException("self");
			}
			Trace.Assert(null != actionForEach, "No action passed for IEnumerable<T>.ForEach(). Is that intended? Looks like a bug.");
			if(null == actionForEach)
			{
				return;
			}
			foreach(T item in self)
			{
				actionForEach(item);
			}
		}
		#endregion ForEach
	}
}

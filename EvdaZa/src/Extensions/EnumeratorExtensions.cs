/*
 * Skip and Take that advance an existing enumerator in place rather than building a new sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace EvdaZa.Extensions
{
	public static class EnumeratorExtensions
	{
		#region Skip
		/// <summary>
		/// Returns the same enumerator, so Skip(2) then Take(1) over a, b, c, d yields c; both stop
		/// early at the end.
		/// </summary>
		public static IEnumerator Skip(this IEnumerator self, int numberOfItems)
		{
			if(null == self)
			{
				throw new ArgumentNullException("self");
			}
			for(int i = 0; i < numberOfItems; i++)
			{
				if(!self.MoveNext())
				{
					break;
				}
			}
			return self;
		}
		#endregion Skip

		#region Take
		public static IList<T> Take<T>(this IEnumerator<T> self, int numberOfItems)
		{
			if(null == self)
			{
				throw new ArgumentNullException("self");
			}
			List<T> result = new List<T>(numberOfItems);
			for(int i = 0; i < numberOfItems; i++)
			{
				if(!self.MoveNext())
				{
					break;
				}
				result.Add(self.Current);
			}
			return result;
		}
		#endregion Take
	}
}

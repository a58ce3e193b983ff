/*
 * Null-or-empty and index-range checks for collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace EvdaZa.Extensions
{
	public static class CollectionExtensions
	{
		#region IsNullOrEmpty
		public static bool IsNullOrEmpty(this IEnumerable self)
		{
			// OfType skips null elements and enumerates the whole sequence, so a sequence holding
			// only nulls counts as empty.
			return (null == self) || (self.OfType<Object>().Count() == 0);
		}

		public static bool IsNullOrEmpty<T>(this ICollection<T> self)
		{
			return (null == self) || (self.Count == 0);
		}
		#endregion IsNullOrEmpty

		#region IsValidIndex
		/// <summary>
		/// Returns whether an index is valid.
		/// </summary>
		public static bool IsValidIndex(this ICollection self, int index)
		{
			if(null == self)
			{
				throw new ArgumentNullException("self");
			}
			// Valid means 0 <= index < Count; for Count 3, index 3 returns false.
			return (self.Count > index) && (index >= 0);
		}
		#endregion IsValidIndex
	}
}

/*
 * Names one angle. Its equality accepts either another AngleInfo or any object whose string form
 * matches the angle name.
 */
using System;

namespace PlaybackLibrary
{
	/// <summary>
	/// Defines the details of one angle.
	/// </summary>
	public struct AngleInfo
	{
		public string AngleName { get; set; }

		/// <summary>
		/// Implements the operator ==.
		/// </summary>
		/// <param name="left">The left.</param>
		/// <param name="right">The right.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator ==(AngleInfo left, AngleInfo right)
		{
			return left.AngleName == right.AngleName;
		}

		/// <summary>
		/// Implements the operator !=.
		/// </summary>
		/// <param name="left">The left.</param>
		/// <param name="right">The right.</param>
		/// <returns>
		/// The result of the operator.
		/// </returns>
		public static bool operator !=(AngleInfo left, AngleInfo right)
		{
			return !(left == right);
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			// Another AngleInfo compares by name through ==, using ordinal string equality.
			if (obj is AngleInfo) return this == (AngleInfo)obj;

			// Any other object is compared by its ToString result. For example, an AngleInfo named
			// "2" equals the int 2, since 2.ToString() gives "2".
			return AngleName == (obj != null ? obj.ToString() : "");
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
		/// </returns>
		public override int GetHashCode()
		{
			// Delegates to the default value-type hash.
			return base.GetHashCode();
		}
	}
}

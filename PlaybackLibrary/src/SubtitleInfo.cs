/*
 * Describes one subtitle stream by language, a language extension string, a secondary flag and a
 * text style number. Equality covers all four, and != and Equals reuse ==.
 */
namespace PlaybackLibrary
{
	/// <summary>
	/// Define the SubtitleInfo.
	/// </summary>
	public struct SubtitleInfo
	{
		public string LanguageId { get; set; }

		public string LanguageExtend { get; set; }

		public bool IsSecondary { get; set; }

		/// <summary>
		/// Gets or sets the Text Style. Set this property to 0 indicates defaut text style. 
		/// set this property to 1 gets real Text Style but the real Text Style is one based.
		/// </summary>
		public int TextStyle { get; set; }

		/// <summary>
		/// Implements the operator ==.
		/// </summary>
		/// <param name="left">The left.</param>
		/// <param name="right">The right.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator ==(SubtitleInfo left, SubtitleInfo right)
		{
			// Strings compare ordinally, so extensions that differ only in case make two values
			// unequal. TextStyle 0 and 1 are distinct values here, whatever style each selects.
			return left.LanguageId == right.LanguageId
				&& left.LanguageExtend == right.LanguageExtend
				&& left.IsSecondary == right.IsSecondary
				&& left.TextStyle == right.TextStyle;
		}

		/// <summary>
		/// Implements the operator !=.
		/// </summary>
		/// <param name="left">The left.</param>
		/// <param name="right">The right.</param>
		/// <returns>
		/// The result of the operator.
		/// </returns>
		public static bool operator !=(SubtitleInfo left, SubtitleInfo right)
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
			// Null or any other type returns false. The is test guards the cast.
			return (obj is SubtitleInfo) && this == (SubtitleInfo)obj;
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

/*
 * Describes a title by name, a hidden flag and a read-only list of chapter names, and supports
 * sorting. Two comparison paths exist. Equals uses the name and the chapter list; GetHashCode uses the name.
 * The ==, !=, < and > operators go through CompareTo, which looks only at the name and ignores
 * case.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using EvdaZa.Extensions;

namespace PlaybackLibrary
{
	/// <summary>
	/// Defines title info.
	/// A title is high level video segment on a DVD. A title contains one or more 
	/// chapters. Generally, the number of titles and the number of chapters change from 
	/// time to time. The titles of a PAL DVD-VIDEO do not match the international titles.
	/// </summary>
	public class TitleInfo : IComparable
	{
		public TitleInfo()
		{
			// Starts with an empty read-only list, so Chapters is never null before
			// ReplaceChapters runs.
			chapters = new ReadOnlyCollection<string>(new List<string>());
		}

		public string TitleName { get; set; }
		public bool IsHidden { get; set; }

		ReadOnlyCollection<string> chapters;
		public ReadOnlyCollection<string> Chapters { get { return chapters; } }

		public override bool Equals(object obj)
		{
			TitleInfo other = obj as TitleInfo;
			if (other == null)
				return false;

			if (ReferenceEquals(other, this))
				return true;

			return other.TitleName == TitleName 
				&& Chapters.EqualAll(other.Chapters)
				? true : false;
		}

		public override int GetHashCode()
		{
			// Uses the name's hash only, so titles that Equals treats as equal share a hash. A null
			// name hashes to 0.
			return this.TitleName == null ? 0 : this.TitleName.GetHashCode();
		}

		internal void ReplaceChapters(List<string> newChapters)
		{
			// AsReadOnly wraps newChapters without copying. Later changes the caller makes to that
			// list show through Chapters.
			this.chapters = newChapters.AsReadOnly();
		}

		#region IComparable
		public int CompareTo(object obj)
		{
			TitleInfo info = obj as TitleInfo;
			if (info == null) throw new ArgumentException("obj is not a TitleInfo object.", "obj");

			// Ordinal comparison ignoring case, so "title 1" and "Title 1" compare as 0. A null
			// name sorts before any non-null name.
			return string.Compare(TitleName, info.TitleName, StringComparison.OrdinalIgnoreCase);
		}

		public static bool operator ==(TitleInfo left, TitleInfo right)
		{
			// Casting to object keeps these null checks from recursing into this operator.
			if ((object)left == null && (object)right == null) return true;
			if ((object)left == null || (object)right == null) return false;

			return left.CompareTo(right) == 0;
		}

		public static bool operator !=(TitleInfo left, TitleInfo right)
		{
			return !(left == right);
		}

		public static bool operator <(TitleInfo left, TitleInfo right)
		{
			// This check uses the overloaded ==. A null right operand goes on to CompareTo, which
			// throws ArgumentException.
			if (left == null) throw new ArgumentNullException("left");

			return left.CompareTo(right) < 0;
		}

		public static bool operator >(TitleInfo left, TitleInfo right)
		{
			if (left == null) throw new ArgumentNullException("left");

			return left.CompareTo(right) > 0;
		}
		#endregion
	}
}

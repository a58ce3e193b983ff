/*
 * Maps string keys to enum members through an attribute placed on enum fields, and builds WPF
 * collection views with a chosen current item. ToPlaybackEventCode wraps a string in a
 * PTTPlaybackEventAttribute. TryGetEnumValueForKey then scans the enum's public fields, reading
 * each field's attribute through FirstOrDefaultEnumAttribute, until one carries the same key.
 * GenericAttribute simply holds an arbitrary object value for any target.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Data;

namespace PlaybackLibrary
{
	/// <summary>
	/// This class is dedicated to ease the use of MediaDiscEvent registration method.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	internal sealed class PTTPlaybackEventAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PTTPlaybackEventAttribute"/> class.
		/// </summary>
		/// <param name="key">The key.</param>
		public PTTPlaybackEventAttribute(string key)
		{
			Key = key;
		}

		/// <summary>
		/// Gets the key.
		/// </summary>
		/// <value>The key.</value>
		public string Key { get; private set; }

		/// <summary>
		/// Builds a fresh instance on every read. It stands in for a field that has no attribute,
		/// so key comparisons never meet a null attribute.
		/// </summary>
		public static PTTPlaybackEventAttribute Empty
		{
			get
			{
				return new PTTPlaybackEventAttribute(string.Empty);
			}
		}
	}

	/// <summary>
	/// This class is dedicated to ease the use of MediaDiscEvent registration method.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	internal sealed class GenericAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GenericAttribute"/> class.
		/// </summary>
		/// <param name="value">The value.</param>
		public GenericAttribute(object value)
		{
			Value = value;
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <value>The value.</value>
		public object Value { get; private set; }
	}

	/// <summary>
	/// This class a set of utility methods to fetch data from enums members
	/// that have custom attributes.
	/// </summary>
	internal static class PlaybackEventHelper
	{
		/// <summary>
		/// Returns an enum member attribute if there is, or null if there isn't.
		/// </summary>
		/// <param name="field"></param>
		/// <returns></returns>
		public static PTTPlaybackEventAttribute FirstOrDefaultEnumAttribute(this FieldInfo field)
		{
			// Inherited attributes are not searched. A field without the attribute yields Empty,
			// never null.
			return field.GetCustomAttributes(typeof(PTTPlaybackEventAttribute), false)
				.OfType<PTTPlaybackEventAttribute>().FirstOrDefault()
				?? PTTPlaybackEventAttribute.Empty;
		}

		internal static bool TryGetEnumValueForKey<U>(this PTTPlaybackEventAttribute attribute, out U value)
		{
			value = default(U);

			// Keys are compared with ordinal string equality, so case matters. If two fields share
			// a key, the first one GetFields returns wins.
			var f = typeof(U).GetFields().Where(field => field.FirstOrDefaultEnumAttribute().Key == attribute.Key)
			.FirstOrDefault();

			if (f != null)
			{
				// Converts by the matched field's name, so the returned member is the one carrying
				// the key.
				value = (U)Enum.Parse(typeof(U), f.Name);
				return true;
			}

			return false;
		}

		public static PlaybackEventCode ToPlaybackEventCode(this string playbackEvent)
		{
			PlaybackEventCode evt = PlaybackEventCode.Unknown;
			// The bool result is ignored. On a miss, TryGetEnumValueForKey resets the out argument
			// to default(PlaybackEventCode), and that default is returned.
			new PTTPlaybackEventAttribute(playbackEvent).TryGetEnumValueForKey<PlaybackEventCode>(out evt);

			return evt;
		}

		public static ICollectionView GetNewView(this System.Collections.IEnumerable collectionSource, int default_position)
		{
			ICollectionView view = new CollectionViewSource { Source = collectionSource }.View;
			// Position -1 leaves no current item. A value below -1 or above the item count makes
			// MoveCurrentToPosition throw.
			view.MoveCurrentToPosition(default_position);
			return view;
		}
	}
}

/*
 * Turns a TimeSpan into short duration text, either through the static Convert calls or as a
 * binding converter whose parameter is a prefix. Seconds are rounded up. Whole days become a count
 * with a localized day word, and the remainder becomes hours:minutes:seconds or minutes:seconds
 * using the culture's time separator.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Data;
using ObvoRio.Resources;
using System.Text;

namespace ObvoRio.Converters
{
	public class DurationToStringConverter : IValueConverter
	{
		static private string Format(TimeSpan timeSpan, string prefix)
		{
			var sb = new StringBuilder();
			var culture = CultureInfo.CurrentCulture;

			// Rounding up means 59.2 s shows as 01:00 with a ':' separator, and any positive
			// fraction of a second shows as at least 00:01.
			timeSpan = TimeSpan.FromSeconds(Math.Ceiling(timeSpan.TotalSeconds));

			int totalDays = (int)timeSpan.TotalDays;
			if (0 < totalDays)
			{
				sb.AppendFormat(culture, "{0} {1} ", totalDays, (totalDays == 1 ? Strings.IDS_DAY: Strings.IDS_DAYS));
				timeSpan = timeSpan.Subtract(TimeSpan.FromDays(totalDays));
			}
			
			// Hours appear whenever days do, so 1 day 5 min 3 s gives the day text followed by
			// 00:05:03. A zero or negative span yields an empty string.
			if (0 < timeSpan.Hours || 0 < totalDays)
				sb.AppendFormat(culture, "{0:00}{1}{2:00}{1}{3:00}", timeSpan.Hours, culture.DateTimeFormat.TimeSeparator, timeSpan.Minutes, timeSpan.Seconds);
			else if (0 < timeSpan.Minutes || 0 < timeSpan.Seconds )
				sb.AppendFormat(culture, "{0:00}{1}{2:00}", timeSpan.Minutes, culture.DateTimeFormat.TimeSeparator, timeSpan.Seconds);
			
			// The prefix is added only to non-empty text.
			if (0 < sb.Length && !string.IsNullOrEmpty(prefix))
				sb.Insert(0, prefix);

			return sb.ToString();
		}

		public static string Convert(TimeSpan value)
		{
			return Convert(value, null);
		}

		public static string Convert(TimeSpan value, string prefix)
		{
			return Format(value, prefix);
		}

		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			Trace.Assert(value is TimeSpan, "Invalid usage of DurationToStringConverter");

			return Format((TimeSpan)value, parameter as string);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}

}

/*
 * Value converters for the message dialog's bindings: one turns a Bbcode string into a wrapping
 * TextBlock, and the other turns any value into whether it is non-null.
 */
using Ellemex.Framework.UXLibrary.Helper.Bbcode;
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace ObvoRio.Controls
{
	public class BbcodeConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string bbcodeString = value as string;

			// Null or non-string input yields null.
			if (bbcodeString == null)
			{
				return null;
			}

			TextBlock textBlock = new TextBlock
			{
				TextWrapping = System.Windows.TextWrapping.Wrap
			};

			// On BbcodeException the inlines are cleared and the block is returned empty.
			try
			{
				textBlock.Inlines.AddRange(BbcodeParser.Parse(bbcodeString));
			}
			catch (BbcodeException)
			{
				textBlock.Inlines.Clear();
			}

			return textBlock;
		}

		/// <summary>
		/// Only one-way conversion is supported; converting back throws.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	public class ObjectExistsConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value != null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}

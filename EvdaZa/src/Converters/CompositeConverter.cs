/*
 * Chains IValueConverter instances: Convert feeds each converter's output into the next in list
 * order, and ConvertBack walks the list backwards. Converters given as XAML child content
 * therefore run forward in markup order.
 */
using System.Windows.Markup;
using System.Windows.Data;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System;
using System.Linq;

namespace EvdaZa.Converters
{
	[ContentProperty("Converters")]
	public class CompositeConverter : IValueConverter
	{
		private readonly IList<IValueConverter> converters = new List<IValueConverter>();

		public Collection<IValueConverter> Converters
		{
			// Collection<T> wraps the list it is given rather than copying it, so items added
			// through this fresh wrapper go into the private list.
			get { return new Collection<IValueConverter>(converters); }
		}

		public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
		{
			// Every converter in the chain receives the same targetType and parameter.
			foreach( IValueConverter converter in Converters )
			{
				value = converter.Convert( value, targetType, parameter, culture );
			}
			return value;
		}

		public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
		{
			foreach( IValueConverter converter in Converters.Reverse() )
			{
				value = converter.ConvertBack( value, targetType, parameter, culture );
			}
			return value;
		}
	}
}

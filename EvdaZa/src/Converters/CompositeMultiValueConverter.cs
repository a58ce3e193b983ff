/*
 * Combines a multi-binding's values into one object with MultiValueConverter, then passes that
 * result through the Converters chain held by an inner CompositeConverter. MultiValueConverter
 * must be set before conversion. The chain may be empty, and then the combined value is returned
 * as it is.
 */
using System.Windows.Data;
using System;
using System.Windows.Markup;
using System.Collections.ObjectModel;

namespace EvdaZa.Converters
{
    [ContentProperty("Converters")]
    public class CompositeMultiValueConverter : IMultiValueConverter
    {
        private readonly CompositeConverter compositeConverter = new CompositeConverter();
    
        public IMultiValueConverter MultiValueConverter { get; set; }

        public Collection<IValueConverter> Converters
        {
            // Returns the inner converter's wrapper, so XAML content added here lands in the chain
            // that Convert runs.
            get { return compositeConverter.Converters; }
        }

        public object Convert( object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // When MultiValueConverter is missing, Trace.Assert reports the failure to trace
            // listeners, and the call then yields null instead of throwing.
            System.Diagnostics.Trace.Assert(MultiValueConverter != null);
            if (MultiValueConverter == null)
                return null;
            return compositeConverter.Convert( MultiValueConverter.Convert( values, targetType, parameter, culture ), targetType, parameter, culture );
        }

        public object[] ConvertBack( object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new NotImplementedException();
        }
    }
}

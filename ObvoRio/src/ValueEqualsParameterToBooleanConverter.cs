/*
 * Converts to true when the bound value equals the converter parameter, and converts true back to
 * the parameter.
 */
using System;
using System.Windows.Data;

namespace ObvoRio
{
    public class ValueEqualsParameterToBooleanConverter : IValueConverter
    {
        public object DefaultValue { get; set; }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A string parameter is compared with value.ToString(), so an enum value Red matches
            // the parameter "Red".
            if (parameter is string && value != null)
            {
                return object.Equals(value.ToString(), parameter);
            }
            return object.Equals(value, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo  culture)
        {
            if (value is bool && (bool)value)
            {
                return parameter;
            }
            // False or non-bool input yields DefaultValue, which is null unless it has been set.
            return DefaultValue;
        }

        #endregion
    }
}

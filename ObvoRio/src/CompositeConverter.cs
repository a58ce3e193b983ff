/*
 * Chains value converters declared as XAML content into one converter. Convert passes each
 * converter's output to the next in list order, and ConvertBack runs ConvertBack in reverse order,
 * so converters A then B give B(A(v)) forward and A'(B'(v)) back. The same targetType, parameter
 * and culture go to every step, and an empty list returns the value unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System;
using System.Collections.ObjectModel;

namespace ObvoRio
{
    [ContentProperty("Converters")]
    public class CompositeConverter : IValueConverter
    {
        private readonly IList<IValueConverter> converters = new List<IValueConverter>();

        /// <summary>
        /// The returned Collection wraps the private list instead of copying it, so items that XAML
        /// adds through this property end up in converters.
        /// </summary>
        public Collection<IValueConverter> Converters
        {
            get
            {
                return new Collection<IValueConverter>(converters);
            }
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            foreach (var converter in Converters)
            {
                value = converter.Convert(value, targetType, parameter, culture);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            foreach (var converter in Converters.Reverse())
            {
                value = converter.ConvertBack(value, targetType, parameter, culture);
            }
            return value;
        }

        #endregion

    }
}

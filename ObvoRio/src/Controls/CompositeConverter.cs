/*
 * Chains several value converters into one: Convert passes the value through each converter in
 * list order, feeding each result into the next. ConvertBack walks the same list in reverse. The
 * ContentProperty attribute lets converters written as XAML children be added to Converters.
 */
namespace ObvoRio.Controls
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;
    using System.Windows.Markup;

    [ContentProperty("Converters")]
    public class CompositeConverter : IValueConverter
    {
        private readonly IList<IValueConverter> converters = new List<IValueConverter>();

        /// <summary>
        /// Collection&lt;T&gt; built over an IList wraps it rather than copying it, so items added
        /// through this property land in the private list.
        /// </summary>
        public Collection<IValueConverter> Converters
        {
            get
            {
                return new Collection<IValueConverter>(converters);
            }
        }

        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Every converter receives the same targetType and parameter. With [A, B] the result
            // is B(A(value)), and an empty list returns the value unchanged.
            foreach (IValueConverter cvtr in this.Converters)
            {
                value = cvtr.Convert(value, targetType, parameter, culture);
            }

            return value;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Reverse order undoes the chain: with [A, B] this yields
            // A.ConvertBack(B.ConvertBack(value)).
            foreach (IValueConverter cvtr in this.Converters.Reverse())
            {
                value = cvtr.ConvertBack(value, targetType, parameter, culture);
            }

            return value;
        }
    }
}

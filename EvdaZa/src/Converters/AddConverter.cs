/*
 * Lets a WPF binding show the source value plus the binding parameter, and subtracts the parameter
 * again when the edited value goes back to the source. Both operands are read as doubles with the
 * invariant culture, so a parameter like "2.5" always uses a dot.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace EvdaZa.Converters
{
    public class AddConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A missing value or parameter gives the boxed int 0, not a double.
                if (value == null || parameter == null)
                    return 0;
                // Example: value 10 with parameter "2.5" gives 12.5.
                return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) + System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
            }
            catch (InvalidCastException)
            {
                return 0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null || parameter == null)
                    return 0;
                // Undoes Convert: 12.5 with parameter "2.5" gives back 10.
                return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) - System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
            }
            catch (InvalidCastException)
            {
                return 0;
            }
            catch (FormatException)
            {
                // Text that isn't a number also becomes 0 here.
                return 0;
            }
        }

        #endregion
    }
}

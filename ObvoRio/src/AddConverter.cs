/*
 * A WPF binding converter that shifts a bound number by the binding's parameter, adding it on the
 * way to the target and subtracting it on the way back, with both operands parsed using invariant
 * culture.
 */
using System;
using System.Windows.Data;

namespace ObvoRio
{
    public class AddConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A missing value or parameter yields the integer 0, not a double.
                if (value == null || parameter == null)
                    return 0;

                // For example, value 10 with parameter "2.5" gives 12.5; the invariant culture
                // means the parameter text needs a dot as its decimal separator.
                return System.Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture)
                    + System.Convert.ToDouble(parameter, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (InvalidCastException)
            {
                return 0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value == null || parameter == null)
                    return 0;

                // Subtracting undoes Convert, so 12.5 with parameter "2.5" returns 10 to the
                // source.
                return System.Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture)
                    - System.Convert.ToDouble(parameter, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (InvalidCastException)
            {
                return 0;
            }
            catch (FormatException)
            {
                // Text that cannot be parsed as a number also yields 0 here.
                return 0;
            }
        }

        #endregion
    }
}

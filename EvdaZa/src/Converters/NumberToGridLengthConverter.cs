/*
 * Turns a number into a pixel GridLength, optionally scaled and offset by a parameter string of
 * the form "factor,offset" parsed under invariant culture. For value 100 and parameter "0.5,10",
 * 100 × 0.5 + 10 gives GridLength(60).
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace EvdaZa.Converters
{
    public class NumberToGridLengthConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                double number = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
                string stringParameter = parameter as string;
                if (stringParameter != null)
                {
                    string[] values = stringParameter.Split(',');
                    if (values.Length > 0)
                        number *= System.Convert.ToDouble(values[0], CultureInfo.InvariantCulture);
                    if (values.Length > 1)
                        number += System.Convert.ToDouble(values[1], CultureInfo.InvariantCulture);
                }

                // Results below zero are clamped to 0, so value 5 with "1,-20" gives
                // GridLength(0).
                return new GridLength(Math.Max(0, number));
            }
            catch (InvalidCastException)
            {
            }

            // An InvalidCastException, for example from a value that is not IConvertible, ends
            // here with null instead of a GridLength.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}

/*
 * Value converters for bindings: a TimeSpan to seconds converter, an equality test against the
 * converter parameter, an inclusive range test on doubles, and a multi-binding that divides its
 * first value by each of the others. Each is used alone as a binding converter, and none shares
 * state with another.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;
using System.Diagnostics;
using System.Linq;

namespace EvdaZa.Converters
{
    [ValueConversion(typeof(TimeSpan), typeof(double))]
    public class TimeSpanToSecondsConverter : IValueConverter
    {
        /// <summary>
        /// The unboxing cast throws InvalidCastException for null or for any value that is not a
        /// TimeSpan; fractions are kept, so 1.5 minutes gives 90.0.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var timeSpan = (TimeSpan)value;
            return timeSpan.TotalSeconds;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The incoming value must be a boxed double exactly, because a boxed int or string
            // fails this cast.
            return TimeSpan.FromSeconds((double)value);
        }
    }

    #region MultipleConverter

    /// <summary>
    /// Gives true when the bound value matches the parameter; ConvertBack writes the parameter back
    /// only on true, which lets several bindings share one source property with one parameter each.
    /// </summary>
    public class ValueEqualsParameterToBooleanConverter : IValueConverter
    {
        public object DefaultValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A string parameter is compared with the value's ToString(), so an enum value Red
            // matches the parameter "Red" even though the types differ.
            if (parameter is String && value != null)
            {
                return Object.Equals(value.ToString(), parameter);
            }
            else
            {
                return Object.Equals(value, parameter);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = value as bool?;

            if (result.HasValue && result.Value)
            {
                return parameter;
            }

            // False, null or any non-bool input gives DefaultValue, which is null unless it is
            // set.
            return DefaultValue;
        }
    }
    #endregion

    #region ValueInRange

    public class ValueInRangeToBooleanConverter : IValueConverter
    {
        public ValueInRangeToBooleanConverter()
        {
            LowerBound = 0;
            UpperBound = int.MaxValue;
        }
        /// <summary>
        /// Both bounds are inclusive, and by default they cover 0 up to int.MaxValue.
        /// </summary>
        public double LowerBound { get; set; }
        public double UpperBound { get; set; }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is null)
                return false;

            if (value is double dbValue)
            {
                return dbValue >= this.LowerBound && dbValue <= this.UpperBound;
            }
            else if (value is double?)
            {
                var dbValue2 = (double?)value;
                return (dbValue2 >= LowerBound && dbValue2 <= UpperBound);
            }
            // Values of other types, such as a boxed int 5, give false even when they fall inside
            // the range.
            return false;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Trace.Assert(this.LowerBound != int.MinValue || this.UpperBound != int.MaxValue);

            var boolValue = value as bool?;

            if (boolValue.HasValue && boolValue.Value)
            {
                return this.LowerBound;
            }

            // False returns a value just outside the range: with the defaults that is 0 - 1 = -1,
            // and it is UpperBound + 1 only when LowerBound is int.MinValue.
            return this.LowerBound != int.MinValue ? LowerBound - 1 : UpperBound + 1;
        }
    }
    #endregion

    public class DivideMultiConverter : System.Windows.Data.IMultiValueConverter
    {
        /// <summary>
        /// Divides left to right, so [10, 2, 5] gives 10 / 2 / 5 = 1; a divisor of 0 gives
        /// infinity, not an exception.
        /// </summary>
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (values is null)
                    throw new System.ArgumentNullException(nameof(values));

                // These argument exceptions are not caught below, and neither is a FormatException
                // from a non-numeric string; only a failed cast falls back to 0.
                if (values.Count() < 2)
                    throw new System.ArgumentException("the element count of values must be larger than 1.");

                double ret = System.Convert.ToDouble(values[0], System.Globalization.CultureInfo.InvariantCulture);

                for (int i = 1; i < values.Count(); i++)
                {
                    if (values[i] is null)
                        return 0;
                    ret /= System.Convert.ToDouble(values[i], System.Globalization.CultureInfo.InvariantCulture);
                }

                return ret;
            }
            catch (System.InvalidCastException)
            {
                return 0;
            }
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}

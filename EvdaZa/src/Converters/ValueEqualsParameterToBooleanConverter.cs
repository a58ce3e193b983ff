/*
 * Turns an equality test between the bound value and the converter parameter into a boolean, and
 * turns true back into the parameter. The attached TypeConverter lets a plain string written in
 * XAML produce a converter instance.
 */
using System.Windows.Data;
using System;
using System.Globalization;
using System.Windows.Markup;
using System.ComponentModel;

namespace EvdaZa.Converters
{
    [TypeConverter(typeof(ToBooleanConverterTypeConverter))]
    public class ValueEqualsParameterToBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // object.Equals makes a null value equal only a null parameter, and boxed numbers must
            // share a type.
            return Equals(value, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only true writes the parameter back. False or any other value returns
            // Binding.DoNothing, which leaves the bound source untouched.
            return Equals(value, true) ? parameter : Binding.DoNothing;
        }

        #endregion
    }

    public class ToBooleanConverterTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (sourceType == typeof(string)) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            // The text of the string is not used: any string yields a new converter.
            return (text != null) ? new ValueEqualsParameterToBooleanConverter() : base.ConvertFrom(context, culture, value);
        }
    }
}

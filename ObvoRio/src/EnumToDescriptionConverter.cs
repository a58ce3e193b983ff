using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;
using EvdaZa.Helper;

namespace ObvoRio
{
    /// <summary>
    /// Shows an enum value by the text of its Description attribute (LocalizableDescription gives
    /// the localised string); a value without one shows its name.
    /// </summary>
    public class EnumToDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            DescriptionAttribute attribute;
            return value.GetType().IsEnum && EnumAttributeHelper.TryGetAttribute(value, out attribute) ? attribute.Description : value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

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

            Type type = value.GetType();
            if (!type.IsEnum)
            {
                return value.ToString();
            }

            var field = type.GetField(Enum.GetName(type, value) ?? string.Empty);
            var attribute = field == null
                ? null
                : field.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            return attribute != null ? attribute.Description : value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

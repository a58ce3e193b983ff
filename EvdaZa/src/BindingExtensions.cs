using System.ComponentModel;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;

using EvdaZa.Diagnostics;
using System.Collections.Generic;

namespace EvdaZa
{
    /// <summary>A template class for type converters for 'enum' value types.</summary>
    /// <typeparam name="T">An 'enum' value type of our type.</typeparam>
    public class EnumValueConverter<T> : TypeConverter
        where T : struct
    {
        static EnumValueConverter()
        {
            Trace.SetMark(typeof(EnumValueConverter<T>).FullName + " (.cctor)");

            if (!typeof(T).IsEnum)
            {
                System.Diagnostics.Trace.Fail("EnumValueConverter applied to wrong type!");
            }
        }

        /// <summary>Indicates whether this converter can convert from the specified source type.</summary>
        /// <param name="context">Object that provides a format context.</param>
        /// <param name="sourceType">A <see cref="T:System.Type"/> representing the type to convert from.</param>
        /// <returns>true if this converter can convert from the specified type; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (Type.GetTypeCode(sourceType) == TypeCode.String);
        }

        /// <summary>Converts a specified object to an <see cref="T:System.Enum"/>.</summary>
        /// <returns>An <see cref="T:System.Enum"/> instance that represents the converted source value if the conversion succeeds; otherwise, the value remains unchanged.</returns>
        /// <param name="context">Object that provides a format context.</param>
        /// <param name="culture">The <see cref="T:System.Globalization.CultureInfo"/> to use as the current culture.</param>
        /// <param name="value">An <see cref="T:System.Object"/> instance to convert to an <see cref="T:System.Enum"/> object.</param>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s != null)
            {
                return ((T) Enum.Parse(typeof(T), s, true));
            }
            
            System.Diagnostics.Trace.Fail("Invokation of EnumValueConverter:ConvertFrom(..., object) with illegal object");
            return (null);
        }
    }

    /// <summary>A template class for type converters for 'enum' value lists.</summary>
    /// <typeparam name="T">An 'enum' value type of our type.</typeparam>
    public class EnumValueListConverter<T> : TypeConverter
        where T : struct
    {
        static EnumValueListConverter()
        {
            Trace.SetMark(typeof(EnumValueListConverter<T>).FullName + " (.cctor)");

            if (!typeof(T).IsEnum)
            {
                System.Diagnostics.Trace.Fail("EnumValueListConverter applied to wrong type!");
            }
        }

        /// <summary>Indicates whether this converter can convert from the specified source type.</summary>
        /// <param name="context">Object that provides a format context.</param>
        /// <param name="sourceType">A <see cref="T:System.Type"/> representing the type to convert from.</param>
        /// <returns>true if this converter can convert from the specified type; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (Type.GetTypeCode(sourceType) == TypeCode.String);
        }

        /// <summary>Converts a specified object to a list of<see cref="T:System.Enum"/>s.</summary>
        /// <returns>A list of<see cref="T:System.Enum"/> instance that represents the converted source value if the conversion succeeds; otherwise, the value remains unchanged.</returns>
        /// <param name="context">Object that provides a format context.</param>
        /// <param name="culture">The <see cref="T:System.Globalization.CultureInfo"/> to use as the current culture.</param>
        /// <param name="value">An <see cref="T:System.Object"/> instance to convert to an <see cref="T:System.Enum"/> object.</param>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s != null)
            {
                IList<T> res = new List<T>();
                string[] ss = s.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < ss.GetLength(0); i++)
                {
                    res.Add((T) Enum.Parse(typeof(T), ss[i], true));
                }
                return (res);
            }
            
            System.Diagnostics.Trace.Fail("Invokation of EnumValueListConverter:ConvertFrom(..., object) with illegal object");
            return (null);
        }
    }
}

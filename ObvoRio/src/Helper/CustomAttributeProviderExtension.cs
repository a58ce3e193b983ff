/*
 * Reads the text of a DescriptionAttribute declared directly on a reflected member or type, and
 * throws when there is none.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using AppFormatCOM.Interop;
using ObvoRio.Extensions;
using EvdaZa.Helper;

namespace ObvoRio.Helper
{
    public static class CustomAttributeProviderExtension
    {
        public static string GetDescription(this ICustomAttributeProvider item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Passing false ignores inherited attributes. When several Description attributes are
            // present, the first one returned by reflection is used.
            DescriptionAttribute attribute = item.GetCustomAttributes(typeof(DescriptionAttribute), false)
                                                 .OfType<DescriptionAttribute>()
                                                 .FirstOrDefault();
            if (attribute != null)
            {
                return attribute.Description;
            }

            // Callers must pass only items known to carry the attribute, because a missing
            // description throws instead of returning null or an empty string.
            throw new ArgumentException("Item does not have a DescrtiptionAttribute: " + item);
        }
    }
}

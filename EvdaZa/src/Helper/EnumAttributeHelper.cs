using System;
using System.Linq;
using System.Reflection;

namespace EvdaZa.Helper
{
    public static class EnumAttributeHelper
    {
        /// <summary>
        /// Gets the attribute of the enum item.
        /// </summary>
        /// <typeparam name="T">The type of the attribute.</typeparam>
        /// <param name="value">The enum item.</param>
        /// <param name="attribute">When the method returns, contains the attribute of the enum item.</param>
        /// <returns>
        /// Returns <c>true</c> when an attribute was assigned to the enum item; otherwise, <c>false</c>.
        /// </returns>
        public static bool TryGetAttribute<T>(this object value, out T attribute) where T : class
        {
            attribute = null;

            if (value != null)
            {
                // VS 2008 supports enum value types. But at this time it's an object. Because of that we must convert to a string.
                var valueString = value.ToString();
                // Get the attributes of the enum.
                var fieldInfo = value.GetType().GetField(valueString);
                if (fieldInfo != null)
                {
                    attribute = fieldInfo.GetCustomAttributes(typeof(T), false).OfType<T>().FirstOrDefault();
                }
            }
            
            return (attribute != null);
        }
    }

    [AttributeUsageAttribute(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class GenericAttribute : Attribute
    {
        public GenericAttribute(object value)
        {
            Value = value;
        }
        
        public object Value { get; private set; }
    }

    [AttributeUsageAttribute(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class PlatformAttribute : Attribute
    {
        public PlatformAttribute(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }
}

/*
 * Maps a value to the position of its match in a collection passed as the converter parameter, and
 * maps a position back to that item. Matching relies on ValueEqualsParameterToBooleanConverter,
 * which uses object.Equals against each item or, when ItemMemberName is set, against that public
 * field or property of each item. Members are looked up on CollectionItemType, not on each item's
 * runtime type. DefaultIndex and DefaultValue are returned whenever no match or no usable input
 * exists.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;

namespace EvdaZa.Converters
{
    public class NullableValueToCollectionIndexConverter : IValueConverter
    {
        private readonly ValueEqualsParameterToBooleanConverter converter = new ValueEqualsParameterToBooleanConverter();

        public NullableValueToCollectionIndexConverter()
        {
            // Object has no public fields or properties, so a member lookup by ItemMemberName only
            // succeeds after this is set to the real item type.
            CollectionItemType = typeof (object);
        }

        public int DefaultIndex { get; set; }
        public object DefaultValue { get; set; }
        public string ItemMemberName { get; set; }

        public Type CollectionItemType { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return DefaultIndex;
            }

            // A parameter that is not enumerable gives DefaultIndex.
            var collection = parameter as IEnumerable;
            if (collection == null)
            {
                return DefaultIndex;
            }

            // The index counts positions in enumeration order. For {"A","B","C"} and value "B" the
            // loop returns 1, and among duplicate matches the first one wins.
            var index = 0;

            foreach (object item in collection)
            {
                bool isEqual;
                if (string.IsNullOrEmpty(ItemMemberName))
                {
                    // object.Equals needs boxed numbers to share a type: a boxed int 1 does not
                    // equal a boxed long 1.
                    isEqual = (bool) converter.Convert(value, targetType, item, culture);
                }
                else
                {
                    // The field or property is resolved again for every item visited.
                    isEqual = EqualValueWithItemMemberByReflection(value, targetType, item, culture);
                }

                if (isEqual)
                {
                    return index; 
                }

                index++;
            }

            return DefaultIndex;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as-cast yields null for anything but a boxed int, so an index given as a double
            // or a string falls through to DefaultValue.
            var index = value as Nullable<int>;
            var collection = parameter as IEnumerable;
            if (index == null || index < 0 || collection == null)
            {
                return DefaultValue;
            }

            int i = 0;
            foreach (var item in collection)
            {
                // Reaching the index-th item returns it, so index 1 over {"A","B","C"} gives "B".
                // An index past the end leaves the loop and returns DefaultValue.
                if (i == index)
                {
                    if (string.IsNullOrEmpty(ItemMemberName))
                    {
                        return item; 
                    }
                    else
                    {
                        // A field is tried before a property of the same name, the same order used
                        // when comparing in Convert.
                        FieldInfo fieldInfo = FindFieldByReflection(CollectionItemType, ItemMemberName);
                        if (fieldInfo != null)
                        {
                            return fieldInfo.GetValue(item);
                        }

                        PropertyInfo propertyInfo = FindPropertyByReflection(CollectionItemType, ItemMemberName);
                        return propertyInfo != null ? propertyInfo.GetValue(item, null) : DefaultValue;
                    }
                }

                i++;
            }

            return DefaultValue;
        }

        private static FieldInfo FindFieldByReflection(Type type, string name)
        {
            // Only public members are found. Static ones are included, and for those GetValue
            // ignores the item and returns the shared value.
            return type.GetField(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
        }

        private static PropertyInfo FindPropertyByReflection(Type type, string name)
        { 
            return type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
        }

        private bool EqualValueWithItemFieldByReflection(object value, Type targetType, object item, 
            FieldInfo fieldInfo, CultureInfo culture)
        {
            return (bool)converter.Convert(value, targetType, fieldInfo.GetValue(item), culture);
        }

        private bool EqualValueWithItemPropertyByReflection(object value, Type targetType, object item, 
            PropertyInfo propertyInfo, CultureInfo culture)
        {
            return (bool)converter.Convert(value, targetType, propertyInfo.GetValue(item, null), culture);
        }

        private bool EqualValueWithItemMemberByReflection(object value, Type targetType, object item,
            CultureInfo culture)
        {
            FieldInfo fieldInfo = FindFieldByReflection(CollectionItemType, ItemMemberName);
            if (fieldInfo != null)
                return EqualValueWithItemFieldByReflection(value, targetType, item, 
                    fieldInfo, culture);

            PropertyInfo propertyInfo = FindPropertyByReflection(CollectionItemType, ItemMemberName);
            // If neither a field nor a property resolves, no item matches and Convert ends at
            // DefaultIndex.
            return propertyInfo != null &&
                   EqualValueWithItemPropertyByReflection(value, targetType, item, 
                       propertyInfo, culture);
        }
    }
}

using System;
using System.Linq;
using System.Reflection;
using System.ComponentModel;

namespace EvdaZa.Extensions
{
	public static class CustomAttributeProviderExtension
	{
		#region GetDescription
		/// <summary>
		/// Gets the description of an object that supports the DescriptionAttribute
		/// custom attribute.
		/// </summary>
		/// <returns>
		/// Returns its description as specified through the DescriptionAttribue.
		/// </returns>
		/// <remarks>
		/// This class returns the description attribute of the item or, if it
		/// doesn't have one, the description of its type. You can pass an enum
		/// value, or a class that has that attribute directly applied.
		/// </remarks>
		public static string GetDescription(this ICustomAttributeProvider item)
		{
			if(null == item)
			{
				throw new ArgumentNullException("item");
			}
			DescriptionAttribute attr = item.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
			if(null != attr)
			{
				return attr.Description;
			}
			throw new ArgumentException("Item does not have a DescrtiptionAttribute: " + item);
		}
		#endregion GetDescription
	}
}

using System;
using System.Windows;
using System.Diagnostics;
using System.Globalization;

namespace EvdaZa.Extensions
{
	public static class CustomExtensions
	{
		#region HasEmptyArea
		public static bool HasEmptyArea(this Size size)
		{
			return size.Width <= 0 || size.Height <= 0;
		}

		public static bool IsInfiniteArea(this Size self)
		{
			return (double.IsInfinity(self.Width) || double.IsInfinity(self.Height));
		}

		public static bool HasEmptyArea(this Rect rect)
		{
			return (rect.Width <= 0 || rect.Height <= 0);
		}
		#endregion HasEmptyArea

		/// <summary>
		/// Returns a default return value for the methods return type.
		/// </summary>
		/// <param name="method">The method we want to return the default value for.</param>
		/// <returns>An instance of the methods return type. That instances value is null if the return type is a reference type, Activator.CreateInstane(returnType), otherwise, if the methods return type is value type.</returns>
		/// <remarks>
		/// This is generic and was for instance used with a map adapter to return a default return value for an (Adapter-) interface method.
		/// </remarks>
		public static object DefaultReturnValue(this Delegate method)
		{
			if(null == method)
			{
				throw new ArgumentNullException("method");
			}
			if(method.Method.ReturnType.Equals(typeof(void)))
			{
				return null;
			}
			if(method.Method.ReturnType.Equals(typeof(string)))
			{
				return String.Empty;
			}
			return Activator.CreateInstance(method.Method.ReturnType);
		}

		public static void ObjectNotDisposedError(this IDisposable value)
		{
			if(null == value)
			{
				throw new ArgumentNullException("value");
			}
		}

		[Conditional("DEBUG")]
		private static void ShowObjectNotDisposedError(IDisposable value)
		{
			if(null == value)
			{
				throw new ArgumentNullException("value");
			}
			Application app = Application.Current;
			if(null != app)
			{
				string message = string.Format(CultureInfo.InvariantCulture, "Undisposed object ({0})", value.GetType().Name);
				app.Dispatcher.BeginInvoke((Action)(() =>
				{
					Trace.Fail(message);
				}));
			}
		}

		#region TryUnescapeDataString
		public static string TryUnescapeDataString(string stringToUnescape)
		{
			try
			{
				return Uri.UnescapeDataString(stringToUnescape);
			}
			catch(UriFormatException)
			{
				return stringToUnescape;
			}
		}
		#endregion TryUnescapeDataString
	}
}

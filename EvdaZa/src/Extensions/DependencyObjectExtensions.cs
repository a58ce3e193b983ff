using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace EvdaZa.Extensions
{
	/// <summary>
	/// Provides extension methods for dependency objects.
	/// </summary>
	public static class DependencyObjectExtensions
	{
		#region TryFindAncestor
		public static T TryFindAncestor<T>(this DependencyObject item)
			where T : DependencyObject
		{
			return TryFindAncestor<T>(item, x => true);
		}

		/// <summary>
		/// Finds the first ancestor of a given visual that has a specified type and
		/// matches an optional predicate.
		/// </summary>
		/// <typeparam name="T">
		/// The target ancestor visual type.
		/// </typeparam>
		/// <param name="item">
		/// The starting visual.
		/// </param>
		/// <param name="match">
		/// An optional <see cref="Predicate&lt;T&gt;"/> that the filters matching items
		/// that are found. Can be null.
		/// </param>
		/// <returns>
		/// The first ancestor that matches the specified type and predicate.
		/// <c>null</c> if no matching ancestor exists up to the top-level visual.
		/// </returns>
		public static T TryFindAncestor<T>(this DependencyObject item, Predicate<T> match)
			where T : DependencyObject
		{
			return TryFindAncestor<T>(item, null, match);
		}

		public static T TryFindAncestor<T>(this DependencyObject item, DependencyObject commonAncestor, Predicate<T> match)
			where T : DependencyObject
		{
			if(null == match)
			{
				throw new ArgumentNullException("match");
			}
			while(item != null)
			{
				if(item is Visual)
				{
					item = VisualTreeHelper.GetParent(item);
				}
				else
				{
					item = LogicalTreeHelper.GetParent(item);
				}
				if(item == commonAncestor)
				{
					return null;
				}
				T ancestor = item as T;
				if(null != ancestor && match(ancestor))
				{
					return ancestor;
				}
			}
			return null;
		}
		#endregion TryFindAncestor

		#region TryFindSelfOrAncestor
		public static T TryFindSelfOrAncestor<T>(this DependencyObject item)
			where T : DependencyObject
		{
			T tItem = item as T;
			if(null != tItem)
			{
				return tItem;
			}
			return TryFindAncestor<T>(item);
		}
		#endregion TryFindSelfOrAncestor

		#region ShowWindow
		public static void ShowWindow(this DependencyObject window, ShowWindowCommand cmdShow)
		{
			IntPtr hwnd = GetHandle(window);
			if(ShowWindowCommand.Show == cmdShow && NativeMethods.IsWindowVisible(hwnd))
			{
				return;
			}
			NativeMethods.ShowWindow(hwnd, (int)cmdShow);
		}
		#endregion ShowWindow

		#region GetHandle
		public static IntPtr GetHandle(this DependencyObject window)
		{
			if(null != window)
			{
				var source = PresentationSource.FromDependencyObject(window) as HwndSource;
				if(null != source)
				{
					return source.Handle;
				}
				Trace.Fail("unable to get window handle");
			}
			else
			{
				Trace.TraceWarning("calling GetHandle() extension method on null window");
			}
			return IntPtr.Zero;
		}
		#endregion GetHandle
	}
}

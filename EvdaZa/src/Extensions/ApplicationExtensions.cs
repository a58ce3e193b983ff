/*
 * Picks the window that an application dialog should be owned by, at WPF level and at
 * native-handle level, and detects design mode. FindActiveWindow prefers the active enabled window
 * and climbs its owner chain, then falls back to the window that owns the most others.
 * FindActiveWindowHandle starts from the window that owns the most others and follows enabled
 * popups away from disabled windows.
 */
using System;
using System.Linq;
using System.Windows;
using EvdaZa.Controls;
using System.Reflection;
using System.IO;

namespace EvdaZa.Extensions
{
	public static class ApplicationExtensions
	{
		/// <summary>
		/// Command value passed to NativeMethods.GetWindow to step from a disabled window to its
		/// enabled popup.
		/// </summary>
		private const uint GW_ENABLEDPOPUP = 6;

		#region IsInDesignMode
		public static bool IsInDesignMode(this Application self)
		{
			if(null == self)
			{
				return false;
			}
			// self.GetType() is the runtime application class, so this is the application
			// assembly's directory; design mode is reported when this library's directory does not
			// start with it, ignoring case.
			var currentPath = System.IO.Path.GetDirectoryName(self.GetType().Assembly.Location);
			return !System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).StartsWith(currentPath, StringComparison.OrdinalIgnoreCase);
		}
		#endregion IsInDesignMode

		#region FindActiveWindow
		public static Window FindActiveWindow(this Application self)
		{
			if(null != self)
			{
				// enumerate all windows of the application, choose the window that:
				// 1) is loaded, visible, enabled, not a BalloonWindow and active
				// 2) the owner window is NOT enabled (if owner exists)
				var preferableWindow = (from window in self.Windows.OfType<Window>()
										where window.IsLoaded &&
											  window.IsVisible &&
											  window.IsWindowEnabled() &&
											  !(window is BalloonWindow) &&
											  window.IsActive
										select window).FirstOrDefault();
				// Climbs from the active window and stops at the first window whose owner is
				// missing, disabled or hidden, so a disabled owner behind an open dialog is not
				// returned.
				while(null != preferableWindow)
				{
					Window owner = preferableWindow.Owner;
					if(null == owner || !owner.IsWindowEnabled() || !owner.IsVisible)
					{
						return preferableWindow;
					}
					preferableWindow = owner;
				}
				var windowWithMostOwnedWindows = (from window in self.Windows.OfType<Window>()
												  where window.IsLoaded &&
														window.IsVisible &&
														window.IsWindowEnabled() &&
														!(window is BalloonWindow)
												  orderby window.OwnedWindows.Count descending
												  select window).FirstOrDefault();
				if(null != windowWithMostOwnedWindows)
				{
					return windowWithMostOwnedWindows;
				}
				// The last fallback drops the enabled check.
				return (from window in self.Windows.OfType<Window>()
						where window.IsLoaded &&
							  window.IsVisible &&
							  !(window is BalloonWindow)
						orderby window.OwnedWindows.Count descending
						select window).FirstOrDefault();
			}
			return null;
		}
		#endregion FindActiveWindow

		#region FindActiveWindowHandle
		public static IntPtr FindActiveWindowHandle(this Application self)
		{
			if(null != self)
			{
				var activeWindow = (from window in self.Windows.OfType<Window>()
									where window.IsLoaded &&
										  window.IsVisible
									orderby window.OwnedWindows.Count descending
									select window).FirstOrDefault();
				var activeWindowHandle = activeWindow.GetHandle();
				while(IntPtr.Zero != activeWindowHandle &&
					  !NativeMethods.IsWindowEnabled(activeWindowHandle))
				{
					var ownerWindowHandle = NativeMethods.GetWindow(activeWindowHandle, GW_ENABLEDPOPUP);
					// Stops when there is no popup or GetWindow returns the same handle, which
					// would otherwise loop without end.
					if(IntPtr.Zero == ownerWindowHandle || activeWindowHandle == ownerWindowHandle)
					{
						break;
					}
					activeWindowHandle = ownerWindowHandle;
				}
				return activeWindowHandle;
			}
			return IntPtr.Zero;
		}
		#endregion FindActiveWindowHandle
	}
}

using System;
using System.Windows;
using System.Windows.Interop;

namespace EvdaZa.Extensions
{
	public static class WindowExtensions
	{
		#region EnableWindow
		public static bool EnableWindow(this Window window, bool enable)
		{
			return NativeMethods.EnableWindow(window.GetHandle(), enable);
		}
		#endregion EnableWindow

		#region IsWindowEnabled
		public static bool IsWindowEnabled(this Window window)
		{
			return NativeMethods.IsWindowEnabled(window.GetHandle());
		}
		#endregion IsWindowEnabled
		
		#region ShowDialogAsModal
		/// <summary>
		/// Show a window as a dialog regardless whether the window has an owner
		/// or not. This avoids the .Net framework bug, which doesn't allow it
		/// to have an icon in the taskmanager if it has no owner.
		/// </summary>
		/// <param name="dialog">
		/// The dialog.
		/// </param>
		/// <returns>
		/// The bool returned by ShowDialog() method.
		/// </returns>
		public static bool? ShowDialogAsModal(this Window dialog)
		{
			if(null == dialog)
			{
				return null;
			}
			bool? result = null;
			dialog.Owner = Application.Current.FindActiveWindow(); // this is also a workaround for a .Net bug
			if(null != dialog.Owner)
			{
				result = dialog.ShowDialog();
			}
			else
			{
				// in case of having no WPF owner, the .Net framework (bug!) doesn't let us set
				// one, even by P/Invoke. Instead we set the parent handle to the handle of the
				// active window, then disable it until the dialog is closed again.
				IntPtr dialogHandle = Application.Current.FindActiveWindowHandle();
				if(IntPtr.Zero != dialogHandle)
				{
					NativeMethods.SetForegroundWindow(dialogHandle);
					WindowInteropHelper interopHelper = new WindowInteropHelper(dialog);
					interopHelper.Owner = dialogHandle;
					NativeMethods.SetParent(interopHelper.Handle, dialogHandle);
					NativeMethods.EnableWindow(dialogHandle, false);
					try
					{
						result = dialog.ShowDialog();
					}
					finally
					{
						NativeMethods.EnableWindow(dialogHandle, true);
					}
				}
				else
				{
					result = dialog.ShowDialog();
				}
			}
			return result;
		}
		#endregion ShowDialogAsModal
	}
}

/*
 * A progress window centred on the main window; callers switch its bar between indeterminate and
 * normal mode and set its two text labels directly.
 */
using System.Windows;
using ObvoRio.Controls;
using Ellemex.Framework.UXLibrary.Controls;

namespace ObvoRio
{
	public partial class ProgressDialog : ToolWindow
	{
		public ProgressDialog()
		{
			InitializeComponent();
			this.Owner = Application.Current.MainWindow;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
		}

		public void SwichtoProgressIndeterminate()
		{
			this.progressBar.IsIndeterminate = true;
		}
		public void SwichtoProgressNormal()
		{
			this.progressBar.IsIndeterminate = false;
		}
		public void SetLeftTextOfProgressBar(string text)
		{
			this.leftText.Text = text;
		}

		public void SetRightTextOfProgressBar(string text)
		{
			this.RightText.Text = text;
		}
	}
}

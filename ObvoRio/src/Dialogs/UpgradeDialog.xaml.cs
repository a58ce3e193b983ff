/*
 * An update prompt that binds to itself to show the version and the release note as a list of
 * lines. Skipping closes the window and, for a mandatory update, also shuts the application down;
 * upgrading sets DialogResult to true.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using ObvoRio.ViewModels;
using ObvoRio.Helper;
using ObvoRio.Resources;
using EvdaZa;
using Ellemex.License;
using ObvoRio.Properties;
using ObvoRio;

namespace ObvoRio.Dialogs
{
	/// <summary>
	/// UpgradeDialog.xaml 的互動邏輯
	/// </summary>
	public partial class UpgradeDialog : Window
	{
		private EllemexApplicationId applicationId;
		private bool mandatory;

		public string Version { get; set; }
		public string ReleaseNote { get; set; }
		private List<string> detailInformation = new List<string>();
		public List<string> DetailInformation{ get{ return detailInformation; } set{ detailInformation = value; } }

		public UpgradeDialog(EllemexApplicationId applicationId, bool mandatory, string version, string releaseNote)
		{
			this.applicationId = applicationId;
			this.mandatory = mandatory;
			Version = version;

			// Splitting on both '\n' and '\r' and removing empty entries turns "a\r\n\r\nb" into
			// two lines, so CRLF pairs and blank lines disappear.
			if (!string.IsNullOrEmpty(releaseNote))
				DetailInformation.AddRange(releaseNote.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries));

			// Set before InitializeComponent, so the bindings to Version and DetailInformation see
			// values immediately.
			DataContext = this;

			InitializeComponent();
		}

		private void skip_Click(object sender, RoutedEventArgs e)
		{
			this.Close();

			// Close runs first, then Shutdown ends the application when the update is mandatory.
			if (mandatory)
				Application.Current.Shutdown();
		}

		// Closes the dialog with true; the owner (MainWindow.CheckAndShowNewVersionDetailInfoDialog)
		// then launches the updater and shuts down.
		private void upgrade_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
		}

		private void TitleBar_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{
			if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
			{
				this.DragMove();
			}
		}
	}
}

/*
 * A message box window that binds to itself. It offers a help link chosen by UI culture, a start
 * button that calls ObvoRioHelper.LaunchEllemexStart and then closes, a close button, and dragging
 * by the title bar.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using ObvoRio.ViewModels;
using ObvoRio.Helper;
using ObvoRio.Controls;
using ObvoRio.Resources;
using ObvoRio.Properties;
using EvdaZa;
using ObvoRio;


namespace ObvoRio.Dialogs
{
	/// <summary>
	/// LaunchEllemexStartMessageBox.xaml 的互動邏輯
	/// </summary>
	public partial class LaunchEllemexStartMessageBox : Window
	{
		public LaunchEllemexStartMessageBox()
		{
			// Set before InitializeComponent, so bindings in the XAML resolve against this
			// window's own properties such as CanShowFAQButton.
			DataContext = this;
			InitializeComponent();
		}

		public bool CanShowFAQButton { get { return true; } }

		private void Hyperlink_Click(object sender, RoutedEventArgs e)
		{
			// Only the exact culture name "de-DE" selects the German page; every other culture,
			// including other German locales, gets the default page.
			if (System.Globalization.CultureInfo.CurrentUICulture.Name == "de-DE")
				Process.Start("https://helpdesk.example/?p=41902&lang=de");
			else
				Process.Start("https://helpdesk.example/?p=41880");
		}

		private void StartButton_Click(object sender, RoutedEventArgs e)
		{
			ObvoRioHelper.LaunchEllemexStart(null);
			Close();
		}

		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void TitleBar_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{
			// DragMove is valid only while the left button is down, so it is checked on every
			// mouse move.
			if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
			{
				this.DragMove();
			}
		}

	}
}

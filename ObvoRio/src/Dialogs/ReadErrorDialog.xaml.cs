/*
 * An error dialog bound to the DiscBrowsingViewModel taken from the composition container,
 * closable by two buttons and draggable by a move area.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;
using ObvoRio.ViewModels;
using ObvoRio.Helper;
using ObvoRio.Resources;
using EvdaZa;
using System.Windows.Controls;


namespace ObvoRio.Dialogs
{
	/// <summary>
	/// ReadErrorDialog.xaml 的互動邏輯
	/// </summary>
	public partial class ReadErrorDialog : Window
	{
		public ReadErrorDialog()
		{
			// The export's Value is read before InitializeComponent; if it is null, DataContext is
			// left unset.
			var discBrowsingViewModel = CompositionHelper.Default.Container.GetExport<DiscBrowsingViewModel>();
			if (discBrowsingViewModel.Value != null)
				this.DataContext = discBrowsingViewModel.Value;

			this.InitializeComponent();
		}

		private void Move_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{
			if(e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
			{
				this.DragMove();
			}
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Only this button sets DialogResult to false; Button_Click just closes and leaves
		/// DialogResult unchanged.
		/// </summary>
		private void CloseButton_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}

	}
}

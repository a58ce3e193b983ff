/*
 * Code-behind for the general options tab: it binds the view to a new GeneralOptionViewModel and
 * reports this tab as selected by default.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObvoRio.Controls.OptionTabs
{
	/// <summary>
	/// Interaction logic for GeneralOptionTab.xaml
	/// </summary>
	public partial class GeneralOptionTab : OptionTab
	{
		GeneralOptionViewModel viewModel;

		public GeneralOptionTab()
		{
			InitializeComponent();

			viewModel = new GeneralOptionViewModel();

			DataContext = viewModel;
		}

		public override bool IsDefaultSelected
		{
			get { return true; }
		}
	}
}

using ObvoRio.Helper;
using ObvoRio.ViewModels;
using System.Windows;
using System.Windows.Input;

namespace ObvoRio.Dialogs
{
    /// <summary>
    /// Interaction logic for ChangeRegionCodeDialog.xaml: the drive's region is chosen among the
    /// disc's regions (DiscBrowsingViewModel.RegionCodeItemCommand) and set by its ChangeRegionCodeCommand.
    /// </summary>
    public partial class ChangeRegionCodeDialog : Window
    {
        public ChangeRegionCodeDialog()
        {
            var discbrowsingvm = CompositionHelper.Default.Container.GetExport<DiscBrowsingViewModel>();
            if (discbrowsingvm.Value != null)
            {
                DataContext = discbrowsingvm.Value;
            }

            InitializeComponent();
        }

        private void Move_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}

/*
 * Error window for a region code mismatch that uses the composed DiscBrowsingViewModel as its data
 * context and hands its buttons back to it. The main button closes the window and then runs the
 * view model's command for changing the region code. The close button sets a false dialog result
 * and asks the view model to close the dialog.
 */
using ObvoRio.Helper;
using ObvoRio.ViewModels;
using System.Windows;
using System.Windows.Input;

namespace ObvoRio.Dialogs
{
    /// <summary>
    /// Interaction logic for DiscRegionCodeErrorDialog.xaml
    /// </summary>
    public partial class DiscRegionCodeErrorDialog : Window
    {
        public DiscRegionCodeErrorDialog()
        {
            // DataContext is set before InitializeComponent so bindings created from the markup
            // see the view model from the start; a null export leaves it unset.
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

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
            var discbrowsingvm = CompositionHelper.Default.Container.GetExport<DiscBrowsingViewModel>();
            if (discbrowsingvm.Value != null)
            {
                discbrowsingvm.Value.OpenChangeRegionCodeDialogCommand.Execute(null);
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            var discbrowsingvm = CompositionHelper.Default.Container.GetExport<DiscBrowsingViewModel>();
            if (discbrowsingvm.Value != null)
            {
                discbrowsingvm.Value.CloseRegionCodeErrorDialog();
            }
        }
    }
}

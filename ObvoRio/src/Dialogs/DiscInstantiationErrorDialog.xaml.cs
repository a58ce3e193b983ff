/*
 * Borderless error window for a disc that could not be instantiated: the left mouse button drags
 * it, and either of its two buttons closes it.
 */
using System.Windows;
using System.Windows.Input;

namespace ObvoRio.Dialogs
{
    /// <summary>
    /// Interaction logic for DiscInstantiationErrorDialog.xaml
    /// </summary>
    public partial class DiscInstantiationErrorDialog : Window
    {
        public DiscInstantiationErrorDialog()
        {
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
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // A false result lets a modal caller tell the close button apart from the other
            // button.
            this.DialogResult = false;

            Close();
        }
    }
}

using System.Windows;
using System.Windows.Input;

namespace ObvoRio.Dialogs
{
    /// <summary>
    /// Interaction logic for ReviewDialog.xaml: asks whether the user likes the player. Only
    /// "Love it" counts as an answer; closing or "Not really" leaves IsCanceled true, so the caller
    /// asks again later.
    /// </summary>
    public partial class ReviewDialog : Window
    {
        public ReviewDialog()
        {
            IsCanceled = true;
            InitializeComponent();
        }

        public bool IsCanceled { get; private set; }

        private void LoveItButton_Click(object sender, RoutedEventArgs e)
        {
            IsCanceled = false;
            Close();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Move_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
    }
}

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using ObvoRio.Helper;
using ObvoRio.ViewModels;

namespace ObvoRio.Dialogs
{
    /// <summary>
    /// Interaction logic for GoToTimeDialog.xaml: asks for a time (h:mm:ss) within the current title
    /// and seeks the disc playback controller there.
    /// </summary>
    public partial class GoToTimeDialog : Window
    {
        public GoToTimeDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True while the dialog is shown, so that Esc closes the dialog and not the playback screen.
        /// </summary>
        public static bool IsGoToTimeOpened { get; private set; }

        public static void Show(Window owner, string title, TimeSpan position)
        {
            var dialog = new GoToTimeDialog { Owner = owner, Title = title };
            dialog.timeTextBox.Text = position.ToString(@"h\:mm\:ss", CultureInfo.InvariantCulture);
            dialog.timeTextBox.SelectAll();

            IsGoToTimeOpened = true;
            try
            {
                dialog.ShowDialog();
            }
            finally
            {
                IsGoToTimeOpened = false;
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DiscPlaybackController controller = CompositionHelper.Default.Container.GetExport<DiscPlaybackViewModel>().Value.PlaybackController;

            TimeSpan time;
            if (!TimeSpan.TryParse(timeTextBox.Text, CultureInfo.InvariantCulture, out time) || time < TimeSpan.Zero || time > controller.Duration)
            {
                timeTextBox.SelectAll();
                timeTextBox.Focus();
                return;
            }

            // As the time slider does on release: set the position, then end the seek.
            controller.Position = time;
            controller.StartToSeeking();
            DialogResult = true;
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

/*
 * Error window for a missing codec: it shows the given CodecText and keeps the PlaybackError, so
 * its hyperlink can open the store page that matches that error. It can be dragged with the left
 * mouse button and closed by either button.
 */
using ObvoRio.Playback;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace ObvoRio.Dialogs
{
    /// <summary>
    /// Interaction logic for NoCodecDialog.xaml
    /// </summary>
    public partial class NoCodecDialog : Window
    {
        #region CodecText

        public string CodecText
        {
            get { return (string)GetValue(CodecTextProperty); }
            set { SetValue(CodecTextProperty, value); }
        }

        /// <summary>
        /// A dependency property with a null default, so the markup can bind to the text; the
        /// constructor sets it before InitializeComponent.
        /// </summary>
        public static readonly DependencyProperty CodecTextProperty =
            DependencyProperty.Register("CodecText", typeof(string), typeof(NoCodecDialog), new UIPropertyMetadata(null));

        #endregion

        private PlaybackError playbackError;


        public NoCodecDialog(string codecText, PlaybackError error)
        {
            CodecText = codecText;
            playbackError = error;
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
            // A false result lets a modal caller treat the close button as a dismissal.
            this.DialogResult = false;

            Close();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Only the four extension-not-found errors open a page, through the ms-windows-store
            // protocol launched with Process.Start; for any other error value the link does
            // nothing.
            switch (playbackError)
            {
                case PlaybackError.MPEG2VideoExtensionNotFound:
                    {
                        Process.Start("ms-windows-store://pdp/?PRODUCTID=9N95Q1ZZPMH4");
                        break;
                    }
                case PlaybackError.HEVCVideoExtensionNotFound:
                    {
                        Process.Start("ms-windows-store://pdp/?PRODUCTID=9NMZLZ57R3T7");
                        break;
                    }
                case PlaybackError.VP9VideoExtensionNotFound:
                    {
                        Process.Start("ms-windows-store://pdp/?PRODUCTID=9N4D0MSMP0PT");
                        break;
                    }
                case PlaybackError.AV1VideoExtensionNotFound:
                    {
                        Process.Start("ms-windows-store://pdp/?PRODUCTID=9MVZQVXJBQ9V");
                        break;
                    }
            }
        }
    }
}

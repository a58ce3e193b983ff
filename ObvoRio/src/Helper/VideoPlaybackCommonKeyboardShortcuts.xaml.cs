/*
 * Code-behind for a user control whose constructor only builds the content declared in its XAML,
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace ObvoRio.Helper
{
    public partial class VideoPlaybackCommonKeyboardShortcuts : UserControl
    {
        public VideoPlaybackCommonKeyboardShortcuts()
        {
            InitializeComponent();
        }
    }
}

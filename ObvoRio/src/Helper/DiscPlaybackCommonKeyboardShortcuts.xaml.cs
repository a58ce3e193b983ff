using System.Windows;
using System.Windows.Controls;

namespace ObvoRio.Helper
{
    public partial class DiscPlaybackCommonKeyboardShortcuts : UserControl
    {
        /// <summary>
        /// Loads the control's content, which is defined in its XAML markup.
        /// </summary>
        public DiscPlaybackCommonKeyboardShortcuts()
        {
            InitializeComponent();
        }
    }
}

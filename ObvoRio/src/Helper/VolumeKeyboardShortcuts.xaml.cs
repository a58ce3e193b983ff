/*
 * Code-behind that only loads the control's markup; everything the control shows is defined there.
 */
using System.Windows.Controls;
using System.Windows.Threading;

using ObvoRio.ViewModels;

namespace ObvoRio.Helper
{
    /// <summary>
    /// Interaction logic for VolumeKeyboardShortcuts.xaml
    /// </summary>
    public partial class VolumeKeyboardShortcuts : UserControl
    {
        public VolumeKeyboardShortcuts()
        {
            InitializeComponent();
        }
    }
}

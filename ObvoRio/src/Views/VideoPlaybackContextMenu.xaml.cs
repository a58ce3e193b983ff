/*
 * Context menu for video playback, bound to the shared VideoPlaybackViewModel from the composition
 * container.
 */
using System.Windows.Controls;
using ObvoRio.Helper;
using ObvoRio.ViewModels;

namespace ObvoRio.Views
{
    /// <summary>
    /// Interaction logic for VideoPlaybackContextMenu.xaml
    /// </summary>
    public partial class VideoPlaybackContextMenu : ContextMenu
    {
        public VideoPlaybackContextMenu()
        {
            var viewModel = CompositionHelper.Default.Container.GetExport<VideoPlaybackViewModel>();
            if (viewModel.Value != null)
            {
                DataContext = viewModel.Value;
            }

            // The DataContext is already set before the XAML loads, so the menu's bindings resolve
            // against the view model right away.
            InitializeComponent();
        }
    }
}

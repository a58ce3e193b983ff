/*
 * "More" menu for video playback, bound to the shared VideoPlaybackViewModel from the composition
 * container.
 */
using System.Windows.Controls;
using ObvoRio.Helper;
using ObvoRio.ViewModels;

namespace ObvoRio.Views
{
    /// <summary>
    /// Interaction logic for VideoPlaybackMore.xaml
    /// </summary>
    public partial class VideoPlaybackMore : ContextMenu
    {
        public VideoPlaybackMore()
        {
            var viewModel = CompositionHelper.Default.Container.GetExport<VideoPlaybackViewModel>();
            if (viewModel.Value != null)
            {
                DataContext = viewModel.Value;
            }

            // When the export has no value, the DataContext is left to whatever the menu inherits.
            InitializeComponent();
        }
    }
}

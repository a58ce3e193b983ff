using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

using ObvoRio.Controls;
using ObvoRio.Helper;
using ObvoRio.ViewModels;
using EvdaZa.Diagnostics;

namespace ObvoRio.Views
{
  /// <summary>
  /// Interaction logic for VideoPlaybackTaskbar.xaml
  /// </summary>
  public partial class VideoPlaybackTaskbar : UserControl
  {
    static VideoPlaybackTaskbar()
    {
      Trace.SetMark(typeof(VideoPlaybackTaskbar).FullName + " (.cctor)");
      DesignerSupport.Initialize();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="VideoPlaybackTaskbar"/> class.
    /// </summary>
    public VideoPlaybackTaskbar()
    {
      Trace.SetMark(GetType().FullName + " (.ctor)");
      var value = CompositionHelper.Default.Container.GetExport<VideoPlaybackViewModel>();
      if (value.Value != null)
      {
        DataContext = value.Value;
      }
      this.InitializeComponent();
    }

    /// <summary>
    /// Handles the Click event of the HDRToggleButton control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
    private void HDRToggleButton_Click(object sender, RoutedEventArgs e)
    {
      var viewModel = CompositionHelper.Default.Container.GetExportedValue<VideoPlaybackViewModel>();
      if (viewModel != null && viewModel.Controller is PlaylistPlaybackController)
      {
        (viewModel.Controller as PlaylistPlaybackController).IsPlayHDR = !(viewModel.Controller as PlaylistPlaybackController).IsPlayHDR;
        (viewModel.Controller as PlaylistPlaybackController).ChangeHDRPlay();
      }
    }
  }
}

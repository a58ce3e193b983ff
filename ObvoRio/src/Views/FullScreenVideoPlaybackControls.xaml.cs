/*
 * Runs the full-screen control bar. It takes the shared VideoPlaybackViewModel from the MEF
 * container as DataContext, spans the width of the main window's screen and sits near its bottom.
 * Page Up, Page Down, Escape and Enter bypass the base preview handling and are acted on in
 * OnKeyDown as previous, next, close the owning window, and play/pause. The A-B repeat splitters
 * show tooltips while pressed, recompute the slider grid columns as they move and commit the A-B
 * points on release. A toggle flips HDR playback on the playlist controller.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using ObvoRio.Controls;
using ObvoRio.Helper;
using ObvoRio.ViewModels;
using EvdaZa.Controls;
using Screen = System.Windows.Forms.Screen;
using System.Windows.Media;

namespace ObvoRio.Views
{
  public partial class FullScreenVideoPlaybackControls : FullScreenControlsWindow
  {
    /// <summary>
    /// Width is the screen width converted from pixels to DIU, and Top is taken as 120 pixels above
    /// the screen height before conversion; a screen 1080 pixels high gives 960 pixels.
    /// </summary>
    public FullScreenVideoPlaybackControls()
    {
      var viewModel = CompositionHelper.Default.Container.GetExport<VideoPlaybackViewModel>();
      // DataContext is set before InitializeComponent, so bindings created while the XAML loads
      // already see the view model.
      if (viewModel.Value != null)
      {
        DataContext = viewModel.Value;
      }
      InitializeComponent();
      System.Drawing.Rectangle rect = Screen.FromHandle(Application.Current.MainWindow.GetHandle()).Bounds;
      Width = DpiHelpers.ConvertPixelToDIU(rect.Width);
      this.Top = DpiHelpers.ConvertPixelToDIU(rect.Height - 120);
    }

    protected override void OnLoaded(RoutedEventArgs args)
    {
      base.OnLoaded(args);
    }

    private VideoPlaybackViewModelBase ViewModel
    {
      get
      {
        return (VideoPlaybackViewModelBase)DataContext;
      }
    }

    /// <summary>
    /// These four keys skip the base preview handling but are not marked handled, so they still
    /// reach OnKeyDown; every other key goes through the base class as usual.
    /// </summary>
    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      if (e == null)
      {
        throw new ArgumentNullException("e");
      }
      switch (e.Key)
      {
        case Key.Return:
        case Key.Escape:
        case Key.Prior:
        case Key.Next:
        {
          return;
        }
        default:
        {
          base.OnPreviewKeyDown(e);
          return;
        }
      }
    }

    private void CloseOwnerWindow()
    {
      if (Owner != null)
      {
        Owner.Close();
      }
    }

    /// <summary>
    /// Base handling runs first. Escape closes the owning full-screen window and is marked handled;
    /// the other three keys are left unhandled.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      if (e == null)
      {
        throw new ArgumentNullException("e");
      }
      base.OnKeyDown(e);
      switch (e.Key)
      {
        case Key.Prior:
        {
          ViewModel.Controller.Previous();
          return;
        }
        case Key.Next:
        {
          ViewModel.Controller.Next();
          return;
        }
        case Key.Escape:
        {
          CloseOwnerWindow();
          e.Handled = true;
          return;
        }
        case Key.Return:
        {
          ViewModel.Controller.PlayPauseCommand.Execute(null);
          return;
        }
      }
    }

    /// <summary>
    /// Reads the view model from the container instead of DataContext. For a
    /// PlaylistPlaybackController it flips IsPlayHDR and then calls ChangeHDRPlay.
    /// </summary>
    private void ToggleButton_Click(object sender, RoutedEventArgs e)
    {
      VideoPlaybackViewModel viewModel = CompositionHelper.Default.Container.GetExportedValue<VideoPlaybackViewModel>();
      if (viewModel != null)
      {
        var controller = viewModel.Controller as PlaylistPlaybackController;
        if (controller != null)
        {
          controller.IsPlayHDR = !controller.IsPlayHDR;
          controller.ChangeHDRPlay();
        }
      }
    }

    /// <summary>
    /// Releasing either splitter hides both tooltips and passes the final column layout to
    /// RefreshABPoint.
    /// </summary>
    private void GridSplitter_MouseUp(object sender, MouseButtonEventArgs e)
    {
      var viewModel = DataContext as VideoPlaybackViewModel;
      if (viewModel != null)
      {
        var controller = viewModel.Controller as VideoPlaybackController;
        if (controller != null)
        {
          controller.RepeatATooltipVisible = Visibility.Hidden;
          controller.RepeatBTooltipVisible = Visibility.Hidden;
          controller.RefreshABPoint(sliderGrid.ColumnDefinitions);
        }
      }
    }

    private void GridSplitterA_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      var viewModel = DataContext as VideoPlaybackViewModel;
      if (viewModel != null)
      {
        var controller = viewModel.Controller as VideoPlaybackController;
        if (controller != null)
        {
          controller.RepeatATooltipVisible = Visibility.Visible;
        }
      }
    }

    private void GridSplitterB_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      var viewModel = DataContext as VideoPlaybackViewModel;
      if (viewModel != null)
      {
        var controller = viewModel.Controller as VideoPlaybackController;
        if (controller != null)
        {
          controller.RepeatBTooltipVisible = Visibility.Visible;
        }
      }
    }

    /// <summary>
    /// Runs on every mouse move over a splitter and passes the current columns to RefreshColumns.
    /// </summary>
    private void GridSplitter_PreviewMouseMove(object sender, MouseEventArgs e)
    {
      var viewModel = DataContext as VideoPlaybackViewModel;
      if (viewModel != null)
      {
        var controller = viewModel.Controller as VideoPlaybackController;
        if (controller != null)
        {
          controller.RefreshColumns(sliderGrid.ColumnDefinitions);
        }
      }
    }
  }
}

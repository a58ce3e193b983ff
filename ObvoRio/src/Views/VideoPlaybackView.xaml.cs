using System;
using System.ComponentModel;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using Ellemex.DVDPlayerManager;
using ObvoRio.Helper;
using Ellemex.DVDPlayerManager.Helper;
using ObvoRio.ViewModels;
using EvdaZa.Diagnostics;

namespace ObvoRio.Views
{
  /// <summary>
  /// Interaction logic for VideoPlaybackView.xaml
  /// </summary>
  public partial class VideoPlaybackView : UserControl
  {
    #region Members

    private SubtitlesOffsetDisplayWindow subtitlesOffsetDisplayWindow = null;//field for the subtitle offset display
    private BackWindow backWindow = null;
    private readonly MouseDoubleClickHelper mouseHelper = new MouseDoubleClickHelper();

    #endregion

    #region Static Ctor

    static VideoPlaybackView()
    {
      Trace.SetMark(typeof(VideoPlaybackView).FullName + " (.cctor)");
      DesignerSupport.Initialize();
    }

    #endregion

    #region Public Ctor

    /// <summary>
    /// Initializes a new instance of the <see cref="VideoPlaybackView"/> class.
    /// </summary>
    public VideoPlaybackView()
    {
      Trace.SetMark(GetType().FullName + " (.ctor)");
      var value = CompositionHelper.Default.Container.GetExport<VideoPlaybackViewModel>();
      if (value.Value != null)
      {
        DataContext = value.Value;
      }
      this.InitializeComponent();
      Loaded += new RoutedEventHandler(self_Loaded);
      Unloaded += new RoutedEventHandler(self_Unloaded);
    }

    #endregion

    #region Overrides

    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
      base.OnMouseDown(e);
      if(e == null)
      {
        throw new ArgumentNullException("e");
      }
      if(e.ChangedButton != MouseButton.Left)
      {
        ContextMenu.Placement = PlacementMode.MousePoint;
        ContextMenu.IsOpen    = true;
      }
    }

    #endregion
    #region Public Properties

    public VideoPlaybackViewModel ViewModel
    {
      get 
      {
        return DataContext as VideoPlaybackViewModel;
      }
    }

    #endregion

    #region Event Handler

    /// <summary>
    /// Handles the Loaded event of the self control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
    private void self_Loaded(object sender, RoutedEventArgs e)
    {
      MouseCursorFader.AddOwner(this);

      // Based upon the defaut values from the ViewModle, the possibly bindings are not
      // initialized, so we need to initialize them by hand.
      renderingSurfaceContainer_SizeChanged(null, null);
      renderingSurfaceContainer.SizeChanged += new SizeChangedEventHandler(renderingSurfaceContainer_SizeChanged);
      ViewModel.PropertyChanged += new PropertyChangedEventHandler(ViewModel_PropertyChanged);
      UpdateRenderungSurfaceContainer();

      if(ContextMenu != null)
      {
        ContextMenu.DataContext = ViewModel;
      }

      if(backWindow == null)
      {
        backWindow = new BackWindow(false, DataContext);
        backWindow.Owner = Application.Current.MainWindow;
        backWindow.Show();
      }
      OpenWindow();

      Application.Current.MainWindow.KeyDown += VideoPlaybackView_KeyDown;

      renderingSurfaceContainer.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(renderingSurfaceContainer_PreviewMouseLeftButtonDown);
    }

    private void renderingSurfaceContainer_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      if (renderingSurfaceContainer != null)
      {
        ViewModel.RenderingSurfaceContainerWidth = renderingSurfaceContainer.ActualWidth;
        ViewModel.RenderingSurfaceContainerHeight = renderingSurfaceContainer.ActualHeight;
      }
    }

    /// <summary>
    /// Handles the Unloaded event of the self control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="args">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
    private void self_Unloaded(object sender, RoutedEventArgs args)
    {
      var viewModel = ViewModel;
      if (viewModel != null)
      {
        viewModel.PropertyChanged -= new PropertyChangedEventHandler(ViewModel_PropertyChanged);
      }

      if (renderingSurfaceContainer != null)
      {
        renderingSurfaceContainer.PreviewMouseLeftButtonDown -= renderingSurfaceContainer_PreviewMouseLeftButtonDown;
        renderingSurfaceContainer.SizeChanged -= renderingSurfaceContainer_SizeChanged;
      }

      var application = Application.Current;
      if (application != null && application.MainWindow != null)
      {
        application.MainWindow.KeyDown -= VideoPlaybackView_KeyDown;
      }

      // Remove the earlier added rendering surface sub controls
      if (renderingSurfaceContainer != null && renderingSurfaceContainer.Children != null)
      {
        renderingSurfaceContainer.Children.Clear();
      }

      CloseWindow();
      //Close the background window
      if (backWindow != null)
      {
        backWindow.Close();
        backWindow = null;
      }
    }

    /// <summary>
    /// Handles the PropertyChanged event of the ViewModel.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
    private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case ("IsFullScreen"):
          UpdateRenderungSurfaceContainer();
          break;
      }
    }

    private void UpdateRenderungSurfaceContainer()
    {
      if (ViewModel.IsFullScreen == false)
      {
        // If there is any other place where the RenderingSurfaceContainer was placed,
        // we need to remove it!
        ViewModel.SetRenderingSurfaceContainer(renderingSurfaceContainer);
        OpenWindow();
      }
      else
      {
        CloseWindow();
      }
    }

    private void renderingSurfaceContainer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (mouseHelper.IsDoubleClick())
      {
        e.Handled = true;
        if (ViewModel != null)
        {
          ViewModel.DefaultAction();
        }
      }
    }

    private void VideoPlaybackView_KeyDown(object sender, KeyEventArgs e)
    {
        switch (e.Key)
        {
          //Play/Stop
          case Key.Space:
          case Key.Enter:
            if (ViewModel.Controller.PlayCommand.CanExecute(null))
            {
              ViewModel.Controller.PlayCommand.Execute(null);
            }
            else if (ViewModel.Controller.PauseCommand.CanExecute(null))
            {
              ViewModel.Controller.PauseCommand.Execute(null);
            }
            break;

          //Next
          case Key.Next:
            if (ViewModel != null)
            {
              ViewModel.Controller.Next();
            }
            break;

          //Previous
          case Key.Prior:
            if (ViewModel != null)
            {
              ViewModel.Controller.Previous();
            }
            break;
        }
    }
    #endregion

    #region Internal function

    /// <summary>
    /// Opens the window.
    /// </summary>
    private void OpenWindow()
    {
      var mainWindow = Application.Current.MainWindow;
      // Add the window, so that it blends in into the main window
      if(subtitlesOffsetDisplayWindow == null)
      {
          subtitlesOffsetDisplayWindow = new SubtitlesOffsetDisplayWindow
                                               {
                                                 Owner = mainWindow
                                               };
          subtitlesOffsetDisplayWindow.Show();
      }

      // Bring up main window to top, so that the focus is ok
      if (mainWindow != null)
      {
        mainWindow.Activate();
        Dispatcher.BeginInvoke((Action)(() =>
          renderingSurfaceContainer.Focus()));
      }
    }

    /// <summary>
    /// Closes the window.
    /// </summary>
    private void CloseWindow()
    {
      if (subtitlesOffsetDisplayWindow != null)
      {
        subtitlesOffsetDisplayWindow.Close();
        subtitlesOffsetDisplayWindow = null;
      }
    }

    public void SetRenderingSurfaceContainerFocus()
    {
      Application.Current.Dispatcher.BeginInvoke((Action)(() =>
          {
              if (ViewModel.IsFullScreen == false)
              {
                  renderingSurfaceContainer.Focusable = true;
                  renderingSurfaceContainer.Focus();
              }
          }));
    }
    #endregion
  }
}

/*
 * Runs full-screen playback in a borderless black window whose Grid content is handed to the
 * playback view model as the rendering surface, and which owns a set of companion windows. On load
 * it gives the context menu, control bar, on-screen display and subtitle offset window this
 * window's DataContext, makes itself their owner and shows them, and creates a back window if none
 * was assigned. On unload it detaches those handlers and empties the surface. The control bar is
 * kept centred along the bottom of the screen and receives the keys this window leaves unhandled.
 * A double click, or minimizing the application's main window, closes the window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using ObvoRio.Controls;
using ObvoRio.Extensions;
using ObvoRio.Helper;
using ObvoRio.Models;
using ObvoRio.Properties;
using ObvoRio.ViewModels;
using EvdaZa;
using EvdaZa.Extensions;
using Screen = System.Windows.Forms.Screen;

namespace ObvoRio.Views
{
  public class FullScreenPlaybackWindow : FullScreenViewWindow, IDisposable
  {
    /// <summary>
    /// Casts Content to Panel; the constructor always sets a Grid, so the cast holds unless Content
    /// is replaced.
    /// </summary>
    protected Panel RenderingSurfaceContainer
    {
      get
      {
        return (Panel)Content;
      }
    }

    public SubtitlesOffsetDisplayWindow SubtitlesOffsetDisplayWindow
    {
      get;
      set;
    }

    /// <summary>
    /// Time of the previous left-button press, compared with the system double-click time to detect
    /// a double click.
    /// </summary>
    private DateTime lastClickTime;

    private Window taskbarControl;

    private Window backWindow;

    private Window onscreenDisplayControl;

    /// <summary>
    /// A different value runs OnTaskbarControlChanging before it is stored, so the old window's
    /// SizeChanged handler is removed and the new one is wired and shown at once if this window is
    /// already loaded; before loading, self_Loaded does that setup.
    /// </summary>
    public Window TaskbarControl
    {
      get
      {
        return taskbarControl;
      }
      set
      {
        if (taskbarControl != value)
        {
          OnTaskbarControlChanging(taskbarControl, value);
          taskbarControl = value;
        }
      }
    }

    /// <summary>
    /// Unlike the other companion windows, assigning here has no side effects; self_Loaded creates
    /// and shows one only when none has been assigned.
    /// </summary>
    public Window BackWindow
    {
      get
      {
        return backWindow;
      }
      set
      {
        if (backWindow != value)
        {
          backWindow = value;
        }
      }
    }

    /// <summary>
    /// A change calls OnOSDChanging first, which shows the new window right away only once this
    /// window is loaded.
    /// </summary>
    public Window OnscreenDisplayControl
    {
      get
      {
        return onscreenDisplayControl;
      }
      set
      {
        if (onscreenDisplayControl != value)
        {
          OnOSDChanging(onscreenDisplayControl, value);
          onscreenDisplayControl = value;
        }
      }
    }

    /// <summary>
    /// Window chrome, the taskbar entry and resizing are switched off so the window is just the
    /// video area, and SizeChanged is wired so the control bar is repositioned whenever this window
    /// changes size.
    /// </summary>
    public FullScreenPlaybackWindow()
    {
      ShowInTaskbar = false;
      WindowStyle = WindowStyle.None;
      ResizeMode = ResizeMode.NoResize;
      Background = Brushes.Black;
      AutomationProperties.SetAutomationId(this, "FullScreenPlaybackWindow");
      Content = new Grid
      {
        Focusable = true
      };
      Loaded += new RoutedEventHandler(self_Loaded);
      Unloaded += new RoutedEventHandler(self_Unloaded);
      SizeChanged += new SizeChangedEventHandler(any_SizeChanged);
    }

    /// <summary>
    /// Released by both Dispose and the Unloaded handler; each nulls it after disposing, so a
    /// second release does nothing.
    /// </summary>
    private PropertyBinding<bool> shallShowPlayTo_binding;

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// When disposing is false nothing is released.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing && shallShowPlayTo_binding != null)
      {
        shallShowPlayTo_binding.Dispose();
        shallShowPlayTo_binding = null;
      }
    }

    public IPlaybackViewModel PlaybackViewModel
    {
      get
      {
        return (IPlaybackViewModel)DataContext;
      }
    }

    /// <summary>
    /// Companions get this window as Owner, so they stay above it and close with it; the Grid is
    /// handed to the view model only after all companions are shown.
    /// </summary>
    private void self_Loaded(object sender, RoutedEventArgs e)
    {
      MouseCursorFader.AddOwner(this);
      // Removed again in self_Unloaded; while attached, minimizing the main window closes this
      // window.
      Application.Current.MainWindow.StateChanged += new EventHandler(MainWindow_StateChanged);
      if (ContextMenu != null)
      {
        ContextMenu.DataContext = DataContext;
        ContextMenu.Unloaded += new RoutedEventHandler(ContextMenu_Unloaded);
      }
      if (TaskbarControl != null)
      {
        TaskbarControl.DataContext = DataContext;
        TaskbarControl.SizeChanged += new SizeChangedEventHandler(any_SizeChanged);
        TaskbarControl.Owner = this;
        TaskbarControl.Show();
      }
      // The back window receives the DataContext through its constructor rather than the property.
      if (BackWindow == null)
      {
        BackWindow = new BackWindow(true, DataContext);
        BackWindow.Owner = this;
        BackWindow.Show();
      }
      if (OnscreenDisplayControl != null)
      {
        OnscreenDisplayControl.DataContext = DataContext;
        OnscreenDisplayControl.Owner = this;
        OnscreenDisplayControl.Show();
      }
      if (SubtitlesOffsetDisplayWindow != null)
      {
        SubtitlesOffsetDisplayWindow.Owner = this;
        SubtitlesOffsetDisplayWindow.Show();
      }
      SetRenderingSurfaceContainer();
    }

    /// <summary>
    /// Passes the Grid content to the view model's SetRenderingSurfaceContainer; called on load and
    /// again whenever the shallShowPlayTo binding reports a change.
    /// </summary>
    private void SetRenderingSurfaceContainer()
    {
      var renderingSurfaceContainer = RenderingSurfaceContainer; PlaybackViewModel.SetRenderingSurfaceContainer (renderingSurfaceContainer); 
    }

    private void shallShowPlayTo_PropertyChanged(object sender, PropertyChangedEventArgs<bool> e)
    {
      SetRenderingSurfaceContainer();
    }

    /// <summary>
    /// Reactivates this window after the context menu closes, but only while the window is enabled.
    /// </summary>
    private void ContextMenu_Unloaded(object sender, RoutedEventArgs e)
    {
      if (this.IsWindowEnabled())
      {
        Activate();
      }
    }

    /// <summary>
    /// Undoes self_Loaded. Handlers are removed with new delegate instances, which works because
    /// removal matches on target and method. The main-window handler is removed only if the
    /// application and its main window still exist.
    /// </summary>
    private void self_Unloaded(object sender, RoutedEventArgs e)
    {
      if (shallShowPlayTo_binding != null)
      {
        shallShowPlayTo_binding.Dispose();
        shallShowPlayTo_binding = null;
      }
      if (ContextMenu != null)
      {
        ContextMenu.Unloaded -= new RoutedEventHandler(ContextMenu_Unloaded);
      }
      if (TaskbarControl != null)
      {
        TaskbarControl.SizeChanged -= new SizeChangedEventHandler(any_SizeChanged);
      }
      if (SubtitlesOffsetDisplayWindow != null)
      {
        SubtitlesOffsetDisplayWindow.Close();
        SubtitlesOffsetDisplayWindow = null;
      }
      // Empties the rendering Grid so no child elements stay attached to it after unloading.
      RenderingSurfaceContainer.Children.Clear();
      if (Application.Current != null && Application.Current.MainWindow != null)
      {
        Application.Current.MainWindow.StateChanged -= new EventHandler(MainWindow_StateChanged);
      }
    }

    /// <summary>
    /// Closes rather than hides, so minimizing the main window ends full-screen playback.
    /// </summary>
    private void MainWindow_StateChanged(object sender, EventArgs e)
    {
      if (Application.Current.MainWindow.WindowState == WindowState.Minimized)
      {
        Close();
      }
    }

    /// <summary>
    /// Centres the control bar horizontally and pins it to the bottom of this window's screen.
    /// Screen bounds are in pixels and are converted to DIU before the DIU sizes are added. For
    /// example, at origin 0,0 with a 1920×1080 window and a 1000×100 bar, and no scaling, Left =
    /// (1920 − 1000) / 2 = 460 and Top = 1080 − 100 = 980. Both companions are then activated to
    /// bring them in front.
    /// </summary>
    private void any_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      if (TaskbarControl != null)
      {
        var screenBounds = Screen.FromHandle(this.GetHandle()).Bounds; TaskbarControl.Left = NativeMethods.ConvertPixelToDIU (screenBounds.Left) + (ActualWidth - TaskbarControl.ActualWidth) / 2; TaskbarControl.Top = NativeMethods.ConvertPixelToDIU (screenBounds.Top) + (ActualHeight - TaskbarControl.ActualHeight); TaskbarControl.Activate(); 
      }
      if (OnscreenDisplayControl != null)
      {
        OnscreenDisplayControl.Activate();
      }
    }

    /// <summary>
    /// Opens the window's context menu at the mouse pointer when the right button is released.
    /// </summary>
    protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
    {
      if (ContextMenu != null)
      {
        ContextMenu.IsOpen = true;
        ContextMenu.Placement = PlacementMode.MousePoint;
      }
    }
    /// <summary>
    /// A press within the system double-click interval of the previous press closes the window.
    /// With a 500 ms interval, presses 300 ms apart close it, while presses 700 ms apart only
    /// update lastClickTime.
    /// </summary>
    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      base.OnMouseLeftButtonDown (e); if ((DateTime.Now - lastClickTime).TotalMilliseconds < NativeMethods.GetDoubleClickTime()) { Close (); }  lastClickTime = DateTime.Now; 
    }

    /// <summary>
    /// Moves keyboard focus to the control bar whenever this window activates.
    /// </summary>
    protected override void OnActivated(EventArgs e)
    {
      base.OnActivated(e);
      if (TaskbarControl != null)
      {
        TaskbarControl.Focus();
      }
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);
      if (e == null)
      {
        throw new ArgumentNullException("e");
      }
      if (e.Key == Key.Tab && TaskbarControl != null)
      {
        TaskbarControl.Focus();
      }
    }

    /// <summary>
    /// Key presses this window left unhandled are re-raised on the control bar, so the bar's own
    /// key handling works while the video window has focus.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);
      if (e == null)
      {
        throw new ArgumentNullException("e");
      }
      if (!e.Handled && TaskbarControl != null)
      {
        TaskbarControl.RaiseEvent(e);
      }
    }

    /// <summary>
    /// The old window always loses its SizeChanged handler. The new one is set up and shown only
    /// after loading, because before then self_Loaded does the same setup.
    /// </summary>
    protected virtual void OnTaskbarControlChanging(Window oldValue, Window newValue)
    {
      if (oldValue != null)
      {
        oldValue.SizeChanged -= new SizeChangedEventHandler(any_SizeChanged);
      }
      if (IsLoaded && newValue != null)
      {
        newValue.DataContext = DataContext;
        newValue.SizeChanged += new SizeChangedEventHandler(any_SizeChanged);
        newValue.Owner = this;
        newValue.Show();
      }
    }

    /// <summary>
    /// The old window is left as it is; only the new one is set up, and only once this window is
    /// loaded.
    /// </summary>
    protected virtual void OnOSDChanging(Window oldValue, Window newValue)
    {
      if (IsLoaded && newValue != null)
      {
        newValue.DataContext = DataContext;
        newValue.Owner = this;
        newValue.Show();
      }
    }
  }
}

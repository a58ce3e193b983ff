using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using ObvoRio.Controls;
using ObvoRio.Helper;
using ObvoRio.ViewModels;
using ObvoRio.Properties;
using EvdaZa.Diagnostics;

namespace ObvoRio.Views
{
    /// <summary>
    /// Interaction logic for DiscPlaybackView.xaml
    /// </summary>
    public partial class DiscPlaybackView
    {
        #region Private Members

        private DiscOnscreenDisplay onscreenDisplayControl;
        private BackWindow backWindow;

        private Point newMousePoint, lastMousePoint;
        private bool isLeftButtonDown = false;
        private static bool hasWindowLoaded = false;

        #endregion

        #region Contructors

        /// <summary>
        ///     Initializes the <see cref="DiscPlaybackView"/> class.
        /// </summary>
        static DiscPlaybackView()
        {
            Trace.SetMark(typeof(DiscPlaybackView).FullName + " (.cctor)");

            EventManager.RegisterClassHandler(typeof(Window), FrameworkElement.LoadedEvent, new RoutedEventHandler(Window_LoadedEvent));
            EventManager.RegisterClassHandler(typeof(MenuItem), MenuItem.SubmenuOpenedEvent, new RoutedEventHandler(MenuItem_SubmenuOpenedEvent));

            DesignerSupport.Initialize();
        }


        /// <summary>
        ///     Constructs a new instance of the <see cref="DiscPlaybackView"/> class.
        /// </summary>
        public DiscPlaybackView()
        {
            Trace.SetMark(GetType().FullName + " (.ctor)");

            Lazy<DiscPlaybackViewModel> lazyViewModel = CompositionHelper.Default.Container.GetExport<DiscPlaybackViewModel>();
            if (lazyViewModel.Value != null)
            {
                DataContext = lazyViewModel.Value;
            }

            InitializeComponent();

            Loaded += self_Loaded;
            Unloaded += self_Unloaded;
        }

        #endregion


        #region Global Events

        /// <summary>
        ///     This method is called when a window is being loaded
        /// </summary>
        private static void Window_LoadedEvent(object sender, RoutedEventArgs e)
        {
            hasWindowLoaded = true;
        }

        /// <summary>
        ///     This method is called when a menu is being opened
        /// </summary>
        private static void MenuItem_SubmenuOpenedEvent(object sender, RoutedEventArgs e)
        {
            hasWindowLoaded = true;
        }

        #endregion

        #region Event handling

        /// <summary>
        ///     This method is called when the view is unloaded
        /// </summary>
        void self_Unloaded(object sender, RoutedEventArgs e)
        {
            renderingSurfaceContainer.SizeChanged -= renderingSurfaceContainer_SizeChanged;

            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;

            CloseWindow();

            if (Application.Current != null &&
                Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.MouseLeave -= MainWindow_MouseLeave;
                Application.Current.MainWindow.PreviewMouseDown -= MainWindow_PreviewMouseDown;
                Application.Current.MainWindow.PreviewMouseUp -= MainWindow_PreviewMouseUp;
                Application.Current.MainWindow.PreviewKeyDown -= MainWindow_PreviewKeyDown;
                Application.Current.MainWindow.PreviewKeyUp -= MainWindow_PreviewKeyUp;
            }

            CloseBackWindow();
        }

        /// <summary>
        ///     This method is called when the view is loaded
        /// </summary>
        void self_Loaded(object sender, RoutedEventArgs e)
        {
            MouseCursorFader.AddOwner(this);

            renderingSurfaceContainer_SizeChanged(null, null);
            renderingSurfaceContainer.SizeChanged += renderingSurfaceContainer_SizeChanged;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;

            ViewModel.SetRenderingSurfaceContainer(renderingSurfaceContainer);

            MainWindow mWindow = Application.Current.MainWindow as MainWindow;
            if (mWindow != null && !mWindow.IsHideTaskbar)
            {
                ShowBackWindow();
            }
            OpenWindow();

            Application.Current.MainWindow.MouseLeave += MainWindow_MouseLeave;
            Application.Current.MainWindow.PreviewMouseDown += MainWindow_PreviewMouseDown;
            Application.Current.MainWindow.PreviewMouseUp += MainWindow_PreviewMouseUp;
            Application.Current.MainWindow.PreviewKeyDown += MainWindow_PreviewKeyDown;
            Application.Current.MainWindow.PreviewKeyUp += MainWindow_PreviewKeyUp;
        }
        
        public void CloseBackWindow()
        {
            if (backWindow!=null)
            {
                backWindow.Close();
                backWindow = null;
            }
        }

        public void ShowBackWindow()
        {
            if (backWindow == null)
            {
                backWindow = new BackWindow(false,DataContext);
                backWindow.Owner = Application.Current.MainWindow;
                backWindow.Show();
            }
        }

        /// <summary>
        ///     This method is called when the rendering surface container size changes
        /// </summary>
        void renderingSurfaceContainer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ViewModel.RenderingSurfaceContainerWidth = renderingSurfaceContainer.ActualWidth;
            ViewModel.RenderingSurfaceContainerHeight = renderingSurfaceContainer.ActualHeight;
        }

        /// <summary>
        ///     This method is called when the MainWindow is left do there is no button pressed anymore
        /// </summary>
        private void MainWindow_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Point Location = NativeMethods.GetCursorPos();
            Window Parent = Window.GetWindow(this);
            if (Parent != null)
            {
                if (Location.X < Parent.Left || Location.X > (Parent.Left + Parent.Width) || Location.Y < Parent.Top || Location.Y > (Parent.Top + Parent.Height))
                {
                    isLeftButtonDown = false;
                }
            }
        }

        /// <summary>
        ///     This method sets the focus to the rendering surface container
        /// </summary>
        private void SetRenderingSurfaceContainerFocus()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!ViewModel.IsFullScreen)
                {
                    renderingSurfaceContainer.Focusable = true;
                    renderingSurfaceContainer.Focus();
                }
            }));
        }

        /// <summary>
        ///     This method is called when the MainWindow PreviewMouseDown event is raised and collects all mouse keys
        /// </summary>
        private void MainWindow_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (pressedKeybaordKeys.Count == 0 && pressedMouseKeys.Count == 0)
            {
                hasWindowLoaded = false;
            }

            if(!pressedMouseKeys.Contains(e.ChangedButton))
            {
                pressedMouseKeys.Add(e.ChangedButton);
            }
        }

        /// <summary>
        ///     This method is called when the MainWindow PreviewKeyDown event is raised and collects all keyboard keys
        /// </summary>
        private void MainWindow_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                return;
            }

            if (pressedKeybaordKeys.Count == 0 && pressedMouseKeys.Count == 0)
            {
                hasWindowLoaded = false;
            }

            if (!pressedKeybaordKeys.Contains(e.Key))
            {
                pressedKeybaordKeys.Add(e.Key);
            }
        }

        /// <summary>
        ///     This method is called when the MainWindow PreviewMouseUp event is raised and releases the mouse key
        /// </summary>
        private void MainWindow_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (pressedMouseKeys.Remove(e.ChangedButton) && pressedKeybaordKeys.Count == 0 && pressedMouseKeys.Count == 0 && !hasWindowLoaded)
            {
                SetRenderingSurfaceContainerFocus();
            }
        }

        /// <summary>
        ///     This method is called when the MainWindow PreviewKeyUp event is raised and releases the keyboard key
        /// </summary>
        private void MainWindow_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                return;
            }

            if (pressedKeybaordKeys.Remove(e.Key) && pressedKeybaordKeys.Count == 0 && pressedMouseKeys.Count == 0 && !hasWindowLoaded)
            {
                SetRenderingSurfaceContainerFocus();
            }
        }

        /// <summary>
        ///     This method is called when the ViewModel changes it's properties
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsFullScreen")
            {
                UpdateRenderungSurfaceContainer();
            }
        }

        /// <summary>
        ///     This method is called when the ViewModel changes it's fullscreen property
        /// </summary>
        private void UpdateRenderungSurfaceContainer()
        {
            if (!ViewModel.IsFullScreen)
            {
                ViewModel.SetRenderingSurfaceContainer(renderingSurfaceContainer);
                OpenWindow();
            }
            else
            {
                CloseWindow();
            }
        }
        #endregion

        #region Private ViewModel Property

        public DiscPlaybackViewModel ViewModel
        {
            get
            {
                return (DiscPlaybackViewModel)DataContext;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        ///     This method opens the onscreen display
        /// </summary>
        private void OpenWindow()
        {
            Window mainWindow = System.Windows.Application.Current.MainWindow;

            onscreenDisplayControl = new DiscOnscreenDisplay{Owner = mainWindow };
            onscreenDisplayControl.PreviewKeyUp += onscreenDisplayControl_PreviewKeyUp;
            onscreenDisplayControl.PreviewMouseUp += onscreenDisplayControl_PreviewMouseUp;
            onscreenDisplayControl.Show();

            if (mainWindow != null)
            {
                mainWindow.Activate();
                
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    renderingSurfaceContainer.Focus();
                }));
            }
        }

        /// <summary>
        ///     This method is called when a mouse key is released on the onscreen disply
        /// </summary>
        void onscreenDisplayControl_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            SetRenderingSurfaceContainerFocus();
        }

        /// <summary>
        ///     This method is called when a keyboard key is released on the onscreen disply
        /// </summary>
        void onscreenDisplayControl_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            SetRenderingSurfaceContainerFocus();
        }

        /// <summary>
        ///     This method closes the onscreen disply
        /// </summary>
        private void CloseWindow()
        {
            if (onscreenDisplayControl != null)
            {
                onscreenDisplayControl.PreviewKeyUp -= onscreenDisplayControl_PreviewKeyUp;
                onscreenDisplayControl.PreviewMouseUp -= onscreenDisplayControl_PreviewMouseUp;
                onscreenDisplayControl.Close();
                onscreenDisplayControl = null;
            }
        }
        #endregion

        #region Protected Methods
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if(isLeftButtonDown)
            {
                newMousePoint = NativeMethods.GetCursorPos();
                Point delta = new Point(newMousePoint.X - lastMousePoint.X,  newMousePoint.Y - lastMousePoint.Y);

                lastMousePoint = newMousePoint;
                
                Window parent = Window.GetWindow(this);
                if(parent!=null)
                {
                    Rect windowsize = NativeMethods.GetWindowRect(parent.GetHandle());
                    Rect newrect = new Rect(delta.X + windowsize.Left, delta.Y + windowsize.Top, windowsize.Width, windowsize.Height);
                    NativeMethods.MoveWindow(parent.GetHandle(), newrect);
                }
            }
            else
            {
                if(Cursor != Cursors.Arrow)
                    Cursor = Cursors.Arrow;
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            isLeftButtonDown = false;
        }

        /// <summary>
        ///     This method is called when the mouse left button is pressed down
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (DateTime.Now - lastClickTime < TimeSpan.FromMilliseconds(NativeMethods.GetDoubleClickTime()))
            {
                ViewModel.GoToFullScreen();

                if (e == null) { throw new ArgumentNullException("e"); }
                e.Handled = true;
            }
            else
            {
                base.OnMouseLeftButtonDown(e);

                isLeftButtonDown = true;
                lastMousePoint = NativeMethods.GetCursorPos();
            }
            lastClickTime = DateTime.Now;
        }

        /// <summary>
        ///     This method is called when the mouse right button is pressed.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonDown(e);

            // open the context menu on mouse cursor position
            ContextMenu.IsOpen = true;
            ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;

        }
        #endregion

        #region Local Members

        // Determines the double click state
        private DateTime lastClickTime = DateTime.MinValue;

        // All keys that are pressed but not releases
        private List<Key> pressedKeybaordKeys = new List<Key>();
        private List<MouseButton> pressedMouseKeys = new List<MouseButton>();

        #endregion
    }
}

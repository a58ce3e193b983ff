/*
 * Bottom control strip for full-screen disc playback that shares the container's
 * DiscPlaybackViewModel. It spans the width of the main window's screen and sits 120 pixels above
 * that screen's bottom. Holding the left mouse button on rewind or forward runs slow backward or
 * forward play until release. Splitter handlers in the slider grid show the A or B repeat tooltip
 * on press and refresh the controller's columns while dragging. On release they hide both tooltips
 * and commit the A-B points. Only Tab, Space and Return count as keys that may show the window.
 */
using ObvoRio.Controls;
using ObvoRio.Helper;
using ObvoRio.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ObvoRio.Views
{
    /// <summary>
    /// Interaction logic for DiscFullScreenPlaybackControls.xaml
    /// </summary>
    public partial class DiscFullScreenPlaybackControls
        : FullScreenControlsWindow
    {
        public DiscFullScreenPlaybackControls()
        {
            var viewModel = CompositionHelper.Default.Container.GetExport<DiscPlaybackViewModel>();
            if (viewModel.Value != null)
            {
                this.DataContext = viewModel.Value;
            }

            InitializeComponent();

            // WPF allows AllowsTransparency to change only before the window is shown, so it is
            // decided in the constructor; a transparent background is used only when it is on.
            AllowsTransparency = DiscViewModelHelper.AllowsTransparency();
            if (AllowsTransparency)
            {
                Background = Brushes.Transparent;
            }

            var screen = System.Windows.Forms.Screen.FromHandle(Application.Current.MainWindow.GetHandle()).Bounds;

            Width = DpiHelpers.ConvertPixelToDIU(screen.Width);
            // The 120 is subtracted in pixels before conversion, e.g. a 1080-pixel-high screen
            // puts the top at pixel 960; screen.Top is not added.
            Top = DpiHelpers.ConvertPixelToDIU(screen.Height - 120);

            // Buttons mark left-button presses as handled, so handledEventsToo is true; without it
            // these press and release handlers would not fire.
            ForwardButton.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(ForwardButton_MouseLeftButtonDown), true);
            ForwardButton.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(ForwardButton_MouseLeftButtonUp), true);
            RewindButton.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(RewindButton_MouseLeftButtonDown), true);
            RewindButton.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(RewindButton_MouseLeftButtonUp), true);
        }

        public DiscPlaybackViewModel ViewModel
        {
            get
            {
                return (DiscPlaybackViewModel)this.DataContext;
            }
        }

        /// <summary>
        /// Detaching the handlers and the final UpdatePlaybackState(false) happen only when
        /// IsAlphaMixerModeSupported is true.
        /// </summary>
        protected override void OnUnloaded(System.Windows.RoutedEventArgs args)
        {
            base.OnUnloaded(args);

            if (ViewModel.IsAlphaMixerModeSupported)
            {
                FadeoutStoryboard.Completed -= FadeoutStoryboard_Completed;
                FadeInStoryboard.Completed -= FadeInStoryboard_Completed;

                IsVisibleChanged -= self_IsVisibleChanged;

                UpdatePlaybackState(false);
            }
        }

        protected override void OnLoaded(System.Windows.RoutedEventArgs args)
        {
            base.OnLoaded(args);
        }

        protected override void OnLocationChanged(System.EventArgs e)
        {
            base.OnLocationChanged(e);
        }

        private void FadeInStoryboard_Completed(object sender, System.EventArgs e)
        {
            UpdatePlaybackState(true);
        }

        private void FadeoutStoryboard_Completed(object sender, System.EventArgs e)
        {
            UpdatePlaybackState(false);
        }

        private void self_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == false)
            {
                UpdatePlaybackState(false);
            }
            else
            {
                UpdatePlaybackState(true);
            }
        }

        private void UpdatePlaybackState(bool isVisible)
        {
        }

        /// <summary>
        /// Slow backward starts only if the controller allows it at the moment of the press.
        /// </summary>
        private void RewindButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ViewModel.Controller.CanSlowBackward())
            {
                ViewModel.Controller.StartSlowBackward();
            }
        }

        /// <summary>
        /// Stop is called on every release, even when the press did not start slow play.
        /// </summary>
        private void RewindButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ViewModel.Controller.StopSlowBackward();
        }

        private void ForwardButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ViewModel.Controller.CanSlowForward())
            {
                ViewModel.Controller.StartSlowForward();
            }
        }

        private void ForwardButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ViewModel.Controller.StopSlowForward();
        }

        /// <summary>
        /// Returns true only for Tab, Space and Return; every other key gives false.
        /// </summary>
        protected override bool IsAllowShowWindow(Key key)
        {
            switch (key)
            {
                case Key.Tab:
                case Key.Space:
                case Key.Return:
                    return true;

                default:
                    break;
            }
            return false;
        }

        protected override void HideFocus()
        {
            base.HideFocus();
        }

        /// <summary>
        /// On release of either splitter, both tooltips are hidden and the controller recomputes
        /// the A-B points from the grid's current column definitions.
        /// </summary>
        private void GridSplitter_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (DataContext is DiscPlaybackViewModel vm)
            {
                if (vm.Controller is DiscPlaybackController controller)
                {
                    controller.RepeatATooltipVisible = System.Windows.Visibility.Hidden;
                    controller.RepeatBTooltipVisible = System.Windows.Visibility.Hidden;
                    controller.RefreshABPoint(sliderGrid.ColumnDefinitions);
                }
            }
        }

        /// <summary>
        /// Pressing the A splitter shows only the A tooltip; the B splitter handler below does the
        /// same for B.
        /// </summary>
        private void GridSplitterA_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (DataContext is DiscPlaybackViewModel vm)
            {
                if (vm.Controller is DiscPlaybackController controller)
                {
                    controller.RepeatATooltipVisible = System.Windows.Visibility.Visible;
                }
            }
        }

        private void GridSplitterB_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (DataContext is DiscPlaybackViewModel vm)
            {
                if (vm.Controller is DiscPlaybackController controller)
                {
                    controller.RepeatBTooltipVisible = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// While the mouse moves over a splitter, the controller is given the live column
        /// definitions so it can follow the drag.
        /// </summary>
        private void GridSplitter_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (DataContext is DiscPlaybackViewModel vm)
            {
                if (vm.Controller is DiscPlaybackController controller)
                {
                    controller.RefreshColumns(sliderGrid.ColumnDefinitions);
                }
            }
        }
    }
}

/*
 * Full-screen playback window for discs, owned by the main window and sharing the container's
 * DiscPlaybackViewModel. It creates a controls strip as TaskbarControl and a non-focusable
 * on-screen display. While it is loaded, activation, mouse movement, and key or mouse releases on
 * those two controls all send focus back to the rendering surface container. Tab releases are
 * excluded, so Tab can still move focus among the controls. On load it also closes and clears any
 * mask windows the view model still holds.
 */
using System;
using System.ComponentModel;
using System.Windows;
using ObvoRio.Helper;
using ObvoRio.ViewModels;
using EvdaZa.Diagnostics;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;
using Action = System.Action;
using Ellemex.Framework.Wpf;

namespace ObvoRio.Views
{
    /// <summary>
    /// Interaction logic for DiscFullScreenPlaybackWindow.xaml
    /// </summary>
    public partial class DiscFullScreenPlaybackWindow
        : FullScreenPlaybackWindow
    {
        public DiscFullScreenPlaybackWindow()
        {
            var viewModel = CompositionHelper.Default.Container.GetExport<DiscPlaybackViewModel>();
            if (viewModel.Value != null)
            {
                this.DataContext = viewModel.Value;
            }

            InitializeComponent();

            this.Owner = Application.Current.MainWindow;

            this.TaskbarControl = new  DiscFullScreenPlaybackControls();
            this.OnscreenDisplayControl = new DiscOnscreenDisplay
            {
                Focusable = false,
            };

            Unloaded += Self_Unloaded;
            Loaded += Self_Loaded;
        }

        /// <summary>
        /// Detaches exactly what Self_Loaded attached, so repeated load and unload cycles do not
        /// stack handlers.
        /// </summary>
        void Self_Unloaded(object sender, RoutedEventArgs e)
        {
            Activated -= self_Activated;

            if (TaskbarControl != null)
            {
                TaskbarControl.PreviewKeyUp -= TaskbarControl_PreviewKeyUp;
                TaskbarControl.PreviewMouseUp -= TaskbarControl_PreviewMouseUp;
            }
            if (OnscreenDisplayControl != null)
            {
                OnscreenDisplayControl.PreviewKeyUp -= OnscreenDisplayControl_PreviewKeyUp;
                OnscreenDisplayControl.PreviewMouseUp -= OnscreenDisplayControl_PreviewMouseUp;
            }
        }

        void Self_Loaded(object sender, RoutedEventArgs e)
        {
            Activated += self_Activated;

            if (TaskbarControl != null)
            {
                TaskbarControl.PreviewKeyUp += TaskbarControl_PreviewKeyUp;
                TaskbarControl.PreviewMouseUp += TaskbarControl_PreviewMouseUp;
            }
            if (OnscreenDisplayControl != null)
            {
                OnscreenDisplayControl.PreviewKeyUp += OnscreenDisplayControl_PreviewKeyUp;
                OnscreenDisplayControl.PreviewMouseUp += OnscreenDisplayControl_PreviewMouseUp;
            }

            SetRenderingSurfaceContainerFocus();

            // For each mask window still held, the code closes it, clears the reference so it
            // cannot be closed again, and then calls the matching Display method with false.
            if (ViewModel.MaskWindow != null)
            {
                ViewModel.MaskWindow.Close();
                ViewModel.MaskWindow = null;
                ViewModel.DisplayMaskWindow(false);
            }

            if (ViewModel.PromotionMaskWindow != null)
            {
                ViewModel.PromotionMaskWindow.Close();
                ViewModel.PromotionMaskWindow = null;
                ViewModel.DisplayPromotionMaskWindow(false);
            }
        }

        /// <summary>
        /// Queued with BeginInvoke so it runs after the current input event is done, and acts only
        /// if IsFullScreen is still true then. The container is made focusable first because WPF's
        /// Focus does nothing on a non-focusable element.
        /// </summary>
        private void SetRenderingSurfaceContainerFocus()
        {
            Dispatcher.BeginInvoke(new Action(
                delegate()
                {
                    if (ViewModel.IsFullScreen)
                    {
                        this.Focus();

                        RenderingSurfaceContainer.Focusable = true;
                        RenderingSurfaceContainer.Focus();
                    }
                }));
        }

        private void OnscreenDisplayControl_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            SetRenderingSurfaceContainerFocus();
        }

        private void OnscreenDisplayControl_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Tab releases are left alone so keyboard navigation inside the control is not undone.
            if (e.Key == System.Windows.Input.Key.Tab)
            {
                return;
            }

            SetRenderingSurfaceContainerFocus();
        }

        private void TaskbarControl_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            SetRenderingSurfaceContainerFocus();
        }

        private void TaskbarControl_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Tab)
            {
                return;
            }

            SetRenderingSurfaceContainerFocus();
        }

        private void self_Activated(object sender, EventArgs e)
        {
            SetRenderingSurfaceContainerFocus();
        }

        public DiscPlaybackViewModel ViewModel
        {
            get
            {
                return (DiscPlaybackViewModel)this.DataContext;
            }
        }

        /// <summary>
        /// Every mouse move queues another focus request on the dispatcher.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            SetRenderingSurfaceContainerFocus();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
        }
    }
}

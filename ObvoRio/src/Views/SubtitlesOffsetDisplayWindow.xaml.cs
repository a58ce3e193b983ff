/*
 * Shows a small subtitle-offset window over the video player while
 * VideoPlaybackViewModel.IsSubtitlesOffsetWindowOpen is true. A property binding created on Loaded
 * and disposed on Unloaded reports changes of that flag. Each show restarts a three-second timer
 * that hides the window and clears the flag. The window keeps a fixed offset from its owner as the
 * owner moves, and is placed again at the owner's bottom-left when the owner resizes. Key presses,
 * mouse moves and focus are handed back to the owner.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using ObvoRio.Controls;
using ObvoRio.Helper;
using ObvoRio.ViewModels;
using EvdaZa;

namespace ObvoRio.Views
{
    /// <summary>
    /// Interaction logic for SubtitlesOffsetDisplayWindow.xaml
    /// </summary>
    public partial class SubtitlesOffsetDisplayWindow : FadeInWindowBase
    {
        /// <summary>
        /// Offset of this window from the owner's top-left, recorded whenever this window moves
        /// other than when it follows the owner.
        /// </summary>
        private Point controlOffset;
        /// <summary>
        /// Set while owner_LocationChanged moves the window, so OnLocationChanged does not
        /// overwrite the stored offset with the position being applied.
        /// </summary>
        private bool locationChanging;
        private readonly DispatcherTimer timeoutTimer;
        private EvdaZa.PropertyBinding<bool> isSubtitlesOffsetWindowOpen;

        public SubtitlesOffsetDisplayWindow()
        {
            var viewModel = CompositionHelper.Default.Container.GetExport<VideoPlaybackViewModel>();
            if (viewModel.Value != null)
            {
                DataContext = viewModel.Value;
            }

            InitializeComponent();

            // IsEnabled is false so the timer does not start on creation; only ShowWindow starts
            // it.
            timeoutTimer = new DispatcherTimer(TimeSpan.FromSeconds(3.0), DispatcherPriority.Background, SubtitleOffsetTimeout_Tick, Dispatcher)
            {
                IsEnabled = false
            };

            Loaded += self_Loaded;
            Unloaded += self_Unloaded;
        }

        void self_Unloaded(object sender, RoutedEventArgs e)
        {
            Owner.SizeChanged -= owner_SizeChanged;
            Owner.LocationChanged -= owner_LocationChanged;

            if (isSubtitlesOffsetWindowOpen != null)
            {
                isSubtitlesOffsetWindowOpen.ValueChanged -= IsSubtitlesOffsetWindowOpen_ValueChanged;
                isSubtitlesOffsetWindowOpen.Dispose();
                isSubtitlesOffsetWindowOpen = null;
            }
        }

        void self_Loaded(object sender, RoutedEventArgs e)
        {
            Owner.LocationChanged += owner_LocationChanged;
            Owner.SizeChanged += owner_SizeChanged;

            // The binding is created on load and disposed on unload, so the view model does not
            // keep calling handlers on an unloaded window.
            isSubtitlesOffsetWindowOpen = new PropertyBinding<bool>(ViewModel, "IsSubtitlesOffsetWindowOpen");
            isSubtitlesOffsetWindowOpen.ValueChanged += IsSubtitlesOffsetWindowOpen_ValueChanged;

            UpdateWindowPosition();
            // The window starts collapsed unless the flag is already set when it loads.
            if (!ViewModel.IsSubtitlesOffsetWindowOpen)
            {
                Visibility = Visibility.Collapsed;
            }
            // Focus goes back to the owner so keyboard input stays with the player.
            if (Owner != null)
            {
                Owner.Focus();
            }
        }

        void IsSubtitlesOffsetWindowOpen_ValueChanged(object sender, PropertyChangedEventArgs<bool> e)
        {
            if (isSubtitlesOffsetWindowOpen.Value)
            {
                ShowWindow();
            }
            else
            {
                Visibility = Visibility.Collapsed;
            }
        }

        void owner_LocationChanged(object sender, EventArgs e)
        {
            locationChanging = true;
            // The owner's new position plus the stored offset keeps the window at the same
            // relative spot.
            Left = Owner.Left + controlOffset.X;
            Top = Owner.Top + controlOffset.Y;
            locationChanging = false;
        }

        void owner_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateWindowPosition();
        }

        void SubtitleOffsetTimeout_Tick(object sender, EventArgs e)
        {
            Visibility = Visibility.Collapsed;
            // Stopping the timer makes it fire once per show; clearing the flag keeps the view
            // model in step with the hidden window.
            timeoutTimer.Stop();
            ViewModel.IsSubtitlesOffsetWindowOpen = false;
        }

        VideoPlaybackViewModel ViewModel
        {
            // Returns null when the constructor left DataContext unset because the export had no
            // value.
            get { return (VideoPlaybackViewModel)DataContext; }
        }

        /// <summary>
        /// Updates the window position to match the owner's.
        /// </summary>
        public void UpdateWindowPosition()
        {
            if (Owner == null)
            {
                return;
            }

            System.Windows.Rect ownerRect;

            if (Owner == ViewModel.FullScreenWindow)
            {
                ownerRect = NativeMethods.GetWindowRect(new WindowInteropHelper(Owner).Handle);

                Left = NativeMethods.ConvertPixelToDIU((int)ownerRect.Left);
                // The window goes at the owner's left edge, 122 units above its bottom, whether or
                // not the owner is the full-screen window; for example, a converted bottom of 800
                // gives Top 678.
                Top = NativeMethods.ConvertPixelToDIU((int)ownerRect.Bottom) - 122;
            }
            else
            {
                ownerRect = NativeMethods.GetWindowRect(new WindowInteropHelper(Owner).Handle);

                Left = NativeMethods.ConvertPixelToDIU((int)ownerRect.Left);
                Top = NativeMethods.ConvertPixelToDIU((int)ownerRect.Bottom) - 122;
            }
        }

        /// <summary>
        /// Raises the <see cref="Window.LocationChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// Event data for the event.
        /// </param>
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);

            // Moves caused by UpdateWindowPosition also land here, so the offset is recomputed
            // from the newly placed position.
            if (!locationChanging)
            {
                controlOffset = new Point(Left - Owner.Left, Top - Owner.Top);
            }
        }

        /// <summary>
        /// Shows the window and restarts its timeout.
        /// </summary>
        public void ShowWindow()
        {
            // Stop then Start restarts the three-second countdown, so each new show keeps the
            // window visible for a further three seconds.
            timeoutTimer.Stop();
            this.Visibility = Visibility.Visible;
            timeoutTimer.Start();
            if (Owner != null)
            {
                Owner.Focus();
            }
        }

        #region 鼠标事件转移
        /// <summary>
        /// The base implementation is not called, so left presses on this window are not passed to
        /// it.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
        }


        /// <summary>
        /// Raises the <see cref="UIElement.KeyDown"/> event.
        /// </summary>
        /// <param name="e">
        /// Event data for the event.
        /// </param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (Owner != null)
            {
                Owner.Focus();
            }
        }


        /// <summary>
        /// Raises the <see cref="MouseMove"/> event.
        /// </summary>
        /// <param name="e">
        /// Event data for the event.
        /// </param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (Owner != null)
            {
                Owner.Focus();
            }
        }

        /// <summary>
        /// Focus is passed straight back to the owner, so this window never keeps keyboard focus.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            if (Owner != null)
            {
                Owner.Focus();
            }
        }
        #endregion
    }
}

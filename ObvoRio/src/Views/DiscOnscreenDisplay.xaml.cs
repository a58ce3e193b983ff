using System;
using System.Windows;
using System.Windows.Input;
using ObvoRio.Controls;
using ObvoRio.Helper;
using ObvoRio.ViewModels;
using EvdaZa;

namespace ObvoRio.Views
{
    /// <summary>
    ///     The Disc playback onscreen display
    /// </summary>
    public partial class DiscOnscreenDisplay
    {
        #region Private Members

        private Point controlOffset;
        private bool locationChanging;
        private PropertyBinding<bool> isOnscreenDisplayVisible;

        #endregion

        #region Constructors

        /// <summary>
        ///     Constructs a new instance of the <see cref="DiscOnscreenDisplay"/> class.
        /// </summary>
        public DiscOnscreenDisplay()
        {
            Lazy<DiscPlaybackViewModel> lazyViewModel = CompositionHelper.Default.Container.GetExport<DiscPlaybackViewModel>();
            if (lazyViewModel.Value != null)
            {
                DataContext = lazyViewModel.Value;
            }

            InitializeComponent();

            Loaded += self_Loaded;
            Unloaded += self_Unloaded;
            AllowsTransparency = DiscViewModelHelper.AllowsTransparency();

        }

        #endregion

        #region Private ViewModel Property

        /// <summary>
        ///     Returns the ViewModel bound to DataContext
        /// </summary>
        private DiscPlaybackViewModel ViewModel
        {
            get
            {
                return (DiscPlaybackViewModel)DataContext;
            }
        }

        #endregion

        #region Event handling

        /// <summary>
        ///     This method is called when the window is unloaded
        /// </summary>
        private void self_Unloaded(object sender, RoutedEventArgs e)
        {
            Owner.SizeChanged -= owner_SizeChanged;
            Owner.LocationChanged -= owner_LocationChanged;

            isOnscreenDisplayVisible.ValueChanged -= isOnscreenDisplayVisible_ValueChanged;
            isOnscreenDisplayVisible.Dispose();
            isOnscreenDisplayVisible = null;
        }

        /// <summary>
        ///     This method is called when the window is loaded
        /// </summary>
        private void self_Loaded(object sender, RoutedEventArgs e)
        {
            Owner.LocationChanged += owner_LocationChanged;
            Owner.SizeChanged += owner_SizeChanged;

            isOnscreenDisplayVisible = new PropertyBinding<bool>((DiscPlaybackViewModel)DataContext, "IsOnscreenDisplayVisible");

            isOnscreenDisplayVisible.ValueChanged += isOnscreenDisplayVisible_ValueChanged;

            UpdateWindowPosition();

            if (!ViewModel.IsOnscreenDisplayVisible)
            {
                Visibility = Visibility.Hidden;
            }

            if (Owner != null)
            {
                Owner.Focus();
            }

        }

        /// <summary>
        ///     This method is called when the <see cref="DiscPlaybackViewModel.IsOnscreenDisplayVisible"/> property changes
        /// </summary>
        private void isOnscreenDisplayVisible_ValueChanged(object sender, PropertyChangedEventArgs<bool> e)
        {
            if (e.NewValue)
            {
                Visibility = Visibility.Visible;
                owner_SizeChanged(sender, null);
            }
            else
            {
                Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        ///     This method is called when the location of the parent window changes
        /// </summary>
        private void owner_LocationChanged(object sender, EventArgs e)
        {
            locationChanging = true;
            Left = Owner.Left + controlOffset.X;
            Top = Owner.Top + controlOffset.Y;
            locationChanging = false;
        }

        /// <summary>
        ///     This method is called when the parent window size changes
        /// </summary>
        private void owner_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateWindowPosition();
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Updates the control's position
        /// </summary>
        public void UpdateWindowPosition()
        {
            if (Owner == null)
            {
                return;
            }

            Rect screen;
            if (Owner == ViewModel.FullScreenWindow)
            {
                screen = NativeMethods.GetWindowRect(new System.Windows.Interop.WindowInteropHelper(Owner).Handle);

                Left = NativeMethods.ConvertPixelToDIU((int)screen.Right) - ActualWidth - 40;
                Top = NativeMethods.ConvertPixelToDIU((int)screen.Top) + 30;
            }
            else
            {
                screen = NativeMethods.GetWindowRect(new System.Windows.Interop.WindowInteropHelper(Owner).Handle);

                Left = NativeMethods.ConvertPixelToDIU((int)screen.Right) - ActualWidth - 20;
                Top = NativeMethods.ConvertPixelToDIU((int)screen.Top) + 150;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        ///     This method is called when a key is pressed
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (Owner != null)
            {
                Owner.Focus();
            }
        }

        /// <summary>
        ///     This method is called when the mouse is moved
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (Owner != null)
            {
                Owner.Focus();
            }
        }

        /// <summary>
        ///     This method is called when the window changes it's location
        /// </summary>
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            if (!locationChanging)
            {
                controlOffset = new Point(Left - Owner.Left, Top - Owner.Top);
            }
        }

        /// <summary>
        ///     This method is called when the mouse left button is pressed
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
        }

        #endregion
    }
}

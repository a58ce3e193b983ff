/*
 * A secondary window that trails its owner window. When not full screen, it is placed at the
 * owner's left edge, 80 device-independent units below the owner's top, and is moved again
 * whenever the owner moves or resizes. When full screen, it takes the left, top and width of the
 * screen that holds the main window. The constructor sizes it and wires SourceInitialized, Loaded
 * and Unloaded. Loaded attaches the owner handlers and Unloaded detaches them. A message hook
 * swallows the system Move command, and key and mouse activity hand focus back to the owner.
 */
using System.Windows;
using System.Windows.Input;
using ObvoRio.Controls;
using ObvoRio.Helper;
using ObvoRio.ViewModels;
using System;
using System.Windows.Interop;

namespace ObvoRio.Views
{
    /// <summary>
    /// Interaction logic for BackWindow.xaml
    /// </summary>
    public partial class BackWindow
        : FadeInWindow
    {
        /// <summary>
        /// Set once in the constructor. It chooses between screen-based placement there and
        /// owner-tracking placement in self_Loaded and UpdateWindowPosition.
        /// </summary>
        private bool isFullScreen;

        public BackWindow(bool isFullScreen, object dataContext)
        {
            InitializeComponent();
            DataContext = dataContext;
            this.isFullScreen = isFullScreen;

            this.SourceInitialized += BackWindow_SourceInitialized;

            if (isFullScreen)
            {
                // Screen bounds are in physical pixels, so each edge is converted to
                // device-independent units before it is assigned; Height is not set here.
                var screen = System.Windows.Forms.Screen.FromHandle(Application.Current.MainWindow.GetHandle()).Bounds;
                this.Left = DpiHelpers.ConvertPixelToDIU(screen.Left);
                this.Top = DpiHelpers.ConvertPixelToDIU(screen.Top);
                this.Width = DpiHelpers.ConvertPixelToDIU(screen.Width);
            }

            // Together with the Owner.Focus calls in the input overrides, this keeps input focus
            // on the owner rather than on this window.
            this.Focusable = false;

            Loaded += self_Loaded;

            Unloaded += self_Unloaded;
        }

        private void self_Unloaded(object sender, RoutedEventArgs e)
        {
            // These detach the two handlers attached in self_Loaded, so the owner no longer moves
            // this window after it is unloaded.
            Owner.SizeChanged -= owner_SizeChanged;
            Owner.LocationChanged -= owner_LocationChanged;
        }

        private void self_Loaded(object sender, RoutedEventArgs e)
        {
            if (!isFullScreen)
            {
                // GetWindowRect yields pixels; the 80 is added after conversion, so it is in
                // device-independent units, e.g. a converted top of 100 gives Top 180.
                var rect = NativeMethods.GetWindowRect(
                    new WindowInteropHelper(this.Owner).Handle);

                this.Left = NativeMethods.ConvertPixelToDIU((int)rect.Left);
                this.Top = NativeMethods.ConvertPixelToDIU((int)rect.Top) + 80;
                this.Width = Owner.Width;
            }

            Owner.SizeChanged += owner_SizeChanged;
            Owner.LocationChanged += owner_LocationChanged;

            UpdateWindowPosition();

            if (Owner != null)
            {
                Owner.Focus();
            }
        }

        /// <summary>
        /// Same left edge and 80-unit offset as self_Loaded; width is untouched and, unlike
        /// UpdateWindowPosition, isFullScreen is not checked here.
        /// </summary>
        private void owner_LocationChanged(object sender, EventArgs e)
        {
            var rect = NativeMethods.GetWindowRect(new WindowInteropHelper(this.Owner).Handle);
            this.Left = NativeMethods.ConvertPixelToDIU((int)rect.Left);
            this.Top = NativeMethods.ConvertPixelToDIU((int)rect.Top) + 80;
        }

        private void owner_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateWindowPosition();
        }

        /// <summary>
        /// Returns without change when there is no owner or the window is full screen; otherwise it
        /// repeats the placement used in self_Loaded.
        /// </summary>
        public void UpdateWindowPosition()
        {
            if (Owner == null)
            {
                return;
            }

            if (!isFullScreen)
            {
                var rect = NativeMethods.GetWindowRect(
                    new WindowInteropHelper(this.Owner).Handle);

                Left = NativeMethods.ConvertPixelToDIU((int)rect.Left);
                Top = NativeMethods.ConvertPixelToDIU((int)rect.Top) + 80;
            }
        }

        /// <summary>
        /// The hook needs the HWND, which exists only once the source is initialized, so it is
        /// added here rather than in the constructor.
        /// </summary>
        void BackWindow_SourceInitialized(object sender, EventArgs e)
        {
            IntPtr handle = new WindowInteropHelper(this).Handle;

            HwndSource.FromHwnd(handle)
                .AddHook(new HwndSourceHook(WndProc));
        }

        private const int WM_SYSCOMMAND = 0x112;
        private const int SC_MOVE = 0xF010;

        /// <summary>
        /// Win32 reserves the low four bits of wParam for SC_* commands, hence the 0xFFF0 mask;
        /// marking Move as handled stops default processing, so the window cannot be dragged, while
        /// other messages pass through.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam,
                                          IntPtr lParam, ref bool handled)
        {
            if (msg == WM_SYSCOMMAND && ((wParam.ToInt32() & 0xFFF0) == SC_MOVE))
            {
                handled = true;
            }
            return IntPtr.Zero;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (Owner != null)
            {
                // set focus back to owner 
                Owner.Focus();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (Owner != null)
            {
                // set focus back to owner 
                Owner.Focus();
            }
        }

        /// <summary>
        /// The base is not called, so left-button presses on this window reach no base handling.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Overriding the base to prevent the left mouse button activating the
            // caption area, which causes all sorts of annoyances.
        }

    }
}

/*
 * Code-behind for the borderless main window of a disc and video player. It hosts the current view
 * and exposes dependency properties that the XAML binds to, since the window is its own
 * DataContext. It sends open-folder, open-file, image-mount and drag-and-drop requests to the disc
 * browsing, disc playback or video playback view models it takes from the composition container. A
 * WindowProc hook replaces the standard frame with its own resize hit-testing and maximize sizing,
 * and SizeChanged clips the window to a rounded region. Window placement is saved to
 * CommonSettings on close, and restored at construction and again after an external file player
 * process exits. The current view picks the active playback controller, which in turn drives one
 * static power-management object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Data;
using ObvoRio;

using Ellemex.License;
using EvdaZa;
using EvdaZa.Helper;
using Ellemex.Framework.Wpf;
using ObvoRio.Models;
using ObvoRio.Dialogs;
using ObvoRio.Helper;
using ObvoRio.ViewModels;
using ObvoRio.Views;
using ObvoRio.Controls;
using ObvoRio.Properties;
using Ellemex.DVDPlayerManager;

using Res = ObvoRio.Resources.Strings;
using Screen = System.Windows.Forms.Screen;
using Rectangle = System.Drawing.Rectangle;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Globalization;
using Microsoft.Win32;

namespace ObvoRio
{
    public partial class MainWindow : IDropTargetExtension
    {
        #region Constants

        /// <summary>
        /// Depth in screen pixels of the resize band along each straight edge. OnNcHitTest checks
        /// it only after all four corner zones have failed.
        /// </summary>
        private const int BORDER_SIZE = 5;
        /// <summary>
        /// Side in pixels of the square corner zones that OnNcHitTest tests first. Because it is
        /// larger than BORDER_SIZE, a point 7 pixels from both the top and the left edge gives a
        /// diagonal resize, not a top-edge one.
        /// </summary>
        private const int CORNER_SIZE = 10;

        /// <summary>
        /// Floor that IsZoomVisible_Changed writes into MinThumbnailSize. It has the same value as
        /// InitialThumbnailSize.
        /// </summary>
        public const int MIN_THUMBNAIL_SIZE_IMAGE = 190;

        public const int MIN_THUMBNAIL_SIZE_FOLDER = 101;

        /// <summary>
        /// Upper thumbnail bound, exposed read-only through MaxThumbnailSize so bindings can use
        /// it.
        /// </summary>
        public const int MAX_THUMBNAIL_SIZE = 476;

        /// <summary>
        /// Width in device-independent units, as SizeChanged reports it, below which IsHideTaskbar
        /// is set and the disc playback back window is closed.
        /// </summary>
        private const double WIDTH_OF_TASKBER = 730;

        #endregion

        /// <summary>
        /// Default for both the ThumbnailSize and the MinThumbnailSize dependency properties.
        /// </summary>
        const int InitialThumbnailSize = 190;
        /// <summary>
        /// Set in OnClosing. GetAllVideoFiles tests it before each file, so a folder scan stops
        /// early once the window has begun closing.
        /// </summary>
        private bool isCloseApp = false;
        /// <summary>
        /// Set by Process_Exited when the external file player ends. The next activation consumes
        /// it in OnPropertyChanged to reapply the saved placement and any pending disc path.
        /// </summary>
        private bool isRestored = false;

        /// <summary>
        /// Application identifier, passed as an integer to the license check, the update check and
        /// the launcher, and also used in the temporary update folder name.
        /// </summary>
        private const EllemexApplicationId EllemexAppId = EllemexApplicationId.DVDPlayer;

        /// <summary>
        /// Registry key under HKEY_CURRENT_USER that holds KeyLastShowUpdateVersion.
        /// </summary>
        private const String ObvoRioRegistryKey = @"Software\Ellemex\ObvoRio\";
        /// <summary>
        /// Value name that stores the last version for which the update dialog was shown
        /// automatically.
        /// </summary>
        private const String KeyLastShowUpdateVersion = @"LastShowUpdateVersion";
        /// <summary>
        /// Static, so at most one power-management object is held at a time.
        /// UpdatePowerManagementMode disposes the current one before it creates another.
        /// </summary>
        private static PowerManagement powerManagement;

        public const string WindowsStore_Privacy_CHS = "https://www.vendor.example/enu/corp-legal/privacy.php?vlang=zhcn";
        public const string WindowsStore_Privacy_CHT = "https://www.vendor.example/enu/corp-legal/privacy.php?vlang=tw";
        public const string WindowsStore_Privacy_NLD = "https://www.vendor.example/enu/corp-legal/privacy.php?vlang=nl";
        public const string WindowsStore_Privacy_ENU = "https://www.vendor.example/enu/corp-legal/privacy.php";
        public const string WindowsStore_Privacy_FRA = "https://www.vendor.example/enu/corp-legal/privacy.php?vlang=fr";
        public const string WindowsStore_Privacy_DEU = "https://www.vendor.example/enu/corp-legal/privacy.php?vlang=de";
        public const string WindowsStore_Privacy_ITA = "https://www.vendor.example/enu/corp-legal/privacy.php?vlang=it";
        public const string WindowsStore_Privacy_JPN = "https://www.vendor.example/enu/corp-legal/privacy.php?vlang=jp";
        public const string WindowsStore_Privacy_KOR = "https://www.vendor.example/enu/corp-legal/privacy.php?vlang=kr";
        public const string WindowsStore_Privacy_PLK = "https://www.vendor.example/enu/corp-legal/privacy.php?vlang=pl";
        public const string WindowsStore_Privacy_PTB = "https://www.vendor.example/enu/corp-legal/privacy.php?vlang=br";
        public const string WindowsStore_Privacy_RUS = "https://www.vendor.example/enu/corp-legal/privacy.php?vlang=ru";
        public const string WindowsStore_Privacy_ESP = "https://www.vendor.example/enu/corp-legal/privacy.php?vlang=es";
        public const string WindowsStore_Privacy_TRK = "https://www.vendor.example/enu/corp-legal/privacy.php?vlang=tr";

        /// <summary>
        /// Builds the single quoted command-line argument used when the user accepts an update. It
        /// embeds EllemexAppId as an integer inside an --ns-arguments payload that asks for the
        /// update page.
        /// </summary>
        private string EllemexStartArguments
        {
            get
            {
                return @"""--ns-arguments={'type':'open', 'page':'update','appid':'" + (int)EllemexAppId + @"'}""";
            }
        }

        /// <summary>
        /// Set to true by the update check when update.xml names a version newer than the running
        /// assembly, and to false otherwise.
        /// </summary>
        public bool IsUpdateAvailable
        {
            get { return (bool)GetValue(IsUpdateAvailableProperty); }
            set { SetValue(IsUpdateAvailableProperty, value); }
        }

        public static readonly DependencyProperty IsUpdateAvailableProperty =
            DependencyProperty.Register("IsUpdateAvailable", typeof(bool), typeof(MainWindow),
                                        new UIPropertyMetadata(false));

        /// <summary>
        /// Raised once per load at SystemIdle priority, so subscribers run only after the
        /// dispatcher has finished its higher-priority queued work.
        /// </summary>
        public static event EventHandler LoadingCompleted;

        public string AppVersion
        {
            // The two leading spaces are returned as part of the value, so any binding shows them
            // before the version number.
            get { return "  " + Application.ResourceAssembly.GetName().Version.ToString(); }
        }

        public string ViewTitle
        {
            get { return (string)GetValue(ViewTitleProperty); }
            set { SetValue(ViewTitleProperty, value); }
        }

        public static readonly DependencyProperty ViewTitleProperty =
            DependencyProperty.Register("ViewTitle", typeof(string), typeof(MainWindow),
                                        new UIPropertyMetadata());

        public bool IsShowOptionButton
        {
            get { return (bool)GetValue(IsShowOptionButtonProperty); }
            set { SetValue(IsShowOptionButtonProperty, value); }
        }

        public static readonly DependencyProperty IsShowOptionButtonProperty =
            DependencyProperty.Register("IsShowOptionButton", typeof(bool), typeof(MainWindow),
                                        new UIPropertyMetadata(false));

        public bool IsShowTitleBar
        {
            get { return (bool)GetValue(IsShowTitleBarProperty); }
            set { SetValue(IsShowTitleBarProperty, value); }
        }

        public static readonly DependencyProperty IsShowTitleBarProperty =
            DependencyProperty.Register("IsShowTitleBar", typeof(bool), typeof(MainWindow),
                                        new UIPropertyMetadata(false));

        public bool IsShowBackButton
        {
            get { return (bool)GetValue(IsShowBackButtonProperty); }
            set { SetValue(IsShowBackButtonProperty, value); }
        }

        public static readonly DependencyProperty IsShowBackButtonProperty =
            DependencyProperty.Register("IsShowBackButton", typeof(bool), typeof(MainWindow),
                                        new UIPropertyMetadata(false));

        public bool IsShowSimilarSettingCombox
        {
            get { return (bool)GetValue(IsShowSimilarSettingComboxProperty); }
            set { SetValue(IsShowSimilarSettingComboxProperty, value); }
        }

        public static readonly DependencyProperty IsShowSimilarSettingComboxProperty =
            DependencyProperty.Register("IsShowSimilarSettingCombox", typeof(bool), typeof(MainWindow),
                                        new UIPropertyMetadata(false));

        public bool IsShowRefreshButton
        {
            get { return (bool)GetValue(IsShowRefreshButtonProperty); }
            set { SetValue(IsShowRefreshButtonProperty, value); }
        }

        public static readonly DependencyProperty IsShowRefreshButtonProperty =
            DependencyProperty.Register("IsShowRefreshButton", typeof(bool), typeof(MainWindow),
                                        new UIPropertyMetadata(false));

        public bool IsZoomVisible
        {
            get { return (bool)GetValue(IsZoomVisibleProperty); }
            set { SetValue(IsZoomVisibleProperty, value); }
        }

        public static readonly DependencyProperty IsZoomVisibleProperty =
            DependencyProperty.Register("IsZoomVisible", typeof(bool), typeof(MainWindow),
                                        new PropertyMetadata(false, IsZoomVisible_Changed));

        public bool IsZooming
        {
            get { return (bool)GetValue(IsZoomingProperty); }
            set { SetValue(IsZoomingProperty, value); }
        }

        public static readonly DependencyProperty IsZoomingProperty =
            DependencyProperty.Register("IsZooming", typeof(bool), typeof(MainWindow), 
                                        new UIPropertyMetadata(IsZooming_Changed));

        /// <summary>
        /// Each change is forwarded by ThumbnailSize_Changed to the view inside mainViewBorder when
        /// that view implements IViewCommon.
        /// </summary>
        public int ThumbnailSize
        {
            get { return (int)GetValue(ThumbnailSizeProperty); }
            set { SetValue(ThumbnailSizeProperty, value); }
        }

        public static readonly DependencyProperty ThumbnailSizeProperty =
            DependencyProperty.Register("ThumbnailSize", typeof(int), typeof(MainWindow), 
                                        new UIPropertyMetadata(InitialThumbnailSize, ThumbnailSize_Changed));

        public static bool ShowThumbnail = true;

        /// <summary>
        /// Lower bound for thumbnail sizing. IsZoomVisible_Changed resets it on every change of
        /// IsZoomVisible.
        /// </summary>
        public int MinThumbnailSize
        {
            get { return (int)GetValue(MinThumbnailSizeProperty); }
            set { SetValue(MinThumbnailSizeProperty, value); }
        }

        public static readonly DependencyProperty MinThumbnailSizeProperty =
            DependencyProperty.Register("MinThumbnailSize", typeof(int), typeof(MainWindow),
                                        new UIPropertyMetadata(InitialThumbnailSize));

        public bool IsLiveGuideEnabled
        {
            get { return (bool)GetValue(IsLiveGuideEnabledProperty); }
            set {SetValue(IsLiveGuideEnabledProperty, value);}
        }

        public static readonly DependencyProperty IsLiveGuideEnabledProperty =
            DependencyProperty.Register("IsLiveGuideEnabled",
                                        typeof(bool), typeof(MainWindow));

        public int MaxThumbnailSize { get { return MAX_THUMBNAIL_SIZE; } }

        /// <summary>
        /// Always returns false, whatever IsLiveGuideEnabled holds.
        /// </summary>
        public bool IsLiveGuideSupported
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 记录DPI放大系数，100%返回true
        /// </summary>
        public static bool IsNormalDpi { get { return DpiHelpers.IsNormalDPI; } }

        /// <summary>
        /// Every assignment runs CurrentView_Changed, which derives CurrentPlaybackViewModel,
        /// ActivePlaybackController and HasTaskbarCenterButtonCutout from the new view's type.
        /// </summary>
        public UIElement CurrentView
        {
            get { return (UIElement)GetValue(CurrentViewProperty); }
            set { SetValue(CurrentViewProperty, value); }
        }

        public static readonly DependencyProperty CurrentViewProperty =
            DependencyProperty.Register("CurrentView", typeof(UIElement), typeof(MainWindow),
                                        new UIPropertyMetadata(CurrentView_Changed));

        /// <summary>
        /// Set only by CurrentView_Changed. The grid splitter handlers read its Controller to reach
        /// the disc A-B repeat state.
        /// </summary>
        public IPlaybackViewModel CurrentPlaybackViewModel
        {
            get { return (IPlaybackViewModel)GetValue(CurrentPlaybackViewModelProperty); }
            set { SetValue(CurrentPlaybackViewModelProperty, value); }
        }

        public static readonly DependencyProperty CurrentPlaybackViewModelProperty =
            DependencyProperty.Register("CurrentPlaybackViewModel", typeof(IPlaybackViewModel), typeof(MainWindow));

        /// <summary>
        /// Each assignment runs ActivePlaybackController_Changed, which releases or re-creates the
        /// power-management object for the new controller.
        /// </summary>
        public PlaybackController ActivePlaybackController
        {
            get { return (PlaybackController)GetValue(ActivePlaybackControllerProperty); }
            set { SetValue(ActivePlaybackControllerProperty, value); }
        }

        public static readonly DependencyProperty ActivePlaybackControllerProperty =
            DependencyProperty.Register(
                "ActivePlaybackController", 
                typeof(PlaybackController), 
                typeof(MainWindow),
                new PropertyMetadata(ActivePlaybackController_Changed));

        /// <summary>
        /// True while a disc or video playback view is current, false for every other view.
        /// </summary>
        public bool HasTaskbarCenterButtonCutout
        {
            get { return (bool)GetValue(HasTaskbarCenterButtonCutoutProperty); }
            set { SetValue(HasTaskbarCenterButtonCutoutProperty, value); }
        }

        public static readonly DependencyProperty HasTaskbarCenterButtonCutoutProperty =
            DependencyProperty.Register("HasTaskbarCenterButtonCutout", typeof(bool), typeof(MainWindow));

        /// <summary>
        /// Shared playlist. GetAllVideoFiles refills it from one folder, and the in-process
        /// playback paths wrap it in its default collection view. WPF returns the same default view
        /// for the same collection instance, so clearing and refilling keeps one view object.
        /// </summary>
        private IList<GenericMediaItem> allVideos = new List<GenericMediaItem>();
        
        /// <summary>
        /// Full path of the file last chosen through OpenFile, OpenImageFile or Drop. It is
        /// compared with each item's Uri.LocalPath to choose where the playlist starts.
        /// </summary>
        private string currentSelectedFileName = "";
        /// <summary>
        /// Folder of the last opened file, used as the next file dialog's InitialDirectory. It is
        /// reset to empty whenever an open attempt throws.
        /// </summary>
        private string lastOpenFilePath = "";

        public string VersionString
        {
            get { return (string)GetValue(VersionStringProperty); }
            set { SetValue(VersionStringProperty, value); }
        }

        public static readonly DependencyProperty VersionStringProperty =
            DependencyProperty.Register("VersionString", typeof(string), typeof(MainWindow));

        public string CurrentSelectedFileName
        {
            get
            {
                return currentSelectedFileName;
            }
        }

        public bool IsPurchased
        {
            get { return (bool)GetValue(IsPurchasedProperty); }
            set { SetValue(IsPurchasedProperty, value); }
        }

        public static readonly DependencyProperty IsPurchasedProperty =
            DependencyProperty.Register("IsPurchased", typeof(bool), typeof(MainWindow),
                                        new UIPropertyMetadata(true));

        public bool IsMaximized
        {
            get { return (bool)GetValue(IsMaximizedProperty); }
            set { SetValue(IsMaximizedProperty, value); }
        }

        public static readonly DependencyProperty IsMaximizedProperty =
            DependencyProperty.Register("IsMaximized", typeof(bool), typeof(MainWindow),
                                        new UIPropertyMetadata(false, OnIsMaximizedChanged));

        /// <summary>
        /// Swaps the maximize button between the restore and maximize styles whenever IsMaximized
        /// changes. FindResource throws when the key is missing, so both style keys must be
        /// resolvable from the window. A resource that is not a Style leaves the button unchanged.
        /// </summary>
        static void OnIsMaximizedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            var ellemexWindow = sender as MainWindow;
            if (ellemexWindow != null) {
                var styleName = ellemexWindow.IsMaximized ? "ButtonRestoreStyle" : "ButtonMaxStyle";
                FrameworkElement frame = sender as FrameworkElement;
                if (frame != null) {
                    Style style = frame.FindResource(styleName) as Style;
                    if (style != null) {
                        ellemexWindow.MaximizeButton.Style = style;
                    }
                }
            }
        }

        /// <summary>
        /// Set by self_SizeChanged each time the window is resized, according to which side of
        /// WIDTH_OF_TASKBER the new width falls on.
        /// </summary>
        public bool IsHideTaskbar
        {
            get { return (bool)GetValue(IsHideTaskbarProperty); }
            set { SetValue(IsHideTaskbarProperty, value); }
        }

        public static readonly DependencyProperty IsHideTaskbarProperty =
            DependencyProperty.Register("IsHideTaskbar", typeof(bool), typeof(MainWindow),
                                        new UIPropertyMetadata(false));

        #region Constructor

        public MainWindow()
        {
            // The window is its own binding source, so XAML bindings resolve against these
            // dependency properties. It is set before InitializeComponent so that bindings created
            // while the XAML loads already see it.
            DataContext = this;
            InitializeComponent();
            DragDropHelper.SetIsDropTarget(this, TargetType.Explicit);
            // Runs before a native handle exists, so only startup location, position and size are
            // applied here. The maximized state is applied later in OnSourceInitialized.
            RestoreWindowPlacement(false);
            
            IsShowTitleBar = false;
            Loaded += Window_Loaded;

            SizeChanged += self_SizeChanged;

            Closed += MainWindow_Closed;
            Closing += MainWindow_Closing;

            PreviewKeyDown += MainWindow_PreviewKeyDown;
            StateChanged += MainWindow_StateChanged;

            // These are static events, so the handler hears state changes from every playback
            // controller and then filters for the active one.
            PlaybackController.IsPausedChanged += PlaybackController_IsPlayerStateChanged;
            PlaybackController.IsPlayingChanged += PlaybackController_IsPlayerStateChanged;

            VersionString = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Keeps IsMaximized in step with state changes made by the user, the title bar or the
        /// system, which also swaps the maximize button style.
        /// </summary>
        void MainWindow_StateChanged(object sender, EventArgs e)
        {
            IsMaximized = WindowState == WindowState.Maximized;
        }

        #endregion

        /// <summary>
        /// The restore branch runs only on the first activation after Process_Exited has set
        /// isRestored. The flag is cleared straight away so later activations skip the branch.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (isRestored && e.Property.Name == "IsActive" && (bool)e.NewValue)
            {
                isRestored = false;

                // Settings were reloaded in Process_Exited, so the show mode and a forced
                // placement are applied again from the values now on disk.
                WindowState = CommonSettings.Instance.ShowMode == 1 ? WindowState.Maximized : WindowState.Normal;

                RestoreWindowPlacement(true);

                // A non-empty DVDPath in the reloaded settings is used once: it is cleared and
                // saved before navigating, so the next restore does not open it again.
                string drive = CommonSettings.Instance.DVDPath;
                if (!DVDPlayerHelper.IsNullOrEmpty<char>(drive))
                {
                    CommonSettings.Instance.DVDPath = "";
                    CommonSettings.Instance.Save(false);
                    var discBrowsingViewModel = CompositionHelper.Default.Container.GetExport<DiscBrowsingViewModel>();
                    if (discBrowsingViewModel != null && discBrowsingViewModel.Value != null)
                    {
                        // Playback is stopped before the view switch. The browsing view is created
                        // only when it is not already current, and then the drive is selected and
                        // opened.
                        if (ActivePlaybackController != null)
                        {
                            ActivePlaybackController.Stop();
                        }
                        if (!(Locator.GetCurrentView() is DiscBrowsingView))
                            Locator.setMainView(new DiscBrowsingView());
                        discBrowsingViewModel.Value.SetSelectedDiscItemContext(drive, true);
                    }
                }
            }
        
        }

        /// <summary>
        /// F1 opens the online help in the default browser and marks the key as handled, so the
        /// focused control does not also act on it.
        /// </summary>
        private void MainWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                Process.Start(@"https://help.example/category/dvd-player/");
                e.Handled = true;
            }
        }

        /// <summary>
        /// Raised from base.OnClosing, so by the time it runs the placement has already been saved
        /// and isCloseApp is set. It stops analytics tracking and any active playback.
        /// </summary>
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            GAnalyticsHelper.StopGATrack();
            if (ActivePlaybackController != null)
            {
                ActivePlaybackController.Stop();
            }
        }

        private void MainWindow_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// While the window is not maximized, it clips the window to a rounded rectangle in
        /// physical pixels, converting the DIU size first. When maximized it removes the region so
        /// the window fills the work area with square edges.
        /// </summary>
        void self_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            int newWidth = NativeMethods.ConvertDIUToPixel(e.NewSize.Width);
            int newHeight = NativeMethods.ConvertDIUToPixel(e.NewSize.Height);
            if (WindowState != WindowState.Maximized)
            {
                // The +1 on the lower-right coordinates keeps the last pixel column and row inside
                // the region, because GDI regions leave out their right and bottom edges.
                IntPtr regionHandle = NativeMethods.CreateRoundRectRgn(
                    0, // x-coordinate of upper-left corner
                    0, // y-coordinate of upper-left corner
                    newWidth + 1, // x-coordinate of lower-right corner
                    newHeight + 1, // y-coordinate of lower-right corner
                    7, // height of ellipse for rounded corners
                    7 // width of ellipse for rounded corners
                    );

                // The final argument 1 asks Windows to redraw the window after the region changes.
                NativeMethods.SetWindowRgn(hwnd, regionHandle, 1);
                NativeMethods.DeleteObject(regionHandle);
            }
            else
            {
                NativeMethods.SetWindowRgn(hwnd, IntPtr.Zero, 1);
            }

            // Re-evaluated on every resize. Shrinking the window to 700 DIUs wide hides the
            // taskbar and closes the disc playback back window; widening it to 800 shows both
            // again.
            if (e.NewSize.Width < WIDTH_OF_TASKBER)
            {
                IsHideTaskbar = true;
                var discPlayback = Locator.GetCurrentView() as DiscPlaybackView;
                if (discPlayback != null)
                {
                    discPlayback.CloseBackWindow();
                }
            }
            else
            {
                IsHideTaskbar = false;
                var discPlayback = Locator.GetCurrentView() as DiscPlaybackView;
                if (discPlayback != null)
                {
                    discPlayback.ShowBackWindow();
                }
            }
        }

        /// <summary>
        /// Runs once the HWND exists. WindowProc is installed first so frame messages are
        /// intercepted from the start, then the saved show mode is applied, where 1 means
        /// maximized.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            HwndSource source = (HwndSource) PresentationSource.FromDependencyObject(this);
            if (source != null)
            {
                source.AddHook(new HwndSourceHook(WindowProc));
            }

            WindowState = CommonSettings.Instance.ShowMode == 1 ? WindowState.Maximized : WindowState.Normal;
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Returns early when no HwndSource is attached, so none of the startup steps below run
            // without a native window.
            if ((HwndSource) PresentationSource.FromDependencyObject(this) == null)
            {
                return;
            }

            // The license check gates startup. On failure a modal dialog is shown and the
            // application shuts down before any view is created.
            if (!TorsaLia.EllemexLicenseWrap.License_Check((int)EllemexAppId, -1))
            {
                LaunchEllemexStartMessageBox dlg = new LaunchEllemexStartMessageBox();
                dlg.Owner = (Window) this;
                dlg.ShowDialog();

                Application.Current.Shutdown(); 
                return;
            }

            IsMaximized = WindowState == WindowState.Maximized;

            this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() => 
                {
                    // The idle callback can run after the window has been unloaded, and in that
                    // case LoadingCompleted is not raised.
                    if (!this.IsLoaded) return;

                    // The delegate is copied to a local before the null check, so an unsubscribe
                    // between the check and the call cannot leave it null.
                    var mainWindowLoadingCompleted = LoadingCompleted;
                    if (mainWindowLoadingCompleted != null)
                        mainWindowLoadingCompleted.Invoke(this, e);
                }
                ));

            // Setting Topmost on and then off around Activate brings the window to the front
            // without leaving it permanently above other windows.
            Topmost = true;

            Activate();

            Topmost = false;

            var app = Application.Current as App;
            if (app != null)
            {
                // The native handle is stored on the App before StartDuplicateServer is called.
                app.MainWindowHandle = this.GetHandle();
                app.StartDuplicateServer();
            }

            // LoadDisc is queued at the default Normal priority so it runs after Loaded has
            // returned. Any exception is logged through MHStackTrace instead of reaching the
            // dispatcher.
            this.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    try
                    {
                       LoadDisc();
                    }
                    catch (Exception ex)
                    {
                        MHStackTrace.Instance.Trace(ex);
                    }
                }));
            // A false argument makes the dialog appear only for a forced update or for a version
            // not yet shown. IsUpdateAvailable is still updated either way.
            if (ObvoRioHelper.CanOpenWebLink)
            {
                CheckAndShowNewVersionDetailInfoDialog(false);
            }
        }

        /// <summary>
        /// Asks the disc browsing view model to choose its default disc, then makes a new
        /// DiscBrowsingView the main view. If the export has no value, only the view is set.
        /// </summary>
        private void LoadDisc()
        {
            var discBrowsingViewModel = CompositionHelper.Default.Container.GetExport<DiscBrowsingViewModel>();
            if (discBrowsingViewModel != null && discBrowsingViewModel.Value != null)
            {
                discBrowsingViewModel.Value.SetDefaultSelectedDiscItemContext();
            }

            Locator.setMainView(new DiscBrowsingView());
        }

        private void ScanDialogClosed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Hook that takes over the non-client area of the borderless window. Messages not marked
        /// handled return IntPtr.Zero and continue to WPF, including WM_GETMINMAXINFO after its
        /// structure has been edited in place.
        /// </summary>
        private IntPtr WindowProc(IntPtr windowHandle, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int WM_DWMCOMPOSITIONCHANGED = 0x031E;
            const int WM_GETMINMAXINFO = 0x0024;
            const int WM_NCCALCSIZE = 0x0083;
            const int WM_NCHITTEST = 0x0084;
            const int WM_NCACTIVATE = 0x0086;

            switch (msg)
            {
                case WM_DWMCOMPOSITIONCHANGED:
                    OnDwmCompositionChanged();
                    break;

                case WM_GETMINMAXINFO:
                    OnGetMinMaxInfo(windowHandle, lParam);
                    break;

                // Marking WM_NCCALCSIZE handled with a zero result makes the client area cover the
                // whole window rectangle, which removes the standard frame and caption.
                case WM_NCCALCSIZE:
                    handled = true;
                    break;

                // Passing -1 as lParam to DefWindowProc makes Windows process the activation
                // change without repainting the standard non-client frame over the custom one.
                case WM_NCACTIVATE:
                    handled = true;
                    return NativeMethods.DefWindowProc(windowHandle, WM_NCACTIVATE, wParam, new IntPtr(-1));

                // The hit-test code is returned directly, so Windows uses it for resize cursors
                // and edge dragging.
                case WM_NCHITTEST:
                    handled = true;
                    return (IntPtr) OnNcHitTest(windowHandle, lParam);
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Turns a screen point into a Win32 hit-test code. Corners are tested first against
        /// CORNER_SIZE, then edges against BORDER_SIZE, and anything else is client area. While
        /// maximized, no resize code is returned.
        /// </summary>
        private int OnNcHitTest(IntPtr windowHandle, IntPtr lParam)
        {
            const int HTCLIENT = 1;
            const int HTLEFT = 10;
            const int HTRIGHT = 11;
            const int HTTOP = 12;
            const int HTTOPLEFT = 13;
            const int HTTOPRIGHT = 14;
            const int HTBOTTOM = 15;
            const int HTBOTTOMLEFT = 16;
            const int HTBOTTOMRIGHT = 17;

            // lParam packs screen X in the low word and Y in the high word. Casting each through
            // short keeps negative coordinates on monitors left of or above the primary one; for
            // example, a low word of 0xFFF6 becomes X = -10.
            NativeMethods.NativePoint ptMouse = new NativeMethods.NativePoint
                {
                    X = (short) (int) lParam,
                    Y = (short) ((uint) (int) lParam >> 16)
                };

            NativeMethods.RECT rcWnd;
            // The window rectangle is in screen pixels, the same space as the mouse point, so the
            // two compare directly.
            NativeMethods.GetWindowRect(windowHandle, out rcWnd);

            if (WindowState != WindowState.Maximized)
            {
                // Example with the window rectangle at left 100, top 50: the point (105, 55)
                // satisfies Y < 60 and X < 110 and gives HTTOPLEFT. The point (200, 53) fails
                // every corner test and gives HTTOP because 53 < 55.
                if (ptMouse.Y < rcWnd.Top + CORNER_SIZE && ptMouse.X < rcWnd.Left + CORNER_SIZE)
                {
                    return HTTOPLEFT;
                }

                if (ptMouse.Y < rcWnd.Top + CORNER_SIZE && ptMouse.X > rcWnd.Right - CORNER_SIZE)
                {
                    return HTTOPRIGHT;
                }

                if (ptMouse.Y > rcWnd.Bottom - CORNER_SIZE && ptMouse.X < rcWnd.Left + CORNER_SIZE)
                {
                    return HTBOTTOMLEFT;
                }

                if (ptMouse.Y > rcWnd.Bottom - CORNER_SIZE && ptMouse.X > rcWnd.Right - CORNER_SIZE)
                {
                    return HTBOTTOMRIGHT;
                }

                if (ptMouse.Y < rcWnd.Top + BORDER_SIZE)
                {
                    return HTTOP;
                }

                if (ptMouse.Y > rcWnd.Bottom - BORDER_SIZE)
                {
                    return HTBOTTOM;
                }

                if (ptMouse.X < rcWnd.Left + BORDER_SIZE)
                {
                    return HTLEFT;
                }

                if (ptMouse.X > rcWnd.Right - BORDER_SIZE)
                {
                    return HTRIGHT;
                }
            }
            return HTCLIENT;
        }

        #region handle mouse events

        private void TitleBar_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private static bool IsMouseOverWindowHeader(Point pt, object obj)
        {
            if (!IsMouseOverControl(pt, obj))
            {
                return false;
            }

            if (IsMouseOverButtons(pt, obj))
            {
                return false;
            }

            return true;
        }

        private static bool IsMouseOverButtons(Point pt, object obj)
        {
            if (!IsMouseOverControl(pt, obj))
            {
                return false;
            }

            var visual = obj as Visual;
            if (visual == null)
            {
                return false;
            }

            int children = VisualTreeHelper.GetChildrenCount(visual);
            for (int i = 0; i < children; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(visual, i);
                if (child is Button)
                {
                    return true;
                }
                if (IsMouseOverButtons(pt, child))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsMouseOverControl(Point pt, object obj)
        {
            var visual = obj as Visual;
            if (visual == null)
            {
                return false;
            }

            var test = VisualTreeHelper.HitTest(visual, visual.PointFromScreen(pt));
            if (test != null)
            {
                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Order in which the screen edges are asked for an auto-hide taskbar. The first edge that
        /// reports one is used.
        /// </summary>
        private static readonly uint[] Edges = new uint[] { NativeMethods.ABE_LEFT, NativeMethods.ABE_TOP, NativeMethods.ABE_RIGHT, NativeMethods.ABE_BOTTOM };

        /// <summary>
        /// Rewrites the maximize position, relative to the monitor's top-left corner, and the
        /// maximize size that Windows will use. On the primary monitor the window fits the working
        /// area: a 1920x1080 screen with a 40-pixel bottom taskbar has working area 0,0 to
        /// 1920,1040, giving position (0,0) and size 1920x1040. Room for an auto-hide taskbar is
        /// then taken out.
        /// </summary>
        private static void OnGetMinMaxInfo(IntPtr handle, IntPtr parameter)
        {
            var mmi =
                (NativeMethods.MINMAXINFO) Marshal.PtrToStructure(parameter, typeof (NativeMethods.MINMAXINFO));
            Screen primaryScreen = System.Windows.Forms.Screen.PrimaryScreen;
            Screen currentScreen = System.Windows.Forms.Screen.FromHandle(handle);
            if (primaryScreen != null)
            {
                if (currentScreen.Bounds.Equals(primaryScreen.Bounds))
                {
                    mmi.ptMaxPosition.x = Math.Abs(currentScreen.WorkingArea.Left - currentScreen.Bounds.Left);
                    mmi.ptMaxPosition.y = Math.Abs(currentScreen.WorkingArea.Top - currentScreen.Bounds.Top);

                    mmi.ptMaxSize.x = Math.Abs(currentScreen.WorkingArea.Right - currentScreen.WorkingArea.Left);
                    mmi.ptMaxSize.y = Math.Abs(currentScreen.WorkingArea.Bottom - currentScreen.WorkingArea.Top);

                    CorrectPositionForAutoHideSystemTaskbar(ref mmi, currentScreen);
                }
                else
                {
                    // On any other monitor, diffValue is ptMaxSize.x minus the primary working
                    // width, and subtracting it sets the width to exactly that primary width. The
                    // height is also copied from the primary working area, while the position
                    // comes from the current monitor. Example: 2560 against a primary width of
                    // 1920 gives diffValue 640 and a final width of 1920.
                    int diffValue = mmi.ptMaxSize.x - primaryScreen.WorkingArea.Width;

                    mmi.ptMaxPosition.x = Math.Abs(currentScreen.WorkingArea.Left - currentScreen.Bounds.Left);
                    mmi.ptMaxPosition.y = Math.Abs(currentScreen.WorkingArea.Top - currentScreen.Bounds.Top);

                    mmi.ptMaxSize.x -= diffValue;
                    mmi.ptMaxSize.y = primaryScreen.WorkingArea.Height;

                }
            }

            // Copies the edited structure back into the message buffer, so Windows reads the new
            // values after the hook returns.
            Marshal.StructureToPtr(mmi, parameter, true);
        }

        /// <summary>
        /// An auto-hide taskbar takes no space from the working area, so a maximized window would
        /// cover it. This finds the first edge that has such a bar and shrinks the maximized
        /// rectangle so it stops at the bar's window rectangle. Positions are moved into screen
        /// coordinates for the comparison and moved back to monitor-relative coordinates
        /// afterwards.
        /// </summary>
        private static void CorrectPositionForAutoHideSystemTaskbar(ref NativeMethods.MINMAXINFO mmi,
                                                                    Screen currentScreen)
        {
            var appBarData = new NativeMethods.APPBARDATA();
            appBarData.cbSize = (uint) Marshal.SizeOf(typeof (NativeMethods.APPBARDATA));
            IntPtr autoHideHandle = IntPtr.Zero;
            uint edge = 0;

            foreach (uint i in Edges)
            {
                appBarData.uEdge = i;
                edge = i;
                // ABM_GETAUTOHIDEBAR returns the handle of the auto-hide bar on the edge in uEdge,
                // or zero when that edge has none.
                autoHideHandle = NativeMethods.SHAppBarMessage(NativeMethods.ABM_GETAUTOHIDEBAR, out appBarData);
                if (IntPtr.Zero != autoHideHandle)
                {
                    break;
                }
            }

            if (IntPtr.Zero != autoHideHandle)
            {
                NativeMethods.RECT hideRectangle;
                NativeMethods.GetWindowRect(autoHideHandle, out hideRectangle);

                NativeMethods.POINT maximizePoint = mmi.ptMaxPosition;
                maximizePoint.x += currentScreen.Bounds.Left;
                maximizePoint.y += currentScreen.Bounds.Top;

                switch (edge)
                {
                    case NativeMethods.ABE_LEFT:
                        {
                            // Example for a left bar: x = 0 and width 1920 give originalMaxWidth
                            // 1920. A bar whose right edge is at 2 moves x to 2 and the width to
                            // 1918, so the right edge stays at 1920.
                            int originalMaxWidth = maximizePoint.x + mmi.ptMaxSize.x;
                            maximizePoint.x = Math.Max(maximizePoint.x, hideRectangle.Right);
                            mmi.ptMaxSize.x = Math.Abs(originalMaxWidth - maximizePoint.x);
                        }
                        break;

                    case NativeMethods.ABE_TOP:
                        {
                            // Same as the left case, applied vertically: the top moves down to the
                            // bar's bottom edge and the height shrinks so the bottom edge stays
                            // where it was.
                            int originalMaxHeight = maximizePoint.y + mmi.ptMaxSize.y;
                            maximizePoint.y = Math.Max(maximizePoint.y, hideRectangle.Bottom);
                            mmi.ptMaxSize.y = Math.Abs(originalMaxHeight - maximizePoint.y);
                        }
                        break;

                    case NativeMethods.ABE_RIGHT:
                        {
                            // Only the size changes for a right bar. Example: x = 0, width 1920
                            // and a bar left edge at 1918 give a width of 1918.
                            int maximizeRight = Math.Min(maximizePoint.x + mmi.ptMaxSize.x, hideRectangle.Left);
                            mmi.ptMaxSize.x = Math.Abs(maximizeRight - maximizePoint.x);
                        }
                        break;

                    case NativeMethods.ABE_BOTTOM:
                        {
                            // Only the height changes for a bottom bar, so the maximized window
                            // ends at the bar's top edge.
                            int maximizeBottom = Math.Min(maximizePoint.y + mmi.ptMaxSize.y, hideRectangle.Top);
                            mmi.ptMaxSize.y = Math.Abs(maximizeBottom - maximizePoint.y);
                        }

                        break;

                    default:
                        // edge only ever takes a value from Edges, which this switch fully covers,
                        // so this throw is never reached.
                        throw new InvalidOperationException("Unknown edge constant.");
                }
                maximizePoint.x -= currentScreen.Bounds.Left;
                maximizePoint.y -= currentScreen.Bounds.Top;
                mmi.ptMaxPosition = maximizePoint;
            }
        }

        private void OnDwmCompositionChanged()
        {
        }

        /// <summary>
        /// Sets isCloseApp so folder scans stop and saves the placement, both before base.OnClosing
        /// raises the Closing event.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            isCloseApp = true;
            this.SaveWindowPlacement();

            base.OnClosing(e);
        }

        #region Save/Restore Window Position

        /// <summary>
        /// Reads the native placement of the process's main window. NormalPosition is the restored
        /// rectangle even while maximized, so a maximized window keeps its last normal bounds. A
        /// ShowCmd of 3 (SW_SHOWMAXIMIZED) is stored as ShowMode 1 and anything else as 0. Any
        /// failure is swallowed so closing continues.
        /// </summary>
        protected void SaveWindowPlacement()
        {
            try
            {
                IntPtr windowHandle = Process.GetCurrentProcess().MainWindowHandle;
                NativeMethods.WINDOWPLACEMENT wp = NativeMethods.WINDOWPLACEMENT.Default;
                if (NativeMethods.GetWindowPlacement(windowHandle, ref wp))
                {
                    CommonSettings.Instance.StarupRect = new Rect(new Point(wp.NormalPosition.Left, wp.NormalPosition.Top),
                                                                  new Point(wp.NormalPosition.Right, wp.NormalPosition.Bottom));
                    CommonSettings.Instance.ShowMode = wp.ShowCmd == 3 ? 1 : 0;
                    CommonSettings.Instance.Save(false);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies the saved normal rectangle, converted from pixels to DIUs, when forced, or when
        /// it is at least MinWidth by MinHeight and at least 90% of its area lies on the monitors'
        /// working areas. Example: an 800x600 rectangle (480000) needs 432000 visible pixels, so
        /// one with only 700x600 (420000) visible is rejected. A rejected rectangle falls back to
        /// fitting the current size inside the primary working area.
        /// </summary>
        private void RestoreWindowPlacement(bool isForce)
        {
            if (CommonSettings.Instance.ShowMode == 3)
            {
                return;
            }

            bool flag = true;
            var desiredStartupRectangle =
                new Rectangle((int) CommonSettings.Instance.StarupRect.X, (int) CommonSettings.Instance.StarupRect.Y,
                              (int) CommonSettings.Instance.StarupRect.Width,
                              (int) CommonSettings.Instance.StarupRect.Height);
            if (isForce || (desiredStartupRectangle.Width >= this.MinWidth && desiredStartupRectangle.Height >= this.MinHeight))
            {
                // The overlap with each monitor's working area is measured separately and the
                // areas are summed, so a rectangle spanning two monitors counts its part on each.
                // A monitor with no overlap adds zero.
                int num =
                    System.Windows.Forms.Screen.AllScreens.Select(
                        (System.Windows.Forms.Screen screen) =>
                        Rectangle.Intersect(screen.WorkingArea, desiredStartupRectangle).Size).Select(
                            (System.Drawing.Size size) => (size.Width*size.Height)).Sum();
                if (isForce || num >= 0.9*(desiredStartupRectangle.Width*desiredStartupRectangle.Height))
                {
                    WindowStartupLocation = WindowStartupLocation.Manual;
                    Left = NativeMethods.ConvertPixelToDIU(desiredStartupRectangle.Left);
                    Top = NativeMethods.ConvertPixelToDIU(desiredStartupRectangle.Top);
                    Width = NativeMethods.ConvertPixelToDIU(desiredStartupRectangle.Width);
                    Height = NativeMethods.ConvertPixelToDIU(desiredStartupRectangle.Height);
                    flag = false;
                }
            }

            // In the fallback, only a dimension larger than the primary working area is changed,
            // pinned to that area's top or left edge. A window that already fits keeps its default
            // position.
            if (flag)
            {
                Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
                double top = NativeMethods.ConvertPixelToDIU(workingArea.Top);
                double height = NativeMethods.ConvertPixelToDIU(workingArea.Height);
                double left = NativeMethods.ConvertPixelToDIU(workingArea.Left);
                double width = NativeMethods.ConvertPixelToDIU(workingArea.Width);
                if (Height > height)
                {
                    WindowStartupLocation = WindowStartupLocation.Manual;
                    Top = top;
                    Height = height;
                }

                if (Width > width)
                {
                    WindowStartupLocation = WindowStartupLocation.Manual;
                    Left = left;
                    Width = width;
                }
            }
        }

        #endregion

        /// <summary>
        /// Disposes any existing power-management object, then creates a new one only while the
        /// controller is playing and not paused. Pausing disposes it and leaves none; resuming
        /// creates a fresh one from the controller's current PowerManagementMode. A null controller
        /// leaves none.
        /// </summary>
        private static void UpdatePowerManagementMode(PlaybackController controller)
        {
            if (powerManagement != null)
            {
                powerManagement.Dispose();
                powerManagement = null;
            }

            if (controller != null && controller.IsPlaying && !controller.IsPaused)
            {
                powerManagement = new PowerManagement(controller.PowerManagementMode);
            }
        }

        /// <summary>
        /// The static IsPausedChanged and IsPlayingChanged events fire for every controller. Only
        /// changes from the active controller update power management, so controllers in the
        /// background cannot change it.
        /// </summary>
        private void PlaybackController_IsPlayerStateChanged(object sender, EventArgs e)
        {
            var playbackController = sender as PlaybackController;
            if (playbackController == this.ActivePlaybackController)
            {
                UpdatePowerManagementMode(playbackController);
            }
        }

        /// <summary>
        /// Runs on each assignment from CurrentView_Changed, so switching views releases or
        /// re-acquires power management at once.
        /// </summary>
        private static void ActivePlaybackController_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            UpdatePowerManagementMode(e.NewValue as PlaybackController);
        }

        #region Events

        /// <summary>
        /// Picks the playback view model and controller from the new view's type. Disc playback
        /// uses its PlaybackController, video playback uses CurrentPlaybackController, and any
        /// other view clears both. Setting ActivePlaybackController then triggers
        /// ActivePlaybackController_Changed.
        /// </summary>
        private static void CurrentView_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var parent = d as MainWindow;
            if (parent != null)
            {
                if (parent.CurrentView is DiscPlaybackView)
                {
                    parent.HasTaskbarCenterButtonCutout = true;

                    var discPlaybackViewModelLazy = CompositionHelper.Default.Container.GetExport<DiscPlaybackViewModel>();
                    parent.CurrentPlaybackViewModel = discPlaybackViewModelLazy.Value;
                    parent.ActivePlaybackController = discPlaybackViewModelLazy.Value.PlaybackController;
                }
                else if (parent.CurrentView is VideoPlaybackView)
                {
                    parent.HasTaskbarCenterButtonCutout = true;

                    var videoPlaybackViewModelLazy = CompositionHelper.Default.Container.GetExport<VideoPlaybackViewModel>();
                    parent.CurrentPlaybackViewModel = videoPlaybackViewModelLazy.Value;
                    parent.ActivePlaybackController = videoPlaybackViewModelLazy.Value.CurrentPlaybackController;
                }
                else
                {
                    parent.HasTaskbarCenterButtonCutout = false;

                    parent.CurrentPlaybackViewModel = null;

                    parent.ActivePlaybackController = null;
                }
            }
        }

        /// <summary>
        /// Any change of IsZoomVisible, to true or to false, resets MinThumbnailSize to
        /// MIN_THUMBNAIL_SIZE_IMAGE.
        /// </summary>
        private static void IsZoomVisible_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var parent = d as MainWindow;
            if (parent != null)
            {
                parent.MinThumbnailSize = MIN_THUMBNAIL_SIZE_IMAGE;
            }
        }

        /// <summary>
        /// Forwards the new size to the view inside mainViewBorder when it implements IViewCommon,
        /// and other views are left alone. A null sender throws, and a sender that is not a
        /// MainWindow is ignored.
        /// </summary>
        private static void ThumbnailSize_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d == null)
            {
                throw new ArgumentNullException("d");
            }

            var parent = d as MainWindow;
            if (parent != null)
            {
                var currentView = parent.mainViewBorder.Child as IViewCommon;
                if (currentView != null)
                {
                    currentView.ThumbnailSize = parent.ThumbnailSize;
                }
            }
        }

        /// <summary>
        /// Forwards IsZooming in the same way as ThumbnailSize_Changed, with the same null and type
        /// checks.
        /// </summary>
        private static void IsZooming_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d == null)
            {
                throw new ArgumentNullException("d");
            }

            var parent = d as MainWindow;
            if (parent != null)
            {
                var currentView = parent.mainViewBorder.Child as IViewCommon;
                if (currentView != null)
                {
                    currentView.IsZooming = parent.IsZooming;
                }
            }
        }

        #endregion

        private void MenuItem_Click_Help(object sender, RoutedEventArgs e)
        {
            Process.Start(@"https://help.example/category/dvd-player/");
            GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click options help");
        }

        private void MenuItem_Click_Feedback(object sender, RoutedEventArgs e)
        {
            Process.Start(@"https://support.example/en/support/home");
            GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click options feedback");
        }

        /// <summary>
        /// The privacy link follows the current UI culture through GetLinkUrl.
        /// </summary>
        private void MenuItem_Click_PrivacyPolicy(object sender, RoutedEventArgs e)
        {
            Process.Start(GetLinkUrl(CultureInfo.CurrentUICulture));
            GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click options policy");
        }

        /// <summary>
        /// Maps a culture's LCID to a localized privacy-policy link. A null culture is treated as
        /// LCID 1033, which gets the default link. 1046 and 2070 share one link, and any LCID not
        /// listed, such as 2057, also gets the default link.
        /// </summary>
        public string GetLinkUrl(CultureInfo culture)
        {
            string url;
            CultureInfo NTCulture;

            if (culture == null) NTCulture = new CultureInfo(1033);
            else NTCulture = culture;

            url = WindowsStore_Privacy_ENU;

            switch (NTCulture.LCID)
            {
                case 2052:
                    url = WindowsStore_Privacy_CHS;
                    break;
                case 1028:
                    url = WindowsStore_Privacy_CHT;
                    break;
                case 1043:
                    url = WindowsStore_Privacy_NLD;
                    break;
                case 1033:
                    url = WindowsStore_Privacy_ENU;
                    break;
                case 1036:
                    url = WindowsStore_Privacy_FRA;
                    break;
                case 1031:
                    url = WindowsStore_Privacy_DEU;
                    break;
                case 1040:
                    url = WindowsStore_Privacy_ITA;
                    break;
                case 1041:
                    url = WindowsStore_Privacy_JPN;
                    break;
                case 1042:
                    url = WindowsStore_Privacy_KOR;
                    break;
                case 1045:
                    url = WindowsStore_Privacy_PLK;
                    break;
                case 1046:
                case 2070:
                    url = WindowsStore_Privacy_PTB;
                    break;
                case 1049:
                    url = WindowsStore_Privacy_RUS;
                    break;
                case 3082:
                    url = WindowsStore_Privacy_ESP;
                    break;
                case 1055:
                    url = WindowsStore_Privacy_TRK;
                    break;
                default:
                    url = WindowsStore_Privacy_ENU;
                    break;
            }
            return url;
        }

        /// <summary>
        /// The about box is modal and centered on the application's main window. The click is
        /// recorded only after the box closes.
        /// </summary>
        private void MenuItem_Click_About(object sender, RoutedEventArgs e)
        {
            Window newAboutBox = new NewAboutBox();
            newAboutBox.Owner = Application.Current.MainWindow;
            newAboutBox.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            newAboutBox.ShowDialog();
            GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click about");
        }

        /// <summary>
        /// Lets the user choose a disc folder or drive and opens it in the disc browsing view.
        /// isBusy is true while the dialog is open, which makes CanDrop refuse drops, and
        /// MouseCursorFader.IsOpenDialogOpen is raised for the same time.
        /// </summary>
        public void OpenDVD()
        {
            System.Windows.Forms.FolderBrowserDialog folderDlg = new System.Windows.Forms.FolderBrowserDialog();
            folderDlg.Description = Res.IDS_SELECTDRIVE;
            isBusy = true;
            MouseCursorFader.IsOpenDialogOpen = true;
            if (folderDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                isBusy = false;
                // Accepting with no path shows an invalid-path message and opens nothing.
                if (string.IsNullOrEmpty(folderDlg.SelectedPath))
                {
                    UXMessageBox.Show(Res.IDS_INVALIDPATH, Res.IDS_APP_TITLE, MessageBoxButton.OK);
                    return;
                }
                var discBrowsingViewModel = CompositionHelper.Default.Container.GetExport<DiscBrowsingViewModel>();
                if (discBrowsingViewModel != null && discBrowsingViewModel.Value != null)
                {
                    // Playback stops before the switch. The browsing view is created only when it
                    // is not already current, and then the chosen folder becomes the selected
                    // disc.
                    if (ActivePlaybackController != null)
                    {
                        ActivePlaybackController.Stop();
                    }
                    if (!(Locator.GetCurrentView() is DiscBrowsingView))
                        Locator.setMainView(new DiscBrowsingView());
                     discBrowsingViewModel.Value.SetSelectedDiscItemContext(folderDlg.SelectedPath, true); 
                }
            }
            isBusy = false;
            MouseCursorFader.IsOpenDialogOpen = false;
        }

        private void MenuItem_Click_OpenDVD(object sender, RoutedEventArgs e)
        {
            OpenDVD();
            GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Open DVD folder");
        }

        /// <summary>
        /// Hands a video file to a separate player executable in a subfolder beside this assembly,
        /// then hides this window until that process exits. DVDPath is cleared and the placement
        /// saved first, because Process_Exited reloads settings and the next activation restores
        /// from them. EnableRaisingEvents must be true for Exited to fire. The file name is quoted
        /// so a path with spaces stays one argument.
        /// </summary>
        void RunEllemexFilePlayer(string fileName)
        {
            CommonSettings.Instance.DVDPath = "";
            CommonSettings.Instance.Save(false);

            SaveWindowPlacement();

            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
            string fileNamePlayer = path + @"\EllemexFilePlayer\EllemexFilePlayer.exe";

            Process p = new Process();
            p.EnableRaisingEvents = true;
            if (p == null)
                return;

            p.StartInfo.FileName = fileNamePlayer;

            p.StartInfo.Arguments = "\"" + fileName + "\"";
            p.Exited += Process_Exited;
            p.Start();
            this.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Exited is raised on a thread-pool thread, so the process is unsubscribed and disposed
        /// there and all UI work is marshaled to the dispatcher. If the reloaded settings report
        /// IsClosed, the application shuts down. Otherwise isRestored arms the restore logic for
        /// the next activation, the window is shown, and Topmost follows IsAlwaysOnTop.
        /// </summary>
        void Process_Exited(object sender, EventArgs e)
        {
            var exitedProcess = sender as Process;
            if (exitedProcess != null)
            {
                exitedProcess.Exited -= Process_Exited;
                exitedProcess.Dispose();
            }
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                CommonSettings.Instance.Reload();
                if (CommonSettings.Instance.IsClosed)
                {
                    EllemexApplication.Current.Shutdown();
                    return;
                }

                isRestored = true;
                this.Visibility = System.Windows.Visibility.Visible;

                if (CommonSettings.Instance.IsAlwaysOnTop)
                    Topmost = true;
                else
                    Topmost = false;
            }));
        }

        /// <summary>
        /// Lets the user pick an .mkv or .mp4 file, builds a playlist from its folder and plays it.
        /// On a 64-bit OS, any disc playback is closed and stopped and the file goes to the
        /// external player. Otherwise it plays in-process in VideoPlaybackView with the chosen file
        /// as the current item. An exception resets lastOpenFilePath, so the next dialog opens with
        /// no initial directory.
        /// </summary>
        public void OpenFile()
        {
            MouseCursorFader.IsOpenDialogOpen = true;
            try
            {
                System.Windows.Forms.OpenFileDialog openDlg = new System.Windows.Forms.OpenFileDialog();
                openDlg.InitialDirectory = lastOpenFilePath;
                openDlg.Filter = Res.IDS_STRING_VIDEO_FILES + "(*.mkv,*.mp4)|*.mkv;*.mp4";
                openDlg.Multiselect = false;
                openDlg.RestoreDirectory = true;
                isBusy = true;
                if (openDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    isBusy = false;

                    lastOpenFilePath = Path.GetDirectoryName(openDlg.FileName);

                    currentSelectedFileName = openDlg.FileName;

                    // The result is ignored. An empty folder listing leaves allVideos empty, and
                    // MoveCurrentTo then receives null.
                    GetAllVideoFiles(lastOpenFilePath);

                    if (Environment.Is64BitOperatingSystem)
                    {
                        if (ActivePlaybackController != null)
                        {
                            if (ActivePlaybackController is DiscPlaybackController)
                            {
                                var discPlaybackViewModelLazy = CompositionHelper.Default.Container.GetExport<DiscPlaybackViewModel>();
                                discPlaybackViewModelLazy.Value.CloseChildWindow();
                                discPlaybackViewModelLazy.Value.ReturnToDiscBrowsingView(false, false);
                            }
                            ActivePlaybackController.Stop();
                        }

                        RunEllemexFilePlayer(currentSelectedFileName);
                    }
                    else
                    {
                        var discPlaybackViewModelLazy = CompositionHelper.Default.Container.GetExport<DiscPlaybackViewModel>();
                        if (ActivePlaybackController != null)
                        {
                            // Disc playback with no current item first returns to the browsing
                            // view. Any disc playback also closes its child window before the
                            // controller is stopped.
                            if (ActivePlaybackController is DiscPlaybackController && ActivePlaybackController.CurrentItem == null)
                            {
                                discPlaybackViewModelLazy.Value.ReturnToDiscBrowsingView(false, false);
                            }
                            if (ActivePlaybackController is DiscPlaybackController)
                            {
                                discPlaybackViewModelLazy.Value.CloseChildWindow();
                            }
                            ActivePlaybackController.Stop();
                        }

                        // Read before the view switch. When video playback was already active, the
                        // queued play first blocks the UI thread for up to one second.
                        bool isVideoPlayback = ActivePlaybackController is VideoPlaybackController;
                        if (!(Locator.GetCurrentView() is VideoPlaybackView))
                            Locator.setMainView(new VideoPlaybackView());

                        var videos = CollectionViewSource.GetDefaultView(this.allVideos);
                        videos.MoveCurrentTo(this.allVideos.FirstOrDefault(item => item.Uri.LocalPath == currentSelectedFileName));

                        VideoPlaybackViewModel videoPlaybackViewModel = CompositionHelper.Default.Container.GetExportedValue<VideoPlaybackViewModel>();

                        // Play is queued on the dispatcher so it runs after the main view has been
                        // switched.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                                                               {
                                                                   if (isVideoPlayback)
                                                                       System.Threading.Thread.CurrentThread.Join(1000);
                                                                   videoPlaybackViewModel.Play(videos);
                                                               }));
                    }
                }
                isBusy = false;
            }
            catch (Exception)
            {
                lastOpenFilePath = "";
                isBusy = false;
            }
            MouseCursorFader.IsOpenDialogOpen = false;
        }

        /// <summary>
        /// Lets the user pick an .nrg image. It unmounts any image mounted earlier, which
        /// DVDPlayerHelper.DvdEnumDiscDrive tracks, mounts the new one, and opens the resulting
        /// drive in disc browsing when the disc type is above zero. IsOpenNrgFailed is reset at the
        /// start and set only when mounting fails.
        /// </summary>
        public void OpenImageFile()
        {
            DVDPlayerHelper.IsOpenNrgFailed = false;
            MouseCursorFader.IsOpenDialogOpen = true;
            try
            {
                System.Windows.Forms.OpenFileDialog openDlg = new System.Windows.Forms.OpenFileDialog();
                openDlg.InitialDirectory = lastOpenFilePath;
                openDlg.Filter = Res.IDS_STRING_IMAGEFILE + "(*.nrg)" + "|*.nrg";
                openDlg.Multiselect = false;
                openDlg.RestoreDirectory = true;
                isBusy = true;
                if (openDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(DVDPlayerHelper.DvdEnumDiscDrive))
                    {
                        MelmeVel.MelmeVelProxy.Ellemex_UnMount(DVDPlayerHelper.DvdEnumDiscDrive);
                        DVDPlayerHelper.DvdEnumDiscDrive = "";
                    }
                    isBusy = false;
                    lastOpenFilePath = Path.GetDirectoryName(openDlg.FileName);

                    currentSelectedFileName = openDlg.FileName;

                    // Buffer of MAX_PATH characters that the mount call fills with the drive it
                    // assigned.
                    System.Text.StringBuilder driveLetter = new System.Text.StringBuilder(MAX_PATH);

                    if (MelmeVel.MelmeVelProxy.Ellemex_RunCDEmu(currentSelectedFileName, driveLetter, MAX_PATH) == true)
                    {
                        string drive_letter = driveLetter.ToString();
                        // The drive is recorded even when the disc-type check then fails, so the
                        // next open still unmounts it.
                        DVDPlayerHelper.DvdEnumDiscDrive = drive_letter;
                        if (MelmeVel.MelmeVelProxy.Ellemex_GetDiscType(drive_letter) > 0)
                        {
                            GoToDiscPlayback(drive_letter);
                        }
                    }
                    else
                    {
                        DVDPlayerHelper.IsOpenNrgFailed = true;
                    }
                }
                isBusy = false;
            }
            catch (Exception)
            {
                lastOpenFilePath = "";
                isBusy = false;
            }
            MouseCursorFader.IsOpenDialogOpen = false;
        }

        private void MenuItem_Click_OpenFile(object sender, RoutedEventArgs e)
        {
            OpenFile();
        }

        private void MenuItem_Click_OpenImageFile(object sender, RoutedEventArgs e)
        {
            OpenImageFile();
            GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Open image file"); 
        }

        /// <summary>
        /// The settings dialog is modal. isBusy is true while it is open, which makes drops
        /// refused.
        /// </summary>
        private void MenuItem_Click_Settings(object sender, RoutedEventArgs e)
        {
            OptionDialog dlg = new OptionDialog(-1);
            dlg.Owner = Application.Current.MainWindow;
            isBusy = true;
            dlg.ShowDialog();
            isBusy = false;
            GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click options setting");
        }

        /// <summary>
        /// Nothing happens when the help application is not installed.
        /// </summary>
        private void MenuItem_Click_EllemexHelp(object sender, RoutedEventArgs e)
        {
            if (App.IsEllemexKnownHowInstalled())
            {
                App.LaunchEllemexKnownHow();
                GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click options help");
            }
        }

        private void backButton_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Runs the current view's RefreshCommand with a null parameter, when that view implements
        /// IViewCommon.
        /// </summary>
        private void refreshButton_Click(object sender, RoutedEventArgs e)
        {
            var currentView = this.mainViewBorder.Child as IViewCommon;
            if (currentView != null)
            {
                currentView.RefreshCommand.Execute(null);
            }
        }

        private void MarketButton_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(@"https://www.vendor.example/redir.php?id=13345&x-source=software.{!--Region::2--}.{!--Lang3--}.ndm2020.market");
        }

        /// <summary>
        /// Passing true shows the dialog for any newer version, even one already shown before.
        /// </summary>
        private void UpgradeMenuItem_Click(object sender, RoutedEventArgs e)
        {
            CheckAndShowNewVersionDetailInfoDialog(true);
        }

        #region Implementation of IDropTargetExtension

        /// <summary>
        /// Only the first dropped path counts. It must be an existing directory whose DiscInfo
        /// application type is a video disc; files, missing paths and drags without file data give
        /// false.
        /// </summary>
        public bool IsDiscFolder(DragEventArgs e)
        {
            if (e != null && e.Data != null)
            {
                IEnumerable<string> fileNames = e.Data.GetData("FileDrop") as IEnumerable<string>;

                if (fileNames != null)
                {
                    string firstName = fileNames.FirstOrDefault();
                    if (!string.IsNullOrEmpty(firstName) && Directory.Exists(firstName))
                    {
                        var discInfo = new DiscInfo(firstName);
                        return discInfo.ApplicationType.IsVideodisc();
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// While true, CanDrop returns 0 so every drag is refused. It is set around modal dialogs.
        /// </summary>
        private bool isBusy;
        /// <summary>
        /// Replaces allVideos with the supported files found directly in path, without subfolders,
        /// in the order GetFiles returns them. An exception such as a missing folder is swallowed,
        /// leaving whatever was added before it. Returns true when at least one file was added.
        /// </summary>
        public bool GetAllVideoFiles(string path)
        {
            try
            {
                this.allVideos.Clear();

                DirectoryInfo root = new DirectoryInfo(path);

                var files = root.GetFiles();
                foreach (FileInfo fileInfo in files)
                {
                    if (isCloseApp)
                    {
                        break;
                    }
                    if (IsSupported(fileInfo.FullName))
                    {
  
                        this.allVideos.Add(new GenericMediaItem(fileInfo.FullName, true));
                    }
                }
            }
            catch (Exception)
            {
            }
            if (this.allVideos.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Case-insensitive extension check: "Movie.MKV" and "a.mp4" pass, while "a.avi" and
        /// "a.mp4.part" fail. A null or empty name returns false.
        /// </summary>
        public bool IsSupported(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return false;

            string ext = Path.GetExtension(fileName);
            if (string.Compare(ext, ".mkv", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            if (string.Compare(ext, ".mp4", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }
            return false;
        }

        public bool IsBusy {
            get { return isBusy; }
            set
            {
                if (isBusy != value)
                {
                    isBusy = value;
                }
            }
        }

        public string IsSupportedVideoFile(DragEventArgs e)
        {
            return "";
        }

        /// <summary>
        /// Returns the first dropped path when its extension is .nrg in any letter case, and an
        /// empty string otherwise. For a null first path GetExtension returns null, the comparison
        /// fails and an empty string is returned; exceptions from parsing the path are swallowed.
        /// </summary>
        public string IsNrgFile(DragEventArgs e)
        {
            if (e != null && e.Data != null)
            {
                IEnumerable<string> fileNames = e.Data.GetData("FileDrop") as IEnumerable<string>;

                if (fileNames != null)
                {
                    try
                    {
                        string firstName = fileNames.FirstOrDefault();
                        if (string.Compare(Path.GetExtension(firstName), ".nrg", true) == 0)
                        {
                            return firstName;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Returns 0 to refuse a drag or DropAvailable.Copy to accept it. Disc folders are checked
        /// before .nrg images, and nothing is accepted while isBusy is true.
        /// </summary>
        public int CanDrop(DragEventArgs e, int insertionIndex)
        {
            if (isBusy == true)
                return 0;

            if (this.IsDiscFolder(e))
            {
                return (int)DropAvailable.Copy;
            }

            if (!string.IsNullOrEmpty(this.IsNrgFile(e)))
            {
                return (int)DropAvailable.Copy;
            }
            return 0;
        }

        /// <summary>
        /// Makes disc browsing the current view if it is not already, selects the drive or folder,
        /// then activates the main window so it comes forward after a drop or an outside request.
        /// </summary>
        public void GoToDiscPlayback(string drive)
        {
            var discBrowsingViewModel = CompositionHelper.Default.Container.GetExport<DiscBrowsingViewModel>();
            if (discBrowsingViewModel != null && discBrowsingViewModel.Value != null)
            {
                if (!(Locator.GetCurrentView() is DiscBrowsingView))
                    Locator.setMainView(new DiscBrowsingView());
                discBrowsingViewModel.Value.SetSelectedDiscItemContext(drive, true);                
            }
            Application.Current.MainWindow.Activate();
        }

        /// <summary>
        /// Handles a drop in order: disc folder, then supported video file, then .nrg image. Only
        /// the first matching branch runs. A null argument throws.
        /// </summary>
        public void Drop(DragEventArgs e, int insertionIndex, object targetItem)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            if (this.IsDiscFolder(e))
            {
                GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Drag drop DVD");
                // FileDrop data is a string array, which the IList<string> cast accepts.
                // IsDiscFolder has already shown that its first entry is an existing directory.
                IList<string> files = e.Data.GetData("FileDrop") as IList<string>;
                this.GoToDiscPlayback(files.FirstOrDefault());
                return;
            }

            // This branch follows the same steps as OpenFile: on a 64-bit OS it hands off to the
            // external player, otherwise it plays in-process from a playlist of the file's folder.
            string fileName = this.IsSupportedVideoFile(e);
            if (!string.IsNullOrEmpty(fileName))
            {
                currentSelectedFileName = fileName;
                string dirName = Path.GetDirectoryName(fileName);

                GetAllVideoFiles(dirName);

                if (Environment.Is64BitOperatingSystem)
                {
                    if (ActivePlaybackController != null)
                    {
                        if (ActivePlaybackController is DiscPlaybackController)
                        {
                            var discPlaybackViewModelLazy = CompositionHelper.Default.Container.GetExport<DiscPlaybackViewModel>();
                            discPlaybackViewModelLazy.Value.CloseChildWindow();
                            discPlaybackViewModelLazy.Value.ReturnToDiscBrowsingView(false, false);
                        }
                        ActivePlaybackController.Stop();
                    }

                    RunEllemexFilePlayer(currentSelectedFileName);
                    return;
                }
                else
                {
                    var discPlaybackViewModelLazy = CompositionHelper.Default.Container.GetExport<DiscPlaybackViewModel>();
                    if (ActivePlaybackController != null)
                    {
                        if (ActivePlaybackController is DiscPlaybackController && ActivePlaybackController.CurrentItem == null)
                        {
                            discPlaybackViewModelLazy.Value.ReturnToDiscBrowsingView(false, false);
                        }
                        if (ActivePlaybackController is DiscPlaybackController)
                        {
                            discPlaybackViewModelLazy.Value.CloseChildWindow();
                        }
                        ActivePlaybackController.Stop();
                    }

                    bool isVideoPlayback = ActivePlaybackController is VideoPlaybackController;
                    if (!(Locator.GetCurrentView() is VideoPlaybackView))
                        Locator.setMainView(new VideoPlaybackView());

                    var videos = CollectionViewSource.GetDefaultView(this.allVideos);
                    videos.MoveCurrentTo(this.allVideos.FirstOrDefault(item => item.Uri.LocalPath == currentSelectedFileName));

                    VideoPlaybackViewModel videoPlaybackViewModel = CompositionHelper.Default.Container.GetExportedValue<VideoPlaybackViewModel>();

                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (isVideoPlayback) System.Threading.Thread.CurrentThread.Join(1000);
                        videoPlaybackViewModel.Play(videos);
                    }));
                }
                return;
            }

            // Last case: an .nrg image is mounted through OpenNrgFile. Anything else is ignored.
            fileName = this.IsNrgFile(e);
            if (!string.IsNullOrEmpty(fileName))
            {
                GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Drag drop image file");
                OpenNrgFile(fileName);
            }
        }

        /// <summary>
        /// Opens a disc folder or an .nrg image as Drop opens a dropped one (a second instance's command line)
        /// </summary>
        public void OpenDroppedItem(string fileName)
        {
            // A folder is used only if it exists and its DiscInfo reports a video disc. Otherwise
            // only the .nrg extension is checked, and any other path is ignored.
            if (Directory.Exists(fileName) && new DiscInfo(fileName).ApplicationType.IsVideodisc())
            {
                GoToDiscPlayback(fileName);
            }
            else if (string.Compare(Path.GetExtension(fileName), ".nrg", true) == 0)
            {
                OpenNrgFile(fileName);
            }
        }

        /// <summary>
        /// The same mount sequence as OpenImageFile, without a dialog. Any earlier mount is
        /// released, the new drive is recorded, and disc browsing opens only for a recognized disc
        /// type. A mount failure sets IsOpenNrgFailed.
        /// </summary>
        private void OpenNrgFile(string fileName)
        {
            DVDPlayerHelper.IsOpenNrgFailed = false;

            if (!string.IsNullOrEmpty(DVDPlayerHelper.DvdEnumDiscDrive))
            {
                MelmeVel.MelmeVelProxy.Ellemex_UnMount(DVDPlayerHelper.DvdEnumDiscDrive);
                DVDPlayerHelper.DvdEnumDiscDrive = "";
            }

            System.Text.StringBuilder driveLetter = new System.Text.StringBuilder(MAX_PATH);
            if (MelmeVel.MelmeVelProxy.Ellemex_RunCDEmu(fileName, driveLetter, MAX_PATH) == true)
            {
                string drive_letter = driveLetter.ToString();
                DVDPlayerHelper.DvdEnumDiscDrive = drive_letter;
                if (MelmeVel.MelmeVelProxy.Ellemex_GetDiscType(drive_letter) > 0)
                {
                    GoToDiscPlayback(drive_letter);
                    return;
                }
            }
            else
            {
                DVDPlayerHelper.IsOpenNrgFailed = true;
            }
        }

        #region Implementation of IExtendDropTarget

        /// <summary>
        /// Accepts every target item. Filtering of the dragged data happens in CanDrop.
        /// </summary>
        public bool CanDropToTargetItem(DragEventArgs e, object targetItem, int data)
        {
            return true;
        }

        #endregion

        #endregion

        private async Task open(string Name, string id)
        {
        }

        private void BurningRomMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Task.Run(() => open("<burning-rom-package-family-name>", "<burning-rom-product-id>"));
        }

        private void BurningRom365MenuItem_Click(object sender, RoutedEventArgs e)
        {
            Task.Run(() => open("<burning-rom-subscription-package-family-name>", "<burning-rom-subscription-product-id>"));
        }

        private void DuplicateMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Task.Run(() => open("<duplicate-manager-package-family-name>", "<duplicate-manager-product-id>"));
        }

        private void RecodeMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Task.Run(() => open("<recode-package-family-name>", "<recode-product-id>"));
        }

        private void Recode365MenuItem_Click(object sender, RoutedEventArgs e)
        {
            Task.Run(() => open("<recode-subscription-package-family-name>", "<recode-subscription-product-id>"));
        }

        private void VideoMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Task.Run(() => open("<video-package-family-name>", "<video-product-id>"));
        }

        private void BackItUpMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Task.Run(() => open("<backitup-package-family-name>", "<backitup-product-id>"));
        }

        /// <summary>
        /// After an A-B repeat splitter is dragged, hides both tooltips and has the disc controller
        /// recompute the A and B points from the slider grid's column widths. Controllers other
        /// than disc playback are ignored.
        /// </summary>
        private void GridSplitter_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var discPlaybackController = CurrentPlaybackViewModel.Controller as DiscPlaybackController;
            if (discPlaybackController != null)
            {
                discPlaybackController.RepeatATooltipVisible = Visibility.Hidden;
                discPlaybackController.RepeatBTooltipVisible = Visibility.Hidden;
                discPlaybackController.RefreshABPoint(sliderGrid.ColumnDefinitions);
            }
        }

        /// <summary>
        /// Shows the A marker's tooltip while its splitter is pressed. GridSplitter_MouseUp hides
        /// it again.
        /// </summary>
        private void GridSplitterA_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var discPlaybackController = CurrentPlaybackViewModel.Controller as DiscPlaybackController;
            if (discPlaybackController != null)
            {
                discPlaybackController.RepeatATooltipVisible = Visibility.Visible;
            }
        }

        /// <summary>
        /// Shows the B marker's tooltip while its splitter is pressed. GridSplitter_MouseUp hides
        /// it again.
        /// </summary>
        private void GridSplitterB_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var discPlaybackController = CurrentPlaybackViewModel.Controller as DiscPlaybackController;
            if (discPlaybackController != null)
            {
                discPlaybackController.RepeatBTooltipVisible = Visibility.Visible;
            }
        }

        /// <summary>
        /// Updates the controller's column layout on every mouse move during a splitter drag, so
        /// the markers follow the pointer.
        /// </summary>
        private void GridSplitter_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            var discPlaybackController = CurrentPlaybackViewModel.Controller as DiscPlaybackController;
            if (discPlaybackController != null)
            {
                discPlaybackController.RefreshColumns(sliderGrid.ColumnDefinitions);
            }
        }

        #region Mouse event handlers

        /// <summary>
        /// The window is found from the sender through Window.GetWindow, so the handler does
        /// nothing when the button is not in a window.
        /// </summary>
        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(sender as DependencyObject);
            if (window == null)
            {
                return;
            }

            window.WindowState = WindowState.Minimized;
            e.Handled = true;
        }

        /// <summary>
        /// Normal becomes Maximized, and any other state, Minimized included, becomes Normal.
        /// </summary>
        private void MaximizeButton_Click(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(sender as DependencyObject);
            if (window == null)
            {
                return;
            }

            window.WindowState = window.WindowState == WindowState.Normal
                                        ? WindowState.Maximized
                                        : WindowState.Normal;

            e.Handled = true;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(sender as DependencyObject);
            if (window == null)
            {
                return;
            }

            window.Close();
            e.Handled = true;
        }

        /// <summary>
        /// A left double-click on the title bar toggles between maximized and normal and marks the
        /// event handled.
        /// </summary>
        private void TitleBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                if (e.ClickCount == 2)
                {
                    WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Starts a drag of the borderless window from its title bar grid. Senders that are not a
        /// Grid are ignored.
        /// </summary>
        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var titleBar = sender as Grid;
            if (titleBar == null)
            {
                return;
            }

            var window = Window.GetWindow(titleBar);
            if (window == null)
            {
                return;
            }

            window.DragMove();
        }
        #endregion

        /// <summary>
        /// The Win32 MAX_PATH length, used as the capacity of the drive-letter buffer passed to the
        /// image mount call.
        /// </summary>
        const int MAX_PATH = 260;

        /// <summary>
        /// Runs on the dispatcher. The license wrapper reports whether a download is needed, and if
        /// so update.xml in the temp folder's Update&lt;app id&gt; subfolder supplies the version,
        /// force flag and release note. For a version newer than the running one, IsUpdateAvailable
        /// is set and the dialog appears when requested, forced, or not yet shown for that version.
        /// Accepting launches with the launch arguments and shuts down. The file is deleted after
        /// reading, and early returns leave it in place.
        /// </summary>
        private void CheckAndShowNewVersionDetailInfoDialog(bool mustShowDialog)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(
                    () =>
             {
                 bool isMustUpdate = false;
                 bool isNeedDownload = TorsaLia.EllemexLicenseWrap.License_CheckUpdate((int)EllemexAppId, isMustUpdate);

                 if (!isNeedDownload)
                     return;
                 string updateXml = Path.Combine(Path.GetTempPath(), @"Ellemex\Update" + (int)EllemexAppId + "\\update.xml");
                 if (!File.Exists(updateXml))
                     return;
                 var fileHelper = new XMLFileHelper();
                 try
                 {
                     fileHelper.Load(updateXml);
                 }
                 catch (Exception)
                 {
                     return;
                 }
                 string forceStr = fileHelper.ReadItemValue("force");
                 if (!String.IsNullOrEmpty(forceStr))
                 {
                     // A "force" value of "true" in any letter case makes the update mandatory.
                     // Any other non-empty value leaves it optional.
                     isMustUpdate = String.Compare(forceStr, "true", StringComparison.OrdinalIgnoreCase) == 0 ? true: false;
                 }
                 string version = fileHelper.ReadItemValue("version");
                 string detailInfo = fileHelper.ReadItemValue("releaseNote");
                 bool isNeedUpdate = IsNeedUpdate(version, Application.ResourceAssembly.GetName().Version.ToString());


                 if (isNeedDownload && isNeedUpdate && !String.IsNullOrEmpty(version))
                 {
                     IsUpdateAvailable = true;

                     // Example: a background check for 2.0 with 1.9 stored in the registry shows
                     // the dialog and stores 2.0. The next background check for 2.0 only sets
                     // IsUpdateAvailable.
                     bool autoShowDlg = mustShowDialog || isMustUpdate;
                     if (!autoShowDlg)
                     {
                         string lastNotifiedVersion = GetLastShowUpdateVersion();
                         if (!version.Equals(lastNotifiedVersion))
                         {
                             autoShowDlg = true;
                             SetLastShowUpdateVersion(version);
                         }
                     }

                     if (autoShowDlg)
                     {
                         // The dialog is posted again to the application dispatcher and shown
                         // modally, owned by this window.
                         EllemexApplication.Current.Dispatcher.BeginInvoke(new Action(() =>
                         {
                             var updateDialog = new UpgradeDialog((EllemexApplicationId)EllemexAppId, isMustUpdate, version, detailInfo);
                             updateDialog.Owner = this;
                             var dialogResult = updateDialog.ShowDialog();
                             if (dialogResult == true)
                             {
                                 ObvoRioHelper.LaunchEllemexStart(this.EllemexStartArguments);
                                 Application.Current.Shutdown();
                             }
                         }));
                     }
                 }
                 else
                 {
                     IsUpdateAvailable = false;
                 }
                 File.Delete(updateXml);
             }));
        }

        private bool IsNeedUpdate(string newVersion, string curVersion)
        {
            if (!String.IsNullOrEmpty(newVersion) && !String.IsNullOrEmpty(curVersion))
            {
                Version version0 = new System.Version(newVersion);
                Version version1 = new System.Version(curVersion);
                if (version0 > version1)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// CreateSubKey opens the key under HKEY_CURRENT_USER or creates it. A missing value gives
        /// null and an error gives an empty string, and neither equals a real version, so the
        /// dialog is then shown.
        /// </summary>
        private String GetLastShowUpdateVersion()
        {
            try
            {
                using (RegistryKey ellemexRegistry = Registry.CurrentUser.CreateSubKey(ObvoRioRegistryKey))
                {
                    return ellemexRegistry.GetValue(KeyLastShowUpdateVersion) as String;
                }
            }
            catch (Exception)
            {
            }
            return String.Empty;
        }

        /// <summary>
        /// Write errors are ignored, so when the write fails the same version triggers the dialog
        /// again on the next check.
        /// </summary>
        private void SetLastShowUpdateVersion(String value)
        {
            try
            {
                using (RegistryKey ellemexRegistry = Registry.CurrentUser.CreateSubKey(ObvoRioRegistryKey))
                {
                    ellemexRegistry.SetValue(KeyLastShowUpdateVersion, value);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}

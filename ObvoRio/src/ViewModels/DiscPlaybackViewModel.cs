/*
 * Runs disc playback for the player screen. It starts a disc through DiscPlaybackController,
 * listens to the controller's PropertyChanged notifications and turns them into menu lists
 * (titles, chapters, audio, subtitles, angles, secondary streams, video size, video tuner), state
 * icons, tooltips and on-screen text. A start goes from StartPlayback to the controller's
 * StartDiscPlayback behind a busy dialog. The IsPlaybackInitialized notification then runs
 * InitializeFinished, which applies settings and calls Play. Errors, stops and the back button
 * leave through ReturnToDiscBrowsingView or ExitCurrentScreen, both ending in OnDeactivated, whose
 * bookmark and stop depend on the isStopped, isGobackCalled and isIgnoreBookmark flags, so those
 * must be set before it runs. Trial and promotion mask windows are owned by the full-screen window
 * or the main window and are recreated when full screen ends, while playback time and
 * review-prompt state persist in the current user's registry.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using PlaybackLibrary;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using ObvoRio.Controls;
using ObvoRio.Dialogs;
using ObvoRio.Helper;
using ObvoRio.Models;
using ObvoRio.Properties;
using EvdaZa;
using EvdaZa.Extensions;
using EvdaZa.Helper;
using ObvoRio.Views;
using Ellemex.Framework.Wpf;
using System.Windows.Interop;
using System.Windows.Threading;
using MelmeVel;
using System.IO;
using System.Globalization;
using Ellemex.DVDPlayerManager;
using System.Windows.Controls;
using ObvoRio.Playback;
using ObvoRio.Resources;

namespace ObvoRio.ViewModels
{
    /// <summary>
    /// Contains playback information of an specify item, and manages the state transition of MediaPlayerState.
    /// </summary>
    [Export]
    public class DiscPlaybackViewModel : ViewModelBase, IPlaybackViewModel
    {
        #region Constants

        public const string ContractName = "Disc." + "DiscPlaybackViewModel";

        /// <summary>
        /// Total playback time that must pass before the review prompt may appear. It starts at one
        /// hour, can be replaced in the constructor by the value stored in the registry, and
        /// ShowReviewDialog raises it from 1 to 8 hours and from 8 to 24 hours after each prompt.
        /// </summary>
        private TimeSpan ShowTime = new TimeSpan(1, 0, 0);
        /// <summary>
        /// Window title that FindWindow searches for when the controller reports the license dialog
        /// open during full screen, so that dialog can be brought to the foreground.
        /// </summary>
        private const string CPRMLicenseDialogTitle = "CPRM License Download";
        /// <summary>
        /// Property names that the controller raises through PropertyChanged.
        /// playbackController_PropertyChanged and SetCurrentActiveMenuItem compare against them
        /// with ordinal string equality, so each must match the controller's property name exactly
        /// or the notification is ignored. propertyNameSecondaryAudio and
        /// propertyNameSecondaryAudioStreams hold the same text, as do the secondary video pair, so
        /// such a notification is taken by whichever branch tests it first.
        /// </summary>
        private const string propertyNameTitles = "Titles", propertyNameSubTitles = "Subtitles", propertyNameSubtitleStyles = "SubtitleStyles", propertyNameAudioStreams = "AudioStreams", propertyNameAngles = "Angles", propertyNameSecondaryAudio = "SecondaryAudioStreams", propertyNameSecondaryVideo = "SecondaryVideoStreams"
            , propertyNameTitleNumber = "CurrentTitleNumber", propertyNameChapterNumber = "CurrentChapterNumber", propertyNameCurrentAudioIndex = "CurrentAudioIndex", propertyNameCurrentSecondaryAudioIndex = "CurrentSecondaryAudioIndex", propertyNameCurrentSecondaryVideoIndex = "CurrentSecondaryVideoIndex",
            propertyNameCurrentSubtitleIndex = "CurrentSubtitleIndex", propertyNameCurrentAngleIndex = "CurrentAngleIndex", propertyNameErrorCode = "ErrorCode", propertyNameInitalFinished = "IsPlaybackInitialized", propertyNameMediaPlayerState = "MediaPlayerState", propertyNamePlaySpeed = "Speed",
             propertyNameCurrentPlayerRenderingMode = "CurrentPlayerRenderingMode", propertyNamePlayerRenderingModes = "PlayerRenderingModes", propertyNameIsSubtitleEnabled = "IsSubtitleEnabled", propertyNameIsSecondaryVideoOn = "IsSecondaryVideoOn", propertyNameIsSecondaryAudioOn = "IsSecondaryAudioOn", 
             propertyNameSecondaryVideoStreams = "SecondaryVideoStreams", propertyNameSecondaryAudioStreams = "SecondaryAudioStreams", propertyNameAudioCodecInfo = "CurrentAudioCodecInfo",propertyNameVideoStreamInfo = "CurrentVideoStreamInfo", propertyNameIsTransiting = "IsTransiting", propertyNameUserOperationUnavailable = "IsUserOperationUnavailable",
             propertyNameIsCPRMLicenseDialogOpened = "IsCPRMLicenseDialogOpened";
        private const int VolumeStepCount = 10;
        #endregion

        #region Fields

        /// <summary>
        /// The disc-type flags are dependency properties so the view can bind to them.
        /// CheckDiscTypeInformation sets all five from one media item whenever a start begins.
        /// </summary>
        public static readonly DependencyProperty DiscTypeProperty = DependencyProperty.Register("DiscType", typeof(MediaDiscType), typeof(DiscPlaybackViewModel));
        public static readonly DependencyProperty IsDVDDiscProperty = DependencyProperty.Register("IsDVDDisc", typeof(bool), typeof(DiscPlaybackViewModel));
        public static readonly DependencyProperty IsBDDiscProperty = DependencyProperty.Register("IsBDDisc", typeof(bool), typeof(DiscPlaybackViewModel));
        public static readonly DependencyProperty IsAVCHDDiscProperty = DependencyProperty.Register("IsAVCHDDisc", typeof(bool), typeof(DiscPlaybackViewModel));
        public static readonly DependencyProperty IsVideoCompactDiscProperty = DependencyProperty.Register("IsVideoCompactDisc", typeof(bool), typeof(DiscPlaybackViewModel));
        public static readonly DependencyProperty OnscreenVideoDescriptionProperty = DependencyProperty.Register("OnscreenVideoDescription", typeof(string), typeof(DiscPlaybackViewModel));
        public static readonly DependencyProperty OnscreenAudioDescriptionProperty = DependencyProperty.Register("OnscreenAudioDescription", typeof(string), typeof(DiscPlaybackViewModel));
        public static readonly DependencyProperty FullScreenWindowProperty = DependencyProperty.Register("FullScreenWindow", typeof(Window), typeof(DiscPlaybackViewModel));
        public static readonly DependencyProperty RewindToolTipProperty = DependencyProperty.Register("RewindToolTip", typeof(string), typeof(DiscPlaybackViewModel));
        public static readonly DependencyProperty FastForwardToolTipProperty = DependencyProperty.Register("FastForwardToolTip", typeof(string), typeof(DiscPlaybackViewModel));
        public static readonly DependencyProperty PlaybackStateIconProperty = DependencyProperty.Register("PlaybackStateIcon", typeof(BitmapImage), typeof(DiscPlaybackViewModel));
        public static readonly DependencyProperty PlaybackStateDownIconProperty = DependencyProperty.Register("PlaybackStateDownIcon", typeof(BitmapImage), typeof(DiscPlaybackViewModel));
        public static readonly DependencyProperty PlaybackSpeedProperty = DependencyProperty.Register("PlaybackSpeed", typeof(string), typeof(DiscPlaybackViewModel));
        public static readonly DependencyProperty IsFeedbackAtTopProperty = DependencyProperty.Register("IsFeedbackAtTop", typeof(bool), typeof(DiscPlaybackViewModel));
        public static readonly DependencyProperty IsFeedbackAtBottomProperty = DependencyProperty.Register("IsFeedbackAtBottom", typeof(bool), typeof(DiscPlaybackViewModel));
        /// <summary>
        /// Defaults to true. CheckVideoSizeAgainstRenderingSurface recomputes it from the current
        /// video resolution and the container size.
        /// </summary>
        public static readonly DependencyProperty DoesVideoFitInRenderingSurfaceContainerProperty = DependencyProperty.Register("DoesVideoFitInRenderingSurfaceContainer", typeof(bool), typeof(DiscPlaybackViewModel), new UIPropertyMetadata(true));
        /// <summary>
        /// Width and height share one change callback, so a resize in either direction re-checks
        /// whether the video still fits and may switch fit-to-screen on.
        /// </summary>
        public static readonly DependencyProperty RenderingSurfaceContainerWidthProperty = DependencyProperty.Register("RenderingSurfaceContainerWidth", typeof(double), typeof(DiscPlaybackViewModel), new UIPropertyMetadata(new PropertyChangedCallback(RenderingSurfaceContainerSize_Changed)));
        public static readonly DependencyProperty RenderingSurfaceContainerHeightProperty = DependencyProperty.Register("RenderingSurfaceContainerHeight", typeof(double), typeof(DiscPlaybackViewModel), new UIPropertyMetadata(new PropertyChangedCallback(RenderingSurfaceContainerSize_Changed)));
        /// <summary>
        /// Registered under the name IsPauseVisible. The IsPauseVisible property at the end of the
        /// class reads and writes it, and TaskbarPauseCommand refreshes it each time its CanExecute
        /// is queried.
        /// </summary>
        public static readonly DependencyProperty PauseButtonVisible = DependencyProperty.Register("IsPauseVisible", typeof(bool), typeof(DiscPlaybackViewModel));

        /// <summary>
        /// Controller that owns the media player and raises the notifications this class routes.
        /// Dispose detaches from it, disposes it and sets the field to null.
        /// </summary>
        private DiscPlaybackController playbackController = new DiscPlaybackController();
        /// <summary>
        /// Created without a controller. The constructor attaches it to playbackController so
        /// volume and mute changes reach the player.
        /// </summary>
        private PlaybackVolumeControl playbackVolumeControl = new PlaybackVolumeControl(null);
        /// <summary>
        /// Each menu category starts empty with -1 indexes. The Add*Menu and Load* methods clear
        /// and refill it, and the Disc*List properties expose its Items to the view.
        /// </summary>
        private readonly DiscContextMenuCategory discTitlesList = new DiscContextMenuCategory(string.Empty, -1, -1);
        private readonly DiscContextMenuCategory discAudioTrackList = new DiscContextMenuCategory(string.Empty, -1, -1);
        private readonly DiscContextMenuCategory discSubtitleList = new DiscContextMenuCategory(string.Empty, -1, -1);
        private readonly DiscContextMenuCategory discSubtitleStyleList = new DiscContextMenuCategory(string.Empty, -1, -1);
        private readonly DiscContextMenuCategory discAngleList = new DiscContextMenuCategory(string.Empty, -1, -1);
        private readonly DiscContextMenuCategory discVideoSize = new DiscContextMenuCategory(string.Empty, -1, -1);
        private readonly DiscContextMenuCategory discSecondaryAudioTrackList = new DiscContextMenuCategory(string.Empty, -1, -1);
        private readonly DiscContextMenuCategory discSecondaryVideoList = new DiscContextMenuCategory(string.Empty, -1, -1);
        private readonly DiscContextMenuCategory discVideoTuner = new DiscContextMenuCategory(string.Empty, -1, -1);
        /// <summary>
        /// True only while ReturnToDiscBrowsingView runs, so the OnDeactivated call made from there
        /// saves no bookmark. A finally block clears it again.
        /// </summary>
        private bool isIgnoreBookmark;
        /// <summary>
        /// Set by GoBackCommand before ExitCurrentScreen runs. OnDeactivated saves a bookmark only
        /// while it is set and then clears it.
        /// </summary>
        private bool isGobackCalled;
        /// <summary>
        /// One-shot flag. When OnDeactivated finds it set, it clears it and skips both the bookmark
        /// and the controller stop, because the code that set it has already stopped playback or
        /// queued the stop: the stop command, device removal, exit, or trial expiry.
        /// </summary>
        private bool isStopped;
        /// <summary>
        /// Modal busy dialog shown while a disc loads or the controller reports a transition. It is
        /// created and closed only through the reference count in referenceOfBusyDialog.
        /// </summary>
        private BusyDialog busyDialog;
        private DiscMediaItem mediaItem;
        /// <summary>
        /// Filled once by InitPlaybackStateIcon. The icon methods index it directly, so every icon
        /// type they ask for must be added there.
        /// </summary>
        private Dictionary<PlaybackStateIconType, BitmapImage> playbackStateIconDictionary;
        /// <summary>
        /// Rendering mode sent to the player while fit-to-screen or full screen is on. When both
        /// are off, UpdateFitToScreen uses SourceSizeFlexible instead and leaves this value
        /// untouched.
        /// </summary>
        private PlayerRenderingMode renderingMode;
        private bool isFitToScreen;
        private bool isFullScreen;
        /// <summary>
        /// Set by InitializeFinished and cleared by OnDeactivated. OnActivated starts playback only
        /// while it is false, so re-activating a running player does not restart the disc.
        /// </summary>
        private bool isPlaybackStarted;
        private bool isOnscreenDisplayVisible;
        private bool isChildWindowClosing;
        /// <summary>
        /// Busy dialog reference count, changed only with Interlocked. The dialog opens when the
        /// count goes from 0 to 1 and closes when it drops back to 0, so every open must be paired
        /// with one close.
        /// </summary>
        private int referenceOfBusyDialog;
        /// <summary>
        /// Cleared only for the duration of ToggleRenderingMode. That way, switching fit-to-screen
        /// on there does not reapply the older stored renderingMode over a mode the caller has just
        /// set.
        /// </summary>
        private bool isUsePreviousRenderingMode = true;
        /// <summary>
        /// Last values pushed to the controller. settings_PropertyChanged forwards a hardware
        /// acceleration or deinterlacing change only when the new setting differs from the cached
        /// one.
        /// </summary>
        private bool hardwareAcceleration = Settings.Default.PlayerHardwareAcceleration;
        private PlayerDeinterlacingMode deinterlacingMode = Settings.Default.PlayerDeinterlacingMode;
        /// <summary>
        /// Browsing view model, resolved from the composition container the first time Value is
        /// read. It is used to show error dialogs and to reset the selected disc.
        /// </summary>
        private readonly Lazy<DiscBrowsingViewModel> lazyDiscBrowsingViewModel = CompositionHelper.Default.Container.GetExport<DiscBrowsingViewModel>();
        /// <summary>
        /// Trial mask over the player, created by DisplayMaskWindow. It is closed and nulled when
        /// full screen ends, on deactivation, on the return to browsing and on exit.
        /// </summary>
        private MaskWindow maskWindow;
        /// <summary>
        /// Promotion mask shown while paused. It is created by DisplayPromotionMaskWindow and
        /// closed as soon as the player leaves the paused state.
        /// </summary>
        private PromotionMaskWindow promotionMaskWindow;

        /// <summary>
        /// Playback time summed across sessions. The constructor loads it from the registry, and
        /// ShowReviewDialog adds the latest session, resets it after a prompt and saves it back.
        /// </summary>
        public TimeSpan totalPlaybackTime;
        /// <summary>
        /// Stamped when a start or restart is requested. ShowReviewDialog adds the time elapsed
        /// since this moment to totalPlaybackTime.
        /// </summary>
        public DateTime playbackBeginTime;
        #endregion

        #region Constructors

        
        /// <summary>
        /// Subscribes to device removal, settings, power, controller and main-window closing
        /// events; Dispose removes each of them. It also copies the on-screen display setting into
        /// the controller, loads the icons and the user-rated flag, and reads the stored playback
        /// total and review threshold.
        /// </summary>
        public DiscPlaybackViewModel(): base() 
        {
            DeviceAdapter.DeviceRemoved += DeviceAdapter_DeviceRemoved;
            OnscreenDisplayMode = OnscreenDisplayMode.AlphaMixer;
            IsOnscreenDisplayVisible = Settings.Default.IsOSDEnabled;
            // The controller's stream and codec info updates are switched on together with the
            // on-screen display. ToggleOnscreenDisplay keeps the two in step afterwards.
            playbackController.IsUpdateVideoAndAudioStreamEnabled = IsOnscreenDisplayVisible;
            playbackController.PropertyChanged += playbackController_PropertyChanged;
            Settings.Default.PropertyChanged += settings_PropertyChanged;
            PowerManagement.SystemSuspending += PowerManagement_SystemSuspending;
            InitPlaybackStateIcon();
            playbackVolumeControl.SetPlaybackController(playbackController);
            IsUserRated = GetIsUserRated();
            IsShowPromotionMaskWindow = false;
            // Both registry values are TimeSpan strings; for example, "02:30:00" parses to 2.5
            // hours. Any parse failure is swallowed, which leaves totalPlaybackTime at zero and
            // ShowTime at one hour if it had not yet been replaced.
            try
            {
                string time = GetPlaybackTime();
                if(!time.IsNullOrEmpty())
                {
                    totalPlaybackTime = TimeSpan.Parse(time);
                }
                if(!GetShowTime().IsNullOrEmpty())
                {
                    ShowTime = TimeSpan.Parse(GetShowTime());
                }
            }
            catch(Exception)
            {
            }
            // A zero threshold would make the review condition true after any playback, so it
            // falls back to one hour.
            if (ShowTime == TimeSpan.Zero)
            {
                ShowTime = new TimeSpan(1, 0, 0);
            }

            // Guarded because the application or its main window may not exist yet when this
            // instance is composed.
            if (EllemexApplication.Current != null && EllemexApplication.Current.MainWindow != null)
            {
                EllemexApplication.Current.MainWindow.Closing += MainWindow_Closing;
            }
        }

        void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (CurrentView != null)
            {
                if (CurrentView as DiscPlaybackView != null)
                {
                }
            }
        }

        /// <summary>
        /// Runs once, after the store license state has loaded. It is posted to the UI dispatcher
        /// and first unsubscribes itself. If a trial mask exists, an expired trial stops the title
        /// and forces the mask visible; otherwise the mask is hidden. In both cases a missing
        /// connection is reported in a message box, owned by the mask while the mask is visible so
        /// the box appears above it.
        /// </summary>
        private void Instance_initialized(object sender, EventArgs e)
        {
            // UI changes must be performed on the UI thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    StoreLicenseHelper.Instance.initialized -= Instance_initialized;
                    if (maskWindow != null)
                    {
                        if (StoreLicenseHelper.Instance.IsTrialExpired)
                        {
                            // Marks the stop as already done, so the next OnDeactivated neither
                            // saves a bookmark nor stops the controller a second time.
                            isStopped = true;
                            playbackController.StopTitle();
                            maskWindow.UpdateVisibility(true);                           
                            if (StoreLicenseHelper.Instance.IsNoInternet)
                            {
                                Thread.Sleep(500);
                                string warningMessage = Strings.IDS_NO_CONNECTION + "\r\n" + Strings.IDS_NO_CONNECTION_MESSAGE;
                                if (maskWindow.IsVisible)
                                {
                                    UXMessageBox.Show(maskWindow, warningMessage, Strings.IDS_NO_CONNECTION, MessageBoxButton.OK);
                                }
                                else
                                {
                                    UXMessageBox.Show(warningMessage, Strings.IDS_NO_CONNECTION, MessageBoxButton.OK);
                                }
                            }
                        }
                        else
                        {
                            maskWindow.UpdateVisibility(false);
                            if (StoreLicenseHelper.Instance.IsNoInternet)
                            {
                                Thread.Sleep(500);
                                string warningMessage = Strings.IDS_NO_CONNECTION + "\r\n" + Strings.IDS_NO_CONNECTION_MESSAGE;
                                if (maskWindow.IsVisible)
                                {
                                    UXMessageBox.Show(maskWindow, warningMessage, Strings.IDS_NO_CONNECTION, MessageBoxButton.OK);
                                }
                                else
                                {
                                    UXMessageBox.Show(warningMessage, Strings.IDS_NO_CONNECTION, MessageBoxButton.OK);
                                }
                            }
                        }
                    }
                }));
        }

        /// <summary>
        /// Raises change notifications for the store-derived properties, so bindings re-read
        /// StoreLicenseHelper after its state changes.
        /// </summary>
        public void UpdateStoreInfo()
        {
            ReportPropertyChanged("Is7DayFreeExpired");
            ReportPropertyChanged("Price");
            ReportPropertyChanged("FreeTrialDays");
            ReportPropertyChanged("TrailInformation");
        }

        public bool IsShowPromotionMaskWindow { get; set; }

        public MaskWindow MaskWindow
        {
            get { return maskWindow; }
            set { maskWindow = value; }
        }

        public PromotionMaskWindow PromotionMaskWindow
        {
            get { return promotionMaskWindow; }
            set { promotionMaskWindow = value; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Current main view from Locator. The repeated "is DiscPlaybackView" checks use it so that
        /// work runs only while the player screen is shown.
        /// </summary>
        public UIElement CurrentView
        {
            get { return Locator.GetCurrentView(); }
        }

        public string Title
        {
            get { return Strings.IDS_MAIN_VIEW_TITLE_DISCPLAYBACK; }
        }

        /// <summary>
        /// Disc title of the current item. It is empty before any item is set or when the disc has
        /// no title, and StartPlayback raises its change for each new item.
        /// </summary>
        public string Subtitle
        {
            get
            {
                if (mediaItem != null && !string.IsNullOrEmpty(mediaItem.DiscInfo.Title))
                {
                    return mediaItem.DiscInfo.Title;
                }

                return "";
            }
        }

        /// <summary>
        /// Local path of the current disc's Uri, or null before StartPlayback. It is compared with
        /// removed drives and passed along in the status events.
        /// </summary>
        public string DiscPath
        {
            get
            {
                if (mediaItem != null)
                {
                    return mediaItem.Uri.LocalPath;
                }
                else
                {
                    return null;
                }
            }
        }
        

        public DiscPlaybackController PlaybackController { get { return this.playbackController; } }

        public IList<DiscContextMenuSubitem> DiscTitlesList { get { return discTitlesList.Items; } }

        public IList<DiscContextMenuSubitem> DiscAudioTrackList { get { return discAudioTrackList.Items; } }

        public IList<DiscContextMenuSubitem> DiscSubtitleList { get { return discSubtitleList.Items; } }

        public IList<DiscContextMenuSubitem> DiscSubtitleStyleList { get { return discSubtitleStyleList.Items; } }

        public IList<DiscContextMenuSubitem> DiscAngleList { get { return discAngleList.Items; } }

        public IList<DiscContextMenuSubitem> DiscVideoSize { get { return discVideoSize.Items; } }

        public IList<DiscContextMenuSubitem> DiscVideoTuner { get { return discVideoTuner.Items; } }

        public IList<DiscContextMenuSubitem> DiscSecondaryAudioTrackList { get { return discSecondaryAudioTrackList.Items; } }

        public IList<DiscContextMenuSubitem> DiscSecondaryVideoList { get { return discSecondaryVideoList.Items; } }

        /// <summary>
        /// One-based caption of the current title; for example, title number 0 gives "1". It is
        /// empty when the titles menu returns null for that number.
        /// </summary>
        public string CurrentTitle
        {
            get
            {
                string titleCaption = string.Empty;
                if (discTitlesList[playbackController.CurrentTitleNumber] != null)
                {
                    titleCaption += (playbackController.CurrentTitleNumber + 1);
                }

                return titleCaption;
            }
        }

        /// <summary>
        /// One-based chapter caption; for example, chapter number 2 gives "3". It is empty unless
        /// the titles menu entry for the current title is a category and the chapter number is not
        /// negative.
        /// </summary>
        public string CurrentChapter
        {
            get
            {
                string chapterCaption = string.Empty;
                if (discTitlesList[playbackController.CurrentTitleNumber] is DiscContextMenuCategory contextMenu)
                {
                    int chapterNumber = playbackController.CurrentChapterNumber;
                    if (chapterNumber >= 0)
                    {
                        chapterCaption += (chapterNumber + 1);
                    }
                }

                return chapterCaption;
            }
        }

        public int TotalTitle
        {
            get
            {
                return playbackController.Titles.Count;
            }
        }

        public int TotalChapter
        {
            get
            {
                return playbackController.CurrentChaptersCount;
            }
        }

        /// <summary>
        /// True from StartPlayback or RestartPlayback until InitializeFinished or OnDeactivated
        /// runs. While it is true, further StartPlayback calls return at once and a Stopped state
        /// does not send the user back to browsing.
        /// </summary>
        public bool IsPlaybackInitializing { get; private set; }

        /// <summary>
        /// Setting this reapplies the rendering mode. Because masks are owned by the full-screen
        /// window while it exists, leaving full screen closes them and creates them again owned by
        /// the main window. DisplayMaskWindow still skips the trial mask when the user owns a
        /// subscription, and the promotion mask is recreated without picking a new app.
        /// </summary>
        public bool IsFullScreen
        {
            get { return isFullScreen; }
            private set
            {
                isFullScreen = value;
                UpdateFitToScreen();
                ReportPropertyChanged("IsFullScreen"); if (maskWindow != null && isFullScreen == false)
                {
                    maskWindow.Close();
                    maskWindow = null;

                    DisplayMaskWindow(false);
                }

                if (promotionMaskWindow != null && isFullScreen == false)
                {
                    promotionMaskWindow.Close();
                    promotionMaskWindow = null;

                    DisplayPromotionMaskWindow(false);
                }
            }
        }

        /// <summary>
        /// Stored in CommonSettings and saved immediately on a change. An unchanged value neither
        /// notifies nor saves.
        /// </summary>
        public bool IsAlwaysOnTop
        {
            get
            {
                return CommonSettings.Instance.IsAlwaysOnTop;
            }
            set
            {
                if (CommonSettings.Instance.IsAlwaysOnTop != value)
                {
                    CommonSettings.Instance.IsAlwaysOnTop = value;
                    ReportPropertyChanged("IsAlwaysOnTop");
                    CommonSettings.Instance.Save();
                }
            }
        }

        /// <summary>
        /// A change reapplies rendering through UpdateFitToScreen.
        /// CheckVideoSizeAgainstRenderingSurface forces it on when the video is larger than its
        /// container.
        /// </summary>
        public bool IsFitToScreen
        {
            get { return isFitToScreen; }
            set
            {
                if (this.isFitToScreen != value)
                {
                    this.isFitToScreen = value;
                    UpdateFitToScreen();
                    ReportPropertyChanged("IsFitToScreen");
                }
            }
        }

        /// <summary>
        /// Each set calls UpdateFitToScreen, even when the value is unchanged. The stored mode
        /// reaches the player only while fit-to-screen or full screen is on.
        /// </summary>
        public PlayerRenderingMode RenderingMode
        {
            get { return renderingMode; }
            set
            {
                renderingMode = value;
                UpdateFitToScreen();
            }
        }

        /// <summary>
        /// Chooses what the player renders with. Full screen, or fit-to-screen while
        /// isUsePreviousRenderingMode is true, sends the stored renderingMode; both off sends
        /// SourceSizeFlexible. Fit on during ToggleRenderingMode sends nothing, so the mode the
        /// caller just set stays in place. It returns early once the controller is null, as it is
        /// after Dispose.
        /// </summary>
        private void UpdateFitToScreen()
        {
            if (Controller == null)
            {
                return;
            }
            if ((isFitToScreen && isUsePreviousRenderingMode) || isFullScreen)
            {
                Controller.SetRenderingMode(renderingMode);
            }
            else if (!isFitToScreen && !isFullScreen)
            {
                Controller.SetRenderingMode(PlayerRenderingMode.SourceSizeFlexible);
            }
        }

        public IVolumeControl VolumeControl
        {
            get { return playbackVolumeControl; }
        }

        public MediaDiscType DiscType
        {
            get { return (MediaDiscType)GetValue(DiscTypeProperty); }
            set { this.SetValue(DiscTypeProperty, value); }
        }

        public bool IsDVDDisc
        {
            get { return (bool)GetValue(IsDVDDiscProperty); }
            set { this.SetValue(IsDVDDiscProperty, value); }
        }

        public bool IsBDDisc
        {
            get { return (bool)GetValue(IsBDDiscProperty); }
            set { this.SetValue(IsBDDiscProperty, value); }
        }

        public bool IsAVCHDDisc
        {
            get { return (bool)GetValue(IsAVCHDDiscProperty); }
            set { this.SetValue(IsAVCHDDiscProperty, value); }
        }

        public bool IsVideoCompactDisc
        {
            get { return (bool)GetValue(IsVideoCompactDiscProperty); }
            set { this.SetValue(IsVideoCompactDiscProperty, value); }
        }

        public OnscreenDisplayMode OnscreenDisplayMode { get; set; }

        /// <summary>
        /// Raises its change on every set, not only when the value differs.
        /// </summary>
        public bool IsOnscreenDisplayVisible
        {
            get { return isOnscreenDisplayVisible; }
            set
            {
                isOnscreenDisplayVisible = value;
                ReportPropertyChanged("IsOnscreenDisplayVisible");
            }
        }

        public string OnscreenVideoDescription
        {
            get { return (string)GetValue(OnscreenVideoDescriptionProperty); }
            set { this.SetValue(OnscreenVideoDescriptionProperty, value); }
        }

        public string OnscreenAudioDescription
        {
            get { return (string)GetValue(OnscreenAudioDescriptionProperty); }
            set { this.SetValue(OnscreenAudioDescriptionProperty, value); }
        }

        public Window FullScreenWindow
        {
            get { return (Window)GetValue(FullScreenWindowProperty); }
            set { this.SetValue(FullScreenWindowProperty, value); }
        }

        public PlaybackErrorCode PlaybackError { get { return playbackController.ErrorCode; } }

        /// <summary>
        /// True from a disc start until InitializeFinished runs. Any code that clears it also calls
        /// TryCloseBusyDialog, which balances the dialog opened while it was true.
        /// </summary>
        private bool IsLoadingDisc { get; set; }

        /// <summary>
        /// Last transition state seen by ChangeTransitionState. It is kept so the busy dialog opens
        /// and closes only once per transition.
        /// </summary>
        private bool IsTransiting { get; set; }

        public DiscMediaItem MediaItem { get { return this.mediaItem; } }

        public string RewindToolTip
        {
            get { return (string)GetValue(RewindToolTipProperty); }
            set { SetValue(RewindToolTipProperty, value); }
        }

        public string FastForwardToolTip
        {
            get { return (string)GetValue(FastForwardToolTipProperty); }
            set { SetValue(FastForwardToolTipProperty, value); }
        }

        public BitmapImage PlaybackStateIcon
        {
            get { return (BitmapImage)GetValue(PlaybackStateIconProperty); }
            set { SetValue(PlaybackStateIconProperty, value); }
        }

        public BitmapImage PlaybackStateDownIcon
        {
            get { return (BitmapImage)GetValue(PlaybackStateDownIconProperty); }
            set { SetValue(PlaybackStateDownIconProperty, value); }
        }

        public string PlaybackSpeed
        {
            get { return (string)GetValue(PlaybackSpeedProperty); }
            set { SetValue(PlaybackSpeedProperty, value); }
        }

        public bool IsAlphaMixerModeSupported
        {
            get { return false; }
        }

        public bool IsFeedbackAtTop
        {
            get { return (bool)GetValue(IsFeedbackAtTopProperty); }
            set { SetValue(IsFeedbackAtTopProperty, value); }
        }

        public bool IsFeedbackAtBottom
        {
            get { return (bool)GetValue(IsFeedbackAtBottomProperty); }
            set { SetValue(IsFeedbackAtBottomProperty, value); }
        }

        public ObvoRio.Helper.AudioOutputMode LastAudioOutputMode { get; set; }

        public bool DoesVideoFitInRenderingSurfaceContainer
        {
            get { return (bool)GetValue(DoesVideoFitInRenderingSurfaceContainerProperty); }
            set { SetValue(DoesVideoFitInRenderingSurfaceContainerProperty, value); }
        }

        public double RenderingSurfaceContainerWidth
        {
            get { return (double)GetValue(RenderingSurfaceContainerWidthProperty); }
            set { SetValue(RenderingSurfaceContainerWidthProperty, value); }
        }

        public double RenderingSurfaceContainerHeight
        {
            get { return (double)GetValue(RenderingSurfaceContainerHeightProperty); }
            set { SetValue(RenderingSurfaceContainerHeightProperty, value); }
        }

        /// <summary>
        /// Fixed false and copied to the controller in StartPlayback.
        /// </summary>
        public bool IsVideoTunerSupported
        {
            get { return false; }
        }

        /// <summary>
        /// Read from the player instance on every get. The view learns of changes through
        /// UpdateMenuActive when the controller raises IsMenuActive.
        /// </summary>
        public bool IsMenuActive
        {
            get 
            { 
                return playbackController.MediaPlayerInstance.IsMenuActive; 
            }
        }

        public void UpdateMenuActive()
        {
            this.ReportPropertyChanged("IsMenuActive");
        }

        /// <summary>
        /// An expired trial gives the expiry message. Otherwise the expiration date, in the local
        /// short date format, is placed in the welcome string, with "?" when the date text is
        /// empty.
        /// </summary>
        public string TrailInformation
        {
            get
            {
                if(StoreLicenseHelper.Instance.IsTrialExpired)
                {
                    return Strings.IDS_EXPIRED_MESSAGE;
                }
                string expireDate = StoreLicenseHelper.Instance.ExpirationDate.LocalDateTime.ToShortDateString();
                return string.Format(Strings.IDS_WELCOME_MESSAGE2, expireDate.IsNullOrEmpty() ? "?" : expireDate);
            }
        }

        /// <summary>
        /// Puts the store price into the price string, using "?" when the store has no price text.
        /// </summary>
        public string Price
        {
            get
            {
                string price = (StoreLicenseHelper.Instance.Price.IsNullOrEmpty() ? "?" : StoreLicenseHelper.Instance.Price);
                return string.Format(Strings.IDS_PRICE, price);
            }
        }

        public string YearPrice
        {
            get
            {
                return StoreLicenseHelper.Instance.Price;
            }
        }

        /// <summary>
        /// Days left in the free period, counted as whole days to the expiry date plus one and
        /// capped at 7. The count replaces each "7" in the message text; for example, 3.5 days left
        /// gives (int)3.5 + 1 = 4. It is empty once the free period has expired.
        /// </summary>
        public string FreeTrialDays
        {
            get
            {
                if(!Is7DayFreeExpired)
                {
                    var totalDays = (int)(StoreLicenseHelper.Instance.Free7DayExpiredDate- DateTime.Now).TotalDays + 1;
                    if(totalDays > 7)
                    {
                        totalDays = 7;
                    }
                    return Strings.IDS_FREE_TRIAL.Replace("7", totalDays.ToString());
                }
                return "";
            }
        }

        public bool Is7DayFreeExpired
        {
            get
            {
                return StoreLicenseHelper.Instance.Is7DayFreeExpired;
            }
        }

        /// <summary>
        /// Loaded from the registry in the constructor and set to true by SetIsUserRated.
        /// ShowReviewDialog offers the prompt only while it is false.
        /// </summary>
        public bool IsUserRated
        {
            get;
            set;
        }
        #endregion

        #region Events

        /// <summary>
        /// Static events, so subscribers need no reference to the instance. MediaItemStatusChanged
        /// reports whether a disc path can be resumed, and PlaybackStatusChanged reports resume
        /// requests and leaving the player view.
        /// </summary>
        public static event EventHandler<MediaItemStatusChangedEventArgs> MediaItemStatusChanged;
        public static event EventHandler<PlaybackStatusChangedEventArgs> PlaybackStatusChanged;

        /// <summary>
        /// Shared callback for both container size properties. The sender is the view model whose
        /// container changed size.
        /// </summary>
        private static void RenderingSurfaceContainerSize_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((DiscPlaybackViewModel)sender).CheckVideoSizeAgainstRenderingSurface();
        }

        /// <summary>
        /// Handling is posted to the UI dispatcher, so it runs on the UI thread after this handler
        /// returns. A null argument is ignored there.
        /// </summary>
        private void settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (e != null)
                    {
                        if (e.PropertyName.Equals("PlayerRenderingMode", StringComparison.OrdinalIgnoreCase))
                        {
                            // A new rendering mode is sent straight to the player.
                            // ToggleRenderingMode then sets fit-to-screen from the auto-start
                            // setting without reapplying the older stored renderingMode.
                            Controller.SetRenderingMode(Settings.Default.PlayerRenderingMode);
                            ToggleRenderingMode(Settings.Default.IsFitToScreenAutoStartEnabled);
                        }
                        if (e.PropertyName.Equals("PlayerHardwareAcceleration", StringComparison.OrdinalIgnoreCase))
                        {
                            if (hardwareAcceleration != Settings.Default.PlayerHardwareAcceleration)
                            {
                                hardwareAcceleration = Settings.Default.PlayerHardwareAcceleration;
                                Controller.SetHardwareAcceleration(hardwareAcceleration);
                            }
                        }
                        if (e.PropertyName.Equals("PlayerDeinterlacingMode", StringComparison.OrdinalIgnoreCase))
                        {
                            if (deinterlacingMode != Settings.Default.PlayerDeinterlacingMode)
                            {
                                deinterlacingMode = Settings.Default.PlayerDeinterlacingMode;
                                Controller.SetDeinterlacing(deinterlacingMode);
                            }
                        }
                        // Any other setting may be a video tuner switch.
                        // CheckVideoTunerModeChanged updates the matching tuner menu entry and
                        // ignores all other names.
                        CheckVideoTunerModeChanged(e.PropertyName);
                    }
                }));
        }

        /// <summary>
        /// Routes each controller notification by property name to the method that rebuilds a menu,
        /// moves a selection or updates icons and text. Most branches return once they have handled
        /// the name. IsMenuActive is matched by a literal string and the rest by the constants
        /// above.
        /// </summary>
        void playbackController_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsMenuActive")
            {
                UpdateMenuActive();
            }
            else
            {
                if (e.PropertyName == propertyNameTitles)
                {
                    AddTitleMenu();
                    return;
                }

                if (e.PropertyName == propertyNameAudioStreams)
                {
                    AddAudioMenu();
                    return;
                }

                if (e.PropertyName == propertyNameCurrentAudioIndex
                    || e.PropertyName == propertyNameCurrentSecondaryAudioIndex
                    || e.PropertyName == propertyNameCurrentSecondaryVideoIndex)
                {
                    SetCurrentActiveMenuItem(e.PropertyName);
                    return;
                }

                if (e.PropertyName == propertyNameSubTitles)
                {
                    AddSubtitleMenu();
                    return;
                }

                if (e.PropertyName == propertyNameAngles)
                {
                    AddAngleMenu();
                    return;
                }

                if (e.PropertyName == DiscPlaybackViewModel.propertyNameSecondaryAudio)
                {
                    AddSecondaryAudioMenu();
                    return;
                }

                if (e.PropertyName == DiscPlaybackViewModel.propertyNameSecondaryVideo)
                {
                    AddSecondaryVideoMenu();
                    return;
                }

                // A chapter or title change also refreshes the caption bindings and re-checks
                // whether the video fits its container.
                if (e.PropertyName == propertyNameChapterNumber)
                {
                    SetCurrentActiveMenuItem(e.PropertyName);
                    ReportPropertyChanged("CurrentChapter");
                    CheckVideoSizeAgainstRenderingSurface();
                    return;
                }

                if (e.PropertyName == propertyNameTitleNumber)
                {
                    SetCurrentActiveMenuItem(e.PropertyName);
                    ReportPropertyChanged("CurrentTitle");
                    ReportPropertyChanged("TotalChapter");
                    CheckVideoSizeAgainstRenderingSurface();
                    return;
                }

                if (e.PropertyName == propertyNameCurrentSubtitleIndex
                    || e.PropertyName == propertyNameCurrentAngleIndex
                    || e.PropertyName == propertyNameCurrentPlayerRenderingMode)
                {
                    SetCurrentActiveMenuItem(e.PropertyName);
                    return;
                }

                if (e.PropertyName == propertyNamePlayerRenderingModes)
                {
                    LoadVideoSizeModes();
                    return;
                }

                if (e.PropertyName == propertyNameErrorCode)
                {
                    ProcessPlaybackError();
                    return;
                }

                // Runs InitializeFinished only when the flag has become true, then fills the video
                // tuner menu from the settings.
                if (e.PropertyName == propertyNameInitalFinished)
                {
                    if (playbackController.IsPlaybackInitialized)
                    {
                        InitializeFinished();
                        LoadVideoTunerModes();
                    }
                    return;
                }

                if (e.PropertyName == propertyNameMediaPlayerState)
                {
                    PlayerStateChanged();
                    return;
                }

                // A speed change only refreshes the state icon. The branch does not return, but
                // none of the later names match.
                if (e.PropertyName == propertyNamePlaySpeed)
                {
                    UpdatePlaybackStateIcon();
                }
                // Changes to the secondary stream lists only make WPF re-query the CanExecute
                // state of its commands.
                if (e.PropertyName == propertyNameSecondaryVideoStreams)
                {
                    CommandManager.InvalidateRequerySuggested();
                    return;
                }
                if (e.PropertyName == propertyNameSecondaryAudioStreams)
                {
                    CommandManager.InvalidateRequerySuggested();
                    return;
                }
                if (e.PropertyName == propertyNameIsSubtitleEnabled)
                {
                    CheckedCurrentSubtitle(true);
                    return;
                }

                if(e.PropertyName == propertyNameIsSecondaryVideoOn)
                {
                    OnSecondaryVideoStatusChanged();
                    return;
                }

                if(e.PropertyName == propertyNameIsSecondaryAudioOn)
                {
                    OnSecondaryAudioStatusChanged();
                    return;
                }

                if(e.PropertyName == propertyNameAudioCodecInfo)
                {
                    GetAudioCodecInformation();
                    return;
                }

                if(e.PropertyName == propertyNameVideoStreamInfo)
                {
                    GetVideoStreamInformation();
                    return;
                }

                // Shows the unavailable-operation icon only when the flag turns on. Clearing the
                // icon is left to the next UpdatePlaybackStateIcon.
                if(e.PropertyName == propertyNameUserOperationUnavailable)
                {
                    if(IsUserOperationUnavailable)
                    {
                        DisplayUserOperationUnavailableIcon();
                    }
                    return;
                }

                // Transitions open or close the busy dialog only while the player view is shown.
                if(e.PropertyName == propertyNameIsTransiting)
                {
                    if(CurrentView is DiscPlaybackView)
                    {
                        ChangeTransitionState(playbackController.IsTransiting);
                    }
                    return;
                }
                // In full screen, the full-screen window is closed first. The license dialog is
                // then found by its window title and brought to the foreground.
                if (e.PropertyName == propertyNameIsCPRMLicenseDialogOpened)
                {
                    if (IsFullScreen == true)
                    {
                        if (FullScreenWindow != null)
                        {
                            FullScreenWindow.Close();
                        }
                        IntPtr hwnd = NativeMethods.FindWindow(null, CPRMLicenseDialogTitle);
                        NativeMethods.SetForegroundWindow(hwnd);
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the removed drive string equals DiscPath. It ejects, ends a pending load
        /// with its busy dialog, reports the path as not resumable and marks isStopped so
        /// deactivation skips the bookmark and the stop. The stop itself is queued on a pool
        /// thread, so this handler returns without waiting for it.
        /// </summary>
        void DeviceAdapter_DeviceRemoved(object sender, DeviceEventArgs e)
        {
            if (e.Drive == DiscPath)
            {
                TryEjectDisc();
                if (IsLoadingDisc)
                {
                    IsLoadingDisc = false;
                    TryCloseBusyDialog();
                }

                OnMediaItemStatusChanged(DiscPath, false);
                isStopped = true;
                SimpleTaskThreadPool.QueueUserWorkItem(new Action(() => { StopCurrentPlayback(); }));
            }
        }

        /// <summary>
        /// A Stopped state leaves the player view, except while the trial mask is holding an
        /// expired trial or while a start is still initializing. Any other state refreshes the
        /// tooltips and icon. Pausing shows the promotion mask unless the trial mask is visible,
        /// and leaving the pause closes the promotion mask.
        /// </summary>
        private void PlayerStateChanged()
        {
            if (playbackController.MediaPlayerState == MediaPlayerState.Stopped)
            {
                if (!StoreLicenseHelper.Instance.UserOwnsSubscription && StoreLicenseHelper.Instance.IsTrialExpired)
                {
                    return;
                }

                if (IsPlaybackInitializing)
                {
                    return;
                }
                else
                {
                    ReturnToDiscBrowsingView(true);
                }
                return;
            }

            UpdateToolTip();
            UpdatePlaybackStateIcon();
            if (playbackController.MediaPlayerState == MediaPlayerState.Pausing)
            {
                if (maskWindow == null || !maskWindow.IsVisible)
                {
                    DisplayPromotionMaskWindow(true);
                }
            }
            else
            {
                if (promotionMaskWindow != null)
                {
                    promotionMaskWindow.Close();
                    promotionMaskWindow = null;
                }
            }
        }

        /// <summary>
        /// Any error code other than NoError leaves the player view and shows the dialog for that
        /// code. CPRMNotSupported additionally queues a message box, which runs after this handler
        /// returns and the error dialog has closed.
        /// </summary>
        private void ProcessPlaybackError()
        {
            if (playbackController.ErrorCode != PlaybackErrorCode.NoError)
            {
                ReturnToDiscBrowsingView(false);
                SetDiscBrowsingItemViewMode();

                if (playbackController.ErrorCode == PlaybackErrorCode.CPRMNotSupported)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        UXMessageBox.Show(ApplicationExtensions.FindActiveWindow(Application.Current),
                                             Strings.IDS_CPRM_NOT_SUPPORTED,
                                             Strings.IDS_APP_TITLE)));
                }
            }
        }

        /// <summary>
        /// Shows a modal dialog, owned by the active window, for the controller's error code. A
        /// region code error goes through the browsing view model and an instantiation error gets
        /// its own dialog. Every other code, including CPRMNotSupported, sets the browsing view's
        /// error message and shows the read error dialog.
        /// </summary>
        private void SetDiscBrowsingItemViewMode()
        {
            switch (playbackController.ErrorCode)
            {
                case PlaybackErrorCode.RegionCodeError:
                    lazyDiscBrowsingViewModel.Value.ShowRegionCodeErrorDialog();
                    break;

                case PlaybackErrorCode.DiscInstantiationError:
                    DiscInstantiationErrorDialog dialog = new DiscInstantiationErrorDialog();
                    dialog.Owner = ApplicationExtensions.FindActiveWindow(Application.Current);
                    dialog.ShowDialog();
                    break;

                default:
                    lazyDiscBrowsingViewModel.Value.SetErrorMessage();
                    ReadErrorDialog readErrorDialog = new ReadErrorDialog();
                    readErrorDialog.Owner = ApplicationExtensions.FindActiveWindow(Application.Current);
                    readErrorDialog.ShowDialog();
                    break;
            }
        }

        /// <summary>
        /// Called when the controller reports that initialization is done. It ends the loading
        /// state and closes the busy dialog opened for it. With no error and the player view still
        /// shown, it applies the auto-start settings and plays the item; otherwise it returns to
        /// browsing if needed and shows the error dialog.
        /// </summary>
        private void InitializeFinished()
        {
            IsPlaybackInitializing = false;
            isPlaybackStarted = true;
            if (IsLoadingDisc)
            {
                IsLoadingDisc = false;
                TryCloseBusyDialog();

            }

            if (playbackController.ErrorCode == PlaybackErrorCode.NoError)
            {
                if (CurrentView is DiscPlaybackView)
                {
                    ApplyAutoStartSettings();
                    Play(mediaItem);
                }
            }
            else
            {
                if (CurrentView as DiscBrowsingView == null)
                {
                    ReturnToDiscBrowsingView(false);
                }

                SetDiscBrowsingItemViewMode();
            }
        }

        /// <summary>
        /// Shows the trial mask over the player window (the full-screen window while full screen)
        /// unless the store has answered that the user owns a subscription. The mask shows or hides itself by the store state;
        /// until the store has initialized, Instance_initialized decides. Once the trial has
        /// expired the mask is forced visible, unless playback has already started.
        /// </summary>
        public void DisplayMaskWindow(bool playbackStarted)
        {
            // Returns early only after the store has answered. Before that the mask is created
            // anyway, and Instance_initialized shows or hides it later.
            if (StoreLicenseHelper.Instance.IsInitialized && StoreLicenseHelper.Instance.UserOwnsSubscription)
            {
                return;
            }

            if (maskWindow == null)
            {
                maskWindow = new MaskWindow(true);
                // Owned by the full-screen window while one exists, so the mask stays above it.
                // The IsFullScreen setter recreates the mask over the main window when full screen
                // ends.
                maskWindow.Owner = IsFullScreen && FullScreenWindow != null ? FullScreenWindow : Application.Current.MainWindow;
                maskWindow.Show();
            }

            if (!StoreLicenseHelper.Instance.IsInitialized)
            {
                // Removing the handler before adding it keeps a single subscription, however often
                // this runs before the store initializes.
                StoreLicenseHelper.Instance.initialized -= Instance_initialized;
                StoreLicenseHelper.Instance.initialized += Instance_initialized;
            }
            else if (StoreLicenseHelper.Instance.IsTrialExpired && !playbackStarted)
            {
                maskWindow.UpdateVisibility(true);
            }
        }

        /// <summary>
        /// Shows the promotion of other apps over the paused player while the promotion setting
        /// allows it; needUpdate picks the next app to promote.
        /// </summary>
        public void DisplayPromotionMaskWindow(bool needUpdate)
        {
            // At most one promotion mask exists at a time. A call while one is open does nothing,
            // and the ShowPromotion setting can turn the mask off entirely.
            if (!Settings.Default.ShowPromotion || promotionMaskWindow != null)
            {
                return;
            }

            promotionMaskWindow = new PromotionMaskWindow(needUpdate);
            promotionMaskWindow.Owner = IsFullScreen && FullScreenWindow != null ? FullScreenWindow : Application.Current.MainWindow;
            promotionMaskWindow.Show();
        }

        /// <summary>
        /// Uses the synchronous Dispatcher.Invoke, so the player is stopped on the UI thread before
        /// the suspend handler returns.
        /// </summary>
        private void PowerManagement_SystemSuspending(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (CurrentView is DiscPlaybackView)
                    {
                        playbackController.Stop();
                    }
                }));
        }

        /// <summary>
        /// Acts only on a real change, so each transition opens the busy dialog once and closes it
        /// once. OnDeactivated calls it with false to close a dialog left open by an unfinished
        /// transition.
        /// </summary>
        private void ChangeTransitionState(bool isTransiting)
        {
            if (isTransiting != IsTransiting)
            {
                IsTransiting = isTransiting;
                if (isTransiting)
                {
                    TryOpenBusyDialog();
                }
                else
                {
                    TryCloseBusyDialog();
                }
            }
        }

        /// <summary>
        /// Raises the static event with this instance as the sender, and does nothing when there
        /// are no subscribers.
        /// </summary>
        private void OnPlaybackStatusChanged(PlaybackStatusChangedEventArgs e)
        {
            if (PlaybackStatusChanged != null)
            {
                PlaybackStatusChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the static event with the disc path as context data and a flag that says whether
        /// the disc can be resumed.
        /// </summary>
        private void OnMediaItemStatusChanged(string path, bool canResume)
        {
            if (MediaItemStatusChanged != null)
            {
                MediaItemStatusChanged(this, new MediaItemStatusChangedEventArgs { CanResume = canResume, ContextData = path });
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Builds one entry per VideoTunerMode value, in enum order, with the enum's description as
        /// the caption. Only the entry at index 1 gets a tooltip. Each entry's selection is set
        /// from its stored setting, and choosing an entry flips that setting.
        /// </summary>
        private void LoadVideoTunerModes()
        {
            discVideoTuner.Clear();
            int index = 0;
            var converter = new EnumToDescriptionConverter();
            foreach (VideoTunerMode renderModeTemp in Enum.GetValues(typeof(VideoTunerMode)))
            {
                var videoTunerModeString = (string)converter.Convert(renderModeTemp, typeof(string), null, null);
                var videoTunerItem = new DiscContextMenuSubitem(videoTunerModeString, index, 0);
                videoTunerItem.ToolTip = index == 1 ? Strings.IDS_VIDEOTUNER_FRAMERATE_OPT_TOOLTIP : null;
                videoTunerItem.CanExecuteCallback = delegate { return true; };
                videoTunerItem.ExecuteCallback = delegate { ToggleVideoTunerMode(videoTunerItem.ItemIndex, true); };
                discVideoTuner.Items.Add(videoTunerItem);
                // Sets the new entry's selection from the stored setting without changing the
                // setting.
                ToggleVideoTunerMode(index, false);
                ++index;
            }
        }

        /// <summary>
        /// Maps a menu index to its setting: 0 is HD upscale, 1 is frame rate optimization and 2 is
        /// auto color; any other index does nothing. With isSelected true, the setting is flipped
        /// and saved first. In every handled case, the setting's value is then passed to
        /// discVideoTuner.SelectIndex for that entry.
        /// </summary>
        private void ToggleVideoTunerMode(int index, bool isSelected)
        {
            if (index == 0)
            {
                var enabled = Settings.Default.VideoTuner_HD_Upscale;
                if (isSelected)
                {
                    enabled = !enabled;
                    Settings.Default.VideoTuner_HD_Upscale = enabled;
                    Settings.Default.Save();
                }
                discVideoTuner.SelectIndex(index, enabled);
            }

            if (index == 1)
            {
                var enabled = Settings.Default.VideoTuner_Framerate_Optimization;
                if (isSelected)
                {
                    enabled = !enabled;
                    Settings.Default.VideoTuner_Framerate_Optimization = enabled;
                    Settings.Default.Save();
                }
                discVideoTuner.SelectIndex(index, enabled);
            }

            if (index == 2)
            {
                var enabled = Settings.Default.VideoTuner_Auto_Color;
                if (isSelected)
                {
                    enabled = !enabled;
                    Settings.Default.VideoTuner_Auto_Color = enabled;
                    Settings.Default.Save();
                }
                discVideoTuner.SelectIndex(index, enabled);
            }
        }

        /// <summary>
        /// Keeps the tuner menu in step when one of the three tuner settings changes. The setting
        /// names map to indexes 0, 2 and 1 in the order tested here.
        /// </summary>
        private void CheckVideoTunerModeChanged(string propertyName)
        {
            if (propertyName.IsNullOrEmpty())
            {
                return;
            }
            if(propertyName == "VideoTuner_HD_Upscale")
            {
                ToggleVideoTunerMode(0, false);
            }
            if(propertyName == "VideoTuner_Auto_Color")
            {
                ToggleVideoTunerMode(2, false);
            }
            if(propertyName == "VideoTuner_Framerate_Optimization")
            {
                ToggleVideoTunerMode(1, false);
            }
        }

        /// <summary>
        /// Moves the selection in the menu that matches the changed property name. Names it does
        /// not list are ignored.
        /// </summary>
        private void SetCurrentActiveMenuItem(string propertyName)
        {
            if (propertyName == propertyNameTitleNumber)
            {
                CheckedCurrentTitle();
                return;
            }

            if (propertyName == propertyNameChapterNumber)
            {
                CheckedCurrentChapter();
                return;
            }

            if (propertyName == propertyNameCurrentAudioIndex)
            {
                CheckedCurrentAudio();
                return;
            }

            if (propertyName == propertyNameCurrentSubtitleIndex)
            {
                CheckedCurrentSubtitle(true);
                return;
            }

            if (propertyName == propertyNameCurrentAngleIndex)
            {
                CheckedCurrentAngle();
                return;
            }

            if (propertyName == propertyNameCurrentPlayerRenderingMode)
            {
                CheckedCurrentRenderMode();
                return;
            }

            if(propertyName == propertyNameCurrentSecondaryAudioIndex || propertyName == propertyNameIsSecondaryAudioOn)
            {
                CheckedCurrentSecondaryAudio();
                return;
            }

            if(propertyName == propertyNameCurrentSecondaryVideoIndex || propertyName == propertyNameIsSecondaryVideoOn)
            {
                CheckedCurrentSecondaryVideo();
                return;
            }
        }

        /// <summary>
        /// With fit-to-screen on, it selects the video size entry whose mode equals the
        /// controller's current mode (FindIndex gives -1 when none matches). It also stores that
        /// mode as renderingMode, so later UpdateFitToScreen calls reapply it. With fit-to-screen
        /// off, the size menu is deactivated. Exceptions are logged and otherwise ignored.
        /// </summary>
        private void CheckedCurrentRenderMode()
        {
            try
            {
                if (isFitToScreen)
                {
                    int index = playbackController.PlayerRenderingModes.FindIndex(item => item.RenderingMode == playbackController.CurrentPlayerRenderingMode.RenderingMode);
                    discVideoSize.SelectIndex(index);
                    renderingMode = playbackController.CurrentPlayerRenderingMode.RenderingMode;
                }
                else
                {
                    discVideoSize.Deactivate();
                }
            }
            catch(Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }

        private void CheckedCurrentAngle()
        {
            discAngleList.SelectIndex(playbackController.CurrentAngleIndex);
        }

        /// <summary>
        /// Disabled subtitles select index -1, and a negative current index deactivates the list.
        /// Otherwise the current subtitle is selected.
        /// </summary>
        private void CheckedCurrentSubtitle(bool isChanged)
        {
            if (!playbackController.IsSubtitleEnabled)
            {
                discSubtitleList.SelectIndex(-1);
                return;
            }

            int index = playbackController.CurrentSubtitleIndex;
            if (index >= 0)
            {
                DiscContextMenuSubitem activeItem = discSubtitleList.SelectIndex(index);
                if (isChanged)
                {
                    // Only a real change passes the chosen caption back as the subtitle language.
                    // AddSubtitleMenu calls with false, so rebuilding the menu does not change the
                    // language.
                    playbackController.SubtitleLanguage = activeItem.ItemName;
                }
            }
            else
            {
                discSubtitleList.Deactivate();
            }
        }

        /// <summary>
        /// Deactivates the list when the current stream's format contains "HDA" or equals "UNKNOWN"
        /// ignoring case; otherwise it selects the current index. Nothing happens while the
        /// controller has no audio list.
        /// </summary>
        private void CheckedCurrentAudio()
        {

            IList<AudioStreamInfo> streamInfoList = playbackController.AudioStreams;

            if (streamInfoList != null)
            {
                if (((playbackController.CurrentAudioIndex >= 0) && (playbackController.CurrentAudioIndex < playbackController.AudioStreams.Count)) &&
                    ((streamInfoList[playbackController.CurrentAudioIndex].AudioFormat.Contains("HDA")) ||
                    (String.Compare(streamInfoList[playbackController.CurrentAudioIndex].AudioFormat, "UNKNOWN", StringComparison.OrdinalIgnoreCase) == 0)))
                {
                    discAudioTrackList.Deactivate();
                }
                else
                {
                    discAudioTrackList.SelectIndex(playbackController.CurrentAudioIndex);
                }
            }
        }

        /// <summary>
        /// A negative index means no secondary audio stream is chosen, so the list is deactivated.
        /// </summary>
        private void CheckedCurrentSecondaryAudio()
        {
            int index = playbackController.CurrentSecondaryAudioIndex;
            if (index >= 0)
            {
                discSecondaryAudioTrackList.SelectIndex(index);
            }
            else
            {
                discSecondaryAudioTrackList.Deactivate();
            }
        }

        /// <summary>
        /// A negative index means no secondary video stream is chosen, so the list is deactivated.
        /// </summary>
        private void CheckedCurrentSecondaryVideo()
        {
            int index = playbackController.CurrentSecondaryVideoIndex;
            if(index >= 0)
            {
                discSecondaryVideoList.SelectIndex(index);
            }
            else
            {
                discSecondaryVideoList.Deactivate();
            }
        }

        /// <summary>
        /// Selects the current title in the titles menu, then the current chapter inside that
        /// title's submenu, but only when the title entry is a category.
        /// </summary>
        private void CheckedCurrentChapter()
        {
            int titleNumber = playbackController.CurrentTitleNumber;
            int chapterNumber = playbackController.CurrentChapterNumber;
            var category = discTitlesList.SelectIndex(titleNumber) as DiscContextMenuCategory;
            if (category != null)
            {
                category.SelectIndex(chapterNumber);
            }
        }

        /// <summary>
        /// Used after a title change and after a rebuild. It selects the title and then its current
        /// chapter, so the submenu selection follows the new title.
        /// </summary>
        private void CheckedCurrentTitle()
        {
            int titleNumber = playbackController.CurrentTitleNumber;
            int chapterNumber = playbackController.CurrentChapterNumber;
            var category = discTitlesList.SelectIndex(titleNumber) as DiscContextMenuCategory;
            if (category != null)
            {
                category.SelectIndex(chapterNumber);
            }
        }

        /// <summary>
        /// Rebuilds the title menu from the controller's titles. Hidden titles are dropped, but the
        /// remaining ones keep their disc index as ItemIndex, so the commands jump to the right
        /// title. For example, titles 0 (hidden), 1 and 2 give two entries with ItemIndex 1 and 2,
        /// captioned with 2 and 3 when unnamed. Each entry is a category that holds its chapters.
        /// </summary>
        private void AddTitleMenu()
        {
            discTitlesList.Clear();
            IList<TitleInfo> titleInfoList = playbackController.Titles;
            if (titleInfoList == null)
            {
                return;
            }
            List<DiscContextMenuSubitem> titleList = titleInfoList.Select((item, index) =>
                {
                    if (item.IsHidden)
                    {
                        return null;
                    }
                    string titleCaption = item.TitleName;
                    if (String.IsNullOrEmpty(titleCaption))
                    {
                        titleCaption = Strings.IDS_TITLE + " " + (index + 1);
                    }
                    DiscContextMenuSubitem titleCategory = null;
                    var title = new DiscContextMenuCategory(titleCaption, index, -1);
                    AddChapters(item.Chapters, index, title);
                    titleCategory = title;
                    titleCategory.CanExecuteCallback = parameter => playbackController.CanSelectTitle(titleCategory.ItemIndex);
                    titleCategory.ExecuteCallback = parameter => playbackController.GoTo(titleCategory.ItemIndex);
                    return titleCategory;
                }).Where(item => item != null).ToList();

            discTitlesList.Replace(titleList, Strings.IDS_TITLE);

            CheckedCurrentTitle();
        }

        /// <summary>
        /// Fills a title category with one entry per chapter name. Each entry's ParentIndex is the
        /// title number and its ItemIndex is the chapter index, and an empty name becomes the
        /// chapter label plus its one-based number. A null category or list throws
        /// ArgumentException.
        /// </summary>
        private void AddChapters(IList<string> itemList, int titleNumber, DiscContextMenuCategory category)
        {
            if (category == null)
            {
                throw new ArgumentException("category is null.");
            }

            if (itemList == null)
            {
                throw new ArgumentException("itemList is null.");
            }

            var chapterItemList = itemList.Select((item, index) =>
            {
                string chapterCaption = itemList[index];
                if (String.IsNullOrEmpty(chapterCaption))
                {
                    chapterCaption = Strings.IDS_CHAPTER + " " + (index + 1);
                }
                var chapterItem = new DiscContextMenuSubitem(chapterCaption, index, titleNumber);
                chapterItem.CanExecuteCallback = parameter => playbackController.CanSelectChapter(chapterItem.ParentIndex, chapterItem.ItemIndex);
                // Before jumping, the repeat mode is adjusted: A-B repeat is always turned off.
                // Chapter repeat stays only when the target is the repeated chapter, and title
                // repeat only when the target is in the repeated title. For example, while chapter
                // 3 of title 1 repeats, choosing chapter 4 of title 1 turns repeat off.
                chapterItem.ExecuteCallback = parameter => 
                    {
                        var viewModel = this.Controller as DiscPlaybackController;
                        if (viewModel != null)
                        {
                            if(viewModel.RepeatType == RepeatType.AB)
                            {
                                viewModel.RepeatType = RepeatType.Off;
                            }
                            if(viewModel.RepeatType == RepeatType.Chapter)
                            {
                                if(viewModel.RepeatTitle != chapterItem.ParentIndex || viewModel.RepeatChapter != chapterItem.ItemIndex)
                                {
                                    viewModel.RepeatType = RepeatType.Off;
                                }
                            }
                            else if(viewModel.RepeatType == RepeatType.Title)
                            {
                                if(viewModel.RepeatTitle != chapterItem.ParentIndex)
                                {
                                    viewModel.RepeatType = RepeatType.Off;
                                }
                            }
                        }
                        playbackController.GoTo(chapterItem.ParentIndex, chapterItem.ItemIndex);
                    };

                return chapterItem;
            }).ToList();

            category.Replace(chapterItemList, Strings.IDS_CHAPTER);
        }

        /// <summary>
        /// Caption per stream: the language name, or the unknown-language text, followed by "
        /// (coding) " when a coding description exists, including the trailing space.
        /// </summary>
        private static IList<string> GetAudioDisplayList(IList<AudioStreamInfo> audios)
        {
            return DiscViewModelHelper.GetDisplayLanguageNameList(audios, audio =>
            {
                var result = "";
                result = DiscViewModelHelper.GetLanguageName(audio.LanguageId);
                    
                if (String.IsNullOrEmpty(result))
                {
                    result = Strings.IDS_AUDIO_LANGUAGE_UNKNOWN;
                }

                string audioFormat = DiscViewModelHelper.GetAudioStreamCoding(audio.AudioFormat, audio.ChannelCount);
                if (!String.IsNullOrEmpty(audioFormat))
                {
                    result = result + " (" + audioFormat + ") ";
                }

                return result;
            });
        }

        /// <summary>
        /// Rebuilds the audio menu with one entry per stream, using ItemIndex as the stream index,
        /// and then selects the current stream. A null stream list leaves the menu empty.
        /// </summary>
        public void AddAudioMenu()
        {
            discAudioTrackList.Clear();
            IList<AudioStreamInfo> audios = playbackController.AudioStreams;
            if (audios != null)
            {
                var audioTrackList = GetAudioDisplayList(audios).Select((item, index) =>
                {
                    var audioTrackItem = new DiscContextMenuSubitem(item, index, 0);
                    // An entry is disabled when its own format contains "HDA", or when the
                    // currently playing stream's format is "UNKNOWN"; otherwise the controller
                    // decides. The bounds checks keep a stale index from reading past the list.
                    audioTrackItem.CanExecuteCallback = delegate(object a)
                    {
                        if ((audioTrackItem.ItemIndex >= 0) && (audioTrackItem.ItemIndex < audios.Count))
                        {
                            if (audios[audioTrackItem.ItemIndex].AudioFormat.Contains("HDA"))
                            {
                                return false;
                            }
                        }
                        if ((playbackController.CurrentAudioIndex >= 0) && (playbackController.CurrentAudioIndex < audios.Count))
                        {
                            if (String.Compare(audios[playbackController.CurrentAudioIndex].AudioFormat, "UNKNOWN", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                return false;
                            }
                        }
                        return playbackController.CanSelectAudio(audioTrackItem.ItemIndex);
                    };

                    audioTrackItem.ExecuteCallback = parameter => playbackController.SelectAudio(audioTrackItem.ItemIndex);
                    return audioTrackItem;
                });

                discAudioTrackList.Replace(audioTrackList, Strings.IDS_AUDIO_LANGUAGE_UNKNOWN);
                CheckedCurrentAudio();
            }
        }

        /// <summary>
        /// Steps to the next audio stream with wrap-around. For example, with 3 streams and current
        /// index 2, (2 + 1) % 3 = 0 gives the first stream. It does nothing while the audio menu is
        /// empty.
        /// </summary>
        public void RepeatChangeAudio()
        {
            if (discAudioTrackList.Items.Count > 0)
            {
                int count = playbackController.AudioStreams.Count();
                int index = (playbackController.CurrentAudioIndex + 1) % count;
                playbackController.SelectAudio(index);
            }
        }

        /// <summary>
        /// Rebuilds the subtitle menu from the controller's streams and puts a no-subtitle entry,
        /// with ItemIndex -1, in front of them. Secondary streams get an extra suffix on their
        /// caption.
        /// </summary>
        public void AddSubtitleMenu()
        {
            discSubtitleList.Clear();

            IList<SubtitleInfo> subtitles = playbackController.Subtitles;
            if (subtitles != null)
            {
                IList<string> subtitleCaptionSource = DiscViewModelHelper.GetDisplayLanguageNameList(subtitles, subtitleStream =>
                {
                    var result = "";
                    result = DiscViewModelHelper.GetLanguageName(subtitleStream.LanguageId);
                    if (String.IsNullOrEmpty(result))
                    {
                        result = Strings.IDS_SUBTITLE_LANGUAGE_UNKNOWN;
                    }
                    if(subtitleStream.IsSecondary)
                    {
                        result = result + Strings.IDS_PIP_SUBTITLE;
                    }
                    return result;
                });

                var menuList = subtitleCaptionSource.Select((item, index) =>
                {
                    var subtitleItem = new DiscContextMenuSubitem(item, index, 0);
                    subtitleItem.CanExecuteCallback = parameter => playbackController.CanSelectSubtitle(subtitleItem.ItemIndex);
                    subtitleItem.ExecuteCallback = parameter =>
                    {
                        playbackController.SelectSubtitle(subtitleItem.ItemIndex);
                        // Choosing a subtitle turns default-language handling on, and choosing no
                        // subtitle turns it off. Each flip marks the change on the controller and
                        // saves CommonSettings.
                        if (CommonSettings.Instance.IsDefaultLanguageEnabled == false)
                        {
                            playbackController.IsChangeSubtitle = true;
                            CommonSettings.Instance.IsDefaultLanguageEnabled = true;
                            CommonSettings.Instance.Save();
                        }
                        
                    };
                    return subtitleItem;
                });
                discSubtitleList.Replace(menuList, Strings.IDS_SUBTITLE_LANGUAGE_UNKNOWN);
                var noSubtitleItem = new DiscContextMenuSubitem(Strings.IDS_NOSUBTITLE, -1, -1);
                noSubtitleItem.CanExecuteCallback = parameter => playbackController.CanSetSubtitleState();
                noSubtitleItem.ExecuteCallback = parameter =>
                {
                    playbackController.SetEnableSubtitle(false);
                    if (CommonSettings.Instance.IsDefaultLanguageEnabled)
                    {
                        playbackController.IsChangeSubtitle = true;
                        CommonSettings.Instance.IsDefaultLanguageEnabled = false;
                        CommonSettings.Instance.Save();
                    }
                };
                noSubtitleItem.ToolTip = Strings.IDS_TOOLTIP_NO_SUBTITLE;
                // Inserted after Replace so it stays first. It is the only entry with a negative
                // ItemIndex.
                discSubtitleList.Items.Insert(0, noSubtitleItem);
                CheckedCurrentSubtitle(false);
            }
        }

        /// <summary>
        /// Cycles from off through each subtitle and back to off. For example, with 3 subtitles,
        /// off selects 0, then 1 and 2 follow, and from 2 the next index 3 is not below 3, so
        /// subtitles are switched off.
        /// </summary>
        public void RepeatChangeSubtitle()
        {
            if (!playbackController.IsSubtitleEnabled)
            {
                playbackController.SelectSubtitle(0);
                return;
            }
            int count = playbackController.Subtitles.Count;
            int index = playbackController.CurrentSubtitleIndex + 1;
            if (index < count)
            {
                playbackController.SelectSubtitle(index);
            }
            else
            {
                playbackController.SetEnableSubtitle(false);
            }
        }

        /// <summary>
        /// Rebuilds the angle menu, naming unnamed angles with the angle label plus their one-based
        /// number, and selects the current angle only when there is at least one.
        /// </summary>
        public void AddAngleMenu()
        {
            discAngleList.Clear();

            IList<AngleInfo> angles = playbackController.Angles;

            if (angles != null)
            {
                var menuList = angles.Select((item, index) =>
                    {
                        string angleCaption = item.AngleName;
                        if (String.IsNullOrEmpty(angleCaption))
                        {
                            angleCaption = Strings.IDS_VIDEO_ANGLE + " " + (index + 1);
                        }
                        var angleItem = new DiscContextMenuSubitem(angleCaption, index, -1);

                        angleItem.CanExecuteCallback = parameter => playbackController.CanSelectAngle(angleItem.ItemIndex);
                        angleItem.ExecuteCallback = parameter => playbackController.SelectAngle(angleItem.ItemIndex);
                        return angleItem;
                    });
                discAngleList.Replace(menuList, Strings.IDS_VIDEO_ANGLE);
                if (angles.Count > 0)
                {
                    CheckedCurrentAngle();
                }
            }
        }

        /// <summary>
        /// Steps to the next angle with wrap-around. For example, with 3 angles and current index
        /// 2, (2 + 1) % 3 = 0. It does nothing while the angle menu is empty.
        /// </summary>
        public void RepeatChangeAngle()
        {
            if (discAngleList.Items.Count > 0)
            {
                int count = playbackController.Angles.Count();
                int index = (playbackController.CurrentAngleIndex + 1) % count;
                playbackController.SelectAngle(index);
            }
        }

        /// <summary>
        /// Rebuilds the secondary audio menu. A non-null but empty list still yields the on/off
        /// entry on its own.
        /// </summary>
        public void AddSecondaryAudioMenu()
        {
            discSecondaryAudioTrackList.Clear();
            IList<AudioStreamInfo> secondaryAudios = playbackController.SecondaryAudioStreams;
            if(secondaryAudios != null)
            {
                var audioTrackList = GetAudioDisplayList(secondaryAudios).Select((item, index) =>
                {
                    var audioTrackItem = new DiscContextMenuSubitem(item, index, 0);
                    audioTrackItem.CanExecuteCallback = delegate {return true;};

                    audioTrackItem.ExecuteCallback = parameter => playbackController.SelectSecondaryAudio(audioTrackItem.ItemIndex);
                    return audioTrackItem;
                });

                discSecondaryAudioTrackList.Replace(audioTrackList, Strings.IDS_AUDIO_LANGUAGE_UNKNOWN);

                // On/off entry with ItemIndex -1, placed first. It switches secondary audio to the
                // opposite of its current state, and OnSecondaryAudioStatusChanged rewrites its
                // caption.
                DiscContextMenuSubitem enableAudioItem = new DiscContextMenuSubitem(Strings.IDS_DISABLE, -1, 0);
                enableAudioItem.CanExecuteCallback = delegate { return true; };
                enableAudioItem.ExecuteCallback = parameter => playbackController.SwitchSecondaryAudioState(!(playbackController.IsSecondaryAudioOn));
                discSecondaryAudioTrackList.Items.Insert(0, enableAudioItem);
                OnSecondaryAudioStatusChanged();
                CheckedCurrentSecondaryAudio();
            }
        }

        /// <summary>
        /// Relabels the entry at position 0, which must be the on/off entry: Disable while
        /// secondary audio is on, Enable while it is off. The entry is removed and inserted back at
        /// the same position after the rename.
        /// </summary>
        private void OnSecondaryAudioStatusChanged()
        {
            if(discSecondaryAudioTrackList.Items.Any())
            {
                var enableAudioItem = discSecondaryAudioTrackList.Items.ElementAt(0);
                enableAudioItem.ItemName = playbackController.IsSecondaryAudioOn ? Strings.IDS_DISABLE : Strings.IDS_ENABLE;
                discSecondaryAudioTrackList.Items.RemoveAt(0);
                discSecondaryAudioTrackList.Items.Insert(0, enableAudioItem);
            }
        }

        /// <summary>
        /// Unlike the audio version, this builds nothing when there are no secondary video streams,
        /// so the menu stays empty. The on/off entry goes first, followed by one entry per stream
        /// captioned with its coding.
        /// </summary>
        public void AddSecondaryVideoMenu()
        {
            discSecondaryVideoList.Clear();
            IList<VideoStreamInfo> secondaryVideos = playbackController.SecondaryVideoStreams;
            if(secondaryVideos != null && secondaryVideos.Count > 0)
            {
                DiscContextMenuSubitem enableVideoItem = new DiscContextMenuSubitem(Strings.IDS_DISABLE, -1, 0);
                enableVideoItem.CanExecuteCallback = delegate { return true; };
                enableVideoItem.ExecuteCallback = parameter => playbackController.SwitchSecondaryVideoState(!(playbackController.IsSecondaryVideoOn));
                discSecondaryVideoList.Items.Add(enableVideoItem);

                foreach(var item in secondaryVideos.Select((item, index) =>
                {
                    var videoItem = new DiscContextMenuSubitem(DiscViewModelHelper.GetVideoStreamCoding(item.Coding), index, 0);
                    videoItem.CanExecuteCallback = delegate { return true; };
                    videoItem.ExecuteCallback = parameter => playbackController.SelectSecondaryVideo(videoItem.ItemIndex);
                    return videoItem;
                }))
                {
                    discSecondaryVideoList.Items.Add(item);
                }
                OnSecondaryVideoStatusChanged();
                CheckedCurrentSecondaryVideo();
            }
        }

        /// <summary>
        /// Relabels the first entry, which AddSecondaryVideoMenu makes the on/off entry: Disable
        /// while secondary video is on, Enable while it is off.
        /// </summary>
        private void OnSecondaryVideoStatusChanged()
        {
            if(discSecondaryVideoList.Items.Any())
            {
                var enableVideoItem = discSecondaryVideoList.Items.ElementAt(0);
                enableVideoItem.ItemName = playbackController.IsSecondaryVideoOn ? Strings.IDS_DISABLE : Strings.IDS_ENABLE;
                discSecondaryVideoList.Items.RemoveAt(0);
                discSecondaryVideoList.Items.Insert(0, enableVideoItem);
            }
        }

        /// <summary>
        /// Builds two on-screen lines. The first holds the coding, the resolution and the source
        /// frame rate; the resolution stays empty when the width or height is zero. The second
        /// holds the output frame rate. Both rates use three decimals in the current culture, for
        /// example 23.976, and missing stream info clears the text.
        /// </summary>
        private void GetVideoStreamInformation()
        {
            var videoStream = playbackController.CurrentVideoStreamInfo;
            if(videoStream.HasValue)
            {
                VideoStreamInfo stream = videoStream.Value;
                string coding = DiscViewModelHelper.GetVideoStreamCoding(stream.Coding);
                string resolution = "";
                if(stream.Resolution.IsEmpty == false && stream.Resolution.Width.Equals(0) == false)
                {
                    if(!stream.Resolution.Height.Equals(0))
                    {
                        resolution = DiscViewModelHelper.GetVideoResolution(stream.Resolution);
                    }
                }
                string frameRate = stream.FrameRate.ToString("f3", CultureInfo.CurrentCulture);
                string oFrameRate = stream.OutputFrameRate.ToString("f3", CultureInfo.CurrentCulture);
                OnscreenVideoDescription = String.Format(CultureInfo.CurrentCulture, Strings.IDS_OSD_VIDEO_DESCRIPTION, coding, resolution, frameRate) +"\r"+ String.Format(CultureInfo.CurrentCulture, Strings.IDS_OSD_VIDEO_DESCRIPTION1, oFrameRate);
            }
            else
            {
                OnscreenVideoDescription = "";
            }
        }

        /// <summary>
        /// Both bitrates are divided by 1000 before formatting; for example, 1536000 becomes 1536.
        /// The first line describes the output coding, channels and rate, and the second the input.
        /// Missing codec info clears the text.
        /// </summary>
        private void GetAudioCodecInformation()
        {
            var audioStream = playbackController.CurrentAudioCodecInfo;
            if(audioStream.HasValue)
            {
                AudioCodecInfo stream = audioStream.Value;
                double inAudioRate = stream.InputBitrate/1000.0;
                double outAudioRate = stream.OutputBitrate/1000.0;
                OnscreenAudioDescription = string.Format(CultureInfo.CurrentCulture, Strings.IDS_OSD_AUDIO_DESCRIPTION, DiscViewModelHelper.GetName(stream.OutputAudioCoding), stream.OutputChannelCount, outAudioRate) + "\r" + string.Format(CultureInfo.CurrentCulture, Strings.IDS_OSD_AUDIO_DESCRIPTION1, DiscViewModelHelper.GetName(stream.InputAudioCoding), stream.InputChannelCount, inAudioRate);
            }
            else
            {
                OnscreenAudioDescription = "";
            }
        }

        /// <summary>
        /// Rebuilds the video size menu in the order of the controller's PlayerRenderingModes, so
        /// an entry's ItemIndex is its position in that list, and selects the entry marked
        /// IsCurrent (-1 when none is).
        /// </summary>
        private void LoadVideoSizeModes()
        {
            discVideoSize.Clear();
            int index = 0;
            int currentIndex = -1;
            var converter = new EnumToDescriptionConverter();
            foreach (RenderingModeViewModel renderModeTemp in playbackController.PlayerRenderingModes)
            {
                PlayerRenderingMode mode = renderModeTemp.RenderingMode;
                // The mode is cast to DiscRenderingModeName here and to DiscRenderingModeToolTip
                // for the tooltip. This relies on those enums sharing numeric values with
                // PlayerRenderingMode.
                var renderingModeString = (string)converter.Convert(((DiscRenderingModeName)mode), typeof(string), null, null);
                var videoSizeItem = new DiscContextMenuSubitem(renderingModeString, index, 0);
                if (renderModeTemp.IsCurrent)
                {
                    currentIndex = index;
                }
                videoSizeItem.ToolTip = (string)converter.Convert((DiscRenderingModeToolTip)mode, typeof(string), null, null);
                videoSizeItem.CanExecuteCallback = (parameter => true);
                // Choosing a size turns fit-to-screen on first, so the RenderingMode set by
                // MoveToRenderingMode reaches the player.
                videoSizeItem.ExecuteCallback = delegate
                {
                    IsFitToScreen = true;
                    MoveToRenderingMode(videoSizeItem.ItemIndex);
                };
                discVideoSize.Items.Add(videoSizeItem);
                ++index;
            }
            discVideoSize.SelectIndex(currentIndex);
        }

        /// <summary>
        /// Takes the mode at this position in PlayerRenderingModes. An out-of-range position makes
        /// ElementAt throw ArgumentOutOfRangeException, which derives from ArgumentException and is
        /// reported through Trace.Fail instead of propagating.
        /// </summary>
        public void MoveToRenderingMode(int newPosition)
        {
            try
            {
                this.RenderingMode = playbackController.PlayerRenderingModes.ElementAt(newPosition).RenderingMode;
            }
            catch (ArgumentException ex)
            {
                Trace.Fail(ex.ToString());
            }
        }

        /// <summary>
        /// The first press only turns fit-to-screen on. Later presses move IsCurrent to the next
        /// mode and wrap to the first; for example, with modes A, B, C and C current, A becomes
        /// current and is applied. Nothing changes when no mode is marked current.
        /// </summary>
        private void CyclePlayerRenderingModes()
        {
            if (IsFitToScreen == false)
            {
                IsFitToScreen = true;
                return;
            }

            IEnumerable<RenderingModeViewModel> renderingModes = playbackController.PlayerRenderingModes;
            for (int loopindex = 0; loopindex < renderingModes.Count(); ++loopindex)
            {
                RenderingModeViewModel renderingMode = renderingModes.ElementAt(loopindex);
                if (renderingMode.IsCurrent)
                {
                    renderingMode.IsCurrent = false;
                    RenderingModeViewModel newRenderingMode;
                    if (loopindex < renderingModes.Count() - 1)
                    {
                        newRenderingMode = renderingModes.ElementAt(loopindex + 1);
                    }
                    else
                    {
                        newRenderingMode = renderingModes.ElementAt(0);
                    }
                    newRenderingMode.IsCurrent = true;
                    this.RenderingMode = newRenderingMode.RenderingMode;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets fit-to-screen without reapplying the stored renderingMode, because the flag is
        /// false during the set. The flag is restored at once, so later calls behave normally.
        /// </summary>
        public void ToggleRenderingMode(bool isCheck)
        {
            isUsePreviousRenderingMode = false;
            IsFitToScreen = isCheck;
            isUsePreviousRenderingMode = true;
        }

        #region Static Methods

        /// <summary>
        /// Throws on null. Otherwise it posts, to the UI dispatcher, a resume request for the path
        /// given by contextData.ToString(), raised on the exported instance of this view model.
        /// </summary>
        public static void ResumePlayback(object contextData)
        {
            if (contextData == null)
            {
                throw new ArgumentNullException("contextData");
            }

            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DiscPlaybackViewModel viewModel = CompositionHelper.Default.Container.GetExportedValue<DiscPlaybackViewModel>();
                    viewModel.OnPlaybackStatusChanged(new PlaybackStatusChangedEventArgs { IsResumePlayback = true, DiscPath = contextData.ToString() });
                }));
        }

        /// <summary>
        /// Loads one bitmap per icon type from application resources into a new dictionary.
        /// UpdatePlaybackStateIcon and DisplayUserOperationUnavailableIcon index it, so each type
        /// they use must be added here.
        /// </summary>
        public void InitPlaybackStateIcon()
        {
            playbackStateIconDictionary = new Dictionary<PlaybackStateIconType, BitmapImage>();
            if(playbackStateIconDictionary != null)
            {
                playbackStateIconDictionary.Add(PlaybackStateIconType.Play, new BitmapImage(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/state_play.png", UriKind.RelativeOrAbsolute)));
                playbackStateIconDictionary.Add(PlaybackStateIconType.Pause, new BitmapImage(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/state_pause.png", UriKind.RelativeOrAbsolute)));
                playbackStateIconDictionary.Add(PlaybackStateIconType.Rewind, new BitmapImage(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/state_fb.png", UriKind.RelativeOrAbsolute)));
                playbackStateIconDictionary.Add(PlaybackStateIconType.SlowRewind, new BitmapImage(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/state_slow_fb.png", UriKind.RelativeOrAbsolute)));
                playbackStateIconDictionary.Add(PlaybackStateIconType.Forward, new BitmapImage(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/state_ff.png", UriKind.RelativeOrAbsolute)));
                playbackStateIconDictionary.Add(PlaybackStateIconType.SlowForward, new BitmapImage(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/state_slow_ff.png", UriKind.RelativeOrAbsolute)));
                playbackStateIconDictionary.Add(PlaybackStateIconType.UserOperationUnavailable, new BitmapImage(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/state_user_operation_unavailable.png", UriKind.RelativeOrAbsolute)));
            }
        }

        #endregion

        /// <summary>
        /// Derives the disc type from the item and then the four flags from that type. The view
        /// binds to the flags to choose its controls.
        /// </summary>
        public void CheckDiscTypeInformation(DiscMediaItem item)
        {
            DiscType = DiscViewModelHelper.AppTypesToDiscType(item);
            IsDVDDisc = DiscViewModelHelper.IsDVDDisc(DiscType);
            IsBDDisc = DiscViewModelHelper.IsBDDisc(DiscType);
            IsVideoCompactDisc = DiscViewModelHelper.IsVideoCompactDisc(DiscType);
            IsAVCHDDisc = DiscViewModelHelper.IsAVCHDDisc(DiscType);
        }

        /// <summary>
        /// Not offered while a disc menu is active. The dialog opens over the active window and
        /// starts from the current position.
        /// </summary>
        public void GoToTimes()
        {
            if (playbackController.IsMenuActive)
            {
                return;
            }

            GoToTimeDialog.Show(ApplicationExtensions.FindActiveWindow(Application.Current), Strings.IDS_GOTO_TIME, playbackController.Position);
        }

        /// <summary>
        /// Pause uses its own rewind and forward tooltips; every other state uses the normal ones.
        /// </summary>
        public void UpdateToolTip()
        {
            if (playbackController.MediaPlayerState == MediaPlayerState.Pausing)
            {
                RewindToolTip = Strings.IDS_DISC_PAUSE_REWIND;
                FastForwardToolTip = Strings.IDS_DISC_PAUSE_FORWARD;
            }
            else
            {
                RewindToolTip = Strings.IDS_REWIND;
                FastForwardToolTip = Strings.IDS_FAST_FORWARD;
            }
        }

        /// <summary>
        /// Clears the speed text and both icons, then sets them from the player state and speed.
        /// While user operations are unavailable, pause and normal-speed play leave them cleared.
        /// Any trick-play speed that gets an icon also clears IsUserOperationUnavailable.
        /// </summary>
        public void UpdatePlaybackStateIcon()
        {
            PlaybackSpeed = "";
            PlaybackStateIcon = null;
            PlaybackStateDownIcon = null;

            if (IsUserOperationUnavailable)
            {
                if ((playbackController.MediaPlayerState == MediaPlayerState.Pausing) || ((playbackController.MediaPlayerState == MediaPlayerState.Playing) && (playbackController.Speed == 1.0)))
                {
                    return;
                }
            }

            if (playbackController.MediaPlayerState == MediaPlayerState.Pausing)
            {
                PlaybackStateIcon = null;
                PlaybackStateDownIcon = null;
            }
            else if (playbackController.MediaPlayerState == MediaPlayerState.Playing)
            {
                // Exact speeds of -0.5 and 0.5 get the slow icons without a speed label. These are
                // tested before the general above-1 and below-1 cases.
                if (playbackController.Speed == -0.5)
                {
                    PlaybackStateIcon = this.playbackStateIconDictionary[PlaybackStateIconType.SlowRewind];
                    PlaybackStateDownIcon = new BitmapImage(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/state_slow_fb_down.png", UriKind.RelativeOrAbsolute));
                    IsUserOperationUnavailable = false;
                }
                else if (playbackController.Speed == 0.5)
                {
                    PlaybackStateIcon = this.playbackStateIconDictionary[PlaybackStateIconType.SlowForward];
                    PlaybackStateDownIcon = new BitmapImage(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/state_slow_ff_down.png", UriKind.RelativeOrAbsolute));
                    IsUserOperationUnavailable = false;
                }
                else if (playbackController.Speed > 1)
                {
                    PlaybackSpeed = (Math.Abs(playbackController.Speed)).ToString(System.Globalization.CultureInfo.CurrentCulture) + "X";
                    PlaybackStateIcon = this.playbackStateIconDictionary[PlaybackStateIconType.Forward];
                    PlaybackStateDownIcon = new BitmapImage(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/state_ff_down.png", UriKind.RelativeOrAbsolute));
                    IsUserOperationUnavailable = false;
                }
                else if (playbackController.Speed < 1)
                {
                    PlaybackSpeed = (Math.Abs(playbackController.Speed)).ToString(System.Globalization.CultureInfo.CurrentCulture) + "X";
                    PlaybackStateIcon = this.playbackStateIconDictionary[PlaybackStateIconType.Rewind];
                    PlaybackStateDownIcon = new BitmapImage(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/state_fb_down.png", UriKind.RelativeOrAbsolute));
                    IsUserOperationUnavailable = false;
                }
                else
                {
                    PlaybackStateIcon = null;
                    PlaybackStateDownIcon = null;
                }
            }
        }

        /// <summary>
        /// Shows the unavailable-operation icon for both the normal and the pressed state. The next
        /// UpdatePlaybackStateIcon clears it.
        /// </summary>
        public void DisplayUserOperationUnavailableIcon()
        {
            PlaybackStateIcon = this.playbackStateIconDictionary[PlaybackStateIconType.UserOperationUnavailable];
            PlaybackStateDownIcon = new BitmapImage(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/state_user_operation_unavailable.png", UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// Stored on the controller. UpdatePlaybackStateIcon sets it to false when a trick-play
        /// speed is shown.
        /// </summary>
        public bool IsUserOperationUnavailable 
        {
	        get
            { 
                return playbackController.IsUserOperationUnavailable;
            }
            set
            {
                playbackController.IsUserOperationUnavailable = value;
            }
        }

        /// <summary>
        /// Creates the full-screen window and hooks its closing event. It then sets IsFullScreen,
        /// which reapplies the rendering mode, and turns fit-to-screen on before showing the
        /// window.
        /// </summary>
        public void GoToFullScreen()
        {
            FullScreenWindow = new DiscFullScreenPlaybackWindow();
            FullScreenWindow.Closing += fullScreenWindow_Closing;
            IsFullScreen = true;
            IsFitToScreen = true;
            FullScreenWindow.Show();
            ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Enter full screen");
        }

        /// <summary>
        /// Runs whenever the full-screen window closes, whatever closed it. While still in full
        /// screen, it closes the windows owned by the full-screen window and clears IsFullScreen,
        /// which recreates the masks over the main window. It then detaches and forgets the window,
        /// and finally repaints the main window.
        /// </summary>
        void fullScreenWindow_Closing(object sender, CancelEventArgs e)
        {
            if (IsFullScreen == true)
            {
                CloseChildWindow();
                IsFullScreen = false;
            }

            if (FullScreenWindow != null)
            {
                FullScreenWindow.Closing -= fullScreenWindow_Closing;
                FullScreenWindow = null;
            }
            // The handle is read on the UI thread before queuing. The repaint runs later, through
            // the dispatcher, once the work item posts it.
            IntPtr hWnd = new WindowInteropHelper(Application.Current.MainWindow).Handle;
            SimpleTaskThreadPool.QueueUserWorkItem(delegate
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                        {
                            NativeMethods.InvalidateRgn(hWnd, IntPtr.Zero, true);
                            NativeMethods.UpdateWindow(hWnd);
                        }));
                });
        }

        /// <summary>
        /// Leaves the player (or video) view: it ends a pending load, closes masks, full screen and
        /// child windows, resets a selection whose device is gone, deactivates and, when isBack is
        /// true, goes back one view. Because isIgnoreBookmark is true throughout, deactivation
        /// saves no bookmark. Clearing the current item and unmounting happen even when no player
        /// view was shown.
        /// </summary>
        public void ReturnToDiscBrowsingView(bool isShowReviewDialog, bool isBack = true)
        {
            try
            {
                isIgnoreBookmark = true;
                if ((CurrentView is DiscPlaybackView) || (CurrentView is VideoPlaybackView))
                {
                    if (IsLoadingDisc)
                    {
                        IsLoadingDisc = false;
                        TryCloseBusyDialog();
                    }

                    if (maskWindow != null)
                    {
                        maskWindow.Close();
                        maskWindow = null;
                    }
                    if (promotionMaskWindow != null)
                    {
                        promotionMaskWindow.Close();
                        promotionMaskWindow = null;
                    }

                    // Closing the full-screen window runs fullScreenWindow_Closing, which closes
                    // the child windows itself. Without full screen, the child windows are closed
                    // here, but only for the disc player view.
                    if (FullScreenWindow != null)
                    {
                        FullScreenWindow.Close();
                    }
                    else if (CurrentView is DiscPlaybackView)
                    {
                        CloseChildWindow();
                    }
                    Application.Current.MainWindow.Focus();

                    // If the selected disc's device path no longer exists as a directory, the
                    // browsing selection is reset to its default.
                    if (lazyDiscBrowsingViewModel.Value.SelectedDiscItemContext != null)
                    {
                        if (!Directory.Exists(lazyDiscBrowsingViewModel.Value.SelectedDiscItemContext.DevicePath))
                        {
                            lazyDiscBrowsingViewModel.Value.SetDefaultSelectedDiscItemContext();
                        }
                    }
                    OnDeactivated();

                    if ((CurrentView is DiscPlaybackView) && isBack)
                    {
                        Locator.goBackView();
                    }
                }
            }
            finally
            {
                isIgnoreBookmark = false;
            }
            if (playbackController != null)
            {
                playbackController.CurrentItem = null;
            }
            // A drive recorded in DvdEnumDiscDrive is unmounted once and the record cleared;
            // StopCommand does the same.
            if (!string.IsNullOrEmpty(DVDPlayerHelper.DvdEnumDiscDrive))
            {
                MelmeVelProxy.Ellemex_UnMount(DVDPlayerHelper.DvdEnumDiscDrive);
                DVDPlayerHelper.DvdEnumDiscDrive = "";
            }
        }

        /// <summary>
        /// Adds the time since playbackBeginTime to the running total. The prompt appears only for
        /// a subscriber who has not rated and whose total exceeds ShowTime. Afterwards the total
        /// restarts at zero and ShowTime steps from 1 to 8 hours and from 8 to 24 hours, staying at
        /// 24. A dialog not cancelled records the rating. Exceptions are logged.
        /// </summary>
        public void ShowReviewDialog()
        {
            try
            {
                TimeSpan time = DateTime.Now - playbackBeginTime;
                this.totalPlaybackTime += time;
                if (StoreLicenseHelper.Instance.UserOwnsSubscription == true && IsUserRated == false && totalPlaybackTime > ShowTime)
                {
                    ReviewDialog dialog = new ReviewDialog();
                    if (Application.Current != null)
                    {
                        dialog.Owner = ApplicationExtensions.FindActiveWindow(Application.Current);
                        dialog.ShowDialog();
                        if (dialog.IsCanceled == false)
                        {
                            SetIsUserRated();
                        }
                        totalPlaybackTime = TimeSpan.Zero;
                        // Stored as TimeSpan text; for example, 8 hours is written as "08:00:00"
                        // and 24 hours as "1.00:00:00", both of which TimeSpan.Parse in the
                        // constructor reads back.
                        if (ShowTime == new TimeSpan(1, 0, 0))
                        {
                            ShowTime = new TimeSpan(8, 0, 0);
                            SaveShowTime(ShowTime.ToString());
                        }
                        else if (ShowTime == new TimeSpan(8, 0, 0))
                        {
                            ShowTime = new TimeSpan(24, 0, 0);
                            SaveShowTime(ShowTime.ToString());
                        }
                    }
                }
                // Saved on every call, including calls that show no dialog, so the total survives
                // restarts.
                SavePlaybackTime(totalPlaybackTime.ToString());
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }

        /// <summary>
        /// Back-button handling. It does nothing while the go-to-time dialog is open. In full
        /// screen it only closes the full-screen window and stays on the player view. Otherwise it
        /// closes masks, child windows and a pending busy dialog, returns to the previous view,
        /// deactivates, and raises the exit event for the disc path.
        /// </summary>
        private void ExitCurrentScreen()
        {
            if (GoToTimeDialog.IsGoToTimeOpened)
            {
                return;
            }
            if (FullScreenWindow != null)
            {
                FullScreenWindow.Close();
                return;
            }
            else
            {
                if (maskWindow != null)
                {
                    maskWindow.Close();
                    maskWindow = null;
                }
                if (promotionMaskWindow != null)
                {
                    promotionMaskWindow.Close();
                    promotionMaskWindow = null;
                }
                CloseChildWindow();
            }
            if (IsLoadingDisc)
            {

                IsLoadingDisc = false;
                TryCloseBusyDialog();
            }
            // Only a return to browsing clears the controller's current item before deactivation.
            UIElement aView = Locator.GetPreviousView();
            if (aView != null)
            {
                if (aView is DiscBrowsingView)
                {
                    if (playbackController != null)
                    {
                        playbackController.CurrentItem = null;
                    }
                }
            }
            OnDeactivated();
            Locator.setMainView(aView);
            OnPlaybackStatusChanged(new PlaybackStatusChangedEventArgs { IsPlaybackViewExit = true, DiscPath = DiscPath });
        }

        /// <summary>
        /// Closes every window owned by the full-screen window, or by the main window when there is
        /// no full-screen window. The flag makes a nested call return at once, so a window that
        /// closes back into this method cannot start a second pass.
        /// </summary>
        public void CloseChildWindow()
        {
            if (isChildWindowClosing)
            {
                return;
            }
            isChildWindowClosing = true;
            WindowCollection windows = null;
            if (FullScreenWindow != null)
            {
                windows = FullScreenWindow.OwnedWindows;
            }
            else
            {
                if (Application.Current.MainWindow != null)
                {
                    windows = Application.Current.MainWindow.OwnedWindows;
                }
            }
            if (windows != null)
            {
                foreach (Window item in windows)
                {
                    if (item != null)
                    {
                        item.Close();
                    }
                }
            }
            isChildWindowClosing = false;
        }

        /// <summary>
        /// Pushes the audio, dynamic range, volume, hardware acceleration, deinterlacing and
        /// default language settings to the controller before Play. It records the audio output
        /// mode so the next start can compare against it in IsNeedRestartPlayback.
        /// </summary>
        private void ApplyOptionSettings()
        {
            LastAudioOutputMode = Settings.Default.AudioOutputMode;
            PlaybackLibrary.AudioOutputMode outputMode = DiscViewModelHelper.OptionAudioSettingToDiscPlayerSetting(Settings.Default.AudioOutputMode);
            playbackController.SetAudioOutputMode(outputMode);
            playbackController.SetAudioPostProcessing(Settings.Default.IsAudioPostProcessingDisabled);
            string Control = Settings.Default.DynamicRangeControl.ToPlatformString();
            int Level = (int)Settings.Default.CompressionLevel;
            playbackController.SetDynamicRangeControl(Control, Level);
            // When the volume control drives the system mixer, the player is held at full volume
            // and unmuted, so the mixer alone sets the loudness.
            if (VolumeControl.ControlsSystemMixer)
            {
                playbackController.SetVolume(1);
                playbackController.SetMute(false);
            }
            else
            {
                playbackController.SetVolume(VolumeControl.Volume);
                playbackController.SetMute(VolumeControl.Mute);
            }
            playbackController.SetHardwareAcceleration(Settings.Default.PlayerHardwareAcceleration);
            playbackController.SetDeinterlacing(Settings.Default.PlayerDeinterlacingMode);
            playbackController.SetDefaultLanguage();
        }

        /// <summary>
        /// Restores the rendering mode from settings. With fit-to-screen on, the video size menu
        /// selection follows it.
        /// </summary>
        private void ApplyAutoStartSettings()
        {
            RenderingMode = Settings.Default.PlayerRenderingMode;
            if (IsFitToScreen)
            {
                CheckedCurrentRenderMode();
            }
        }

        /// <summary>
        /// True only when the mode has changed from a non-digital one to one that counts as
        /// digital. For example, Windows settings that are not digital followed by SPDIF gives
        /// true, while SPDIF followed by any other mode gives false.
        /// </summary>
        public bool IsNeedRestartPlayback(ObvoRio.Helper.AudioOutputMode lastAudioMode, ObvoRio.Helper.AudioOutputMode currentAudioMode)
        {
            if ((lastAudioMode != currentAudioMode) && !IsDefaultDigitalAudioSetting(lastAudioMode) && IsDefaultDigitalAudioSetting(currentAudioMode))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// For UseWindowsAudioSettings the controller reports whether the system default is
        /// digital; among the other modes, only SPDIF counts as digital.
        /// </summary>
        public bool IsDefaultDigitalAudioSetting(ObvoRio.Helper.AudioOutputMode audioMode)
        {
            if (audioMode == ObvoRio.Helper.AudioOutputMode.UseWindowsAudioSettings)
            {
                return playbackController.IsDefaultDigitalAudioSetting();
            }
            return (audioMode == ObvoRio.Helper.AudioOutputMode.SPDIF);
        }

        /// <summary>
        /// Moves to the previous or next title number, staying within 0 to TotalTitle - 1. For
        /// example, with 5 titles and current title 4, next does nothing; with current title 0,
        /// previous does nothing.
        /// </summary>
        public void SkipTitleOneChapter(bool previous)
        {
            int titleNumber = this.playbackController.CurrentTitleNumber;
            if (previous)
            {
                if (titleNumber <= 0)
                {
                    return;
                }
                --titleNumber;
            }
            else
            {
                if (titleNumber >= this.TotalTitle - 1)
                {
                    return;
                }
                ++titleNumber;
            }
            playbackController.GoTo(titleNumber);
        }

        /// <summary>
        /// Only the call that raises the count from 0 to 1 creates the dialog. ShowDialog does not
        /// return until the dialog is closed, so this caller waits here until TryCloseBusyDialog
        /// closes it.
        /// </summary>
        private void TryOpenBusyDialog()
        {
            if (Interlocked.Increment(ref this.referenceOfBusyDialog) == 1)
            {
                this.busyDialog = new BusyDialog();
                this.busyDialog.Owner = ApplicationExtensions.FindActiveWindow(Application.Current);

                this.busyDialog.AllowsTransparency = DiscViewModelHelper.AllowsTransparency();
                // When transparency is allowed the dialog is fully transparent (opacity 0);
                // otherwise it is opaque.
                this.busyDialog.Opacity = this.busyDialog.AllowsTransparency ? 0 : 1;

                this.busyDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Only the call that brings the count back to 0 closes the dialog. Focus then returns to
        /// the window that owned it.
        /// </summary>
        private void TryCloseBusyDialog()
        {
            if (Interlocked.Decrement(ref this.referenceOfBusyDialog) == 0 && this.busyDialog != null)
            {
                this.busyDialog.Close();
                this.busyDialog.Owner.Focus();
                this.busyDialog = null;
            }

        }

        /// <summary>
        /// Compares the video resolution with the container size converted from device-independent
        /// units to pixels. If the video is wider or taller, fit-to-screen is forced on. For
        /// example, a 1920x1080 video in a container of 1280x720 pixels does not fit.
        /// </summary>
        private void CheckVideoSizeAgainstRenderingSurface()
        {
            int width = NativeMethods.ConvertDIUToPixel(this.RenderingSurfaceContainerWidth);
            int height = NativeMethods.ConvertDIUToPixel(this.RenderingSurfaceContainerHeight);
            Size resolution = this.playbackController.GetVideoResolution;
            double videoHeight = resolution.Height;
            double videoWidth = resolution.Width;
            this.DoesVideoFitInRenderingSurfaceContainer = videoWidth <= width && videoHeight <= height;
            if (!this.DoesVideoFitInRenderingSurfaceContainer)
            {
                this.IsFitToScreen = true;
            }
        }

        /// <summary>
        /// Reads the rating flag from the current user's key. Only the value text "1" counts, which
        /// is how the DWORD written by SetIsUserRated reads back. A missing key or value, or any
        /// exception, gives false.
        /// </summary>
        private bool GetIsUserRated()
        {
            try
            {
                using (RegistryKey testRegistryKey = Registry.CurrentUser.OpenSubKey("Software\\Ellemex\\ObvoRio\\"))
                if (testRegistryKey != null)
                {
                    object result = testRegistryKey.GetValue("UserRated");
                    if(result != null)
                    {
                        return result.ToString() == "1";
                    }
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
            return false;
        }

        /// <summary>
        /// Creates the key if needed, writes the flag as DWORD 1 and updates IsUserRated.
        /// Exceptions are logged, and in that case IsUserRated stays false.
        /// </summary>
        private void SetIsUserRated()
        {
            try
            {
                using (RegistryKey testRegistryKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Ellemex\\ObvoRio\\"))
                {
                    if (testRegistryKey == null)
                    {
                        return;
                    }
                    testRegistryKey.SetValue("UserRated", 1, RegistryValueKind.DWord);
                    IsUserRated = true;
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }

        /// <summary>
        /// Returns the stored total playback time text. A missing key or value, or any exception,
        /// gives an empty string, which the constructor skips.
        /// </summary>
        private string GetPlaybackTime()
        {
            try
            {
                using (RegistryKey testRegistryKey = Registry.CurrentUser.OpenSubKey("Software\\Ellemex\\ObvoRio\\"))
                if (testRegistryKey != null)
                {
                    object result = testRegistryKey.GetValue("PlaybackTime");
                    if (result != null)
                    {
                        return result.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
            return "";
        }

        /// <summary>
        /// Writes the total as a string value, creating the key if needed. Exceptions are logged
        /// and ignored.
        /// </summary>
        private void SavePlaybackTime(string playbackTime)
        {
            try
            {
                using (RegistryKey testRegistryKey = Registry.CurrentUser.CreateSubKey("Software\\Ellemex\\ObvoRio\\"))
                {
                    if (testRegistryKey == null)
                    {
                        return;
                    }
                    testRegistryKey.SetValue("PlaybackTime", playbackTime, RegistryValueKind.String);
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }

        /// <summary>
        /// Returns the stored review threshold text. A missing key or value, or any exception,
        /// gives an empty string, so ShowTime keeps its default.
        /// </summary>
        private string GetShowTime()
        {
            try
            {
                using (RegistryKey testRegistryKey = Registry.CurrentUser.OpenSubKey("Software\\Ellemex\\ObvoRio\\"))
                if (testRegistryKey != null)
                {
                    object result = testRegistryKey.GetValue("ShowTime");
                    if (result != null)
                    {
                        return result.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
            return "";
        }

        /// <summary>
        /// Writes the review threshold as a string value, creating the key if needed. Exceptions
        /// are logged and ignored.
        /// </summary>
        private void SaveShowTime(string showTime)
        {
            try
            {
                using (RegistryKey testRegistryKey = Registry.CurrentUser.CreateSubKey("Software\\Ellemex\\ObvoRio\\"))
                {
                    if (testRegistryKey == null)
                    {
                        return;
                    }
                    testRegistryKey.SetValue("ShowTime", showTime, RegistryValueKind.String);
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }
        /// <summary>
        /// Starts the current item only when playback has not started yet, so re-activation does
        /// not restart a running disc.
        /// </summary>
        protected void OnActivated()
        {
            if (!isPlaybackStarted)
            {
                StartPlayback(mediaItem, false);
            }
        }

        /// <summary>
        /// Ends playback for this view. A set isStopped is consumed and skips the bookmark and the
        /// stop. Otherwise a bookmark is saved and the path marked resumable only with no error, no
        /// isIgnoreBookmark and a back-button exit, and the controller is then stopped and its item
        /// cleared. Finally it closes masks and full screen and ends any transition.
        /// </summary>
        protected void OnDeactivated()
        {
            isPlaybackStarted = false;
            IsPlaybackInitializing = false;
            if (isStopped)
                isStopped = false;
            else
            {
                if ((this.playbackController.ErrorCode == PlaybackErrorCode.NoError) && !this.isIgnoreBookmark && isGobackCalled)
                {
                    OnMediaItemStatusChanged(DiscPath, true);
                    this.playbackController.SetBookmark();
                }

                if (this.playbackController != null)
                {
                    this.playbackController.Stop();
                    this.playbackController.CurrentItem = null;
                }
            }

            isGobackCalled = false;
            if (maskWindow != null)
            {
                maskWindow.Close();
                maskWindow = null;
            }
            if (promotionMaskWindow != null)
            {
                promotionMaskWindow.Close();
                promotionMaskWindow = null;
            }
            if (FullScreenWindow != null)
            {
                FullScreenWindow.Close();
            }
            // Closes the busy dialog if a transition had opened it.
            ChangeTransitionState(false);
        }

        #endregion

        /// <summary>
        /// Detaches from the event sources subscribed in the constructor, then detaches from,
        /// disposes and nulls the controller, but only for a managed dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                DeviceAdapter.DeviceRemoved -= this.DeviceAdapter_DeviceRemoved;
                Settings.Default.PropertyChanged -= this.settings_PropertyChanged;
                PowerManagement.SystemSuspending -= this.PowerManagement_SystemSuspending;
                if (EllemexApplication.Current != null && EllemexApplication.Current.MainWindow != null)
                {
                    EllemexApplication.Current.MainWindow.Closing -= this.MainWindow_Closing;
                }
                if (this.playbackController != null)
                {
                    this.playbackController.PropertyChanged -= this.playbackController_PropertyChanged;
                    this.playbackController.Dispose();
                    this.playbackController = null;
                }
            }
        }

        #region Commands

        #region Support can leave

        /// <summary>
        /// Counts operations that keep the player view from being left; CanLeave is true only at
        /// zero. StartPlayback raises and lowers it around a start with isViewFrozen.
        /// </summary>
        private int playbackLockedCounter;

        public int PlaybackLockedCounter { get { return this.playbackLockedCounter; } set { this.playbackLockedCounter = value; } }

        public bool CanLeave
        {
            get
            {
                return this.PlaybackLockedCounter == 0;
            }
        }

        #endregion

        /// <summary>
        /// Each get builds a new GenericCommand. The state lives in this view model, so separate
        /// instances behave the same.
        /// </summary>
        public ICommand SkipPreviousTitleCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return true; },
                    ExecuteCallback = delegate
                    {
                        SkipTitleOneChapter(true);
                        ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click previous");
                    }
                };
            }
        }

        /// <summary>
        /// Moves to the next title through SkipTitleOneChapter, which does nothing at the last
        /// title.
        /// </summary>
        public ICommand SkipNextTitleCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return true; },
                    ExecuteCallback = delegate
                    {
                        SkipTitleOneChapter(false);
                        ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click next");
                    }
                };
            }
        }

        /// <summary>
        /// Cycles subtitles through RepeatChangeSubtitle, where the step after the last subtitle
        /// switches them off.
        /// </summary>
        public ICommand RepeatChangeSubtitleCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return true; },
                    ExecuteCallback = delegate { RepeatChangeSubtitle(); ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Change subtitle"); }
                };
            }
        }

        public ICommand RepeatChangeAngleCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return true; },
                    ExecuteCallback = delegate { RepeatChangeAngle(); ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Change angle"); }
                };
            }
        }

        public ICommand RepeatChangeAudioCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return true; },
                    ExecuteCallback = delegate { RepeatChangeAudio(); ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Change audio"); }
                };
            }
        }

        /// <summary>
        /// The first use only turns fit-to-screen on; later uses step through the rendering modes.
        /// </summary>
        public ICommand RepeatChangeRenderModeCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return true; },
                    ExecuteCallback = delegate { CyclePlayerRenderingModes(); }
                };
            }
        }

        /// <summary>
        /// Leaving full screen only closes the window. Its closing handler clears IsFullScreen and
        /// restores the masks.
        /// </summary>
        public ICommand ToggleFullScreenCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return true; },
                    ExecuteCallback = delegate
                    {
                        if (IsFullScreen)
                        {
                            ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Exit full screen");
                            if (FullScreenWindow != null)
                            {
                                FullScreenWindow.Close();
                            }
                        }
                        else
                        {
                            GoToFullScreen();
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Enabled only while the controller reports that it is playing.
        /// </summary>
        public ICommand PlayFullScreenVideoCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = delegate { return playbackController.IsPlaying; },
                    ExecuteCallback = delegate { GoToFullScreen(); }
                };
            }
        }

        /// <summary>
        /// isGobackCalled must be set before ExitCurrentScreen, because it is what allows
        /// OnDeactivated to save a bookmark.
        /// </summary>
        public ICommand GoBackCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return true; },
                    ExecuteCallback = delegate {
                        isGobackCalled = true;
                        ExitCurrentScreen();
                        ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click back button");
                    }
                };
            }
        }

        /// <summary>
        /// Holds the disc path and the view model for one eject request, so the completion handler
        /// can act on the path as it was when the eject began.
        /// </summary>
        private class EjectHelper
        {
            private string discPath;
            private DiscPlaybackViewModel viewModel;
            public EjectHelper(DiscPlaybackViewModel viewModel, string path)
            {
                this.discPath = path;
                this.viewModel = viewModel;
            }
            /// <summary>
            /// Unsubscribes itself first, so it runs once per eject. For an optical drive it ejects
            /// the media and stops there. For other paths, including one DriveInfo rejects with
            /// ArgumentException, it stops playback and then, on the UI dispatcher, resets the
            /// browsing selection, deactivates and shows a new browsing view.
            /// </summary>
            public void player_EjectCompleted(object sender, EjectCompletedEventArgs e)
            {
                ((DiscPlayer)sender).EjectCompleted -= player_EjectCompleted;
                DriveInfo driveInfo = null;
                try
                {
                    driveInfo = new DriveInfo(this.discPath);
                }
                catch (ArgumentException)
                {
                }
                if (driveInfo != null && driveInfo.DriveType == DriveType.CDRom)
                {
                    EjectMedia.Eject(this.discPath);
                    return;
                }
                viewModel.StopCurrentPlayback();
                EllemexApplication.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    var lazyDiscBrowsingViewModel = CompositionHelper.Default.Container.GetExport<DiscBrowsingViewModel>();
                    if (lazyDiscBrowsingViewModel != null)
                    {
                        if (lazyDiscBrowsingViewModel.Value != null)
                        {
                            lazyDiscBrowsingViewModel.Value.SetDefaultSelectedDiscItemContext();
                        }
                    }
                    viewModel.OnDeactivated();
                    Locator.setMainView(new DiscBrowsingView());
                }));
            }
        }
        /// <summary>
        /// Enabled only when an item and its path exist. Each execution attaches a new helper to
        /// the player's completion event before ejecting.
        /// </summary>
        public ICommand EjectDiscCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return MediaItem != null && DiscPath != null; },
                    ExecuteCallback = delegate
                    {
                        var player = playbackController.MediaPlayerInstance;
                        if (player != null)
                        {
                            player.EjectCompleted += new EjectHelper(this, DiscPath).player_EjectCompleted;
                            player.EjectDisc();
                            ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Eject");
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Ejects without a completion handler. The caller handles the rest of the cleanup itself.
        /// </summary>
        private void TryEjectDisc()
        {
            var player = playbackController.MediaPlayerInstance;
            if (player != null)
            {
                player.EjectDisc();
            }
        }

        public ICommand ToggleOnscreenDisplayCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return true; },
                    ExecuteCallback = delegate { ToggleOnscreenDisplay(); ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "On screen on"); }
                };
            }
        }

        /// <summary>
        /// Flips the on-screen display and saves the setting, logging and otherwise ignoring save
        /// failures. It then tells the controller whether to keep producing stream info for the
        /// display.
        /// </summary>
        public void ToggleOnscreenDisplay()
        {
            bool value = IsOnscreenDisplayVisible;
            IsOnscreenDisplayVisible = !value;
            try
            {
                Settings.Default.IsOSDEnabled = IsOnscreenDisplayVisible;
                Settings.Default.Save();
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }

            if (playbackController != null)
            {
                playbackController.IsUpdateVideoAndAudioStreamEnabled = IsOnscreenDisplayVisible;
            }
        }

        /// <summary>
        /// Disabled while a disc menu is active, matching the check inside GoToTimes.
        /// </summary>
        public ICommand GoToTimeCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return !playbackController.IsMenuActive; },
                    ExecuteCallback = delegate { GoToTimes(); ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Go to times"); }
                };
            }
        }

        /// <summary>
        /// Restarts with a new item built from the current path and disc info. StartPlayback
        /// ignores the request while a start is still initializing.
        /// </summary>
        public ICommand RetryCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return true; },
                    ExecuteCallback = delegate
                    {
                        if(playbackController != null)
                        {
                            StartPlayback(new DiscMediaItem(mediaItem.Uri.LocalPath, mediaItem.DiscInfo), false);
                        }
                    }
                };
            }
        }

        public ICommand OpenOptionDialogCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return true; },
                    ExecuteCallback = delegate { OpenOptionDialog(); }
                };
            }
        }

        /// <summary>
        /// Shows the options dialog modally over the active window. Changes made there reach this
        /// class through settings_PropertyChanged.
        /// </summary>
        public void OpenOptionDialog()
        {
            if(playbackController == null)
            {
                return;
            }
            OptionDialog dialog = new OptionDialog(-1);
            dialog.Owner = ApplicationExtensions.FindActiveWindow(Application.Current);
            dialog.ShowDialog();
        }

        /// <summary>
        /// Sets isStopped before stopping the title, so the deactivation that follows the Stopped
        /// state neither bookmarks nor stops again. It also unmounts a recorded drive once.
        /// </summary>
        public ICommand StopCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return playbackController.CanStop(); },
                    ExecuteCallback = delegate
                                        {
                                            isStopped = true;
                                            playbackController.StopTitle();
                                            if (!string.IsNullOrEmpty(DVDPlayerHelper.DvdEnumDiscDrive))
                                            {
                                                MelmeVelProxy.Ellemex_UnMount(DVDPlayerHelper.DvdEnumDiscDrive);
                                                DVDPlayerHelper.DvdEnumDiscDrive = "";
                                            }
                                            ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click stop");
                                        }
                };
            }
        }

        /// <summary>
        /// Repeats the CanPlay check at execution time before calling Play.
        /// </summary>
        public ICommand PlayCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return playbackController.CanPlay(); },
                    ExecuteCallback = delegate
                    {
                        if (playbackController.CanPlay())
                        {
                            playbackController.Play();
                        }
                        ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click play");
                    }
                };
            }
        }

        public ICommand PauseCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return playbackController.CanPause(); },
                    ExecuteCallback = delegate { playbackController.Pause(); ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click pause"); }
                };
            }
        }

        /// <summary>
        /// Sets isStopped and stops the player before shutting the application down.
        /// </summary>
        public ICommand ExitApplicationCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate
                    {
                        return true;
                    },
                    ExecuteCallback = delegate
                    {
                        isStopped = true;
                        playbackController.Stop();
                        Application.Current.Shutdown();
                    }
                };
            }
        }

        public ICommand TaskbarPlayCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return playbackController.CanPlay(); },
                    ExecuteCallback = delegate { playbackController.Play(); ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click play"); }
                };
            }
        }

        /// <summary>
        /// CanExecute also updates IsPauseVisible as a side effect each time WPF queries it.
        /// </summary>
        public ICommand TaskbarPauseCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate 
                    { 
                        IsPauseVisible = playbackController.IsPauseVisible();
                        return playbackController.CanPause(); 
                    },
                    ExecuteCallback = delegate { playbackController.Pause(); ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click pause"); }
                };
            }
        }

        /// <summary>
        /// Prefers slow forward when the controller allows it; otherwise it fast forwards.
        /// </summary>
        public ICommand StartForwardCommand
        {
            get
            {
                return new GenericCommand
                 {
                     CanExecuteCallback = delegate { return true; },
                     ExecuteCallback = delegate
                        {
                            if (playbackController.CanSlowForward())
                            {
                                playbackController.StartSlowForward();
                            }
                            else
                            {
                                playbackController.FastForward();
                            }
                            ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click fast forward");
                        }
                 };
            }
        }

        /// <summary>
        /// Disabled for video CDs while paused. Otherwise it prefers slow backward when allowed and
        /// falls back to fast backward.
        /// </summary>
        public ICommand StartBackwardCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate 
                    {
                        if(DiscViewModelHelper.IsVideoCompactDisc(this.DiscType) && playbackController.MediaPlayerState == MediaPlayerState.Pausing)
                        {
                            return false;
                        }
                        return true; 
                    
                    },
                    ExecuteCallback = delegate
                    {
                        if (playbackController.CanSlowBackward())
                        {
                            playbackController.StartSlowBackward();
                        }
                        else
                        {
                            playbackController.FastBackward();
                        }
                        ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click rewind");
                    }
                };
            }
        }

        /// <summary>
        /// Play takes precedence when both play and pause are allowed. When neither is allowed,
        /// nothing happens.
        /// </summary>
        public ICommand TogglePlayPauseCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return true;},
                    ExecuteCallback = delegate
                        {
                            if (playbackController.CanPlay())
                            {
                                playbackController.Play();
                                ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click play");
                            }
                            else if (playbackController.CanPause())
                            {
                                playbackController.Pause();
                                ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click pause");
                            }
                        }
                };
            }
        }

        /// <summary>
        /// Flips the stored always-on-top setting and applies it to the main window when that
        /// window is a MainWindow.
        /// </summary>
        public ICommand AlwaysOnTopCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return true; },
                    ExecuteCallback = delegate
                    {
                        if (IsAlwaysOnTop == false)
                        {
                            this.IsAlwaysOnTop = true;
                            var mainWindow = EllemexApplication.Current.MainWindow as MainWindow;
                            if (mainWindow != null)
                            {
                                mainWindow.Topmost = true;
                            }
                        }
                        else
                        {
                            IsAlwaysOnTop = false;
                            var mainWindow = EllemexApplication.Current.MainWindow as MainWindow;
                            if (mainWindow != null)
                            {
                                mainWindow.Topmost = false;
                            }
                        }
                    }
                };
            }
        }

        public ICommand MuteVolumeCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return VolumeControl.IsAvailable; },
                    ExecuteCallback = delegate { VolumeControl.Mute = !VolumeControl.Mute; ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Mute volume"); }
                };
            }
        }

        /// <summary>
        /// Steps by a tenth of the volume range and clamps at the maximum. For example, with a
        /// range of 0 to 1 and volume 0.95, the result is min(1, 1.05) = 1.
        /// </summary>
        public ICommand IncreaseVolumeCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return VolumeControl.IsAvailable; },
                    ExecuteCallback = delegate
                    {
                        double volumeIncrement = (VolumeControl.MaxVolume - VolumeControl.MinVolume) / 10;
                        VolumeControl.Volume = Math.Min(VolumeControl.MaxVolume, VolumeControl.Volume + volumeIncrement);
                        ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Change volume");
                    }

                };
            }
        }

        /// <summary>
        /// Steps down by a tenth of the volume range and clamps at the minimum. For example, with a
        /// range of 0 to 1 and volume 0.05, the result is max(0, -0.05) = 0.
        /// </summary>
        public ICommand DecreaseVolumeCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate { return VolumeControl.IsAvailable; },
                    ExecuteCallback = delegate
                    {
                        double volumeDecrement = (VolumeControl.MaxVolume - VolumeControl.MinVolume) / 10;
                        VolumeControl.Volume = Math.Max(VolumeControl.MinVolume, VolumeControl.Volume - volumeDecrement);
                        ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Change volume");
                    }
                };
            }
        }

        #endregion

        #region Implementation of IPlaybackViewModel

        /// <summary>
        /// Returns the same instance as PlaybackController, typed as the base class;
        /// UpdateFitToScreen and settings_PropertyChanged go through it.
        /// </summary>
        public PlaybackController Controller { get { return playbackController; } }

        /// <summary>
        /// Moves the player's rendering surface into the given panel, which the view supplies.
        /// </summary>
        public void SetRenderingSurfaceContainer(System.Windows.Controls.Panel panel)
        {
            playbackController.MoveRenderingSurfaceTo(panel);
        }

        public bool IsGlobalDurationSliderVisible
        {
            get { return true; }
        }

        #endregion

        #region Implementation of IPlayable
        
        /// <summary>
        /// Only single disc items can be played here; collection playback throws
        /// NotSupportedException.
        /// </summary>
        public void Play(System.ComponentModel.ICollectionView items)
        {
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// Applies the option settings first and then plays a one-item list through the controller.
        /// </summary>
        public void Play(DiscMediaItem item)
        {
            ApplyOptionSettings();
            if (playbackController != null)
            {
                List<DiscMediaItem> items = new List<DiscMediaItem>();
                items.Add(item);
                playbackController.Play(items);
            }
        }

        #endregion

        /// <summary>
        /// Begins playback of a disc item. A null item, or a start already initializing, returns at
        /// once. It switches to the player view, enters full screen or sets fit-to-screen from the
        /// settings, and shows the trial mask instead of playing when the trial has expired.
        /// Otherwise it starts the controller and shows the busy dialog while loading. isViewFrozen
        /// raises PlaybackLockedCounter around the start and checks for errors at the end.
        /// </summary>
        public void StartPlayback(DiscMediaItem item, bool isViewFrozen)
        {
            if(item == null)
            {
                return;
            }
            if (IsPlaybackInitializing)
            {
                return;
            }
            IsPlaybackInitializing = true;

            mediaItem = item;

            this.ReportPropertyChanged("Subtitle");
            CheckDiscTypeInformation(mediaItem);
            if (!(Locator.GetCurrentView() is DiscPlaybackView))
            {
                Locator.setMainView(new DiscPlaybackView());
            }
            if (isViewFrozen)
            {
                ++PlaybackLockedCounter;
            }
            if (CommonSettings.Instance.IsFullScreenAutoStartEnabled)
            {
                GoToFullScreen();
            }
            else
            {
                IsFitToScreen = Settings.Default.IsFitToScreenAutoStartEnabled;
            }
            // With an expired trial and no subscription, initialization is ended here and the mask
            // is shown; the disc is never started.
            if (!(StoreLicenseHelper.Instance.UserOwnsSubscription) && StoreLicenseHelper.Instance.IsInitialized && StoreLicenseHelper.Instance.IsTrialExpired)
            {
                IsPlaybackInitializing = false;
                DisplayMaskWindow(false);
                return;
            }
            // With a frozen view, the audio settings are pushed before the start, because this
            // path applies them ahead of StartDiscPlayback.
            if (isViewFrozen)
            {
                --PlaybackLockedCounter;
                PlaybackLibrary.AudioOutputMode outputMode = DiscViewModelHelper.OptionAudioSettingToDiscPlayerSetting(Settings.Default.AudioOutputMode);
                playbackController.SetAudioOutputMode(outputMode);
                playbackController.SetAudioPostProcessing(Settings.Default.IsAudioPostProcessingDisabled);
                string Control = Settings.Default.DynamicRangeControl.ToPlatformString();
                int Level = (int)Settings.Default.CompressionLevel;
                playbackController.SetDynamicRangeControl(Control, Level);
            }
            if (playbackController != null)
            {
                try
                {
                    if(isViewFrozen)
                    {
                        ++PlaybackLockedCounter;
                    }
                    OnMediaItemStatusChanged(DiscPath, false);
                    IsLoadingDisc = true;
                    isStopped = false;
                    playbackController.IsVideoTunerSupported = IsVideoTunerSupported;
                    // Once set, the force-restart flag stays set. It is also raised when the audio
                    // output has just switched to a digital mode.
                    playbackController.IsForceRestart = playbackController.IsForceRestart || IsNeedRestartPlayback(LastAudioOutputMode, Settings.Default.AudioOutputMode);
                    playbackController.StartDiscPlayback(mediaItem);
                    // Initialization may already have finished inside StartDiscPlayback and
                    // cleared IsLoadingDisc. In that case no busy dialog is opened, which keeps
                    // the open and close counts even.
                    if (IsLoadingDisc)
                    {
                        TryOpenBusyDialog();
                    }
                    playbackBeginTime = DateTime.Now;
                }
                finally
                {
                    if (isViewFrozen)
                    {
                        --PlaybackLockedCounter;
                        ProcessPlaybackError();
                    }
                }
            }
        }

        /// <summary>
        /// Restarts at position 0 through the media player directly, skipping the checks in
        /// StartPlayback. It marks the load and shows the busy dialog like a normal start.
        /// </summary>
        public void RestartPlayback(Uri uri, MediaDiscType sourceType)
        {
            IsPlaybackInitializing = true;
            Locator.setMainView(new DiscPlaybackView());
            IsLoadingDisc = true;
            playbackController.MediaPlayer.StartPlayback(uri, sourceType, 0, playbackController.IsForceRestart);
            if (IsLoadingDisc)
            {
                TryOpenBusyDialog();
            }
            playbackBeginTime = DateTime.Now;
        }

        /// <summary>
        /// Passes the stop straight to the controller. The eject helper and device removal call it
        /// from outside the UI dispatcher's queue.
        /// </summary>
        public void StopCurrentPlayback()
        {
            playbackController.StopCurrentPlayback();
        }

        /// <summary>
        /// Backed by the PauseButtonVisible dependency property, so the view can bind to it.
        /// </summary>
        public bool IsPauseVisible
        {
            get { return (bool)GetValue(DiscPlaybackViewModel.PauseButtonVisible); }
            set { SetValue(DiscPlaybackViewModel.PauseButtonVisible, value); }
        }
    }
}

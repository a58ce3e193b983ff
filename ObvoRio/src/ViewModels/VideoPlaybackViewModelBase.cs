/*
 * Base view model for the video playback screen. It owns one VideoPlaybackController, publishes it
 * as the Controller dependency property, and binds CurrentItem (two-way) and IsVideoRotated to it.
 * UI commands for full screen, aspect ratio, rotation, repeat, subtitle offset, volume and
 * drag-and-drop become calls on that controller. The requested rendering mode is sent to the
 * controller only while fit-to-screen or full screen is on; otherwise the source-size mode is
 * used. Play normalises the incoming collection view, narrows it to the current item's group and
 * starts playback. Failures, the end of the last item and Go Back or Stop close full screen and
 * return to DiscBrowsingView.
 */
using ObvoRio.Controls;
using ObvoRio.Dialogs;
using ObvoRio.Helper;
using ObvoRio.Models;
using ObvoRio.Playback;
using ObvoRio.Properties;
using ObvoRio.Resources;
using ObvoRio.Views;
using EvdaZa;
using EvdaZa.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Ellemex.Framework.Wpf;
using DVDPlayerSetting = ObvoRio.Properties.Settings;

namespace ObvoRio.ViewModels
{
    public abstract class VideoPlaybackViewModelBase : ViewModelBase, IPlaybackViewModel, IDropTargetExtension
    {
        /// <summary>
        /// The mode the user or the saved setting asks for. UpdateFitToScreen sends it to the
        /// controller only while fit-to-screen or full screen is on, so this value can differ from
        /// what is on screen.
        /// </summary>
        PlayerRenderingMode renderingMode = DVDPlayerSetting.Default.PlayerRenderingMode;
        DispatcherTimer timer = new DispatcherTimer();
        int timerCount = 5;

        /// <summary>
        /// Together with isFullScreen, this decides which rendering mode UpdateFitToScreen applies.
        /// </summary>
        bool isFitToScreen;
        bool isFullScreen;
        /// <summary>
        /// Set by Play to the whole (possibly copied) view before it is narrowed to a group.
        /// CurrentItem_Changed uses it to keep that view's selection on the playing item.
        /// </summary>
        ICollectionView sourceCollectionView;
        /// <summary>
        /// Set by Play and may be null. When present, CurrentItem_Changed derives the Subtitle text
        /// from the playing item's group name.
        /// </summary>
        GroupDescription currentGroupDescription;
        FullScreenVideoPlaybackWindow fullScreenWindow;
        string subTitle;
        /// <summary>
        /// Re-entrancy guard. A nested call to CloseChildWindow made while its loop is still
        /// closing windows returns at once instead of walking the same owned-window collection
        /// again.
        /// </summary>
        bool isChildWindowClosing;
        /// <summary>
        /// Cumulative subtitle shift in milliseconds, built up by OffsetSubtitleCommand. It is
        /// reset to 0 on every new item, on Play and on deactivation.
        /// </summary>
        int offsetSubtitleTime;
        bool isSubtitlesOffsetWindowOpen;

        /// <summary>
        /// The single controller for this view model, created with the saved rendering mode.
        /// Controller and CurrentPlaybackController both refer to it, and Dispose disposes it.
        /// </summary>
        VideoPlaybackController playbackController = new VideoPlaybackController("local PC", DVDPlayerSetting.Default.PlayerRenderingMode);
        /// <summary>
        /// Created without a controller. The constructor attaches playbackController afterwards
        /// through SetPlaybackController.
        /// </summary>
        PlaybackVolumeControl playbackVolumeControl = new PlaybackVolumeControl(null);
        /// <summary>
        /// Cached setting. settings_PropertyChanged compares against it so the controller is called
        /// only when the saved value really changes, and ApplySettings re-sends it on each Play.
        /// </summary>
        bool hardwareAcceleration = DVDPlayerSetting.Default.PlayerHardwareAcceleration;
        PlayerDeinterlacingMode deinterlacingMode = DVDPlayerSetting.Default.PlayerDeinterlacingMode;
        public abstract bool IsPlaybackLocalFile { get; }

        /// <summary>
        /// Gets the current playback controller
        /// </summary>
        public VideoPlaybackController CurrentPlaybackController
        {
            get { return playbackController; }
        }

        /// <summary>
        /// Order matters here. Controller is set before anything can reach UpdateFitToScreen, which
        /// fails a trace assertion while Controller is null. Bindings and event handlers are
        /// attached before SetupRepeatModes pushes the initial repeat mode to the controller.
        /// </summary>
        protected VideoPlaybackViewModelBase()
        {
            DVDPlayerSetting.Default.PropertyChanged += settings_PropertyChanged;

            this.Controller = this.CurrentPlaybackController;

            this.playbackVolumeControl.SetPlaybackController(this.playbackController);

            // Two-way, so the controller moving to another item raises CurrentItem_Changed here,
            // and writing CurrentItem here moves the controller.
            BindingOperations.SetBinding(this, CurrentItemProperty, new Binding("CurrentItem") { Source = CurrentPlaybackController, Mode = BindingMode.TwoWay });
            BindingOperations.SetBinding(this, IsVideoRotatedProperty, new Binding("IsVideoRotated") { Source = CurrentPlaybackController });
            CurrentPlaybackController.LastItemFinished += CurrentPlaybackController_ItemFinished;
            CurrentPlaybackController.PlaybackFailed += CurrentPlaybackController_PlaybackFailed;

            SetupRepeatModes();
        }

        /// <summary>
        /// Handles LastItemFinished. It leaves full screen and navigates back to disc browsing, but
        /// only when the playback view is still the main view, so a view already replaced is left
        /// alone.
        /// </summary>
        void CurrentPlaybackController_ItemFinished(object sender, EventArgs e)
        {
            this.CloseFullScreen();

            if (Locator.GetCurrentView() is VideoPlaybackView)
            {
                Locator.setMainView(new DiscBrowsingView());
            }
        }

        /// <summary>
        /// Reacts to three saved settings. Each one is applied only when it differs from the cached
        /// value, so repeated notifications with the same value do nothing.
        /// </summary>
        private void settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e != null &&
                e.PropertyName.Equals("PlayerRenderingMode", StringComparison.OrdinalIgnoreCase))
            {
                if (this.RenderingMode != DVDPlayerSetting.Default.PlayerRenderingMode)
                {
                    // Fit-to-screen is switched on before the mode is stored. The new mode then
                    // reaches the controller through the RenderingMode setter even if the user had
                    // turned fit-to-screen off; if it was off, the controller first gets the old
                    // mode once.
                    this.IsFitToScreen = true;
                    this.RenderingMode = DVDPlayerSetting.Default.PlayerRenderingMode;
                }
            }

            if (e != null &&
               e.PropertyName.Equals("PlayerHardwareAcceleration", StringComparison.OrdinalIgnoreCase))
            {
                if (this.hardwareAcceleration != DVDPlayerSetting.Default.PlayerHardwareAcceleration)
                {
                    this.hardwareAcceleration = DVDPlayerSetting.Default.PlayerHardwareAcceleration;
                    this.Controller.SetHardwareAcceleration(this.hardwareAcceleration);
                }
            }

            if (e != null &&
               e.PropertyName.Equals("PlayerDeinterlacingMode", StringComparison.OrdinalIgnoreCase))
            {
                if (this.deinterlacingMode != DVDPlayerSetting.Default.PlayerDeinterlacingMode)
                {
                    this.deinterlacingMode = DVDPlayerSetting.Default.PlayerDeinterlacingMode;
                    this.Controller.SetDeinterlacing(this.deinterlacingMode);
                }
            }
        }

        /// <summary>
        /// Handles PlaybackFailed. It marks the controller as failed, then picks a dialog. The four
        /// missing video-extension errors show NoCodecDialog with the matching localized extension
        /// name; every other error shows the generic damaged-file message box. Afterwards it leaves
        /// full screen and returns to disc browsing if the playback view is current.
        /// </summary>
        void CurrentPlaybackController_PlaybackFailed(object sender, PlaybackFailedEventArgs e)
        {
            bool needShowNoCodecDialog = false;
            string extensionName = "";
            this.playbackController.IsInErrorState = true;

            switch (e.PlaybackError)
            {
                case PlaybackError.MPEG2VideoExtensionNotFound:
                    extensionName = Strings.IDS_STRING_MPEG2_EXTENSIONS;
                    needShowNoCodecDialog = true;
                    break;
                case PlaybackError.HEVCVideoExtensionNotFound:
                    extensionName = Strings.IDS_STRING_HEVC_EXTENSIONS;
                    needShowNoCodecDialog = true;
                    break;
                case PlaybackError.VP9VideoExtensionNotFound:
                    extensionName = Strings.IDS_STRING_VP9_EXTENSIONS;
                    needShowNoCodecDialog = true;
                    break;
                case PlaybackError.AV1VideoExtensionNotFound:
                    extensionName = Strings.IDS_STRING_AV1_EXTENSIONS;
                    needShowNoCodecDialog = true;
                    break;
                default:
                    break;
            }

            // Owned windows, such as a resume prompt, are closed before the modal error dialog is
            // shown.
            this.CloseChildWindow();

            if (needShowNoCodecDialog)
            {
                new NoCodecDialog(extensionName, e.PlaybackError){ Owner = Application.Current.FindActiveWindow() }.ShowDialog();
            }
            else
            {
                UXMessageBox.Show(Strings.IDS_IOERROR_READ_FILEDAMAGED, Strings.IDS_APP_TITLE, MessageBoxButton.OK);
            }

            CloseFullScreen();

            if (Locator.GetCurrentView() is VideoPlaybackView)
            {
                Locator.setMainView(new DiscBrowsingView());
            }
        }

        /// <summary>
        /// Closes every window owned by the full-screen window when there is one, otherwise those
        /// owned by the main window. It does nothing if neither exists or if a close is already in
        /// progress.
        /// </summary>
        private void CloseChildWindow()
        {
            if (isChildWindowClosing)
            {
                return;
            }

            isChildWindowClosing = true;
            WindowCollection children = null;

            if (this.FullScreenWindow != null)
            {
                children = this.FullScreenWindow.OwnedWindows;
            }
            else if (Application.Current.MainWindow != null)
            {
                children = Application.Current.MainWindow.OwnedWindows;
            }

            if (children != null)
            {
                foreach (Window childWindow in children)
                {
                    if (childWindow != null)
                    {
                        // A resume dialog has NeverShowAgain reset to false before it is closed
                        // from here.
                        if (childWindow is PlaybackResumeDialog)
                        {
                            (childWindow as PlaybackResumeDialog).NeverShowAgain = false;
                        }

                        childWindow.Close();
                    }
                }
            }

            isChildWindowClosing = false;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Builds the repeat-mode list from every VideoPlaybackRepeatMode value. Whenever the
        /// selected item changes, the handler converts it with ToPlaylistRepeatMode, writes the
        /// result to the controller and raises RepeatMode. The list then selects the first enum
        /// value.
        /// </summary>
        void SetupRepeatModes()
        {
            RepeatModes = CollectionViewSource.GetDefaultView(Enum.GetValues(typeof(VideoPlaybackRepeatMode)));
            RepeatModes.CurrentChanged += (a, e) =>
                {
                    VideoPlaybackRepeatMode mode = (VideoPlaybackRepeatMode)RepeatModes.CurrentItem;
                    CurrentPlaybackController.RepeatMode = mode.ToPlaylistRepeatMode();
                    ReportPropertyChanged("RepeatMode");
                };
            RepeatModes.MoveCurrentToFirst();
        }

        public ICollectionView RepeatModes
        {
            get;
            private set;
        }

        /// <summary>
        /// Reads the selection in RepeatModes, so it reflects the list and the repeat commands that
        /// move it, not the controller directly.
        /// </summary>
        public VideoPlaybackRepeatMode RepeatMode
        {
            get { return (VideoPlaybackRepeatMode)RepeatModes.CurrentItem; }
        }

        public string Title
        {
            get { return Strings.IDS_MAIN_VIEW_TITLE_PLAYBACK; }
        }

        public string Subtitle
        {
            get { return this.subTitle; }
        }

        /// <summary>
        /// Raises Subtitle only when the text actually changes.
        /// </summary>
        void SetSubTitle(string value)
        {
            if (this.subTitle != value)
            {
                this.subTitle = value;
                ReportPropertyChanged("Subtitle");
            }
        }

        public FullScreenVideoPlaybackWindow FullScreenWindow
        {
            get { return this.fullScreenWindow; }
        }

        /// <summary>
        /// True only for PlaylistRepeatMode.All. Setting true writes All and setting false writes
        /// None; a SingleFile mode reads as false, so assigning false to it changes nothing.
        /// </summary>
        public bool IsRepeating
        {
            get { return CurrentPlaybackController.RepeatMode == PlaylistRepeatMode.All; }
            set
            {
                if (value != this.IsRepeating)
                {
                    CurrentPlaybackController.RepeatMode = value ? PlaylistRepeatMode.All : PlaylistRepeatMode.None;
                    ReportPropertyChanged("IsRepeating");
                }
            }
        }

         public bool IsFullScreen
         {
             get { return this.isFullScreen; }
             // No equality check: every assignment re-applies the rendering mode through
             // UpdateFitToScreen and raises the change.
             set
             {
                 this.isFullScreen = value;
                 UpdateFitToScreen();
                 ReportPropertyChanged("IsFullScreen");
             }
         }

         public bool IsFitToScreen
         {
             get { return this.isFitToScreen; }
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
         /// Subclasses can override this to hide the More button; here it is always shown.
         /// </summary>
         public virtual bool IsMoreButtonVisible
         {
            get { return true;}
         }

        /// <summary>
        /// It should always use IsFitToScreen as true when this value is changed
        /// </summary>
         public ObvoRio.Helper.PlayerRenderingMode RenderingMode
         {
             get { return this.renderingMode; }
             // The setter raises no change notification. It only pushes the mode through
             // UpdateFitToScreen, which applies it just while fit-to-screen or full screen is on.
             set
             {
                 this.renderingMode = value;
                 UpdateFitToScreen();
             }
         }

         public int OffsetSubtitleTime
         {
             get { return this.offsetSubtitleTime; }
             // Both this value and the derived SubtitleOffsetAdjustValue text are announced,
             // because the text is built from this number.
             set {
                 this.offsetSubtitleTime = value;
                 ReportPropertyChanged("OffsetSubtitleTime");
                 ReportPropertyChanged("SubtitleOffsetAdjustValue");
             }
         }

         public string SubtitleOffsetAdjustValue
         {
             // For example, an offset of -500 gives the localized label followed by " -500ms".
             get { return Strings.IDS_OFFSET_SUBTITLES_ADJUST + " " + OffsetSubtitleTime + "ms"; }
         }

         public bool IsSubtitlesOffsetWindowOpen
         {
             get { return this.isSubtitlesOffsetWindowOpen; }
             set
             {
                 if (this.isSubtitlesOffsetWindowOpen != value)
                 {
                     this.isSubtitlesOffsetWindowOpen = value;
                     this.ReportPropertyChanged("IsSubtitlesOffsetWindowOpen");
                 }
             }
         }

         /// <summary>
         /// The controller gets renderingMode when fit-to-screen or full screen is on, otherwise
         /// SourceSizeFlexible. For example, leaving full screen with fit-to-screen off switches
         /// back to SourceSizeFlexible. A null Controller trips a trace failure and nothing is
         /// applied.
         /// </summary>
         void UpdateFitToScreen()
         {
             if (this.Controller == null)
             {
                 Trace.Fail("Invalid state.");
                 return;
             }

             if (isFitToScreen || isFullScreen)
             {
                 this.Controller.SetRenderingMode(this.renderingMode);
             }
             else
             {
                 this.Controller.SetRenderingMode(PlayerRenderingMode.SourceSizeFlexible);
             }
         }

         /// <summary>
         /// Pass-through to the store license helper for display.
         /// </summary>
         public string YearPrice
         {
             get { return StoreLicenseHelper.Instance.Price; }
         }

         public bool Is7DayFreeExpired
         {
             get { return StoreLicenseHelper.Instance.Is7DayFreeExpired; }
         }

         /// <summary>
         /// Starts as true and is recomputed by CheckVideoSizeAgainstRenderingSurface on every item
         /// change and container resize.
         /// </summary>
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
         /// Compares the playing video's pixel size with the container's pixel size. A null item
         /// counts as fitting. The width is derived from height and aspect ratio, truncated to an
         /// int. Example: height 1080 at aspect 1.7778 gives width 1920; in a 1440 x 810 px
         /// container it does not fit, so fit-to-screen is forced on. A fitting video never turns
         /// fit-to-screen off.
         /// </summary>
         void CheckVideoSizeAgainstRenderingSurface()
         {
             var media = this.CurrentItem;
             if (media == null)
             {
                 this.DoesVideoFitInRenderingSurfaceContainer = true;
                 return;
             }

             // The container size is given in device-independent units and is converted to pixels,
             // so both sides of the comparison are in pixels.
             var surfaceWidth = NativeMethods.ConvertDIUToPixel(this.RenderingSurfaceContainerWidth);
             var surfaceHeight = NativeMethods.ConvertDIUToPixel(this.RenderingSurfaceContainerHeight);
             var height = media.Height;
             var width = (int)(media.AspectRatio * height);
             this.DoesVideoFitInRenderingSurfaceContainer = width <= surfaceWidth && height <= surfaceHeight;

             if (!this.DoesVideoFitInRenderingSurfaceContainer)
             {
                 this.IsFitToScreen = true;
             }
         }

         public IUIMediaItem CurrentItem
         {
             get { return (IUIMediaItem)GetValue(CurrentItemProperty); }
             set { SetValue(CurrentItemProperty, value); }
         }
         public static readonly DependencyProperty DoesVideoFitInRenderingSurfaceContainerProperty =
            DependencyProperty.Register("DoesVideoFitInRenderingSurfaceContainer", typeof(bool), typeof(VideoPlaybackViewModelBase), new UIPropertyMetadata(true));

         /// <summary>
         /// No default is given, so width and height start at 0. Until the view reports a size, any
         /// item with a positive height is treated as not fitting. Each change re-runs the size
         /// check, so shrinking the container can switch fit-to-screen on.
         /// </summary>
         public static readonly DependencyProperty RenderingSurfaceContainerWidthProperty =
             DependencyProperty.Register("RenderingSurfaceContainerWidth", typeof(double), typeof(VideoPlaybackViewModelBase), new UIPropertyMetadata(RenderingSurfaceContainerSize_Changed));

         public static readonly DependencyProperty RenderingSurfaceContainerHeightProperty =
             DependencyProperty.Register("RenderingSurfaceContainerHeight", typeof(double), typeof(VideoPlaybackViewModelBase), new UIPropertyMetadata(RenderingSurfaceContainerSize_Changed));

         /// <summary>
         /// The change callback forwards old and new values to the instance handler below.
         /// </summary>
         public static readonly DependencyProperty CurrentItemProperty =
            DependencyProperty.Register("CurrentItem", typeof(IUIMediaItem), typeof(VideoPlaybackViewModelBase), new PropertyMetadata(CurrentItem_Changed));

         private static void RenderingSurfaceContainerSize_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
         {
             ((VideoPlaybackViewModelBase)(object)sender).CheckVideoSizeAgainstRenderingSurface();
         }

         private static void CurrentItem_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
         {
             ((VideoPlaybackViewModelBase)(object)sender).CurrentItem_Changed(e.OldValue, e.NewValue);
         }

         /// <summary>
         /// Runs on every item change. It re-checks the size, moves the property-changed
         /// subscription from the old item to the new one, syncs the source view and the Subtitle,
         /// and resets the subtitle offset.
         /// </summary>
         private void CurrentItem_Changed(object oldItem, object newItem)
        {
            CheckVideoSizeAgainstRenderingSurface();

            {
                var oldProperty = oldItem as INotifyPropertyChanged;
                if (oldProperty != null)
                {
                    oldProperty.PropertyChanged -= CurrentItem_PropertyChanged;
                }

                var newProperty = newItem as INotifyPropertyChanged;
                if (newProperty != null)
                {
                    newProperty.PropertyChanged += CurrentItem_PropertyChanged;
                }
            }

            // Runs only after a Play call that supplied a group description. The full source
            // view's selection follows the playing item, and the Subtitle becomes the item's group
            // name at level 0.
            if ((newItem != null) &&
                (this.sourceCollectionView != null) &&
                (this.currentGroupDescription != null))
            {
                this.sourceCollectionView.MoveCurrentTo(newItem);
                string sub = this.currentGroupDescription.GroupNameFromItem(newItem, 0, CultureInfo.CurrentCulture).ToString();
                SetSubTitle(sub);
            }
            // Subtitle shifts apply to one item only, so the offset is cleared and its dialog
            // closed whenever the item changes.
            OffsetSubtitleTime = 0;
            OffsetSubtitlesDialog.CloseDialog();
        }

        void CurrentItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

         /// <summary>
         /// Flipped by ToggleOSDCommand.
         /// </summary>
         public bool IsOSDVisible
         {
             get { return (bool)GetValue(IsOSDVisibleProperty); }
             set { SetValue(IsOSDVisibleProperty, value); }
         }
         public static readonly DependencyProperty IsOSDVisibleProperty =
             DependencyProperty.Register("IsOSDVisible", typeof(bool), typeof(VideoPlaybackViewModel));

        protected void OnActivated()
         {

         }

        /// <summary>
        /// Turns off the controller's repeat type, stops playback, leaves full screen and clears
        /// the subtitle offset.
        /// </summary>
        protected void OnDeactivated()
        {
            VideoPlaybackController playbackController = this.Controller as VideoPlaybackController;
            if (playbackController != null)
            {
                playbackController.RepeatType = RepeatType.Off;
            }
            CurrentPlaybackController.Stop();
            if (this.IsFullScreen)
            {
                CloseFullScreen();
            }
            OffsetSubtitleTime = 0;
            OffsetSubtitlesDialog.CloseDialog();
        }

        /// <summary>
        /// Called when the video has been double clicked.
        /// </summary>
        public void DefaultAction()
        {
            // The full-screen command can run only while playing and not already full screen, so a
            // double click in full screen does nothing.
            if (this.PlayFullScreenVideoCommand.CanExecute(null))
            {
                this.PlayFullScreenVideoCommand.Execute(null);
            }
        }

        /// <summary>
        /// The base class is disposed first. When disposing, the handlers on the settings object
        /// and on LastItemFinished are removed and the controller is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // The settings object lives for the whole application, so leaving this handler
                // attached would keep the view model reachable.
                DVDPlayerSetting.Default.PropertyChanged -= settings_PropertyChanged;
                CurrentPlaybackController.LastItemFinished -= CurrentPlaybackController_ItemFinished;

                if (this.CurrentPlaybackController != null)
                {
                    this.CurrentPlaybackController.Dispose();
                }
            }
        }

        protected ICollectionView CurrentCollectionView
        {
            get { return this.sourceCollectionView; }
        }

        public IVolumeControl VolumeControl
        {
            get { return this.playbackVolumeControl; }
        }

        /// <summary>
        /// Each get returns a new command instance. In full screen, Back only closes the
        /// full-screen window, and its Closing handler resets the state. Otherwise playback stops
        /// and the main view returns to disc browsing. The analytics event is sent in both cases.
        /// </summary>
        public ICommand GoBackCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = a =>
                    {
                        return true;
                    },
                    ExecuteCallback = a =>
                    {
                        if (this.FullScreenWindow != null)
                        {
                            this.FullScreenWindow.Close();
                        }
                        else
                        {
                            if (this.CurrentPlaybackController != null)
                            {
                                this.CurrentPlaybackController.Stop();
                            }
                            Locator.setMainView(new DiscBrowsingView());
                        }
                        ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click back button");
                    }
                };
            }
        }

        public ICommand CyclePlayerRenderingModesCommand
        {
            get
            {
                return new GenericCommand
                {
                    ExecuteCallback = a =>
                    {
                        this.CyclePlayerRenderingModes();
                    }
                };
            }
        }

        public ICommand CyclePlayerVideoLanguagesCommand
        {
            get
            {
                return new GenericCommand
                {
                    ExecuteCallback = a =>
                    {
                        this.CyclePlayerVideoLanguages();
                    }
                };
            }
        }

        /// <summary>
        /// The first press only turns fit-to-screen on. Later presses move IsCurrent to the next
        /// mode, wrapping at the end. With three modes and index 2 current, the last index is 2, so
        /// index 0 becomes current and its mode is applied. If no mode is marked current, nothing
        /// changes.
        /// </summary>
        void CyclePlayerRenderingModes()
        {
            if (!this.IsFitToScreen)
            {
                this.IsFitToScreen = true;
                return;
            }

            IEnumerable<RenderingModeViewModel> modes = CurrentPlaybackController.PlayerRenderingModes;
            // The variable i holds the last valid index; the loop stops at the first current entry
            // it finds.
            for (int i = modes.Count() - 1, index = 0; index <= i; ++index)
            {
                var mode = modes.ElementAt(index);
                if (mode.IsCurrent)
                {
                    mode.IsCurrent = false;
                    RenderingModeViewModel nextMode = (index < i) ? modes.ElementAt(index + 1) : modes.ElementAt(0);
                    nextMode.IsCurrent = true;
                    this.RenderingMode = nextMode.RenderingMode;
                    break;
                }
            }
        }

        /// <summary>
        /// Same wrap-around cycling as the rendering modes, over the controller's video languages.
        /// The next entry is checked and its Command executed so the language is actually applied.
        /// If the source collection is not a sequence of PlayerSettingViewModel, an assertion fires
        /// and nothing happens.
        /// </summary>
        void CyclePlayerVideoLanguages()
        {
            IEnumerable<PlayerSettingViewModel> langauges = CurrentPlaybackController.PlayerVideoLanguages.SourceCollection as IEnumerable<PlayerSettingViewModel>;
            Trace.Assert(langauges != null);
            if (langauges == null)
            {
                return;
            }

            for (int i = langauges.Count() - 1, index = 0; index <= i; ++index)
            {
                var language = langauges.ElementAt(index);
                if (language.IsChecked)
                {
                    language.IsChecked = false;
                    PlayerSettingViewModel nextLanguage = (index < i) ? langauges.ElementAt(index + 1) : langauges.ElementAt(0);
                    nextLanguage.IsChecked = true;
                    nextLanguage.Command.Execute(null);
                    break;
                }
            }
        }

        public ICommand PlayFullScreenVideoCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = a =>
                    {
                        // Full screen is offered only while the controller is playing and the view
                        // is not already full screen.
                        return this.CurrentPlaybackController != null &&
                               this.CurrentPlaybackController.IsPlaying &&
                               !this.IsFullScreen;
                    },
                    ExecuteCallback = a =>
                    {
                        SwitchToFullScreen();
                    }
                };
            }
        }

        /// <summary>
        /// Opens a full-screen window owned by the active window and bound to this view model, with
        /// its own taskbar controls. The Closing handler clears the state again. IsFullScreen is
        /// set last, which re-applies the rendering mode for full screen.
        /// </summary>
        void SwitchToFullScreen()
        {
            if (this.IsFullScreen)
            {
                return;
            }

            fullScreenWindow = new FullScreenVideoPlaybackWindow
            {
                Owner = Application.Current.FindActiveWindow(),
                DataContext = this,
                TaskbarControl = new FullScreenVideoPlaybackControls()
            };
            fullScreenWindow.Show();

            fullScreenWindow.Closing += fullScreenWindow_Closing;
            IsFullScreen = true;
        }

        /// <summary>
        /// Runs for any close, whether from a command, Back or the window itself. Dropping the
        /// reference and clearing IsFullScreen makes UpdateFitToScreen fall back to
        /// SourceSizeFlexible unless fit-to-screen is on.
        /// </summary>
        void fullScreenWindow_Closing(object sender, CancelEventArgs e)
        {
            fullScreenWindow.Closing -= fullScreenWindow_Closing;
            fullScreenWindow = null;
            IsFullScreen = false;
        }

        /// <summary>
        /// Does nothing when no full-screen window is open. Otherwise closing it raises the Closing
        /// handler, which resets the full-screen state.
        /// </summary>
        protected void CloseFullScreen()
        {
            if (this.fullScreenWindow != null)
            {
                this.fullScreenWindow.Close();
            }
        }

        public ICommand CloseFullScreenCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = a =>
                    {
                        // Enabled only while a full-screen window exists.
                        return this.fullScreenWindow != null;
                    },
                    ExecuteCallback = a =>
                    {
                        CloseFullScreen();
                    }
                };
            }
        }

        public ICommand ToggleOSDCommand
        {
            get
            {
                return new GenericCommand
                {
                    ExecuteCallback = a =>
                    {
                        this.IsOSDVisible = !this.IsOSDVisible;
                    }
                };
            }
        }

        /// <summary>
        /// The parameter must be a RenderingModeViewModel. Fit-to-screen is turned on through the
        /// field rather than the property, so UpdateFitToScreen does not first apply the old mode;
        /// the new mode is then applied once by the RenderingMode setter.
        /// </summary>
        public ICommand VideoAspectRatioCommand
        {
            get
            {
                return new GenericCommand
                {
                    ExecuteCallback = param =>
                    {
                        if (this.Controller != null)
                        {
                            var mode = ((RenderingModeViewModel)param).RenderingMode;

                            if (!this.isFitToScreen)
                            {
                                this.isFitToScreen = true;
                                ReportPropertyChanged("IsFitToScreen");
                            }

                            this.RenderingMode = mode;
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Leaves full screen, stops playback and always returns to disc browsing, then sends the
        /// analytics event.
        /// </summary>
        public ICommand StopCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = a =>
                    {
                        return this.CurrentPlaybackController != null &&
                               this.CurrentPlaybackController.IsPlaying;
                    },
                    ExecuteCallback = a =>
                    {
                        CloseFullScreen();
                        CurrentPlaybackController.Stop();
                        {
                            Locator.setMainView(new DiscBrowsingView());
                        }
                        ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click stop");
                    }
                };
            }
        }

        /// <summary>
        /// Rotation forces fit-to-screen with OriginalAspectRatio before rotating; true and false
        /// passed to RotateVideo select the two directions.
        /// </summary>
        public virtual ICommand RotateRightCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = a =>
                    {
                        return this.Controller != null && this.Controller.CanRotateVideo;
                    },
                    ExecuteCallback = a =>
                    {
                        this.IsFitToScreen = true;
                        this.RenderingMode = PlayerRenderingMode.OriginalAspectRatio;
                        this.Controller.RotateVideo(true);
                    }
                };
            }
        }

        public virtual ICommand RotateLeftCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = a =>
                    {
                        return this.Controller != null && this.Controller.CanRotateVideo;
                    },
                    ExecuteCallback = a =>
                    {
                        this.IsFitToScreen = true;
                        this.RenderingMode = PlayerRenderingMode.OriginalAspectRatio;
                        this.Controller.RotateVideo(false);
                    }
                };
            }
        }

        public ICommand OffsetSubtitleCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = parameter =>
                    {
                        // Offsetting is offered only when the controller reports external
                        // subtitles.
                        return Controller.HasExternalSubtitles();
                    },
                    ExecuteCallback = parameter =>
                    {
                        //No Negative and longer than duration 
                        if (((-Controller.Duration.TotalMilliseconds <= Convert.ToInt32(parameter, CultureInfo.CurrentCulture) + this.OffsetSubtitleTime)) && ((Convert.ToInt32(parameter, CultureInfo.CurrentCulture) + this.OffsetSubtitleTime) <= Controller.Duration.TotalMilliseconds))
                        {
                            // The parameter is a step in milliseconds, parsed with the current
                            // culture, and the new total must stay within plus or minus the
                            // duration. Example: with a 60000 ms duration and a 59800 ms total, a
                            // +500 step would reach 60300 and is ignored.
                            this.OffsetSubtitleTime = Convert.ToInt32(parameter, CultureInfo.CurrentCulture) + this.OffsetSubtitleTime;
                            // The controller receives the negated total, so a stored total of 500
                            // calls OffsetSubtitle(-500).
                            this.Controller.OffsetSubtitle(-this.OffsetSubtitleTime);
                        }
                        // The offset window opens even when the step was rejected.
                        this.IsSubtitlesOffsetWindowOpen = true;
                    }
                };
            }
        }

        /// <summary>
        /// Each repeat command first runs the controller's matching command, then sets the playlist
        /// repeat mode and the RepeatModes selection: Off, A and B map to None, Chapter maps to
        /// SingleFile, and Title maps to All.
        /// </summary>
        public ICommand RepeatOffCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = param =>
                    {
                        return ((VideoPlaybackController)this.Controller).RepeatOffCommand.CanExecute(param);
                    },
                    ExecuteCallback = param =>
                    {
                        ((VideoPlaybackController)this.Controller).RepeatOffCommand.Execute(param);
                        CurrentPlaybackController.RepeatMode = PlaylistRepeatMode.None;
                        // If this changes the selection, the CurrentChanged handler from
                        // SetupRepeatModes runs too and writes the same mode again.
                        RepeatModes.MoveCurrentTo(VideoPlaybackRepeatMode.None);
                        ReportPropertyChanged("RepeatMode");
                    }
                };
            }
        }

        public ICommand RepeatACommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = param =>
                    {
                        return ((VideoPlaybackController)this.Controller).RepeatACommand.CanExecute(param);
                    },
                    ExecuteCallback = param =>
                    {
                        ((VideoPlaybackController)this.Controller).RepeatACommand.Execute(param);
                        CurrentPlaybackController.RepeatMode = PlaylistRepeatMode.None;
                        RepeatModes.MoveCurrentTo(VideoPlaybackRepeatMode.None);
                        ReportPropertyChanged("RepeatMode");
                    }
                };
            }
        }

        public ICommand RepeatBCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = param =>
                    {
                        return ((VideoPlaybackController)this.Controller).RepeatBCommand.CanExecute(param);
                    },
                    ExecuteCallback = param =>
                    {
                        ((VideoPlaybackController)this.Controller).RepeatBCommand.Execute(param);
                        CurrentPlaybackController.RepeatMode = PlaylistRepeatMode.None;
                        RepeatModes.MoveCurrentTo(VideoPlaybackRepeatMode.None);
                        ReportPropertyChanged("RepeatMode");
                    }
                };
            }
        }

        public ICommand RepeatChapterCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = param =>
                    {
                        return ((VideoPlaybackController)this.Controller).RepeatChapterCommand.CanExecute(param);
                    },
                    ExecuteCallback = param =>
                    {
                        ((VideoPlaybackController)this.Controller).RepeatChapterCommand.Execute(param);
                        CurrentPlaybackController.RepeatMode = PlaylistRepeatMode.SingleFile;
                        RepeatModes.MoveCurrentTo(VideoPlaybackRepeatMode.SingleFile);
                        ReportPropertyChanged("RepeatMode");
                    }
                };
            }
        }

        public ICommand RepeatTitleCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = param =>
                    {
                        return ((VideoPlaybackController)this.Controller).RepeatTitleCommand.CanExecute(param);
                    },
                    ExecuteCallback = param =>
                    {
                        ((VideoPlaybackController)this.Controller).RepeatTitleCommand.Execute(param);
                        CurrentPlaybackController.RepeatMode = PlaylistRepeatMode.All;
                        RepeatModes.MoveCurrentTo(VideoPlaybackRepeatMode.All);
                        ReportPropertyChanged("RepeatMode");
                    }
                };
            }
        }

        /// <summary>
        /// Bound one-way from the controller in the constructor.
        /// </summary>
        public bool IsVideoRotated
        {
            get { return (bool)GetValue(IsVideoRotatedProperty); }
            set { SetValue(IsVideoRotatedProperty, value); }
        }

        public static readonly DependencyProperty IsVideoRotatedProperty =
            DependencyProperty.Register("IsVideoRotated", typeof(bool), typeof(VideoPlaybackViewModelBase), new UIPropertyMetadata(false));

        public ICommand MuteVolumeCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = a =>
                    {
                        return this.VolumeControl.IsAvailable;
                    },
                    ExecuteCallback = a =>
                    {
                        // Toggles mute on the shared volume control.
                        this.VolumeControl.Mute = !this.VolumeControl.Mute;
                    }
                };
            }
        }

        public ICommand IncreaseVolumeCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = a =>
                    {
                        return this.VolumeControl.IsAvailable;
                    },
                    ExecuteCallback = a =>
                    {
                        // The range is split into VolumeStepCount steps. With min 0 and max 1 the
                        // step is 0.1, so 0.95 rises to min(1, 1.05) = 1.
                        double step = (this.VolumeControl.MaxVolume - this.VolumeControl.MinVolume) / VolumeStepCount;
                        this.VolumeControl.Volume = Math.Min(this.VolumeControl.MaxVolume, this.VolumeControl.Volume + step);
                    }
                };
            }
        }

        public ICommand DecreaseVolumeCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = a =>
                    {
                        return this.VolumeControl.IsAvailable;
                    },
                    ExecuteCallback = a =>
                    {
                        // Mirror of the increase step, clamped at MinVolume; for example 0.05
                        // falls to max(0, -0.05) = 0.
                        double step = (this.VolumeControl.MaxVolume - this.VolumeControl.MinVolume) / VolumeStepCount;
                        this.VolumeControl.Volume = Math.Max(this.VolumeControl.MinVolume, this.VolumeControl.Volume - step);
                    }
                };
            }
        }
        private const int VolumeStepCount = 10;

        /// <summary>
        /// Set in the constructor to the same controller as CurrentPlaybackController.
        /// </summary>
        public PlaybackController Controller
        {
            get { return (PlaybackController)GetValue(ControllerProperty); }
            set { SetValue(ControllerProperty, value); }
        }

        public static readonly DependencyProperty ControllerProperty =
            DependencyProperty.Register("Controller", typeof(PlaybackController), typeof(VideoPlaybackViewModelBase), new UIPropertyMetadata(null));

        public bool IsGlobalDurationSliderVisible
        {
            get { return true; }
        }

        public bool IsGlobalDurationSliderVisible2
        {
            get { return true; }
        }

        /// <summary>
        /// The view hands over the panel that should host the video surface.
        /// </summary>
        public void SetRenderingSurfaceContainer(Panel panel)
        {
            this.CurrentPlaybackController.MoveRenderingSurfaceTo(panel);
        }

        public void Play(ICollectionView items)
        {
            this.Play(items, null);
        }

        /// <summary>
        /// Throws for a null view. It clears the subtitle offset, ensures the view observes a
        /// change-notifying source, applies the start-up settings, remembers the full view and
        /// group description, narrows the list to the current item's group, stops any running
        /// playback and starts the controller on the result.
        /// </summary>
        public void Play(ICollectionView items, GroupDescription effectiveGroupDescription)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            OffsetSubtitleTime = 0;
            OffsetSubtitlesDialog.CloseDialog();
            // always make sure that all objects are of type IMediaItem

            if (!(items.SourceCollection is INotifyCollectionChanged))
            {
                // creates a ICollectionView instance (required by the modified Binding)
                ICollectionView collectionView = CollectionViewSource.GetDefaultView(new ObservableCollection<IUIMediaItem>(items.OfType<IUIMediaItem>()));

                // Only the first group description and the first sort description are carried over
                // to the copied view.
                if (!items.GroupDescriptions.IsNullOrEmpty())
                {
                    collectionView.GroupDescriptions.Add(items.GroupDescriptions.First());
                }

                if (!items.SortDescriptions.IsNullOrEmpty())
                {
                    collectionView.SortDescriptions.Add(items.SortDescriptions.First());
                }

                // Copying the position keeps the same item selected, so playback starts where the
                // caller pointed.
                collectionView.MoveCurrentToPosition(items.CurrentPosition);
                items = collectionView;
            }

            // Auto full screen or fit-to-screen and the renderer settings are applied before
            // playback starts.
            ApplySettings();

            this.sourceCollectionView = items;
            this.currentGroupDescription = effectiveGroupDescription;

            object originalCurrentItem = items.CurrentItem;

            // always change the current item we're comparing to
            if (items.Groups != null && originalCurrentItem != null)
            {
                // When the view is grouped, playback is limited to the items in the current item's
                // group, with that item selected.
                CollectionViewGroup group = items.GetGroupFromCurrentItem(originalCurrentItem);
                IEnumerable<object> itemsInGroup = group.Items;
                ICollectionView newCollection = CollectionViewSource.GetDefaultView(itemsInGroup);
                newCollection.MoveCurrentTo(originalCurrentItem);
                items = newCollection;
            }

            // Stops the playback if playback controller is active to prevent for instance a video continuing to play
            if (this.CurrentPlaybackController != null && this.CurrentPlaybackController.IsPlaying)
            {
                // An item already playing is stopped before the new list starts.
                this.CurrentPlaybackController.Stop();
            }

            if (this.CurrentPlaybackController != null)
            {
                this.CurrentPlaybackController.Play(items);
            }
        }

        /// <summary>
        /// Auto full screen takes priority over fit-to-screen. Otherwise fit-to-screen is set from
        /// its start-up setting. The cached hardware acceleration and deinterlacing values are
        /// re-sent each time.
        /// </summary>
        private void ApplySettings()
        {
            if (IsFullScreenAutoStartEnabled)
            {
                SwitchToFullScreen();
            }
            else
            {
                IsFitToScreen = IsFitToScreenAutoStartEnabled;
            }

            if (this.Controller != null)
            {
                this.Controller.SetHardwareAcceleration(this.hardwareAcceleration);
                this.Controller.SetDeinterlacing(this.deinterlacingMode);
            }
        }

        /// <summary>
        /// Read from the shared common settings, while fit-to-screen comes from the player's own
        /// settings.
        /// </summary>
        bool IsFullScreenAutoStartEnabled
        {
            get { return CommonSettings.Instance.IsFullScreenAutoStartEnabled; }
        }

        bool IsFitToScreenAutoStartEnabled
        {
            get { return DVDPlayerSetting.Default.IsFitToScreenAutoStartEnabled; }
        }

        /// <summary>
        /// Stored with leading dots to match what Path.GetExtension returns.
        /// </summary>
        static string[] supportedSubtitleExtension = new string[] {
            ".srt",
            ".sub",
            ".ass",
            ".ssa",
            ".vtt",
            ".smi",
            ".ttml",
            ".idx"
        };

        /// <summary>
        /// Case-insensitive extension test, so "Movie.EN.SRT" matches ".srt". A name with no
        /// extension, or a null name, does not match.
        /// </summary>
        public bool SupportSubtitle(string fileName)
        {
            string ext = Path.GetExtension(fileName);
            foreach (var supoortExt in supportedSubtitleExtension)
            {
                // Use OrdinalIgnoreCase instead of InvariantCultureIgnoreCase for better performance
                if (string.Compare(ext, supoortExt, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns 0 for missing drag data and 1002 as soon as any dropped path has a subtitle
        /// extension. Otherwise the decision is left to the main window with an insertion index of
        /// -1.
        /// </summary>
        public int CanDrop(DragEventArgs e, int insertionIndex)
        {
            if(e == null || e.Data == null)
            {
                return 0;
            }

            if (e != null && e.Data != null)
            {
                var paths = e.Data.GetData(DataFormats.FileDrop) as IEnumerable<string>;
                if (paths != null)
                {
                    foreach (var path in paths)
                    {
                        string ext = Path.GetExtension(path);
                        foreach (var supoortExt in supportedSubtitleExtension)
                        {
                            // Use OrdinalIgnoreCase instead of InvariantCultureIgnoreCase for better performance
                            if (string.Compare(ext, supoortExt, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                return 1002;
                            }
                        }
                    }
                }
            }

            return ((MainWindow)Application.Current.MainWindow).CanDrop(e, -1);
        }

        public void Drop(DragEventArgs e, int insertionIndex, object targetItem)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // Paths are read as a list. Subtitle files among the de-duplicated paths are loaded
            // into the controller, and the whole drop is then always passed on to the main window.
            var paths = e.Data.GetData(DataFormats.FileDrop) as IList<string>;
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            if (!paths.IsNullOrEmpty())
            {
                //Remove duplicate items
                var files = new HashSet<string>(paths);
                var subpictures = files.Where(path => this.SupportSubtitle(path));
                if (!subpictures.IsNullOrEmpty() && this.CurrentPlaybackController != null)
                {
                    this.CurrentPlaybackController.LoadExternalSubpictures(subpictures);
                }
            }
            mainWindow.Drop(e, insertionIndex, targetItem);
        }

        /// <summary>
        /// Delegates entirely to the main window.
        /// </summary>
        public bool CanDropToTargetItem(DragEventArgs e, object targetItem, int data)
        {
            return ((MainWindow)Application.Current.MainWindow).CanDropToTargetItem(e, targetItem, data);
        }

    }
}

/*
 * Supplies the playback status bar: position and duration text, the title line, thumbnail size and
 * margin, tooltips and the restore-button balloon. One PropertyBinding follows the main window's
 * ActivePlaybackController and copies it into ActiveController. The other bindings follow paths
 * under ActiveController, so replacing the controller retargets all of them. Their ValueChanged
 * handlers only raise PropertyChanged for the derived getters, which recompute on each read from
 * the bindings' current values. Disc-specific layout comes from the DiscPlaybackViewModel export
 * in the composition container when the main window shows a DiscPlaybackView.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ObvoRio.Converters;
using ObvoRio.Helper;
using ObvoRio.Models;
using ObvoRio.Resources;
using ObvoRio.ViewModels;
using ObvoRio.Views;
using EvdaZa;
using PlaybackLibrary;
using ObvoRio.Extensions;


namespace ObvoRio.Models
{
    /// <summary>
    /// A ViewModel for displaying a playback position slider and its duration.
    /// </summary> 
    [Export]
    public sealed class MediaStatusViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// A dependency property, so the "ActiveController.*" binding paths built in the
        /// constructor can observe it.
        /// </summary>
        public static readonly DependencyProperty ActiveControllerProperty = DependencyProperty.Register("ActiveController", typeof(PlaybackController), typeof(MediaStatusViewModel));
        /// <summary>
        /// Defaults to Hidden. Each change runs RestoreButtonVisibility_ValueChanged, which drives
        /// the balloon tip and the static event below.
        /// </summary>
        public static readonly DependencyProperty RestoreButtonVisibilityProperty = DependencyProperty.Register("RestoreButtonVisibility", typeof(Visibility), typeof(MediaStatusViewModel), new PropertyMetadata(Visibility.Hidden, RestoreButtonVisibility_ValueChanged));
        public static readonly DependencyProperty DurationTimeToolTipProperty = DependencyProperty.Register("DurationTimeToolTip", typeof(string), typeof(MediaStatusViewModel));
        public static readonly DependencyProperty RestoreViewButtonToolTipProperty = DependencyProperty.Register("RestoreViewButtonToolTip", typeof(string), typeof(MediaStatusViewModel));
        public static readonly DependencyProperty IsRestoreButtonBalloonTipVisibleProperty = DependencyProperty.Register("IsRestoreButtonBalloonTipVisible", typeof(bool), typeof(MediaStatusViewModel));
        
        /// <summary>
        /// Static, so subscribers hear visibility changes from any instance; it is raised with a
        /// null sender.
        /// </summary>
        public static event EventHandler RestoreButtonVisibilityChanged;

        private PropertyBinding<PlaybackController> activePlaybackController;
        private PropertyBinding<TimeSpan> mediaPosition;
        private PropertyBinding<TimeSpan> mediaDuration;
        private PropertyBinding<IUIMediaItem> currentItem;
        private PropertyBinding<string> mediaTitle; //the title, e.g. a track title like Crock Rock Sock Heaven
        private PropertyBinding<string> mediaArtist; //the artist
        private bool showRemainingTime; //toggles between remaining time and total time display
        private PropertyBinding<string> mediaDisplayName;
        /// <summary>
        /// Set the first time the balloon is shown and never cleared, so the tip appears at most
        /// once per instance.
        /// </summary>
        private bool restoreButtonBalloonTipAlreadyShown;

        public MediaStatusViewModel()
        {
            // The only binding whose source is the main window; every other binding is rooted at
            // this object.
            this.activePlaybackController = new PropertyBinding<PlaybackController>(MainWindow, "ActivePlaybackController");
            this.activePlaybackController.ValueChanged += this.activePlaybackController_ValueChanged;

            // These paths start at ActiveController, so they depend on
            // activePlaybackController_ValueChanged having set it.
            this.mediaDuration = new PropertyBinding<TimeSpan>(this, "ActiveController.Duration");
            this.mediaDuration.ValueChanged += this.player_ValueChanged;
            this.mediaPosition = new PropertyBinding<TimeSpan>(this, "ActiveController.Position");
            this.mediaPosition.ValueChanged += this.player_ValueChanged;
            this.currentItem = new PropertyBinding<IUIMediaItem>(this, "ActiveController.CurrentItem");
            this.currentItem.ValueChanged += this.currentItem_ValueChanged;
            this.mediaTitle = new PropertyBinding<string>(this, "ActiveController.CurrentItem.Title");
            this.mediaTitle.ValueChanged += this.currentItem_ValueChanged;
            this.mediaArtist = new PropertyBinding<string>(this, "ActiveController.CurrentItem.Artist");
            this.mediaArtist.ValueChanged += this.currentItem_ValueChanged;
            this.mediaDisplayName = new PropertyBinding<string>(this, "ActiveController.CurrentItem.DisplayName");
            this.mediaDisplayName.ValueChanged += this.currentItem_ValueChanged;

            // Releases the bindings when the application shuts down.
            Application.Current.Exit += (sender, e) => Dispose();
        }

        private MainWindow MainWindow
        {
            get { return Application.Current.MainWindow as MainWindow; }
        }

        public PlaybackController ActiveController
        {
            get { return (PlaybackController)GetValue(ActiveControllerProperty); }
            set { SetValue(ActiveControllerProperty, value); }
        }

        public Visibility RestoreButtonVisibility
        {
            get { return (Visibility)GetValue(RestoreButtonVisibilityProperty); }
            private set { SetValue(RestoreButtonVisibilityProperty, value); }
        }

        public string DurationTimeToolTip
        {
            get { return (string)GetValue(DurationTimeToolTipProperty); }
            set { SetValue(DurationTimeToolTipProperty, value); }
        }

        public string RestoreViewButtonToolTip
        {
            get { return (string)GetValue(RestoreViewButtonToolTipProperty); }
            set { SetValue(RestoreViewButtonToolTipProperty, value); }
        }

        /// <summary>
        /// Gets the position and total duration of the current playback in a formatted string usable 
        /// in a controls displaying the duration (e.g. "01:20 / 04:30") or an empty string if no media is available.
        /// </summary>
        public String DurationString
        {
            get
            {
                // A zero or negative duration, which also covers the state with no controller,
                // gives an empty string.
                if (mediaDuration.Value > TimeSpan.Zero)
                {
                    var culture = CultureInfo.CurrentCulture;
                    if (showRemainingTime)
                    {
                        //show remaining time instead of total time
                        return DurationToStringConverter.Convert(mediaDuration.Value - mediaPosition.Value, "-");
                    }
                    else
                    {
                        string positionString = DurationToStringConverter.Convert(mediaPosition.Value);
                        string durationString = DurationToStringConverter.Convert(mediaDuration.Value);

                        // Total mode needs a current item; without one the getter falls through to
                        // the final empty string.
                        if (currentItem.Value != null)
                        {
                            // A reported duration of exactly one second is replaced by the item's
                            // own Duration, so position 00:00 with an item Duration of 04:30 shows
                            // the item's length.
                            if (mediaDuration.Value == TimeSpan.FromSeconds(1))
                            {
                                return String.Format(culture, "{0} / {1}", positionString, DurationToStringConverter.Convert(currentItem.Value.Duration));
                            }
                            else
                            {
                                return String.Format(culture, "{0} / {1}", positionString, durationString);
                            }
                        }
                    }
                }
                else
                {
                    return string.Empty;
                }
                return string.Empty;
            }
        }

        internal void SwitchToBackgroundAudio()
        {
        }

        /// <summary>
        /// Gets the title string of the current playback usable 
        /// in a controls displaying the playback info (e.g. "Crock Rock Sock Heaven") or an empty string if no track is available.
        /// </summary>
        /// <remarks>
        /// For video files the display name is used; if it is empty, the file name with its extension is used.
        /// For all other items the title is used.
        /// </remarks>
        public String ArtistTitleString
        {
            get
            {
                // Example: a video with an empty DisplayName, FileName "clip" and Extension ".mp4"
                // shows "clip.mp4". Videodisc and every other kind both show Title.
                var currentWatchedItem = currentItem.Value;
                if (currentWatchedItem != null)
                {
                    switch (currentWatchedItem.MediaKind)
                    {
                        case MediaKind.Video:
                            if (string.IsNullOrEmpty(currentWatchedItem.DisplayName))
                            {
                                return currentWatchedItem.FileName + currentWatchedItem.Extension;
                            }
                            else
                            {
                                return currentWatchedItem.DisplayName;
                            }
                        case MediaKind.Videodisc:
                            return currentWatchedItem.Title;
                        default:
                            return currentWatchedItem.Title;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the DisplayName string
        /// </summary>
        public String DisplayName
        {
            get
            {
                // Filled only for Videodisc items, and read from the mediaDisplayName binding
                // rather than from the item itself.
                var currentWatchedItem = currentItem.Value;
                if (currentWatchedItem != null)
                {
                    if (currentWatchedItem.MediaKind == MediaKind.Videodisc)
                    {
                        return mediaDisplayName.Value;
                    }
                }
                return string.Empty;
            }
        }

        public bool IsRestoreButtonBalloonTipVisible
        {
            get { return (bool)GetValue(IsRestoreButtonBalloonTipVisibleProperty); }
            set { SetValue(IsRestoreButtonBalloonTipVisibleProperty, value); }
        }
        
        /// <summary>
        /// Gets the height of the thumbnail.
        /// </summary>
        public double ThumbnailHeight
        {
            get
            {
                // Default 28. Inside DiscPlaybackView, disc type D uses 22, and Fd uses 25 in full
                // screen and 22 otherwise. Any other disc type keeps 28.
                double height = 28.0;

                if (currentItem.Value != null)
                {
                    if (MainWindow.CurrentView is DiscPlaybackView)
                    {
                        var playerViewModel = CompositionHelper.Default.Container.GetExport<DiscPlaybackViewModel>();
                        if (playerViewModel != null)
                        {
                            switch (playerViewModel.Value.DiscType)
                            {
                                case MediaDiscType.D:
                                    height = 22;
                                    break;
                                case MediaDiscType.Fd:
                                    if (playerViewModel.Value.IsFullScreen)
                                    {
                                        height = 25;
                                    }
                                    else
                                    {
                                        height = 22;
                                    }
                                    break;
                            }
                        }
                    }
                }

                return height;
            }
        }

        /// <summary>
        /// Gets the margin of the thumbnail.
        /// </summary>
        public Thickness ThumbnailMargin
        {
            get
            {
                // WPF Thickness order is left, top, right, bottom. The default (20,4,-4,3) is
                // replaced in DiscPlaybackView: D uses 6 on all sides, Fd uses 7 in full screen
                // and 6 otherwise, and Vc uses (5,4,5,3).
                Thickness margin = new Thickness(20, 4, -4, 3);

                if (currentItem.Value != null)
                {
                    if (MainWindow.CurrentView is DiscPlaybackView)
                    {
                        var playerViewModel = CompositionHelper.Default.Container.GetExport<DiscPlaybackViewModel>();
                        if (playerViewModel != null)
                        {
                            switch (playerViewModel.Value.DiscType)
                            {
                                case MediaDiscType.D:
                                    margin = new Thickness(6, 6, 6, 6);
                                    break;
                                case MediaDiscType.Fd:
                                    if (playerViewModel.Value.IsFullScreen)
                                    {
                                        margin = new Thickness(7, 7, 7, 7);
                                    }
                                    else
                                    {
                                        margin = new Thickness(6, 6, 6, 6);
                                    }
                                    break;
                                case MediaDiscType.Vc:
                                    margin = new Thickness(5, 4, 5, 3);
                                    break;
                            }
                        }
                    }
                }

                return margin;
            }
        }

        /// <summary>
        /// Defines whether a thumbnail should be displayed.
        /// </summary>
        private static readonly DependencyProperty ShowThumbnailProperty =
            DependencyProperty.Register("ShowThumbnail", typeof(bool), typeof(MediaStatusViewModel), new UIPropertyMetadata(true));

        /// <summary>
        /// Gets or sets if a thumbnail should be displayed.
        /// </summary>
        public bool ShowThumbnail
        {
            get { return (bool)GetValue(ShowThumbnailProperty); }
            set { SetValue(ShowThumbnailProperty, value); }
        }

        /// <summary>
        /// Gets a ICommand which toggels the remaining time display between normal and remaining.
        /// </summary>
        public ICommand ToggleDurationDisplayCommand
        {
            // Each read returns a new GenericCommand with the same effect as
            // ToggleDurationDisplay.
            get { return new GenericCommand { ExecuteCallback = o => { showRemainingTime = !showRemainingTime; ReportPropertyChanged("DurationString"); } }; }
        }

        private void activePlaybackController_ValueChanged(object sender, PropertyChangedEventArgs<PlaybackController> e)
        {
            // Setting the dependency property retargets the "ActiveController.*" bindings. The
            // notifications after it make bound controls re-read the text and layout for the new
            // controller.
            ActiveController = e.NewValue;
            ReportPropertyChanged("DurationString");
            ReportPropertyChanged("ArtistTitleString");
            ReportPropertyChanged("ThumbnailHeight");
            ReportPropertyChanged("ThumbnailMargin");
        }

        /// <summary>
        /// Shared by the position and duration bindings, so the tooltip is re-evaluated on every
        /// position update.
        /// </summary>
        private void player_ValueChanged(object sender, PropertyChangedEventArgs<TimeSpan> e)
        {
            ToggleToolTip();
            ReportPropertyChanged("DurationString");
        }

        /// <summary>
        /// A new item can change the text, the duration fallback and the disc layout, so all five
        /// derived properties are announced.
        /// </summary>
        private void currentItem_ValueChanged(object sender, PropertyChangedEventArgs<IUIMediaItem> e)
        {
            ReportPropertyChanged("ArtistTitleString");
            ReportPropertyChanged("DisplayName");
            ReportPropertyChanged("DurationString");
            ReportPropertyChanged("ThumbnailHeight");
            ReportPropertyChanged("ThumbnailMargin");
        }

        /// <summary>
        /// A title, artist or display name change affects only the text properties.
        /// </summary>
        private void currentItem_ValueChanged(object sender, PropertyChangedEventArgs<string> e)
        {
            ReportPropertyChanged("ArtistTitleString");
            ReportPropertyChanged("DisplayName");
        }

        /// <summary>
        /// The static callback required by the dependency property system: it forwards to the
        /// instance, then raises the static event.
        /// </summary>
        private static void RestoreButtonVisibility_ValueChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((MediaStatusViewModel)sender).RestoreButtonVisibility_ValueChanged((Visibility)e.NewValue);

            if (MediaStatusViewModel.RestoreButtonVisibilityChanged != null)
            {
                MediaStatusViewModel.RestoreButtonVisibilityChanged(null, EventArgs.Empty);
            }
        }

        private void RestoreButtonVisibility_ValueChanged(Visibility newValue)
        {
            //show the balloon tip only one time at the start
            IsRestoreButtonBalloonTipVisible = (newValue == Visibility.Visible && !restoreButtonBalloonTipAlreadyShown);

            if (IsRestoreButtonBalloonTipVisible)
            {
                restoreButtonBalloonTipAlreadyShown = true;
            }
        }

        /// <summary>
        /// The go to time dialog.
        /// </summary>
        public void OpenGoToTimeDialog()
        {
            // Acts only for Videodisc items. It flips the duration display mode before asking the
            // disc view model to go to a time.
            if (CheckCurrentItemKind(MediaKind.Videodisc))
            {
                this.ToggleDurationDisplay();

                var playerViewModel = CompositionHelper.Default.Container.GetExport<DiscPlaybackViewModel>();
                if (playerViewModel != null && playerViewModel.Value != null)
                {
                    playerViewModel.Value.GoToTimes();
                }
            }
        }

        /// <summary>
        /// Toggles between the remaining time and the total time display.
        /// </summary>
        public void ToggleDurationDisplay()
        {
            showRemainingTime = !showRemainingTime;
            ReportPropertyChanged("DurationString");
        }

        /// <summary>
        /// The toggle tool tip.
        /// </summary>
        private void ToggleToolTip()
        {
            // Videodisc and Video items get different tooltip texts, and an active disc menu or a
            // missing controller clears the tooltip. Other kinds leave the current tooltip
            // unchanged.
            if (CheckCurrentItemKind(MediaKind.Videodisc))
            {
                if (ActiveController != null && !ActiveController.IsMenuActive)
                {
                    DurationTimeToolTip = Strings.IDS_DISC_TITLETIME;
                }
                else
                {
                    DurationTimeToolTip = null;
                }
            }
            else if (CheckCurrentItemKind(MediaKind.Video))
            {
                if (ActiveController != null && !ActiveController.IsMenuActive)
                {
                    DurationTimeToolTip = Strings.IDS_TITLETIME_TOOLTIP;
                }
                else
                {
                    DurationTimeToolTip = null;
                }
            }
        }

        private bool HasItemValue()
        {
            return currentItem != null && currentItem.Value != null;
        }

        private bool CheckCurrentItemKind(MediaKind kind)
        {
            // HasItemValue comes first, so MediaKind is read only when an item exists.
            return HasItemValue() && currentItem.Value.MediaKind == kind;
        }

        protected override void Dispose(bool disposing)
        {
        }

        public override void Dispose()
        {
            // Calls the base disposal first, then disposes each PropertyBinding created in the
            // constructor, skipping any that is null.
            base.Dispose();

            if (this.activePlaybackController != null)
            {
                this.activePlaybackController.Dispose();
            }
            if (this.mediaPosition != null)
            {
                this.mediaPosition.Dispose();
            }
            if (this.mediaDuration != null)
            {
                this.mediaDuration.Dispose();
            }
            if (this.currentItem != null)
            {
                this.currentItem.Dispose();
            }
            if (this.mediaTitle != null)
            {
                this.mediaTitle.Dispose();
            }
            if (this.mediaArtist != null)
            {
                this.mediaArtist.Dispose();
            }
            if (this.mediaDisplayName != null)
            {
                this.mediaDisplayName.Dispose();
            }
        }
    }
}

/*
 * Adapts a lazily created IPlayer from a factory to the PlaybackController base, turning player
 * property changes and failures into view-model state, commands and notifications. Most members
 * reach the player through the MediaPlayer property, which creates it on first use; every
 * constructor touches it, so the player exists and Setup is hooked before any settings are
 * applied. Play either starts an item or, while the player is busy, parks it until the player
 * reports a ThreadCount change. The lastPosition field links Play with the State and Position
 * handlers to restore and save per-file resume positions in CommonSettings. HDR playback shows a
 * modal busy dialog, which the first Playing, Stopped, Error or failure report closes.
 */
using Olymp.Helper;
using ObvoRio.Models;
using ObvoRio.Playback;
using ObvoRio.Properties;
using EvdaZa;
using EvdaZa.Extensions;
using EvdaZa.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using NeMF;
using ObvoRio.Resources;
using PlaybackLibrary;
using Ellemex.Framework.Wpf;
using ObvoRio.Dialogs;

namespace ObvoRio.Helper
{
    public abstract class GenericPlaybackController : PlaybackController
    {
        #region New Members
        /// <summary>
        /// Raised after the current item's error state is set and OnPlaybackFailedPrePropagate has
        /// run, and before OnPlaybackFailedPostPropagate. Its sender is the player, not this
        /// controller.
        /// </summary>
        public event EventHandler<PlaybackFailedEventArgs> PlaybackFailed;

        private IPlayerFactory mediaPlayerFactory;
        private IPlayer mediaPlayer;
        /// <summary>
        /// Created only when the player is a Playback.Player, so it can remain null for other
        /// player types even after initialization.
        /// </summary>
        private Olymp.Helper.RenderingSurface surface;
        private const string MP3FileExtension = ".MP3";

        private ICollectionView playerVideoLanguages;
        private ICollectionView playerSubtitles;

        /// <summary>
        /// Holds the item that Play received while the player was busy. Only the latest request is
        /// kept, because each busy Play overwrites it. The ThreadCount handler plays it and clears
        /// it.
        /// </summary>
        private IUIMediaItem pendingItem;

        /// <summary>
        /// Set once Play hands an item to the player. The first Playing, Stopped, Error or failure
        /// report clears it and closes the busy dialog, so the dialog is closed only once for each
        /// start.
        /// </summary>
        private bool isInitializing;

        private const string HDR = "NMDS.MetaData.HDR";
        private const string ColorPrimaries = "NMDS.MetaData.ColorPrimaries";
        private const string TransferCharacteristics = "NMDS.MetaData.TransferCharacteristics";
        private const string GeneralProfileIdc = "NMDS.MetaData.GeneralProfileIdc";

        protected abstract bool IsVideoController { get; }

        protected bool ToggleHDR { get; set; }

        /// <summary>
        /// Play may reset this to false when the HDR capability or audio check fails or throws.
        /// Super-resolution support is then computed without the HDR restriction.
        /// </summary>
        public bool IsHDRVideo
        {
            get
            {
                return isHDRVideo;
            }

            set
            {
                isHDRVideo = value;
                ReportPropertyChanged("IsHDRVideo");
            }
        }

        //if playback framework hardware decoder support HDR or not
        public bool IsSupportHDRHardwareDecoding
        {
            set;
            get;
        }

        /// <summary>
        /// Persisted in application settings, so the choice carries over to later sessions. The
        /// setter stores the current Position in StartPosition so that the next Play resumes where
        /// the viewer was. Turning HDR on also turns off super-resolution support, because the two
        /// are not offered together.
        /// </summary>
        public bool IsPlayHDR
        {
            get
            {
                return Settings.Default.IsPlaybackWithHDR;
            }

            set
            {
                Settings.Default.IsPlaybackWithHDR = value;
                Settings.Default.Save();

                StartPosition = Position;
                ReportPropertyChanged("IsPlayHDR");
                ReportPropertyChanged("HDRToolTip");

                if (value == true)
                {
                    IsSupportSuperResolution = false;
                    ReportPropertyChanged("IsSupportSuperResolution");
                }
            }
        }

        /// <summary>
        /// Shows the action the button will perform, not the current state: "turn off" while HDR is
        /// on and "turn on" while it is off.
        /// </summary>
        public string HDRToolTip
        {
            get
            {
                if (IsPlayHDR == true)
                {
                    return Strings.IDS_TURN_OFF_HDR_TIP;
                }
                else
                {
                    return Strings.IDS_TURN_ON_HDR_TIP;
                }
            }
        }

        //Whether to play 360° video
        static public bool IsPlay360
        {
            get;
            set;
        }

        public bool IsSupportSuperResolution
        {
            set;
            get;
        }

        public bool IsPlaybackWithSuperResolution
        {
            set
            {
                isPlaybackWithSuperResolution = value;
                Settings.Default.Save();

                ReportPropertyChanged("HDRToolTip");
            }

            get
            {
                return isPlaybackWithSuperResolution;
            }
        }
        #endregion New Members

        #region External Members

        /// <summary>
        /// Every access creates the player on demand. Code that must not create one, such as the
        /// null checks in SelectPreferredSubtitle and CanRotateVideo, reads the mediaPlayer field
        /// directly.
        /// </summary>
        protected IPlayer MediaPlayer
        {
            get
            {
                if (mediaPlayer == null)
                {
                    InitializePlayer();
                }

                return mediaPlayer;
            }
        }

        private RepeatType repeatType;

        /// <summary>
        /// SetPositions or ClearPositions runs on every assignment, even when the value is the
        /// same, so assigning AB again re-captures the loop points. Change notifications for the
        /// four dependent flags are raised only when the value actually changes.
        /// </summary>
        public RepeatType RepeatType
        {
            get
            {
                return repeatType;
            }
            set
            {
                if (value == RepeatType.AB)
                {
                    SetPositions();
                }
                else
                {
                    ClearPositions();
                }

                if (repeatType != value)
                {
                    repeatType = value;
                    ReportPropertyChanged("RepeatType", "RepeatOff", "RepeatABEnable", "RepeatChapterEnable", "RepeatTitleEnable");
                }
            }
        }

        public bool RepeatOff
        {
            get { return repeatType == RepeatType.Off; }
        }

        public bool RepeatABEnable
        {
            get { return repeatType == RepeatType.AB; }
        }

        public bool RepeatChapterEnable
        {
            get { return repeatType == RepeatType.Chapter; }
        }

        public bool RepeatTitleEnable
        {
            get { return repeatType == RepeatType.Title; }
        }

        /// <summary>
        /// Override point for capturing the A-B loop bounds, presumably into repeatA and repeatB,
        /// which the Position handler enforces.
        /// </summary>
        protected virtual void SetPositions()
        {

        }

        protected virtual void ClearPositions()
        {

        }

        private void InitializePlayerFactory()
        {
            mediaPlayerFactory = new PlayerFactory();
        }

        /// <summary>
        /// Safe to call repeatedly because it returns at once when a player exists. The factory is
        /// created here only if a constructor did not inject one.
        /// </summary>
        private void InitializePlayer()
        {
            if (this.mediaPlayer != null)
            {
                // The internal media player is already created - exit immediately!
                return;
            }

            if (mediaPlayerFactory == null)
            {
                // The factory was not initialized - do this now!
                InitializePlayerFactory();
            }

            IPlayer mediaPlayer = mediaPlayerFactory.CreatePlayer(RenderingTarget, DefaultRenderingMode.ToPlatformString(),
                this);

            // Seeds the cached volume and mute values from the new player. The Volume and Mute
            // properties start out matching the player without raising a later change
            // notification.
            private_Volume = mediaPlayer.Volume;
            private_Mute = mediaPlayer.Mute;

            mediaPlayer.PropertyChanged += MediaPlayer_PropertyChanged;
            mediaPlayer.PlaybackFailed += MediaPlayer_PlaybackFailed;

            // The field is assigned before the MediaPlayer property is read below. That getter
            // would otherwise find a null field and call this method again.
            this.mediaPlayer = mediaPlayer;

            // A rendering surface is created only for a Playback.Player. For other player types
            // Surface and RenderingSurface stay null.
            if (this.surface == null && this.MediaPlayer is Playback.Player)
            {
                surface = new Olymp.Helper.RenderingSurface((Playback.Player)this.MediaPlayer);
                surface.RenderTargetAvailable += surface_RenderTargetAvailable;
            }
        }

        void surface_RenderTargetAvailable(object sender, EventArgs e)
        {
            OnRenderTargetAvailable();
        }

        protected virtual void OnRenderTargetAvailable()
        {

        }

        protected Olymp.Helper.RenderingSurface RenderingSurface
        {
            get
            {
                // If the player already exists but is not a Playback.Player, this call returns at
                // once and the result is still null. Callers such as MoveRenderingSurfaceTo check
                // for that.
                if (surface == null)  //we lazy load this object for better startup performance
                {
                    InitializePlayer();
                }

                return surface;
            }
        }

        void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Keeps the player in step with the shared settings. Volume and mute are pushed only when
        /// they differ from the cached values, which stops the player's own change notification
        /// from starting the update again.
        /// </summary>
        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Volume")
            {
                if (Volume != CommonSettings.Instance.Volume)
                {
                    SetVolume(CommonSettings.Instance.Volume);
                }
            }
            if (e.PropertyName == "Mute")
            {
                if (Mute != CommonSettings.Instance.Mute)
                {
                    SetMute(CommonSettings.Instance.Mute);
                }
            }

            // Changing the language preference, or switching it on or off, re-runs the subtitle
            // choice for the loaded item.
            if (e.PropertyName == "IsDefaultLanguageEnabled" || e.PropertyName == "PlayerVideoLanguage")
            {
                SelectPreferredSubtitle();
            }
        }

        #region

        /// <summary>
        /// Does nothing until both a player exists and the PlayerSubtitles view has been created,
        /// and also when the view's source holds fewer than two entries. The player index passed to
        /// SetSelectedSubtitle is one less than the chosen position in the source collection. A
        /// match at position 3 selects player subtitle 2.
        /// </summary>
        private void SelectPreferredSubtitle()
        {
            if (mediaPlayer is null)
            {
                return;
            }

            if (mediaPlayer.Subtitles.Count > 0 && playerSubtitles is not null)
            {
                var sources = playerSubtitles.SourceCollection.OfType<PlayerSettingViewModel>();
                if (sources is not null && sources.Count() < 2)
                {
                    return;
                }

                // With default-language selection disabled, the second entry is checked in the
                // view and the player is given index -1.
                if (!CommonSettings.Instance.IsDefaultLanguageEnabled)
                {
                    sources.ElementAt(1).IsChecked = true;
                    mediaPlayer.SetSelectedSubtitle(-1);
                    return;
                }

                int selectedIndex = -1;
                // The preferred language enum value carries a culture name in its
                // GenericAttribute. A null or empty value leaves selectedIndex at -1, so the
                // fallback below applies.
                if (EnumAttributeHelper.TryGetAttribute<GenericAttribute>(CommonSettings.Instance.PlayerVideoLanguage, out var attribute))
                {
                    var val = attribute is not null ? (string?)attribute.Value : String.Empty;
                    if (!String.IsNullOrEmpty(val))
                    {
                        string name = CultureInfo.GetCultureInfo(val).DisplayName;
                        int index = 0;
                        foreach (var s in sources)
                        {
                            string title = s.Title;
                            // Track titles written as region codes are rewritten to the
                            // script-based names, so Taiwanese and mainland Chinese tracks can be
                            // matched by family below.
                            if (String.Compare(title, "zh-tw", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                title = "zh-Hant";
                            }
                            else if (String.Compare(title, "zh-cn", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                title = "zh-Hans";
                            }
                            // A track matches when its title starts with the culture's display
                            // name. Chinese tracks also match on the "Chinese (Simplified" or
                            // "Chinese (Traditional" prefix alone, so regional suffixes in either
                            // name do not prevent a match. The first match wins.
                            if (title.StartsWith(name, StringComparison.OrdinalIgnoreCase)
                                || title.StartsWith("Chinese (Simplified", StringComparison.OrdinalIgnoreCase) && name.StartsWith("Chinese (Simplified", StringComparison.OrdinalIgnoreCase)
                                || title.StartsWith("Chinese (Traditional", StringComparison.OrdinalIgnoreCase) && name.StartsWith("Chinese (Traditional", StringComparison.OrdinalIgnoreCase))
                            {
                                selectedIndex = index;
                                break;
                            }
                            index++;
                        }
                    }
                }
                if (selectedIndex == -1)
                {
                    // With no match, position 2 is chosen when the source has more than two
                    // entries, which gives player index 1. Otherwise position 0 is chosen, which
                    // gives player index -1.
                    selectedIndex = sources.Count() > 2 ? 2 : 0;
                }
                mediaPlayer.SetSelectedSubtitle(selectedIndex - 1);
            }
        }
        #endregion
        #endregion

        #region External Implementations


        /// <summary>
        /// Backward is possible when the player offers any negative speed, or when it is running
        /// faster than normal and a slower available speed exists to step down to.
        /// </summary>
        public override bool CanFastBackward()
        {
            return !IsStopped && (HasFastBackwardSpeeds || (MediaPlayer.LastRequestedSpeed > 1 && AvailableSpeedsForDecrement.Any()));
        }

        protected bool HasFastBackwardSpeeds
        {
            get
            {
                if (AvailableSpeeds != null)
                {
                    return AvailableSpeeds.Where(speed => speed < 0).Any();
                }

                return false;
            }
        }

        protected bool HasFastForwardSpeeds
        {
            get
            {
                if (AvailableSpeeds != null)
                {
                    return AvailableSpeeds.Where(speed => speed > 1).Any();
                }

                return false;
            }
        }

        protected IEnumerable<double> AvailableSpeeds
        {
            get { return MediaPlayer.AvailableSpeeds; }
        }

        /// <summary>
        /// Takes the available speeds greater than the last requested speed. SkipWhile stops at the
        /// first larger value, so the list is expected in ascending order. For speeds -4, -2, 1, 2,
        /// 4 and a current speed of 1, this yields 2 and 4.
        /// </summary>
        protected IEnumerable<double> AvailableSpeedsForIncrement
        {
            get
            {
                if (AvailableSpeeds != null)
                {
                    return AvailableSpeeds.SkipWhile(availableSpeed => availableSpeed <= MediaPlayer.LastRequestedSpeed);
                }

                return new double[0];
            }
        }

        /// <summary>
        /// The mirror of the increment list. It reverses the speeds and skips those at or above the
        /// current one. For -4, -2, 1, 2, 4 and a current speed of 1, it yields -2 and -4.
        /// </summary>
        protected IEnumerable<double> AvailableSpeedsForDecrement
        {
            get
            {
                if (AvailableSpeeds != null)
                {
                    return AvailableSpeeds.Reverse().SkipWhile(availableSpeed => availableSpeed >= MediaPlayer.LastRequestedSpeed);
                }

                return new double[0];
            }
        }

        public override void FastBackward()
        {
            MediaPlayer.RequestSpeed(GetNextSpeedForBackward());
        }

        /// <summary>
        /// Walks the inherited SpeedCycle. It steps to the next lower cycle speed only while the
        /// player still has a slower available speed; otherwise it restarts at the slowest rewind.
        /// For a cycle of -4, -2, 2, 4 at current speed 4, the next speed is 2. At -4 it wraps to
        /// -2. First throws if the cycle holds no negative entry.
        /// </summary>
        private double GetNextSpeedForBackward()
        {
            IEnumerable<double> nextSpeedsForBackward = GetNextSpeedsForBackward();
            if (nextSpeedsForBackward.Any())
            {
                if (Enumerable.Any(AvailableSpeedsForDecrement))
                {
                    return nextSpeedsForBackward.First();
                }
                else
                {
                    return GetSpeedsForBackward().First();
                }
            }
            else
            {
                return GetSpeedsForBackward().First();
            }
        }

        private IEnumerable<double> GetNextSpeedsForBackward()
        {
            return SpeedCycle.Reverse().SkipWhile(speed => speed >= MediaPlayer.LastRequestedSpeed);
        }

        /// <summary>
        /// Reversing the cycle and skipping non-negative values gives the negative speeds from
        /// closest to zero outward, so First is the gentlest rewind.
        /// </summary>
        private IEnumerable<double> GetSpeedsForBackward()
        {
            return SpeedCycle.Reverse().SkipWhile(speed => speed >= 0);
        }

        public override bool CanFastForward()
        {
            return !IsStopped && (HasFastForwardSpeeds || (MediaPlayer.LastRequestedSpeed < 0 && AvailableSpeedsForIncrement.Any()));
        }

        public override void FastForward()
        {
            MediaPlayer.RequestSpeed(GetNextSpeedForForward());
        }

        /// <summary>
        /// Mirrors GetNextSpeedForBackward. It moves to the next higher cycle speed while a faster
        /// available speed exists; otherwise it restarts at the smallest cycle speed above 1. With
        /// a cycle of -4, -2, 2, 4 at speed 2 it goes to 4, and at 4 it wraps to 2.
        /// </summary>
        private double GetNextSpeedForForward()
        {
            IEnumerable<double> nextSpeedsForForward = GetNextSpeedsForForward();
            if (nextSpeedsForForward.Any())
            {
                if (AvailableSpeedsForIncrement.Any())
                {
                    return nextSpeedsForForward.First();
                }
                else
                {
                    return GetSpeedsForForward().First();
                }
            }
            else
            {
                return GetSpeedsForForward().First();
            }
        }

        private IEnumerable<double> GetNextSpeedsForForward()
        {
            return SpeedCycle.SkipWhile(speed => speed <= MediaPlayer.LastRequestedSpeed);
        }

        private IEnumerable<double> GetSpeedsForForward()
        {
            return SpeedCycle.SkipWhile(speed => speed <= 1);
        }

        /// <summary>
        /// A new command is built on every read. It can always run and steps back one second rather
        /// than one frame.
        /// </summary>
        public override ICommand PreviousFrameCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = _ => true,
                    ExecuteCallback = _ =>
                    {
                        MediaPlayer.IncreasePositionBy(TimeSpan.FromSeconds(-1));
                    }
                };
            }
        }

        public override ICommand NextFrameCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = _ => true,
                    ExecuteCallback = _ =>
                    {
                        MediaPlayer.IncreasePositionBy(TimeSpan.FromSeconds(1));
                    }
                };
            }
        }

        public override void CancelFrameStepping()
        {
            MediaPlayer.CancelFrameStepping();
        }

        /// <summary>
        /// Runs after the current item has received its error state but before PlaybackFailed
        /// subscribers are notified. Derived classes can react first.
        /// </summary>
        protected virtual void OnPlaybackFailedPrePropagate(PlaybackFailedEventArgs playbackErrorEvent)
        {

        }

        protected virtual void OnPlaybackFailedPostPropagate(PlaybackFailedEventArgs playbackErrorEvent)
        {

        }


        /// <summary>
        /// Maps start-time and running failures of the same kind to one ErrorState. Any error not
        /// listed, including access and lock problems while playback is already running, maps to
        /// NoError.
        /// </summary>
        public static ErrorState PlaybackErrorToErrorState(PlaybackError playbackError)
        {
            var errorState = ErrorState.NoError;
            switch (playbackError)
            {
                case PlaybackError.PlaybackStartAccessDenied:
                    errorState = ErrorState.AccessDenied;
                    break;

                case PlaybackError.PlaybackStartFileNotFound:
                case PlaybackError.PlaybackRunningFileNotFound:
                    errorState = ErrorState.FileNotFound;
                    break;

                case PlaybackError.PlaybackStartFileCorrupt:
                case PlaybackError.PlaybackRunningFileCorrupt:
                    errorState = ErrorState.FileCorrupt;
                    break;

                case PlaybackError.PlaybackStartFileLocked:
                    errorState = ErrorState.FileLocked;
                    break;
            }

            return errorState;
        }

        private void MediaPlayer_PlaybackFailed(object sender, PlaybackFailedEventArgs e)
        {
            // A failure during startup ends initialization, so the HDR busy dialog is closed even
            // when the event args are null.
            if (isInitializing)
            {
                isInitializing = false;

                TryCloseBusyDialog();
            }
            if (e is null)
            {
                return;
            }

            ErrorState errorState = PlaybackErrorToErrorState(e.PlaybackError);

            // The item's error state is set only when the failure concerns the current item. When
            // there is no current item, the failure is traced and still propagated.
            if (e.RefersToCurrentItem && this.CurrentItem == null)
            {
                Trace.TraceWarning("current item is null, cannot set error state!");
            }
            else if (e.RefersToCurrentItem)
            {
                this.CurrentItem.SetErrorState(errorState);
            }

            OnPlaybackFailedPrePropagate(e);

            this.PlaybackFailed?.Invoke(sender, e);

            OnPlaybackFailedPostPropagate(e);
        }

        /// <summary>
        /// Built once, from the player's collection at first access, and cached. Later reads return
        /// the same view.
        /// </summary>
        public override System.ComponentModel.ICollectionView PlayerVideoLanguages
        {
            get
            {
                if (this.playerVideoLanguages == null)
                {
                    this.playerVideoLanguages = System.Windows.Data.CollectionViewSource.GetDefaultView(MediaPlayer.VideoLanguages);
                }

                return this.playerVideoLanguages;
            }
        }

        public override System.ComponentModel.ICollectionView PlayerSubtitles
        {
            get
            {
                if (this.playerSubtitles == null)
                {
                    this.playerSubtitles = System.Windows.Data.CollectionViewSource.GetDefaultView(MediaPlayer.Subtitles);
                }

                return this.playerSubtitles;
            }
        }

        protected Olymp.Helper.RenderingSurface Surface
        {
            get { return this.RenderingSurface; }
        }

        protected bool IsTerminated
        {
            get;
            private set;
        }

        /// <summary>
        /// Central dispatcher for player notifications. Each property name updates controller
        /// state, and some branches return early to skip the generic work at their end.
        /// </summary>
        private void MediaPlayer_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (MediaPlayer == null)
            {
                MediaPlayerState = MediaPlayerState.Stopped;

                CommandManager.InvalidateRequerySuggested();
                return;
            }

            if (e.PropertyName == "IsSubtitlesChanged")
            {
                SelectPreferredSubtitle();
            }
            else if (e.PropertyName == "ThreadCount")
            {
                // The player has finished the previous operation, so the item that Play parked
                // while the player was busy is started now. The field is cleared first so that
                // re-entry from Play does not replay it.
                if (mediaPlayer != null && this.pendingItem != null && !this.IsPlayerBusy)
                {
                    IUIMediaItem item = this.pendingItem;
                    this.pendingItem = null;
                    this.Play(item);
                }

                return;
            }
            else if (e.PropertyName == "State")
            {
                MediaPlayerState old = MediaPlayerState;
                MediaPlayerState state;

                // Terminated is reported to the rest of the controller as Stopped. IsTerminated
                // records the difference.
                IsTerminated = false;
                // Leaving Stopped resets a positive resume marker to -1, meaning "not yet
                // started". A -2 marker from a declined or HDR start is left as it is.
                if (old == MediaPlayerState.Stopped && (int)lastPosition >= 0)
                {
                    lastPosition = -1;
                }

                if (MediaPlayer.State == MediaPlayerState.Terminated)
                {
                    IsTerminated = true;
                    state = MediaPlayerState.Stopped;
                }
                else
                {
                    state = MediaPlayer.State;
                }

                if (state == MediaPlayerState.Error)
                {
                    if (this.isInitializing)
                    {
                        this.isInitializing = false;

                        TryCloseBusyDialog();
                    }
                    OnError();
                }
                else if (state == MediaPlayerState.Starting)
                {
                    OnItemStarting();
                }
                else
                {
                    // Entering Playing from Stopped or Starting counts as the item starting.
                    // Entering Stopped from Playing, Paused or Starting counts as it finishing.
                    // The finish branch updates state itself and returns, so no resume logic runs
                    // afterward.
                    if ((old == MediaPlayerState.Stopped || old == MediaPlayerState.Starting) &&
                        state == MediaPlayerState.Playing)
                    {
                        if (this.isInitializing)
                        {
                            this.isInitializing = false;

                            TryCloseBusyDialog();
                        }
                        OnItemStarted();
                    }
                    else if ((old == MediaPlayerState.Playing || old == MediaPlayerState.Paused || old == MediaPlayerState.Starting) &&
                        state == MediaPlayerState.Stopped)
                    {
                        if (this.isInitializing)
                        {
                            this.isInitializing = false;

                            TryCloseBusyDialog();
                        }
                        UpdatePlayerState(state);
                        OnItemFinished();
                        return;
                    }
                    else if (old != MediaPlayerState.Paused && state == MediaPlayerState.Paused)
                    {
                        OnItemPaused();
                    }
                }

                UpdatePlayerState(state);

                // Resume restore happens only on the first transition into Playing and only when
                // the prompt is off; with the prompt on, Play has already asked the user.
                // lastPosition is then set to 0, which allows the Position handler to start
                // saving.
                if ((old == MediaPlayerState.Stopped || old == MediaPlayerState.Starting) &&
                        state == MediaPlayerState.Playing && CommonSettings.Instance.IsPlayFromLastPosition && CurrentItem != null && CurrentItem.Uri != null)
                {
                    if (!CommonSettings.Instance.PlaybackResumePrompt)
                    {
                        string path = CurrentItem.Uri.OriginalString;
                        var splitter = new char[] { '\r', '\n' };
                        // PlaybackPositions holds one "path,seconds" entry per line. Only the
                        // first entry for the path is used. A saved value is applied when it is
                        // positive and the marker is not -2.
                        foreach (var line in CommonSettings.Instance.PlaybackPositions.Split(splitter))
                        {
                            var split = line.Split(',');
                            if (split.Length == 2 && split[0] == path)
                            {
                                int t;
                                if (int.TryParse(split[1], out t) && t > 0 && (int)lastPosition >= -1)
                                {
                                    Position = TimeSpan.FromSeconds(t);
                                    break;
                                }
                                break;
                            }
                        }
                    }
                    //Start position
                    lastPosition = 0;
                }
            }
            else if (e.PropertyName == "Position")
            {
                OnPositionChanged();
                ReportPropertyChanged(e);


                // Saving runs only while the marker is 0 or higher, which means after a start that
                // did not disable resume. It is skipped for items no longer than
                // PlaybackResumeDuration and when the whole second has not changed since the last
                // save.
                if (CommonSettings.Instance.IsPlayFromLastPosition && CurrentItem != null && CurrentItem.Uri != null)
                {
                    if ((int)lastPosition >= 0)
                    {
                        int duration = (int)(CurrentItem.Duration.TotalSeconds);
                        int newTime = (int)(mediaPlayer.Position.TotalSeconds);
                        if (duration > CommonSettings.Instance.PlaybackResumeDuration && newTime != (int)lastPosition)
                        {
                            // Positions near either end are stored as 0, so the item starts from
                            // the beginning next time. With a duration of 3600, a start margin of
                            // 10 and an end margin of 30, second 5 and second 3580 both save 0,
                            // and second 1200 saves 1200.
                            if (newTime < CommonSettings.Instance.PlaybackResumeStart || newTime > (duration - CommonSettings.Instance.PlaybackResumeEnd))
                            {
                                newTime = 0;
                            }

                            lastPosition = newTime;

                            bool found = false;
                            string path = CurrentItem.Uri.OriginalString;
                            var splitter = new char[] { '\r', '\n' };
                            IList<string> lines = CommonSettings.Instance.PlaybackPositions == null || string.IsNullOrEmpty(CommonSettings.Instance.PlaybackPositions) ? new List<string>() : new List<string>(CommonSettings.Instance.PlaybackPositions.Split(splitter));
                            for (int i = 0; i < lines.Count; ++i)
                            {
                                string[] split = lines[i].Split(',');
                                if (split.Length == 2 && split[0] == path)
                                {
                                    lines[i] = string.Join(",", new string[]{ split[0], newTime.ToString(CultureInfo.CurrentCulture)});
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                lines.Add(string.Join(",", new string[] { path, newTime.ToString(CultureInfo.CurrentCulture) }));
                            }

                            // An existing entry is updated in place, and a new path is appended at
                            // the end. When the list grows past the limit, only the first entry is
                            // dropped, which is the oldest remaining entry.
                            if (lines.Count > CommonSettings.Instance.PlaybackPositionsCount)
                            {
                                lines.RemoveAt(0);
                            }

                            // Entries are joined with a carriage return only. Parsing splits on
                            // both carriage return and line feed, so both separators are read
                            // back.
                            CommonSettings.Instance.PlaybackPositions = string.Join("\r", lines);
                            CommonSettings.Instance.Save(false);
                        }
                    }
                }

                // AB repeat is enforced only at normal speed. Playback jumps back to A when it is
                // at or past B, or more than a second before A. A position update caused by the
                // user's own seek is let through once, and the flag is then cleared.
                if (Speed == 1 && repeatType == Helper.RepeatType.AB)
                {
                    if ((repeatA - MediaPlayer.Position).TotalSeconds >= 1 || MediaPlayer.Position >= repeatB)
                    {
                        if (!beGoingToPaused)
                        {
                            MediaPlayer.Seek(repeatA);
                        }
                    }

                    beGoingToPaused = false;
                }
            }
            else if (e.PropertyName == "Duration")
            {
                ((GenericMediaItem)CurrentItem).Duration = Duration;
                OnDurationChanged();
                ReportPropertyChanged(e);
                return;
            }
            else if (e.PropertyName == "FrameRate")
            {
                ReportPropertyChanged(e);
            }
            else if (e.PropertyName == "RenderingModes")
            {
                this.PlayerRenderingModes = this.MediaPlayer.GetRenderingModes().ToPlayerSetting();
            }
            else if (e.PropertyName == "RenderingMode")
            {
                // Posted to the dispatcher, so the current mode and the flag in the mode list are
                // updated asynchronously rather than inside the player's notification.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    var userMode = MediaPlayer.RenderingMode.ToEnumValue<PlayerRenderingMode>();
                    this.CurrentPlayerRenderingMode = userMode.ToPlayerSetting();

                    this.PlayerRenderingModes.SetIsCurrentTo(userMode);
                    this.ReportPropertyChanged("PlayerRenderingModes");
                }));
            }
            else if (e.PropertyName == "Speed")
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.ReportPropertyChanged("Speed");
                }));
            }
            else if (e.PropertyName == "IsVideoRotated")
            {
                ReportPropertyChanged(e.PropertyName);
            }
            else if (e.PropertyName == "Volume")
            {
                // The private setter raises Volume only when the cached value actually changes. A
                // round trip through Instance_PropertyChanged therefore settles after one pass.
                this.private_Volume = MediaPlayer.Volume;
            }
            else if (e.PropertyName == "Mute")
            {
                this.private_Mute = MediaPlayer.Mute;
            }
            else if (e.PropertyName == "IsSuperResolutionSupported")
            {
                // Super-resolution is offered only when the player supports it and the item is not
                // being played in HDR, meaning HDR video with HDR enabled.
                IsSupportSuperResolution =  (MediaPlayer.IsSuperResolutionSupported == true && 
                                                (IsHDRVideo == false || IsPlayHDR == false));
                ReportPropertyChanged("IsSupportSuperResolution");
                ReportPropertyChanged("SuperResolutionToolTip");
            }
        }

        /// <summary>
        /// The state is stored at once, but the derived flags are recomputed in a dispatcher
        /// callback from the MediaPlayerState value current at that time. If several updates arrive
        /// before it runs, the flags reflect the latest state. IsPlaying is also true while paused
        /// or starting.
        /// </summary>
        private void UpdatePlayerState(MediaPlayerState newState)
        {
            MediaPlayerState = newState;

            Dispatcher.BeginInvoke(new Action(() =>
            {
                ReportPropertyChanged("MediaPlayerState");

                if (newState == MediaPlayerState.Playing || newState == MediaPlayerState.Starting)
                {
                    StartVideoTask();
                }
                else
                {
                    StopVideoTask();
                }

                IsStopped = MediaPlayerState == MediaPlayerState.Stopped;
                IsPlaying = MediaPlayerState != MediaPlayerState.Stopped && MediaPlayerState != MediaPlayerState.Error;
                IsPaused = MediaPlayerState == MediaPlayerState.Paused;
                IsStarting = MediaPlayerState == MediaPlayerState.Starting;
                IsInErrorState = MediaPlayerState == MediaPlayerState.Error;

                CommandManager.InvalidateRequerySuggested();
            }));
        }

        public override void OffsetSubtitle(int delayTime)
        {
            MediaPlayer.OffsetSubtitle(delayTime);
        }

        public override bool HasExternalSubtitles()
        {
            return MediaPlayer.HasExternalSubtitles();
        }

        public override void SetRenderingMode(PlayerRenderingMode mode)
        {
            this.MediaPlayer.SetRenderingMode(mode.ToPlatformString());
        }

        public void SetVideoRenderer(PlayerVideoRenderer renderer)
        {
            this.MediaPlayer.SetVideoRenderer(renderer.ToPlatformString());
        }

        public override void SetHardwareAcceleration(bool mode)
        {
            this.MediaPlayer.SetHardwareAcceleration(mode);
        }

        public override void SetDeinterlacing(PlayerDeinterlacingMode mode)
        {
            this.MediaPlayer.SetDeinterlacingMode(mode.ToPlatformString());
        }

        /// <summary>
        /// Marks the controller Stopped before the player is asked to stop. Commands re-evaluate
        /// immediately. The returned handle comes from the player, and null is returned only when
        /// there is no player.
        /// </summary>
        public override EventWaitHandle Stop()
        {
            if (MediaPlayer == null)
            {
                Trace.Fail("Internal media player was null");
                return null;
            }

            this.MediaPlayerState = MediaPlayerState.Stopped;
            CommandManager.InvalidateRequerySuggested();
            var handle = MediaPlayer.Stop();
            ReportPropertyChanged("Position");
            ReportPropertyChanged("Duration");

            StopVideoTask();

            return handle;
        }


        public EventArgs LastError
        {
            get
            {
                EventArgs eventArgs = null;
                if (MediaPlayer != null)
                {
                    eventArgs = MediaPlayer.LastError;
                }
                return eventArgs;
            }
        }

        /// <summary>
        /// Starts playback through the base Play and then seeks to zero, so the item plays from the
        /// start even if a resume position was applied.
        /// </summary>
        public override void PlayFromBegin()
        {
            Play();
            mediaPlayer.Seek(TimeSpan.Zero);
        }

        /// <summary>
        /// A null item throws. The saved resume seconds are looked up for CurrentItem's URI into a
        /// local variable that hides the field, and the field is marked -1. A missing or unparsable
        /// entry leaves the local at 0, so no prompt is shown.
        /// </summary>
        protected override void Play(IUIMediaItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            int lastPosition = 0;
            if (CommonSettings.Instance.IsPlayFromLastPosition && CurrentItem != null && CurrentItem.Uri != null)
            {
                this.lastPosition = -1;
                string path = CurrentItem.Uri.OriginalString;
                var splitter = new char[] { '\r', '\n' };
                foreach (var line in CommonSettings.Instance.PlaybackPositions.Split(splitter))
                {
                    var split = line.Split(',');
                    if (split.Length == 2 && split[0] == path)
                    {
                        if (!int.TryParse(split[1], out lastPosition) || lastPosition <= 0)
                        {
                            break;
                        }
                        break;
                    }
                }
            }

            if (IsPlayerBusy)
            {
                this.pendingItem = item;
            }
            else
            {
                // All flags passed to the HDR capability check are zero, and the HDR metadata
                // object is passed freshly constructed.
                uint loadFlags = 0, streamFlags = 0, inputFlags = 0, seekFlags = 0;
                HDRMetaData hdrMetaData = new HDRMetaData();

                item.SetErrorState(ErrorState.NoError);

                if (IsHDRVideo == true)
                {
                    try
                    {
                        IsSupportHDRHardwareDecoding = HDRPlaybackThread.Instance.CheckHDRSupported(loadFlags,
                                                                        streamFlags,
                                                                        inputFlags,
                                                                        seekFlags);

                        // When the audio of the file cannot be played on the HDR path, the item is
                        // treated as non-HDR and goes through the normal path below.
                        if (HDRPlaybackThread.Instance.IsAudioSupported(item.Uri.LocalPath) == false)
                        {
                            IsHDRVideo = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        IsHDRVideo = false;
                        MHStackTrace.Instance.TraceMessage(ex.Message);
                    }

                }

                // To play video with 360°
                bool viewer = false;
                bool spherical = false;
                bool stereoSelect = false;

                // HDR playback starts immediately and bypasses the resume prompt. The -2 marker
                // stops the resume position from being restored or saved for this run, and
                // super-resolution is withdrawn.
                if (IsHDRVideo == true && IsPlayHDR == true)
                {
                    MediaPlayer.Play(item.Uri, StartPosition, IsStartAsPause, item.PostProcessingRotation, viewer, spherical, stereoSelect, hdrMetaData, true, IsPlaybackWithSuperResolution);
                    
                    IsSupportSuperResolution = false;
                    ReportPropertyChanged("IsSupportSuperResolution");
                    ReportPropertyChanged("SuperResolutionToolTip");
                    this.lastPosition = -2;
                }
                else
                {
                    // The item starts paused when a resume prompt is about to be shown, so it does
                    // not advance while the user decides, or when IsStartAsPause asks for it.
                    // ToggleHDR suppresses the prompt.
                    MediaPlayer.Play(item.Uri, StartPosition, (!ToggleHDR && CommonSettings.Instance.PlaybackResumePrompt && lastPosition > 0) || IsStartAsPause, item.PostProcessingRotation, viewer, spherical, stereoSelect, hdrMetaData, false, IsPlaybackWithSuperResolution);

                    if (!ToggleHDR && CommonSettings.Instance.PlaybackResumePrompt && lastPosition > 0)
                    {
                        PlaybackResumeDialog ask = new PlaybackResumeDialog()
                        {
                            Owner = Application.Current.FindActiveWindow(),
                            Title = Application.Current.MainWindow.Title,
                            Prompt = string.Format(CultureInfo.CurrentCulture, Strings.IDS_PLAY_VIDEO_FROM_WHERE, TimeSpan.FromSeconds(lastPosition).ToString())
                        };
                        // The main window is marked busy around the modal dialog and cleared again
                        // once ShowDialog returns.
                        MainWindow window = (MainWindow)((Application)EllemexApplication.Current).MainWindow;
                        window.IsBusy = true;
                        ask.ShowDialog();
                        window.IsBusy = false;
                        // Accepting seeks to the saved second and sets the marker to 0, so saving
                        // starts at once. Declining sets -2, so no position is restored or saved
                        // for this playback.
                        if (ask.ResumePlayback)
                        {
                            MediaPlayer.Seek(TimeSpan.FromSeconds(lastPosition));
                            this.lastPosition = 0;
                        }
                        else
                        {
                            this.lastPosition = -2;
                        }
                        // Playback was started paused only for the prompt, so it is resumed here
                        // unless the caller asked to start paused.
                        if (!IsStartAsPause)
                        {
                            MediaPlayer.Play();
                        }

                        if (ask.NeverShowAgain)
                        {
                            CommonSettings.Instance.PlaybackResumePrompt = false;
                            CommonSettings.Instance.Save(false);
                        }
                    }
                }
                
                // ShowDialog inside TryOpenBusyDialog is modal, so for HDR playback this call does
                // not return until the dialog is closed by a state or failure report.
                isInitializing = true;
                TryOpenBusyDialog();

                // StartPosition and IsStartAsPause apply to one Play call only and are reset after
                // use. A later Play starts at zero and running unless they are set again.
                IsStartAsPause = false;
                StartPosition = TimeSpan.Zero;
            }
        }

        public override void Pause()
        {
            MediaPlayer.Pause();
        }

        /// <summary>
        /// Returns whether it paused, so the caller knows whether to resume after the seek. Pausing
        /// happens only during normal playback on a player that allows pausing for seeks.
        /// </summary>
        public override bool PauseForSeeking()
        {
            if ((MediaPlayerState == MediaPlayerState.Playing) && MediaPlayer.CanPauseForSeeking)
            {
                MediaPlayer.Pause();
                return true;
            }
            else
            {
                return false;
            }
        }

        public override void MoveRenderingSurfaceTo(Panel panel)
        {
            if (RenderingSurface != null)
            {
                RenderingSurface.MoveTo(panel);
            }
        }


        /// <summary>
        /// Play is enabled when paused or when running at any speed other than 1, so pressing Play
        /// returns from fast forward or rewind to normal playback.
        /// </summary>
        protected override bool CanExecutePlay()
        {
            return IsPlayEnabled &&
                (MediaPlayerState == MediaPlayerState.Paused || MediaPlayer.Speed != 1d);
        }

        public bool IsPlayerBusy => MediaPlayer.IsBusy;

        bool isPlayVisible;
        public bool IsPlayVisible
        {
            set
            {
                if (value != isPlayVisible)
                {
                    isPlayVisible = value;
                    ReportPropertyChanged("IsPlayVisible");
                }
            }
            get
            {
                return isPlayVisible;
            }
        }

        /// <summary>
        /// Querying this also updates IsPlayVisible to the opposite result, so the UI shows Play
        /// whenever Pause is not available.
        /// </summary>
        protected override bool CanExecutePause()
        {
            var can = (MediaPlayerState == MediaPlayerState.Playing) && MediaPlayer.Speed == 1d;
            IsPlayVisible = !can;
            return can;
        }

        protected override bool CanExecuteStop()
        {
            return MediaPlayerState != MediaPlayerState.Stopped;
        }

        protected override bool CanExecuteNext()
        {
            return false;
        }

        protected override bool CanExecutePrevious()
        {
            return false;
        }

        public override void Next()
        {
        }

        public override void Previous()
        {
        }

        public override bool CanRotateVideo => mediaPlayer != null && mediaPlayer.CanRotateVideo && !IsPaused;

        public bool IsVideoRotated => mediaPlayer != null && mediaPlayer.IsVideoRotated;

        /// <summary>
        /// Steps the item's stored rotation one quarter turn around 0, 90, 180 and 270. Any other
        /// stored value is left unchanged. The player is asked to rotate in every case, even
        /// without a current item.
        /// </summary>
        public override void RotateVideo(bool clockwise)
        {
            var mediaItem = CurrentItem;
            if (mediaItem != null)
            {
                if (clockwise)
                {
                    switch (mediaItem.PostProcessingRotation)
                    {
                        case 0:
                            mediaItem.SetPostProcessingRotation(90);
                            break;
                        case 90:
                            mediaItem.SetPostProcessingRotation(180);
                            break;
                        case 180:
                            mediaItem.SetPostProcessingRotation(270);
                            break;
                        case 270:
                            mediaItem.SetPostProcessingRotation(0);
                            break;
                    }
                }
                else
                {
                    switch (mediaItem.PostProcessingRotation)
                    {
                        case 0:
                            mediaItem.SetPostProcessingRotation(270);
                            break;
                        case 90:
                            mediaItem.SetPostProcessingRotation(0);
                            break;
                        case 180:
                            mediaItem.SetPostProcessingRotation(90);
                            break;
                        case 270:
                            mediaItem.SetPostProcessingRotation(180);
                            break;
                    }
                }
            }
            mediaPlayer.RotateVideo(clockwise);
        }

        private void StartVideoTask()
        {
            _ = IsVideoController;
        }

        private void StopVideoTask()
        {
        }



        /// <summary>
        /// Null or empty paths are skipped. Subtitles are re-parsed once, and only if at least one
        /// file loaded.
        /// </summary>
        public void LoadExternalSubpictures(IEnumerable<string> filePaths)
        {
            if (filePaths == null)
            {
                return;
            }

            bool refresh = false;
            foreach (string file in filePaths)
            {
                if (!string.IsNullOrEmpty(file) && MediaPlayer.LoadExternalSubpictures(file))
                {
                    refresh = true;
                }
            }

            if (refresh)
            {
                MediaPlayer.ParserSubtitles();
            }
        }

        /// <summary>
        /// Reference counted, so nested opens show only one dialog. Only the HDR path opens it.
        /// When transparency is allowed the dialog is fully transparent and only blocks input while
        /// the HDR pipeline starts.
        /// </summary>
        private void TryOpenBusyDialog()
        {
            if (IsHDRVideo == true && IsPlayHDR == true)
            {
                if (Interlocked.Increment(ref referenceOfBusyDialog) == 1)
                {
                    busyDialog = new BusyDialog();
                    busyDialog.Owner = Application.Current.FindActiveWindow();
                    busyDialog.AllowsTransparency = DiscViewModelHelper.AllowsTransparency();
                    busyDialog.Opacity = (busyDialog.AllowsTransparency) ? 0 : 1;

                    busyDialog.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Decrements only above zero, so extra close calls from success and failure paths cannot
        /// drive the count negative. The dialog is closed and its owner refocused when the count
        /// reaches zero.
        /// </summary>
        private void TryCloseBusyDialog()
        {
            if (referenceOfBusyDialog > 0 && Interlocked.Decrement(ref referenceOfBusyDialog) == 0)
            {
                if (busyDialog != null)
                {
                    busyDialog.Close();
                    busyDialog.Owner.Focus();
                    busyDialog = null;
                }
            }
        }

        public override void SetVolume(double volume)
        {
            MediaPlayer.SetVolume(volume);
        }

        public override void SetMute(bool mute)
        {
            MediaPlayer.SetMute(mute);
        }

        public override bool CanSetVolume => true;

        public override bool CanMute => true;

        public override bool HasVolume => true;

        public override bool HasIsMuted => true;

        double _volume;
        public override double Volume => _volume;

        /// <summary>
        /// Write-only setters that update the cached value raise change notification only on an
        /// actual change. They are fed by InitializePlayer and the player's Volume and Mute
        /// notifications.
        /// </summary>
        double private_Volume
        {
            set
            {
                if (_volume != value)
                {
                    _volume = value;
                    ReportPropertyChanged("Volume");
                }
            }
        }

        bool _isMuted;
        public override bool Mute => _isMuted;

        bool private_Mute
        {
            set
            {
                if (value != _isMuted)
                {
                    _isMuted = value;
                    ReportPropertyChanged("Mute");
                }
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // This is the fat documented dispose implementation.
            if (disposing)
            {
                // free the managed objects we are holding.
                Settings.Default.PropertyChanged -= Settings_PropertyChanged;
                // Unsubscribes from the application-wide settings objects. They outlive this
                // controller and would otherwise keep it reachable.
                CommonSettings.Instance.PropertyChanged -= Instance_PropertyChanged;
                if (MediaPlayer != null)
                {
                    MediaPlayer.OffsetSubtitleEvent -= MediaPlayer_OffsetSubtitleEvent;
                }

                if (isPaused != null)
                {
                    isPaused.ValueChanged -= this.isPaused_ValueChanged;
                    this.isPaused.Dispose();
                    this.isPaused = null;
                }

                if (surface != null)
                {
                    surface.RenderTargetAvailable -= surface_RenderTargetAvailable;
                    surface.Dispose();
                    surface = null;
                }

                // The factory is disposed only if it implements IDisposable, and the field is
                // cleared first.
                IPlayerFactory targetFactory = mediaPlayerFactory;

                if (targetFactory != null)
                {
                    this.mediaPlayerFactory = null;

                    IDisposable disposable = targetFactory as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }

                // Obtain reference to internal player object
                IPlayer oldPlayer = this.mediaPlayer;

                if (oldPlayer != null)
                {
                    // The field is cleared and all handlers are detached before disposal is queued
                    // on a background work item, so no further notifications reach this controller
                    // from the old player.
                    this.mediaPlayer = null;

                    // Disconnect event handlers from internal player object
                    oldPlayer.PropertyChanged -= this.MediaPlayer_PropertyChanged;
                    oldPlayer.PlaybackFailed -= this.MediaPlayer_PlaybackFailed;
                    oldPlayer.Setup -= this.MediaPlayer_Setup;

                    // Dispose internal player object asynchronously in the background 
                    SimpleTaskThreadPool.QueueUserWorkItem(
                        "IPlayer.Dispose",
                        () => { oldPlayer.Dispose(); },
                        true);
                }
            }

            // Runs last, after this class has released the player, surface and subscriptions.
            base.Dispose(disposing);
        }

        private PropertyBinding<bool> isPaused;
        private bool beGoingToPaused = false;
        private bool isHDRVideo;
        private bool isPlaybackWithSuperResolution;
        /// <summary>
        /// Resume marker shared by Play and the State and Position handlers. -2 disables restore
        /// and saving for the current run, -1 means loaded but not yet started, 0 or more means
        /// playing, and a positive value is the last saved whole second.
        /// </summary>
        private int lastPosition;
        private BusyDialog busyDialog;
        /// <summary>
        /// Counts open requests for the busy dialog. It is changed with Interlocked and shows the
        /// dialog only on the transition from 0 to 1.
        /// </summary>
        private int referenceOfBusyDialog;

        /// <summary>
        /// A-B repeat bounds. They stay at zero unless a derived class sets them, for example in
        /// SetPositions.
        /// </summary>
        protected TimeSpan repeatA = TimeSpan.Zero;
        protected TimeSpan repeatB = TimeSpan.Zero;

        /// <summary>
        /// Reading MediaPlayer here creates the player, through a new PlayerFactory because none is
        /// injected, so the Setup and subtitle-offset handlers are attached before any playback.
        /// This constructor alone also binds to IsPaused, so CanRotateVideo is re-reported when
        /// pausing changes.
        /// </summary>
        protected GenericPlaybackController()
        {
            this.isPaused = new PropertyBinding<bool>(this, "IsPaused");
            this.isPaused.ValueChanged += isPaused_ValueChanged;

            Settings.Default.PropertyChanged += Settings_PropertyChanged;
            CommonSettings.Instance.PropertyChanged += Instance_PropertyChanged;
            MediaPlayer.Setup += MediaPlayer_Setup;
            MediaPlayer.OffsetSubtitleEvent += MediaPlayer_OffsetSubtitleEvent;
        }

        private void MediaPlayer_OffsetSubtitleEvent(object sender, EventArgs e)
        {
            OffsetSubtitlesDialog.Show(Application.Current.FindActiveWindow());
        }

        void isPaused_ValueChanged(object sender, PropertyChangedEventArgs<bool> e)
        {
            this.ReportPropertyChanged("CanRotateVideo");
        }

        /// <summary>
        /// Fills the player's setup arguments from the saved audio, deinterlacing and acceleration
        /// settings and the shared volume and mute.
        /// </summary>
        void MediaPlayer_Setup(object sender, MediaPlayerSetupEventArgs e)
        {
            e.AudioOutputMode = Settings.Default.AudioOutputMode.ToPlatformEnum();
            e.IsAudioPostProcessingDisabled = Settings.Default.IsAudioPostProcessingDisabled;
            e.CompressionLevel = (int)Settings.Default.CompressionLevel;
            e.DynamicRangeControl = Settings.Default.DynamicRangeControl.ToPlatformString();
            e.DeinterlacingMode = Settings.Default.PlayerDeinterlacingMode.ToPlatformString();
            e.HardwareAcceleration = Settings.Default.PlayerHardwareAcceleration;

            e.Volume = CommonSettings.Instance.Volume;
            e.Mute = CommonSettings.Instance.Mute;

            e.DefaultAudioTrackName = Strings.IDS_AUDIO_LANGUAGE_INDEX;
            e.DefaultSubtitleName = Strings.IDS_SUBTITLE_LANGUAGE_INDEX;
        }

        protected GenericPlaybackController(RenderingTargetType mode) : base(mode)
        {
            Settings.Default.PropertyChanged += Settings_PropertyChanged;
            CommonSettings.Instance.PropertyChanged += Instance_PropertyChanged;
            MediaPlayer.Setup += MediaPlayer_Setup;
            MediaPlayer.OffsetSubtitleEvent += MediaPlayer_OffsetSubtitleEvent;
        }

        protected GenericPlaybackController(RenderingTargetType type, PlayerRenderingMode renderingMode)
            : base(type, renderingMode)
        {
            Settings.Default.PropertyChanged += Settings_PropertyChanged;
            CommonSettings.Instance.PropertyChanged += Instance_PropertyChanged;
            MediaPlayer.Setup += MediaPlayer_Setup;
            MediaPlayer.OffsetSubtitleEvent += MediaPlayer_OffsetSubtitleEvent;
        }

        /// <summary>
        /// The injected factory is stored before MediaPlayer is read, so InitializePlayer uses it
        /// instead of creating a PlayerFactory.
        /// </summary>
        protected GenericPlaybackController(IPlayerFactory playerFactory, RenderingTargetType mode) : base(mode)
        {
            this.mediaPlayerFactory = playerFactory;

            Settings.Default.PropertyChanged += Settings_PropertyChanged;
            CommonSettings.Instance.PropertyChanged += Instance_PropertyChanged;
            MediaPlayer.Setup += MediaPlayer_Setup;
            MediaPlayer.OffsetSubtitleEvent += MediaPlayer_OffsetSubtitleEvent;
        }

        protected GenericPlaybackController(IPlayerFactory playerFactory, RenderingTargetType type, PlayerRenderingMode renderingMode)
            : base(type, renderingMode)
        {
            this.mediaPlayerFactory = playerFactory;

            Settings.Default.PropertyChanged += Settings_PropertyChanged;
            CommonSettings.Instance.PropertyChanged += Instance_PropertyChanged;
            MediaPlayer.Setup += MediaPlayer_Setup;
            MediaPlayer.OffsetSubtitleEvent += MediaPlayer_OffsetSubtitleEvent;
        }

        public bool IsStartAsPause
        {
            set;
            get;
        }

        public TimeSpan StartPosition
        {
            set;
            get;
        }

        public override TimeSpan Duration => MediaPlayer.Duration;

        /// <summary>
        /// Setting the position marks the next AB-repeat check to let this seek through instead of
        /// snapping back to A. A Playback.Player also receives whether AB repeat is active.
        /// </summary>
        public override TimeSpan Position
        {
            get => MediaPlayer.Position;
            set
            {
                beGoingToPaused = true;

                if(MediaPlayer is Playback.Player )
                {
                    ((Playback.Player)MediaPlayer).Seek(value, RepeatABEnable);
                }
                else
                {
                    MediaPlayer.Seek(value);
                }

            }
        }

        public override double FrameRate => MediaPlayer.FrameRate;

        public override bool IsRepeatActive
        {
            set => MediaPlayer.IsRepeatActive = value;
            get => MediaPlayer.IsRepeatActive;
        }

        public double Speed => MediaPlayer.Speed;
    }
}

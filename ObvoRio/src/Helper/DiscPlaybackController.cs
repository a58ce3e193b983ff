using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ObvoRio.Models;
using ObvoRio.Playback;
using ObvoRio.Properties;
using ObvoRio.Resources;
using ObvoRio.ViewModels;
using EvdaZa;
using EvdaZa.Extensions;
using EvdaZa.Helper;
using Ellemex.Framework.Wpf;
using PlaybackLibrary;
using Drawing = System.Drawing;
using System.IO;
using System.Windows.Threading;
using System.Diagnostics;
using System.Threading;
using ObvoRio.Controls;
using System.Collections;
using ObvoRio.Dialogs;
using ObvoRio;

namespace ObvoRio.Helper
{
    /// <summary>
    /// PlaybackController for disc.
    /// </summary>
    public class DiscPlaybackController : PlaybackController
    {
        /// <summary>
        /// Gets or sets the chapter number to repeat.
        /// </summary>
        public int RepeatChapter { get; set; }
        /// <summary>
        /// Gets or sets the title number to repeat.
        /// </summary>
        public int RepeatTitle { get; set; }

        private int lastPosition;

        /// <summary>
        /// Slow rewind playback speed.
        /// </summary>
        public const double PlaybackSpeedSlowRewind = -0.5;

        /// <summary>
        /// Normal playback speed.
        /// </summary>
        public const double PlaybackSpeedNormal = 1.0;

        /// <summary>
        /// Slow forward playback speed.
        /// </summary>
        public const double PlaybackSpeedSlowForward = 0.5;

        private DiscPlayer mediaPlayer;
        private TimeSpan currentChapterStartTime;
        private TimeSpan currentSeekPosition;
        private bool isSeeking = false;
        private bool bWaitSeek = false;
        private string subtitleLanguage = "";

        private bool isMuted;
        private double volume;
        private string lastBookmarkPath = null;


        /// <summary>
        /// Initializes a new instance of <see cref="DiscPlaybackController" /> class.
        /// </summary>
        public DiscPlaybackController() :
            this(RenderingTargetType.RenderMovies)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="DiscPlaybackController" /> class.
        /// </summary>
        /// <param name="mode">RenderingTargetType</param>
        public DiscPlaybackController(RenderingTargetType mode) :
            base(mode)
        {
            RepeatTitle = -1;    //chapter num from 0
            RepeatChapter = -1;
            Settings.Default.PropertyChanged += Settings_PropertyChanged;
            CommonSettings.Instance.PropertyChanged += Instance_PropertyChanged;
        }

        /// <summary>
        /// Gets or sets the current subtitle language.
        /// </summary>
        public string SubtitleLanguage
        {
            get { return subtitleLanguage; }
            set
            {
                if (subtitleLanguage != value)
                {
                    subtitleLanguage = value;
                }
            }
        }

        /// <summary>
        /// Sets or sets whether the subtitle setting has changed.
        /// </summary>
        public bool IsChangeSubtitle { get; set; }

        #region R-A-B
        private readonly object syncRoot = new object();
        private TimeSpan repeatA = TimeSpan.Zero;
        private TimeSpan repeatB = TimeSpan.Zero;
        private GridLength repeatAPosition = new GridLength(0, GridUnitType.Star);
        /// <summary>
        /// A mark position.
        /// </summary>
        public GridLength RepeatAPosition
        {
            get { return repeatAPosition; }
            set
            {
                if (repeatAPosition != value)
                {
                    repeatAPosition = value;
                    ReportPropertyChanged("RepeatAPosition", "RepeatAVisible");
                }
            }
        }
        /// <summary>
        /// A mark visibility.
        /// </summary>
        public Visibility RepeatAVisible
        {
            get
            {
                if (repeatAPosition.Value > 0)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// A tooltip content.
        /// </summary>
        public string RepeatATooltip
        {
            get
            {
                if(((PlaybackLibrary.PlaybackBuilder)MediaPlayer).Duration.TotalSeconds < 0)
                {
                    return "";
                }
                TimeSpan ct = TimeSpan.FromSeconds(((PlaybackLibrary.PlaybackBuilder)MediaPlayer).Duration.TotalSeconds * repeatAPosition.Value /
                                 (repeatAPosition.Value + repeatBPosition.Value + repeatCPosition.Value));
                return ct.ToString(@"hh\:mm\:ss");
            }
        }

        Visibility repeatATooltipVisible = Visibility.Hidden;
        /// <summary>
        /// A tooltip visibility.
        /// </summary>
        public Visibility RepeatATooltipVisible
        {
            get { return repeatATooltipVisible; }
            set
            {
                if (repeatATooltipVisible != value)
                {
                    repeatATooltipVisible = value;
                    ReportPropertyChanged("RepeatATooltipVisible");
                }
            }
        }

        private GridLength repeatBPosition = new GridLength(0, GridUnitType.Star);
        /// <summary>
        /// A mark position.
        /// </summary>
        public GridLength RepeatBPosition
        {
            get { return repeatBPosition; }
            set
            {
                if (repeatBPosition != value)
                {
                    repeatBPosition = value;
                    ReportPropertyChanged("RepeatBPosition", "RepeatBVisible");
                }
            }
        }
        /// <summary>
        /// B mark visibility.
        /// </summary>
        public Visibility RepeatBVisible
        {
            get
            {
                if (repeatBPosition.Value > 0)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// B tooltip content.
        /// </summary>
        public string RepeatBTooltip
        {
            get
            {
                if (((PlaybackLibrary.PlaybackBuilder)MediaPlayer).Duration.TotalSeconds < 0)
                {
                    return "";
                }
                TimeSpan ct = TimeSpan.FromSeconds(((PlaybackLibrary.PlaybackBuilder)MediaPlayer).Duration.TotalSeconds * (repeatAPosition.Value + repeatBPosition.Value) /
                                 (repeatAPosition.Value + repeatBPosition.Value + repeatCPosition.Value));
                return ct.ToString(@"hh\:mm\:ss");
            }
        }

        Visibility repeatBTooltipVisible = Visibility.Hidden;
        /// <summary>
        /// B mark tooltip visibility.
        /// </summary>
        public Visibility RepeatBTooltipVisible
        {
            get { return repeatBTooltipVisible; }
            set
            {
                if (repeatBTooltipVisible != value)
                {
                    repeatBTooltipVisible = value;
                    ReportPropertyChanged("RepeatBTooltipVisible");
                }
            }
        }

        private GridLength repeatCPosition = new GridLength(100, GridUnitType.Star);
        /// <summary>
        /// B point position.
        /// </summary>
        public GridLength RepeatCPosition
        {
            get { return repeatCPosition; }
            set
            {
                if (repeatCPosition != value)
                {
                    repeatCPosition = value;
                    ReportPropertyChanged("RepeatCPosition");
                }
            }
        }

        private bool repeatABSet;
        /// <summary>
        /// A mark set state.
        /// </summary>
        public bool RepeatABSet
        {
            get { return repeatABSet; }
            set
            {
                if (repeatABSet != value)
                {
                    repeatABSet = value;
                    ReportPropertyChanged("RepeatABSet");
                }
            }
        }

        private RepeatType repeatType;
        /// <summary>
        /// Repeat type.
        /// </summary>
        public RepeatType RepeatType
        {
            get { return repeatType; }
            set
            {
                if (value == Helper.RepeatType.AB)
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
        /// <summary>
        /// Gets whether the repeatType is off.
        /// </summary>
        public bool RepeatOff
        {
            get
            {
                return repeatType == Helper.RepeatType.Off;
            }
        }
        /// <summary>
        /// Gets whether the repeatType is AB.
        /// </summary>
        public bool RepeatABEnable
        {
            get
            {
                return repeatType == Helper.RepeatType.AB;
            }
        }
        /// <summary>
        /// Gets whether the repeatType is Chapter.
        /// </summary>
        public bool RepeatChapterEnable
        {
            get
            {
                return repeatType == Helper.RepeatType.Chapter;
            }
        }
        /// <summary>
        /// Gets whether the repeatType is Title.
        /// </summary>
        public bool RepeatTitleEnable
        {
            get
            {
                return repeatType == Helper.RepeatType.Title;
            }
        }

        private ColumnDefinitionCollection columns;
        /// <summary>
        /// Refresh A position.
        /// </summary>
        /// <param name="columns">timeline's columns.</param>
        public void RefreshABPoint(ColumnDefinitionCollection columns)
        {
            this.columns = columns;
            if (repeatType == Helper.RepeatType.AB && columns != null)
            {
                if (columns.Count != 5)
                {
                    return;
                }
                double duration = MediaPlayer.Duration.TotalSeconds;
                double aMark = columns[1].Width.Value;
                double abMark = columns[2].Width.Value;
                double bMark = columns[3].Width.Value;
                TimeSpan aPosition =
                            TimeSpan.FromSeconds(duration * aMark / (aMark + abMark + bMark));
                TimeSpan bPosition =
                            TimeSpan.FromSeconds(duration * (aMark + abMark) / (aMark + abMark + bMark));

                if (((PlaybackLibrary.PlaybackBuilder)MediaPlayer).Position < aPosition || ((PlaybackLibrary.PlaybackBuilder)MediaPlayer).Position > bPosition)
                {
                    ((PlaybackLibrary.PlaybackBuilder)MediaPlayer).Position = aPosition;
                    ((PlaybackLibrary.PlaybackBuilder)MediaPlayer).Seek(aPosition, false);
                }

                if (Math.Abs((aPosition - repeatA).TotalSeconds) >= 1)
                {
                    repeatA = aPosition;
                }
                else if(Math.Abs((bPosition - repeatB).TotalSeconds) >= 1)
                {
                    repeatB = bPosition;
                }
            }
        }

        /// <summary>
        /// Refresh the positions of A-mark and B-mark.
        /// </summary>
        /// <param name="columns">The columns of timeline.</param>
        public void RefreshColumns(ColumnDefinitionCollection columns)
        {
            if (columns != null)
            {
                if (columns.Count != 5)
                {
                    return;
                }
                if (RepeatATooltipVisible == Visibility.Visible ||
                    RepeatBTooltipVisible == Visibility.Visible)
                {
                    RepeatAPosition = columns[1].Width;
                    RepeatBPosition = columns[2].Width;
                    RepeatCPosition = columns[3].Width;
                    ReportPropertyChanged("RepeatATooltip", "RepeatBTooltip");
                }
            }
        }

        private void SetPositions()
        {
            double aMark = this.repeatA.TotalSeconds * 100 / ((PlaybackLibrary.PlaybackBuilder)MediaPlayer).Duration.TotalSeconds;
            double bMark = this.repeatB.TotalSeconds * 100 / ((PlaybackLibrary.PlaybackBuilder)MediaPlayer).Duration.TotalSeconds;
            bMark -= aMark;
            double abMark = 100 - aMark - bMark;
            RepeatAPosition =
                new GridLength(aMark, GridUnitType.Star);
            RepeatBPosition =
                new GridLength(bMark, GridUnitType.Star);
            RepeatCPosition =
                new GridLength(abMark, GridUnitType.Star);

            if (columns != null && columns.Count == 5)
            {
                columns[1].Width =
                    RepeatAPosition;
                columns[2].Width =
                    RepeatBPosition;
                columns[3].Width =
                    RepeatCPosition;
            }
            ReportPropertyChanged("RepeatATooltip", "RepeatBTooltip");
        }
        private void ClearPositions()
        {
            RepeatAPosition = new GridLength(0, GridUnitType.Star);
            RepeatBPosition = new GridLength(0, GridUnitType.Star);
            RepeatCPosition = new GridLength(100, GridUnitType.Star);
            ReportPropertyChanged("RepeatATooltip", "RepeatBTooltip");
        }

        #endregion

        /// <summary>
        /// The duration of content.
        /// </summary>
        public override TimeSpan Duration
        {
            get
            {
                return MediaPlayer.Duration;
            }
        }

        /// <summary>
        /// The position of content.
        /// </summary>
        public override TimeSpan Position 
        { 
            get
            {
                if (isSeeking || bWaitSeek)
                {
                    return currentSeekPosition;
                }
                return MediaPlayer.Position;
            }
            set
            {
                lock (syncRoot)
                {
                    bWaitSeek = false;
                    isSeeking = true;
                    currentSeekPosition = value;
                    DateTime now = DateTime.Now;
                    if ((now - lastSeekTime).TotalMilliseconds < Settings.Default.SeekInterval)
                    {
                        bWaitSeek = true;
                        seekPositions = value;
                        if (!seekTimer.IsEnabled)
                        {
                            seekTimer.Interval = TimeSpan.FromMilliseconds(Settings.Default.SeekInterval - (now - lastSeekTime).TotalMilliseconds);
                            seekTimer.Tick += seekTimer_Tick;
                            seekTimer.Start();
                        }
                        return;
                    }
                    if (this.repeatType == Helper.RepeatType.Chapter || this.repeatType == Helper.RepeatType.AB)
                    {
                        beGoingToPaused = true;
                    }
                    if (MediaPlayerState == MediaPlayerState.Paused || this.RepeatABEnable)
                    {
                        MediaPlayer.Play();
                    }
                    MediaPlayer.Seek(value, false);
                    lastSeekTime = now;                    
                    GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Seek");
                }
            }
        }

        private DateTime lastSeekTime = DateTime.MinValue;
        private TimeSpan seekPositions = new TimeSpan();
        private DispatcherTimer seekTimer = new DispatcherTimer();

        private void seekTimer_Tick(object sender, EventArgs e)
        {
            lock (syncRoot)
            {
                bool bSeeking = isSeeking;
                seekTimer.Stop();
                seekTimer.Tick -= seekTimer_Tick;

                Position = seekPositions;
                isSeeking = bSeeking;
                bWaitSeek = false;
                if (!this.isSeeking && this.RepeatABEnable && !((PlaybackLibrary.PlaybackBuilder)MediaPlayer).PauseAfterseek())
                {
                    isWaitPause = true;
                    pauseTimer = new DispatcherTimer(TimeSpan.FromSeconds(1),
                        DispatcherPriority.Background,
                        pauseTimer_Tick,
                        Dispatcher.CurrentDispatcher);
                    pauseTimer.Start();
                }
            }
        }

        /// <summary>
        /// Starts to seek. Will be called when draging is over.
        /// </summary>
        /// <returns>true if to seek between chapters.</returns>
        public override bool StartToSeeking()
        {
            lock (syncRoot)
            {
                if (isSeeking)
                {
                    isSeeking = false;
                    if (RepeatABEnable && !seekTimer.IsEnabled)
                    {
                        if (!((PlaybackLibrary.PlaybackBuilder)MediaPlayer).PauseAfterseek())
                        {
                            isWaitPause = true;
                            pauseTimer = new DispatcherTimer(TimeSpan.FromSeconds(1),
                                DispatcherPriority.Background,
                                pauseTimer_Tick,
                                Dispatcher.CurrentDispatcher);
                            pauseTimer.Start();
                        }
                    }
                    if (!DiscViewModelHelper.IsNeedSeekDuringDragTimeSlider())
                    {
                        if (this.repeatType == Helper.RepeatType.Chapter || this.repeatType == Helper.RepeatType.AB)
                        {
                            beGoingToPaused = true;
                        }
                        MediaPlayer.Seek(currentSeekPosition, RepeatABEnable);
                        return true;
                    }
                }
            }

            return false;
        }

        private bool beGoingToPaused = false;

        private bool isWaitPause = false;
        private DispatcherTimer pauseTimer;
        private void pauseTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer tickingTimer = sender as DispatcherTimer;
            if (tickingTimer != null)
            {
                tickingTimer.Stop();
            }
            if (pauseTimer != null)
            {
                pauseTimer.Stop();
                pauseTimer = null;
            }
            if (MediaPlayer != null)
            {
                MediaPlayer.Pause();
                isWaitPause = false;
            }
        }

        /// <summary>
        /// Gets the media player.
        /// </summary>
        public DiscPlayer MediaPlayer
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

        /// <summary>
        /// Gets the media player instance.
        /// </summary>
        public DiscPlayer MediaPlayerInstance
        {
            get
            {
                return mediaPlayer;
            }
        }

        private void InitializePlayer()
        {
            PlaybackLibrary.AudioOutputMode defaultAudioMode = DiscViewModelHelper.OptionAudioSettingToDiscPlayerSetting(Settings.Default.AudioOutputMode);
            mediaPlayer = new DiscPlayer(RenderingTargetType.RenderDisc)
            {
                DefaultRenderingMode = PlayerExtensions.ToPlatformString(DefaultRenderingMode),
                DefaultAudioOutputMode = defaultAudioMode,
            };

            mediaPlayer.SetAudioPostProcessing(Settings.Default.IsAudioPostProcessingDisabled);
            string drcMode = PlayerExtensions.ToPlatformString(ObvoRio.Properties.Settings.Default.DynamicRangeControl);
            int drcLevel = (int)Settings.Default.CompressionLevel;
            mediaPlayer.SetDynamicRangeControl(drcMode, drcLevel);
            mediaPlayer.SetHardwareAcceleration(Settings.Default.PlayerHardwareAcceleration);
            mediaPlayer.SetDeinterlacing(PlayerExtensions.ToPlatformString(Settings.Default.PlayerDeinterlacingMode));

            //subscribe events.
            mediaPlayer.PropertyChanged += mediaPlayer_PropertyChanged;
            mediaPlayer.Initialized += mediaPlayer_InitialFinished;
            mediaPlayer.UserOperationInvalidated += mediaPlayer_UserOperationInvalidated;
            mediaPlayer.CPRMLicenseDialogOpened += mediaPlayer_CPRMLicenseDialogOpened;

            volume = CommonSettings.Instance.Volume;
            mediaPlayer.ChangeVolume(volume);
            isMuted = CommonSettings.Instance.Mute;
            mediaPlayer.SetMute(CommonSettings.Instance.Mute);
            ReportPropertyChanged("Volume");
            ReportPropertyChanged("Mute");
        }

        /// <summary>
        /// Whether to force restart the player; it is used in continuous play scenario.
        /// </summary>
        public bool IsForceRestart { get; set; }

        /// <summary>
        /// Determines whether the player supports VideoTuner feature.
        /// </summary>
        public bool IsVideoTunerSupported { get; set; }

        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (mediaPlayer != null)
            {
                if (e.PropertyName == "VideoTuner_HD_Upscale")
                {
                    mediaPlayer.SetHighDefinitionUpscale(this.IsVideoTunerSupported && Settings.Default.VideoTuner_HD_Upscale);
                }

                if (e.PropertyName == "VideoTuner_Auto_Color")
                {
                    mediaPlayer.SetAutoColor(this.IsVideoTunerSupported && Settings.Default.VideoTuner_Auto_Color);
                }
            }
        }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (mediaPlayer != null)
            {
                if (e.PropertyName == "Volume")
                {
                    SetVolume(CommonSettings.Instance.Volume);
                }
                if (e.PropertyName == "Mute")
                {
                    SetMute(CommonSettings.Instance.Mute);
                }
                if (e.PropertyName == "IsDefaultLanguageEnabled" ||
                   e.PropertyName == "PlayerVideoLanguage")
                {
                    if (IsChangeSubtitle)
                    {
                        IsChangeSubtitle = false;
                    }
                    else
                    {
                        SelectPreferredSubtitle(true);
                    }
                }
            }
        }
        
        private void mediaPlayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Dispatcher.VerifyAccess();
            if (MediaPlayer == null)
            {
                MediaPlayerState = MediaPlayerState.Stopped;
                CommandManager.InvalidateRequerySuggested();
                return;
            }
            if (e.PropertyName == "PlayState")
            {
                PlayerStateChanged();
                ReportPropertyChanged("MediaPlayerState");
            }
            else if(e.PropertyName == "Position")
            {
                OnPositionChanged();
                // enable play form last position for dvd playing
                // update the playback position setting every 5 seconds
                if (CommonSettings.Instance.IsPlayFromLastPosition && CurrentItem != null && lastPosition >= 0)
                {
                    int position = (int) MediaPlayer.Position.TotalSeconds;
                    if (position - lastPosition >= 5 || lastPosition - position >= 5)
                    {
                        lastPosition = position;

                        bool find = false;
                        string path = CurrentItem.Uri.OriginalString;
                        string bookmarkPath = mediaPlayer.CurrentMediaBookmarkPath;
                        string dvdPositionInfo = path + "," + mediaPlayer.CurrentTitleNumber + "," +
                                      mediaPlayer.CurrentChapterNumber + "," + lastPosition + "," + bookmarkPath;
                        IList<string> positions;
                        if (string.IsNullOrEmpty(CommonSettings.Instance.PlaybackPositions))
                        {
                            positions = new List<string>();
                        }
                        else
                        {
                            positions = new List<string>(CommonSettings.Instance.PlaybackPositions.Split('\r', '\n'));
                        }
                        for (int i = 0; i < positions.Count; i++)
                        {
                            string[] infos = positions[i].Split(',');
                            if (infos.Length > 0 && infos[0] == path)
                            {
                                positions[i] = dvdPositionInfo;
                                find = true;
                                break;
                            }
                        }

                        if (!find)
                        {
                            positions.Add(dvdPositionInfo);
                        }

                        if(positions.Count > CommonSettings.Instance.PlaybackPositionsCount)
                        {
                            positions.RemoveAt(0);
                        }

                        try
                        {
                            CommonSettings.Instance.PlaybackPositions = string.Join("\r", positions);
                            CommonSettings.Instance.Save(false);
                        }
                        catch (Exception ex)
                        {
                            MHStackTrace.Instance.Trace(ex);
                        }
                        mediaPlayer.SetBookmark(0);
                    }
                }             

                if (this.Speed == 1)
                {
                    if (this.repeatType == Helper.RepeatType.AB)
                    {
                        if ((this.repeatA - ((PlaybackLibrary.PlaybackBuilder)MediaPlayer).Position).TotalSeconds >= 1 ||
                            ((PlaybackLibrary.PlaybackBuilder)MediaPlayer).Position >= this.repeatB)
                        {
                            if (!(this.beGoingToPaused || this.isSeeking || this.bWaitSeek || this.isWaitPause || ((PlaybackLibrary.PlaybackBuilder)MediaPlayer).IsWaitPause))
                            {
                                ((PlaybackLibrary.PlaybackBuilder)MediaPlayer).Seek(this.repeatA, false);
                            }
                        }
                        this.beGoingToPaused = false;
                    }
                    else if (this.repeatType == Helper.RepeatType.Chapter)
                    {
                        {
                            if (MediaPlayer.CurrentTitleNumber != RepeatTitle ||
                                MediaPlayer.CurrentChapterNumber != RepeatChapter ||
                                ((((PlaybackLibrary.PlaybackBuilder)MediaPlayer).Duration -
                                 ((PlaybackLibrary.PlaybackBuilder)MediaPlayer).Position).TotalSeconds < 1))
                            {
                                if (this.beGoingToPaused)
                                {
                                    this.RepeatType = Helper.RepeatType.Off;
                                    this.beGoingToPaused = false;
                                }
                                else
                                {
                                    MediaPlayer.GoTo(RepeatTitle, RepeatChapter);
                                }
                            }
                        }
                    }
                    else if (this.repeatType == Helper.RepeatType.Title)
                    {
                        if (MediaPlayer.Titles.Count > 0 && MediaPlayer.CurrentTitleNumber != RepeatTitle ||
                            MediaPlayer.CurrentChapterNumber == CurrentChaptersCount - 1 &&
                                ((((PlaybackLibrary.PlaybackBuilder)MediaPlayer).Duration -
                                ((PlaybackLibrary.PlaybackBuilder)MediaPlayer).Position).TotalSeconds < 1))
                        {
                            MediaPlayer.GoTo(RepeatTitle, 0);
                        }
                    }
                }

                ReportPropertyChanged(e);
            }
            else if (e.PropertyName == "Duration")
            {
                OnDurationChanged();
                ReportPropertyChanged(e);
            }
            else if (e.PropertyName == "CurrentChapterNumber")
            {
                CurrentChapterChanged();
                ReportPropertyChanged(e);
            }
            else if (e.PropertyName == "CurrentTitleNumber")
            {
                CurrentTitleChanged();
                ReportPropertyChanged(e);
            }
            else if (e.PropertyName == "IsMenuActive")
            {
                ResetTitle();
                ReportPropertyChanged(e);
            }
            else if (e.PropertyName == "RenderingModes")
            {
                PlayerRenderingModes = PlayerExtensions.ToPlayerSetting(PlayerExtensions.GetRenderingModes(MediaPlayer));
            }
            else if (e.PropertyName == "CurrentRenderingMode")
            {
                if (!string.IsNullOrEmpty(MediaPlayer.CurrentRenderingMode))
                {
                    PlayerRenderingMode rm = PlayerExtensions.ToEnumValue<PlayerRenderingMode>(MediaPlayer.CurrentRenderingMode);
                    CurrentPlayerRenderingMode = PlayerExtensions.ToPlayerSetting(rm);
                    PlayerExtensions.SetIsCurrentTo(PlayerRenderingModes, rm);
                }
            }
            else if (e.PropertyName == "CanSelectRootMenu")
            {
                CommandManager.InvalidateRequerySuggested();
            }
            else if (e.PropertyName == "SecondaryVideoStreams" ||
                e.PropertyName == "SecondaryAudioStreams" ||
                e.PropertyName == "Speed" ||
                e.PropertyName == "Titles" ||
                e.PropertyName == "SubtitleStyles" ||
                e.PropertyName == "Angles" ||
                e.PropertyName == "AudioStreams" ||
                e.PropertyName == "CurrentAudioCodecInfo" ||
                e.PropertyName == "CurrentVideoStreamInfo" ||
                e.PropertyName == "VideoStreams" ||
                e.PropertyName == "CurrentVideoIndex" ||
                e.PropertyName == "CurrentAudioIndex" ||
                e.PropertyName == "CurrentSubtitleIndex" ||
                e.PropertyName == "CurrentSubtitleStyleIndex" ||
                e.PropertyName == "CurrentSecondaryAudioIndex" ||
                e.PropertyName == "CurrentSecondaryVideoIndex" ||
                e.PropertyName == "CurrentAngleIndex" ||
                e.PropertyName == "CurrentChapters" ||
                e.PropertyName == "IsSubtitleEnabled" ||
                e.PropertyName == "IsSecondaryVideoOn" ||
                e.PropertyName == "IsSecondaryAudioOn" ||
                e.PropertyName == "IsPopupMenuActive" ||
                e.PropertyName == "ErrorCode" ||
                e.PropertyName == "IsTransiting")
            {
                ReportPropertyChanged(e);
            }
            else if (e.PropertyName == "Subtitles")
            {
                ReportPropertyChanged(e);
                SelectPreferredSubtitle(false);
            }
            else if (e.PropertyName == "Speed")
            {
                this.RepeatType = Helper.RepeatType.Off;
            }
        }

        private void UpdateTitleAndChapter(bool isTitleChanged)
        {
            DiscMediaItem currentDisc = CurrentItem as DiscMediaItem;
            if (currentDisc == null)
            {
                return;
            }
            string chapterName = "";
            string titleName = "";
            if (!MediaPlayer.IsCurrentTitleHidden)
            {
                if (!string.IsNullOrEmpty(MediaPlayer.CurrentTitleName))
                {
                    titleName = MediaPlayer.CurrentTitleName;
                }
                else if (MediaPlayer.CurrentTitleNumber >= 0)
                {
                    titleName = Strings.IDS_TITLE + " " + (MediaPlayer.CurrentTitleNumber + 1);
                }
            }
            else
            {
                titleName = Strings.IDS_TITLE + " -";
            }

            if (isTitleChanged)
            {
                chapterName = MediaPlayer.TheFirstChapterNameOfCurrentTitle;
            }
            else
            {
                chapterName = MediaPlayer.CurrentChapterName;
            }

            if (string.IsNullOrEmpty(chapterName))
            {
                if (MediaPlayer.CurrentChapterNumber < 0)
                {
                    chapterName = "";
                }
                else
                {
                    chapterName = Strings.IDS_CHAPTER + " " + (MediaPlayer.CurrentChapterNumber + 1);
                }
            }
            currentDisc.Title = titleName;
            currentDisc.DisplayName = chapterName;
        }

        private void ResetTitle()
        {
            DiscMediaItem currentDisc = CurrentItem as DiscMediaItem;
            if (currentDisc != null)
            {
                if (IsMenuActive)
                {
                    currentDisc.Title = "";
                    currentDisc.DisplayName = "";
                }
                else
                {
                    UpdateTitleAndChapter(false);
                }
            }
        }

        private void CurrentChapterChanged()
        {
            if (DiscViewModelHelper.IsVideoCompactDisc(DiscViewModelHelper.AppTypesToDiscType(CurrentItem as DiscMediaItem)))
            {
                currentChapterStartTime = TimeSpan.Zero;
            }
            else
            {
                currentChapterStartTime = Position;
            }
            if (!MediaPlayer.IsMenuActive)
            {
                UpdateTitleAndChapter(false);
            }
        }

        private void CurrentTitleChanged()
        {
            if (!MediaPlayer.IsMenuActive)
            {
                UpdateTitleAndChapter(true);
            }
        }

        private void PlayerStateChanged()
        {
            if (MediaPlayerState != MediaPlayer.PlayState)
            {
                MediaPlayerState originState = MediaPlayerState;
                MediaPlayerState newState = MediaPlayer.PlayState;
                if ((originState == MediaPlayerState.Stopped 
                    || originState == MediaPlayerState.Undefined) 
                    && newState == MediaPlayerState.Playing)
                {
                    OnItemStarted();
                    // enable continue play form last position for dvd playing
                    if (CommonSettings.Instance.IsPlayFromLastPosition)
                    {
                        if (lastPosition >= -1)
                        {
                            this.mediaPlayer.ResumeBookmark(false);
                        }
                        // After ResumeBookmark, no need to continue;
                        lastPosition = 0;
                    }
                }
                if ((originState == MediaPlayerState.Undefined || originState == MediaPlayerState.Playing || originState == MediaPlayerState.Paused) && newState == MediaPlayerState.Stopped)
                {
                    lastPosition = -2;
                    OnItemFinished();
                    this.RepeatType = Helper.RepeatType.Off;
                }
                if (originState == MediaPlayerState.Playing && newState == MediaPlayerState.Paused)
                {
                    OnItemPaused();
                }
                if (originState == MediaPlayerState.Paused || originState == MediaPlayerState.Playing)
                {
                    if (newState == MediaPlayerState.Undefined)
                    {
                        this.RepeatType = Helper.RepeatType.Off;
                    }
                }
                UpdatePlayerState(newState);
            }
        }

        /// <summary>
        /// Called when the value of Duration is changed.
        /// </summary>
        protected override void OnDurationChanged()
        {
            base.OnDurationChanged();
            DiscMediaItem currentDisc = CurrentItem as DiscMediaItem;
            if (currentDisc != null)
            {
                currentDisc.Duration = Duration;
            }
        }

        private bool isPlaybackInitialized = false;

        /// <summary>
        /// Determines whether the player id initialized.
        /// </summary>
        public bool IsPlaybackInitialized
        {
            get
            {
                return isPlaybackInitialized;
            }
            set
            {
                isPlaybackInitialized = value;
                ReportPropertyChanged("IsPlaybackInitialized");
            }
        }

        private void mediaPlayer_InitialFinished(object sender, EventArgs e)      
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.IsForceRestart = false;
                IsPlaybackInitialized = true;
            }));
        }

        private void mediaPlayer_UserOperationInvalidated(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                IsUserOperationUnavailable = true;
            }));
        }

        /// <summary>
        /// Determines whether the CPRM license dialog is opened.
        /// </summary>
        public bool IsCPRMLicenseDialogOpened { get; set; }

        private void mediaPlayer_CPRMLicenseDialogOpened(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                ReportPropertyChanged("IsCPRMLicenseDialogOpened");
            }));
        }

        /// <summary>
        /// Sets the rendering mode.
        /// </summary>
        /// <param name="mode">PlayerRenderingMode</param>
        public override void SetRenderingMode(PlayerRenderingMode mode)
        {
            MediaPlayer.SetRenderingMode(PlayerExtensions.ToPlatformString(mode));
        }

        /// <summary>
        /// Moves the rendering surface of the player to the specified Panel.
        /// </summary>
        /// <param name="panel">the target panel to which the renderer is moved to.</param>
        public override void MoveRenderingSurfaceTo(Panel panel)
        {
            MediaPlayer.MoveRenderingSurfaceTo(panel);
        }

        private void UpdatePlayerState(MediaPlayerState newState)
        {
            MediaPlayerState = newState;
            IsStopped = newState == MediaPlayerState.Stopped;
            IsPlaying = newState != MediaPlayerState.Stopped;
            IsPaused = newState == MediaPlayerState.Paused;
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Stops the playback.
        /// </summary>
        /// <returns>null.</returns>
        public override System.Threading.EventWaitHandle Stop()
        {
            if (MediaPlayer == null)
            {
                return null;
            }
            CommandManager.InvalidateRequerySuggested();

            return MediaPlayer.Stop();
        }

        /// <summary>
        /// Stop title.
        /// </summary>
        public void StopTitle()
        {
            if (MediaPlayer == null)
            {
                return;
            }
            MediaPlayer.DeleteBookmark();
            MediaPlayer.StopTitle();
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Begins playback on the specified item.
        /// </summary>
        /// <param name="item">the media associated to play.</param>
        protected override void Play(IUIMediaItem item)
        {
            string bookmarkPath = mediaPlayer.CurrentMediaBookmarkPath;
            if (CommonSettings.Instance.IsPlayFromLastPosition && item != null)
            {
                if (string.IsNullOrEmpty(this.lastBookmarkPath) || bookmarkPath != this.lastBookmarkPath)
                {
                    lastPosition = -2;
                    int titleNumber = 0, chapterNumber = 0, position = 0;
                    bool find = false;
                    string path = item.Uri.OriginalString;
                    foreach (string file in CommonSettings.Instance.PlaybackPositions.Split('\r', '\n'))
                    {
                        string[] infos = file.Split(',');
                        if (infos.Length > 0 && infos[0] == path)
                        {
                            if (!int.TryParse(infos[1], out titleNumber) ||
                                !int.TryParse(infos[2], out chapterNumber) ||
                                !int.TryParse(infos[3], out position))
                            {
                                break;
                            }
                            lastPosition = -1;
                            find = true;
                            if (string.IsNullOrEmpty(bookmarkPath) &&
                                infos.Length > 4)
                            {
                                bookmarkPath = infos[4];
                            }
                            break;
                        }
                    }
                    // if show up the playback resume prompt, pass the last play position to file player window.
                    if (find && !string.IsNullOrEmpty(bookmarkPath) &&
                        File.Exists(bookmarkPath) &&
                        CommonSettings.Instance.PlaybackResumePrompt)
                    {
                        PlaybackResumeDialog dlg = new PlaybackResumeDialog
                        {
                            Owner = ApplicationExtensions.FindActiveWindow(Application.Current),
                            Title = Application.Current.MainWindow.Title,
                            // prompt information
                            Prompt = string.Format(CultureInfo.CurrentCulture,
                                    Strings.IDS_PLAY_VIDEO_FROM_WHERE,
                                    TimeSpan.FromSeconds(find ? position : 0).ToString()),
                        };
                        //workround code to avoid interface freeze
                        MainWindow mainWin = (MainWindow)EllemexApplication.Current.MainWindow;
                        mainWin.IsBusy = true;
                        dlg.ShowDialog();
                        mainWin.IsBusy = false;
                        if (dlg.NeverShowAgain)
                        {
                            try
                            {
                                CommonSettings.Instance.PlaybackResumePrompt = false;
                                CommonSettings.Instance.Save(false);
                            }
                            catch (Exception ex)
                            {
                                MHStackTrace.Instance.Trace(ex);
                            }
                        }

                        if (!dlg.ResumePlayback)
                        {
                            lastPosition = -2;
                        }
                    }                    
                }
            }
            this.lastBookmarkPath = bookmarkPath;
            MediaPlayer.SetSpeed(1);
            MediaPlayer.StartPlay();
        }

        /// <summary>
        /// PauseForSeeking.
        /// </summary>
        /// <returns>true if require pausing for seeking.</returns>
        public override bool PauseForSeeking()
        {
            return false;
        }

        /// <summary>
        /// Determines whether the Pause button is visible.
        /// </summary>
        /// <returns>true if to show the Pause button.</returns>
        public bool IsPauseVisible()
        {
            if (MediaPlayerState == MediaPlayerState.Playing)
            {
                if (Speed == 1 || Speed == PlaybackSpeedSlowForward || Speed == PlaybackSpeedSlowRewind)
                {
                    return !MediaPlayer.CanResume;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether to play content.
        /// </summary>
        /// <returns>true if the content can be played.</returns>
        public bool CanPlay()
        {
            return CanExecutePlay();
        }

        /// <summary>
        /// Determines whether the content can be paused.
        /// </summary>
        /// <returns>true if the content can be paused.</returns>
        public bool CanPause()
        {
            return CanExecutePause();
        }

        /// <summary>
        /// Determines whether the content can be stoped.
        /// </summary>
        /// <returns>true if the content can be stoped.</returns>
        public bool CanStop()
        {
            return CanExecuteStop();
        }

        /// <summary>
        /// Determines whether the play command can be executed.
        /// </summary>
        /// <returns>true if can be executed.</returns>
        protected override bool CanExecutePlay()
        {
            if (!StoreLicenseHelper.Instance.UserOwnsSubscription
                && StoreLicenseHelper.Instance.IsTrialExpired)
            {
                return false;
            }
            if (IsPlayEnabled)
            {
                if (MediaPlayerState == MediaPlayerState.Playing)
                {
                    return MediaPlayerState != MediaPlayerState.Playing || Speed == 1 ? MediaPlayer.CanResume : true;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the pause command can be executed.
        /// </summary>
        /// <returns>true if can be executed.</returns>
        protected override bool CanExecutePause()
        {
            return MediaPlayerState == MediaPlayerState.Playing && !MediaPlayer.CanResume && MediaPlayer.CanPause;
        }

        /// <summary>
        /// Determines whether the stop command can be executed.
        /// </summary>
        /// <returns>true if can be executed.</returns>
        protected override bool CanExecuteStop()
        {
            return MediaPlayerState != MediaPlayerState.Stopped && MediaPlayer.CanStop;
        }

        /// <summary>
        /// Determines whether the previous command can be executed.
        /// </summary>
        /// <returns>true if can be executed.</returns>
        protected override bool CanExecutePrevious()
        {
            if (!StoreLicenseHelper.Instance.UserOwnsSubscription
                && StoreLicenseHelper.Instance.IsTrialExpired)
            {
                return false;
            }
            if (this.CurrentChapterNumber == 0 ||
                this.CurrentChapterNumber < 0 && this.CurrentTitleNumber == 0)
            {
                return !MediaPlayer.IsMenuActive;
            }
            else
            {                
                if (DiscViewModelHelper.IsVideoCompactDisc(DiscViewModelHelper.AppTypesToDiscType(CurrentItem as DiscMediaItem)))
                {
                    return MediaPlayer.CanPrevious;
                }
                return !MediaPlayer.IsMenuActive && MediaPlayer.CanPrevious;
            }
        }

        /// <summary>
        /// Determines whether the next command can be executed.
        /// </summary>
        /// <returns>true if can be executed.</returns>
        protected override bool CanExecuteNext()
        {
            if (!StoreLicenseHelper.Instance.UserOwnsSubscription
                   && StoreLicenseHelper.Instance.IsTrialExpired)
            {
                return false;
            }

            if (CurrentTitleNumber >= 0 && CurrentTitleNumber < Titles.Count &&
                CurrentChapterNumber == CurrentChaptersCount - 1 ||
                CurrentChapterNumber < 0 && CurrentTitleNumber == Titles.Count - 1)
            {
                return !MediaPlayer.IsMenuActive;
            }
            else
            {
                if (DiscViewModelHelper.IsVideoCompactDisc(DiscViewModelHelper.AppTypesToDiscType(CurrentItem as DiscMediaItem)))
                {
                    return MediaPlayer.CanNext;
                }
                return !MediaPlayer.IsMenuActive && MediaPlayer.CanNext;
            }
        }

        /// <summary>
        /// Goes to the next node or amine.
        /// </summary>
        public override void Next()
        {
            DiscMediaItem currentDisc = CurrentItem as DiscMediaItem;            
            if (DiscViewModelHelper.IsVideoCompactDisc(DiscViewModelHelper.AppTypesToDiscType(currentDisc)) && MediaPlayer.IsMenuActive)
            {
                MediaPlayer.Next();
            }
            else if (CanExecuteNext())
            {
                int currentNumber = 0;
                int totalCount = 0;
                if (currentDisc != null)
                {
                    if (currentDisc.DiscInfo.ApplicationType == ApplicationType.VCD || currentDisc.DiscInfo.ApplicationType == ApplicationType.SVCD)
                    {
                        currentNumber = CurrentTitleNumber;
                        totalCount = Titles.Count;
                    }
                    else
                    {
                        currentNumber = CurrentChapterNumber;
                        totalCount = CurrentChaptersCount;
                    }
                }
                if (currentNumber + 1 < totalCount)
                {
                    MediaPlayer.Next();
                    MediaPlayer.SetSpeed(1, true); 
                }                
            }
        }

        /// <summary>
        /// Goes to the previous node or amine.
        /// </summary>
        public override void Previous()
        {
            DiscMediaItem currentDisc = CurrentItem as DiscMediaItem;            
            if (DiscViewModelHelper.IsVideoCompactDisc(DiscViewModelHelper.AppTypesToDiscType(currentDisc)) && MediaPlayer.IsMenuActive)
            {
                MediaPlayer.Previous();
            }
            else if (CanExecutePrevious())
            {
                int currentNumber = 0;
                if (currentDisc != null)
                {
                    if (currentDisc.DiscInfo.ApplicationType == ApplicationType.VCD || currentDisc.DiscInfo.ApplicationType == ApplicationType.SVCD)
                    {
                        currentNumber = CurrentTitleNumber;
                    }
                    else
                    {
                        currentNumber = CurrentChapterNumber;
                    }
                }
                if ((Position - currentChapterStartTime).TotalSeconds > 3 || currentNumber == 0)
                {
                    GoTo(CurrentTitleNumber,CurrentChapterNumber);
                }
                else
                {
                    MediaPlayer.Previous();
                }
                MediaPlayer.SetSpeed(1, false);
                MediaPlayer.Play(); 
            }
        }

        /// <summary>
        /// Pauses the playback.
        /// </summary>
        public override void Pause()
        {
            if (MediaPlayer == null)
            {
                return;
            }
            MediaPlayer.Pause();
        }

        /// <summary>
        /// Resumes the playback.
        /// </summary>
        public override void Play()
        {
            if (MediaPlayer == null)
            {
                return;
            }
            if (MediaPlayer.CanResume)
            {
                MediaPlayer.Resume();
            }
            else
            {
                MediaPlayer.SetSpeed(1, true);
            }
        }

        /// <summary>
        /// Start playback items with MediaElement as playback surface.
        /// </summary>
        /// <param name="items">items</param>
        public override void Play(System.Collections.IEnumerable items)
        {
            DiscMediaItem item = null;
            var iCollectionView = items as ICollectionView;
            if (iCollectionView != null && iCollectionView.CurrentItem != null)
            {
                item = iCollectionView.CurrentItem as DiscMediaItem;
            }
            else if (items != null)
            {
                item = items.OfType<DiscMediaItem>().ToList().ElementAt(0);
            }
            Play(item);
            CurrentTitleChanged();
        }

        /// <summary>
        /// Start playback for disc.
        /// </summary>
        /// <param name="item">the disc item.</param>
        public void StartDiscPlayback(DiscMediaItem item)
        {
            subtitleLanguage = "";
            if (CommonSettings.Instance.IsPlayFromLastPosition && item != null)
            {
                lastPosition = -1;
            }
            if (MediaPlayer != null)
            {
                CurrentItem = item;

                this.IsPlaybackInitialized = false;
                this.IsUserOperationUnavailable = false;

                if (item == null)
                {
                    throw new ArgumentNullException("item");
                }
                SetDefaultLanguage();
                SetHardwareAcceleration(ObvoRio.Properties.Settings.Default.PlayerHardwareAcceleration);
                SetDeinterlacing(Settings.Default.PlayerDeinterlacingMode);
                var defaultAudioMode = DiscViewModelHelper.OptionAudioSettingToDiscPlayerSetting(Settings.Default.AudioOutputMode);
                SetAudioOutputMode(defaultAudioMode);
                SetAudioPostProcessing(Settings.Default.IsAudioPostProcessingDisabled);
                string drcMode = PlayerExtensions.ToPlatformString(ObvoRio.Properties.Settings.Default.DynamicRangeControl);
                int drcLevel = (int)Settings.Default.CompressionLevel;
                SetDynamicRangeControl(drcMode, drcLevel);
                
                MediaPlayer.StartPlayback(item.Uri, DiscViewModelHelper.AppTypesToDiscType(item), 0, IsForceRestart);

                if (this.IsVideoTunerSupported)
                {
                    MediaPlayer.SetHighDefinitionUpscale(Settings.Default.VideoTuner_HD_Upscale);
                    MediaPlayer.SetAutoColor(Settings.Default.VideoTuner_Auto_Color);
                    MediaPlayer.SetFrameRateOptimization(Settings.Default.VideoTuner_Framerate_Optimization);
                }
            }
        }

        /// <summary>
        /// Stops the current playback.
        /// </summary>
        public void StopCurrentPlayback()
        {
            if (MediaPlayer != null)
            {
                MediaPlayer.StopCurrentPlayback();
            }
        }

        /// <summary>
        /// If root menu can be opened from UI.
        /// </summary>
        /// <returns>true if root menu can be opened from UI.</returns>
        public override bool CanOpenRootMenu()
        {
            if (!StoreLicenseHelper.Instance.UserOwnsSubscription
            && StoreLicenseHelper.Instance.IsTrialExpired)
            {
                return false;
            }

            if (MediaPlayer.IsTitleMenuExisting)
            {
                if (MediaPlayer.CanSelectTitleMenu)
                {
                    return MediaPlayer.CanSelectTitleMenu;
                }

                if (MediaPlayer.CanSelectRootMenu)
                {
                    return MediaPlayer.CanSelectRootMenu;
                }

                return MediaPlayer.CanSelectTitleMenu;
            }

            return MediaPlayer.CanSelectRootMenu;
        }

        /// <summary>
        /// Opens the root menu.
        /// </summary>
        public override void OpenRootMenu()
        {
            if (MediaPlayer != null)
            {
                if (MediaPlayer.IsTitleMenuExisting)
                {
                    if (MediaPlayer.CanSelectTitleMenu)
                    {
                        MediaPlayer.GoToTitleMenu();
                    }
                    else if (MediaPlayer.CanSelectRootMenu)
                    {
                        MediaPlayer.GoToRootMenu();
                    }
                }
                else
                {
                    MediaPlayer.GoToRootMenu();
                }
            }
        }

        /// <summary>
        /// Resume playing.
        /// </summary>
        public void Resume()
        {
            if (MediaPlayer != null)
            {
                MediaPlayer.Resume();
            }
        }

        /// <summary>
        /// End still mode.
        /// </summary>
        public void StillOff()
        {
            if (MediaPlayer != null)
            {
                MediaPlayer.StillOff();
            }
        }

        /// <summary>
        /// Plays the playback surface without checking the playback status.
        /// </summary>
        public void PlayIgnorePlaybackStatus()
        {
            MediaPlayer.PlayIgnorePlaybackStatus();
        }

        /// <summary>
        /// Gets the cycle speed.
        /// </summary>
        protected override IEnumerable<double> SpeedCycle
        {
            get
            {
                return new double[] {-32,-18,-3,1,3,18,32};
            }
        }
        private static IEnumerable<double> VCDSpeedCycle
        {
            get
            {
                return new double[] { -8, -4, -2, 1, 2, 4, 8 };
            }
        }

        /// <summary>
        /// Gets the playback speed.
        /// </summary>
        public double Speed
        {
            get 
            {
                return MediaPlayer.Speed;    
            }
        }

        /// <summary>
        /// Determines whether to enable to fast forward.
        /// </summary>
        /// <returns>true if can fast forward.</returns>
        public override bool CanFastForward()
        {
            return !MediaPlayer.IsMenuActive && MediaPlayer.CanFastForward;
        }

        /// <summary>
        /// Determines whether to enable to fast backward
        /// </summary>
        /// <returns>true if can fast backward.</returns>
        public override bool CanFastBackward()
        {
            if (DiscViewModelHelper.IsVideoCompactDisc(DiscViewModelHelper.AppTypesToDiscType(CurrentItem as DiscMediaItem)))
            {
                // can't seek reverse playback in requence video ctl when the disc is Video CD.
                return !MediaPlayer.IsMenuActive && MediaPlayer.CanFastBackward && MediaPlayerState != MediaPlayerState.Paused;                
            }
            return !MediaPlayer.IsMenuActive && MediaPlayer.CanFastBackward;
        }

        /// <summary>
        /// Fast forwards.
        /// </summary>
        public override void FastForward()
        {
            if (MediaPlayerState == MediaPlayerState.Paused ||
                MediaPlayerState == MediaPlayerState.Playing && this.MediaPlayer.Speed == PlaybackSpeedSlowForward)
            {
                return;
            }

            ApplyNextPlaybackSpeed();
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Fast backwards.
        /// </summary>
        public override void FastBackward()
        {
            if (MediaPlayerState == MediaPlayerState.Paused ||
                 MediaPlayerState == MediaPlayerState.Playing && this.MediaPlayer.Speed == PlaybackSpeedSlowRewind)
            {
                return;
            }

            ApplyPreviousPlaybackSpeed();
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Determines whether to enable to slow forward.
        /// </summary>
        /// <returns>true if can slow forward.</returns>
        public override bool CanSlowForward()
        {
            return MediaPlayerState == MediaPlayerState.Paused || MediaPlayer.Speed == PlaybackSpeedSlowRewind ? true : false;
        }

        /// <summary>
        /// Determines whether to enable to slow backward
        /// </summary>
        /// <returns>true if can slow backward.</returns>
        public override bool CanSlowBackward()
        {
            return MediaPlayerState == MediaPlayerState.Paused || MediaPlayer.Speed == PlaybackSpeedSlowForward ? true : false;
        }

        /// <summary>
        /// Starts slow forward.
        /// </summary>
        public override void StartSlowForward()
        {
            MediaPlayer.SetSpeed(0.5, true);
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Stops slow forward.
        /// </summary>
        public override void StopSlowForward()
        {
            if (MediaPlayer.Speed == PlaybackSpeedSlowForward)
            {
                MediaPlayer.Pause();
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Starts slow backward.
        /// </summary>
        public override void StartSlowBackward()
        {
            MediaPlayer.SetSpeed(PlaybackSpeedSlowRewind, true);
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Stops slow backward.
        /// </summary>
        public override void StopSlowBackward()
        {
            if (MediaPlayer.Speed == PlaybackSpeedSlowRewind)
            {
                MediaPlayer.Pause();
                CommandManager.InvalidateRequerySuggested();
            }
        }

        private bool ApplyNextPlaybackSpeed()
        {
            var speed = GetNextSpeedValue();
            return speed == 0 ? false : this.MediaPlayer.SetSpeed(speed);
        }

        private bool ApplyPreviousPlaybackSpeed()
        {
            var speed = GetPreviousSpeedValue();
            return speed == 0 ? false : this.MediaPlayer.SetSpeed(speed);
        }

        private double GetPreviousSpeedValue()
        {
            IEnumerable<double> speedCycle;
            DiscMediaItem currentDisc = CurrentItem as DiscMediaItem;
            if (currentDisc != null)
            {
                if (currentDisc.DiscInfo.ApplicationType == ApplicationType.VCD || currentDisc.DiscInfo.ApplicationType == ApplicationType.SVCD)
                {
                    speedCycle = VCDSpeedCycle.Reverse();
                }
                else
                {
                    speedCycle = SpeedCycle.Reverse();
                }
            }
            else
            {
                speedCycle = SpeedCycle.Reverse();
            }
            IEnumerable<double> individualSpeedCollection = speedCycle.Where(speed => speed <= this.Speed);
            if (individualSpeedCollection.Count() == 0)
            {
                return 0;
            }
            else if (individualSpeedCollection.Count() == 1)
            {
                // speed is the minimum in the cycle
                return speedCycle.ElementAt(4);
            }
            else
            {
                return individualSpeedCollection.ElementAt(1);
            }            
        }

        private double GetNextSpeedValue()
        {
            IEnumerable<double> speedCycle;
            DiscMediaItem currentDisc = CurrentItem as DiscMediaItem;
            if (currentDisc != null)
            {
                if (currentDisc.DiscInfo.ApplicationType == ApplicationType.VCD || currentDisc.DiscInfo.ApplicationType == ApplicationType.SVCD)
                {
                    speedCycle = VCDSpeedCycle;
                }
                else
                {
                    speedCycle = SpeedCycle;
                }
            }
            else
            {
                speedCycle = SpeedCycle;
            }
            IEnumerable<double> individualSpeedCollection = speedCycle.Where(speed => speed >= this.Speed);
            
            if (individualSpeedCollection.Count() == 0)
            {
                return 0;
            }
            else if (individualSpeedCollection.Count() == 1)
            {
                // speed is the maximun in the cycle
                return speedCycle.ElementAt(4);
            }
            else
            {
                return individualSpeedCollection.ElementAt(1);
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the object and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release managed resources as well.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Settings.Default.PropertyChanged -= Settings_PropertyChanged;
                CommonSettings.Instance.PropertyChanged -= Instance_PropertyChanged;

                if (mediaPlayer != null)
                {
                    mediaPlayer.PropertyChanged -= mediaPlayer_PropertyChanged;
                    mediaPlayer.Initialized -= mediaPlayer_InitialFinished;
                    mediaPlayer.UserOperationInvalidated -= mediaPlayer_UserOperationInvalidated;
                    mediaPlayer.CPRMLicenseDialogOpened -= mediaPlayer_CPRMLicenseDialogOpened;

                    mediaPlayer.Dispose();
                    mediaPlayer = null;
                }
            }
            base.Dispose(disposing);
        }

        #region Titles

        /// <summary>
        /// Gets the titles.
        /// </summary>
        public IList<TitleInfo> Titles
        {
            get
            {
                return MediaPlayer.Titles;
            }
        }

        /// <summary>
        /// Gets the corrent title number.
        /// </summary>
        public int CurrentTitleNumber
        {
            get
            {
                return MediaPlayer.CurrentTitleNumber;
            }
        }

        /// <summary>
        /// Gets the Chapters count in current title.
        /// </summary>
        public int CurrentChaptersCount
        {
            get
            {
                try
                {
                    var titleNumber = CurrentTitleNumber;
                    var titles = Titles;

                    if (titleNumber >= 0 && titleNumber < titles.Count)
                    {
                        return titles[titleNumber].Chapters.Count;
                    }

                    return 0;
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);

                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets the corrent title name.
        /// </summary>
        public string CurrentTitleName
        {
            get
            {
                return MediaPlayer.CurrentTitleName;
            }
        }

        /// <summary>
        /// Gets the corrent chapter number.
        /// </summary>
        public int CurrentChapterNumber
        {
            get
            {
                return MediaPlayer.CurrentChapterNumber;
            }
        }

        /// <summary>
        /// Gets the corrent chapter name.
        /// </summary>
        public string CurrentChapterName
        {
            get
            {
                return MediaPlayer.CurrentChapterName;
            }
        }

        /// <summary>
        /// Goes to a title content.
        /// </summary>
        /// <param name="titleNumber">title number.</param>
        public void GoTo(int titleNumber)
        {
            MediaPlayer.GoTo(titleNumber);
        }

        /// <summary>
        /// Goes to a title content at specific chapter.
        /// </summary>
        /// <param name="titleNumber">title number.</param>
        /// <param name="chapterNumber">chapter number.</param>
        public void GoTo(int titleNumber, int chapterNumber)
        {
            MediaPlayer.GoTo(titleNumber, chapterNumber);
        }

        /// <summary>
        /// Determines whether to enable to select the specified chapter.
        /// </summary>
        /// <param name="titleNumber">title number.</param>
        /// <param name="chapterNumber">chapter number.</param>
        /// <returns>true if can select chapter.</returns>
        public bool CanSelectChapter(int titleNumber, int chapterNumber)
        {
            return MediaPlayer.CanSelectChapter(titleNumber, chapterNumber);
        }

        /// <summary>
        /// Determines whether to enable to select the specified title.
        /// </summary>
        /// <param name="index">title index.</param>
        /// <returns>true if can select chapter.</returns>
        public bool CanSelectTitle(int index)
        {
            return MediaPlayer.CanSelectTitle(index);
        }

        /// <summary>
        /// Gets a list of chapter of the specific title number.
        /// </summary>
        /// <param name="titleNumber">the index of the title.</param>
        /// <returns>all chapters related with the title.</returns>
        public IList<string> GetChaptersOfTitle(int titleNumber)
        {
            try
            {
                return MediaPlayer.Titles[titleNumber].Chapters;
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets whether the DVDMenu is active.
        /// </summary>
        public override bool IsMenuActive
        {
            get { return MediaPlayer.IsMenuActive; }
        }

        /// <summary>
        /// Gets whether the DVD-Video is in a transition period within the navigation interleaved multiplexed stream (IMS).
        /// </summary>
        public bool IsTransiting
        {
            get { return MediaPlayer.IsTransiting; }
        }
        #endregion

        /// <summary>
        /// VideoResolution.
        /// </summary>
        public Size GetVideoResolution
        {
            get { return (MediaPlayer as PlaybackBuilder).GetVideoResolution; }
        }

        /// <summary>
        /// Switches the secondary video state.
        /// </summary>
        /// <param name="isActive">New secondary video state.</param>
        public void SwitchSecondaryVideoState(bool isActive)
        {
            (MediaPlayer as PlaybackBuilder).SwitchSecondaryVideoState(isActive);
        }

        #region Videos

        /// <summary>
        /// Gets the videos.
        /// </summary>
        public IList<VideoStreamInfo> VideoStreams
        {
            get
            {
                return (MediaPlayer as PlaybackBuilder).VideoStreams;
            }
        }

        /// <summary>
        /// Gets the secondary video streams.
        /// </summary>
        public IList<VideoStreamInfo> SecondaryVideoStreams
        {
            get
            {
                return (MediaPlayer as PlaybackBuilder).SecondaryVideoStreams;
            }
        }

        /// <summary>
        /// Gets the information of current video.
        /// </summary>
        public VideoStreamInfo? CurrentVideoStreamInfo
        {
            get 
            {
                return (MediaPlayer as PlaybackBuilder).CurrentVideoStreamInfo;
            }
        }

        /// <summary>
        /// Gets the index of current video.
        /// </summary>
        public int CurrentVideoIndex
        {
            get
            {
                return (MediaPlayer as PlaybackBuilder).CurrentVideoIndex;
            }
        }

        /// <summary>
        /// Gets the index of current secondary video.
        /// </summary>
        public int CurrentSecondaryVideoIndex
        {
            get
            {
                return (MediaPlayer as PlaybackBuilder).CurrentSecondaryVideoIndex;
            }
        }

        /// <summary>
        /// Gets whether the secondary video is active.
        /// </summary>
        public bool IsSecondaryVideoOn
        {
            get
            {
                return(MediaPlayer as PlaybackBuilder).IsSecondaryVideoOn;
            }
        }

        /// <summary>
        /// State whether the MPEG2 bitstream's video and audio stream can be updated. MPEG2 bitstream can't process the video and audio streams while playing demuxed files or skipping sequence.
        /// </summary>
        public bool IsUpdateVideoAndAudioStreamEnabled 
        { 
            get
            {
                return (MediaPlayer as PlaybackBuilder).IsUpdateVideoAndAudioStreamEnabled;
            }
            set
            {
                (MediaPlayer as PlaybackBuilder).IsUpdateVideoAndAudioStreamEnabled = value;
            }
        }

        /// <summary>
        /// Selects the video at specific index.
        /// </summary>
        /// <param name="index">the index of the subtitle.</param>
        public void SelectSecondaryVideo(int index)
        {
            (MediaPlayer as PlaybackBuilder).SelectSecondaryVideo(index);
        }
        #endregion Videos

        #region Audios

        /// <summary>
        /// Gets the audio streams.
        /// </summary>
        public IList<AudioStreamInfo> AudioStreams
        {
            get
            {
                return (MediaPlayer as PlaybackBuilder).AudioStreams;
            }
        }

        /// <summary>
        /// Gets the secondary audio streams.
        /// </summary>
        public IList<AudioStreamInfo> SecondaryAudioStreams
        {
            get
            {
                return (MediaPlayer as PlaybackBuilder).SecondaryAudioStreams;
            }
        }

        /// <summary>
        /// Gets the index of current secondary audio.
        /// </summary>
        public int CurrentSecondaryAudioIndex
        {
            get
            {
                return (MediaPlayer as PlaybackBuilder).CurrentSecondaryAudioIndex;
            }
        }

        /// <summary>
        /// Switches the secondary audio state.
        /// </summary>
        /// <param name="isActive">New secondary audio state.</param>
        public void SwitchSecondaryAudioState(bool isActive)
        {
            (MediaPlayer as PlaybackBuilder).SwitchSecondaryAudioState(isActive);
        }

        /// <summary>
        /// Gets the index of current audio.
        /// </summary>
        public int CurrentAudioIndex
        {
            get
            {
                return (MediaPlayer as PlaybackBuilder).CurrentAudioIndex;
            }
        }

        /// <summary>
        /// Selects the audio at specific index.
        /// </summary>
        /// <param name="index">the index of the audio.</param>
        public void SelectAudio(int index)
        {
            (MediaPlayer as PlaybackBuilder).SelectAudio(index);
        }

        /// <summary>
        /// Selects the other audio type stream.
        /// </summary>
        /// <param name="index">the index of the audio.</param>
        public void SelectSecondaryAudio(int index)
        {
            (MediaPlayer as PlaybackBuilder).SelectSecondaryAudio(index);
        }

        /// <summary>
        /// Gets whether secondary audio is available.
        /// </summary>
        public bool IsSecondaryAudioOn
        {
            get
            {
                return (MediaPlayer as PlaybackBuilder).IsSecondaryAudioOn;
            }
        }

        /// <summary>
        /// Gets the information of current audio codec.
        /// </summary>
        public AudioCodecInfo? CurrentAudioCodecInfo
        {
            get
            {
                return (MediaPlayer as PlaybackBuilder).CurrentAudioCodecInfo;
            }
        }

        /// <summary>
        /// Determines whether can select the audio by the specified index.
        /// </summary>
        /// <returns>true if can.</returns>
        public bool CanSelectAudio(int number)
        {
            return (MediaPlayer as PlaybackBuilder).CanSelectAudio(number);
        }

        /// <summary>
        /// Sets to enable bitstream or PCM audio output directly by ignoring the internal post-processing effect (like Karaoke mode for DVD).
        /// </summary>
        /// <param name="isDisabled">State of bitstream or PCM audio output.</param>
        public void SetAudioPostProcessing(bool isDisabled)
        {
            (MediaPlayer as PlaybackBuilder).SetAudioPostProcessing(isDisabled);
        }

        /// <summary>
        /// Sets the AudioOutputMode.
        /// </summary>
        /// <param name="audioMode">the AudioOutputMode.</param>
        public void SetAudioOutputMode(PlaybackLibrary.AudioOutputMode audioMode)
        {
            (MediaPlayer as PlaybackBuilder).SetAudioOutputMode(audioMode);
        }

        /// <summary>
        /// Sets the DynamicRangeControl.
        /// </summary>
        /// <param name="mode">the DRC mode.</param>
        /// <param name="level">the DRC level.</param>
        public void SetDynamicRangeControl(string mode, int level)
        {
            (MediaPlayer as PlaybackBuilder).SetDynamicRangeControl(mode, level);
        }

        /// <summary>
        /// Sets the default audio language.
        /// </summary>
        /// <param name="languageId">the language id.</param>
        public void SetDefaultAudioLanguage(int languageId)
        {
            (MediaPlayer as PlaybackBuilder).DefaultAudioLanguage = languageId;
        }

        /// <summary>
        /// Gets whether the player is in the DigitalAudioSetting mode for bitstream audio output, and would be continually played even fast forward/backward.
        /// </summary>
        /// <returns>true if it is in the DigitalAudioSetting mode.</returns>
        public bool IsDefaultDigitalAudioSetting()
        {
            return (MediaPlayer as PlaybackBuilder).IsDefaultDigitalAudioSetting();
        }

        /// <summary>
        /// Sets the default menu language.
        /// </summary>
        /// <param name="languageId">the language id.</param>
        public void SetDefaultMenuLanguage(int languageId)
        {
            (MediaPlayer as PlaybackBuilder).DefaultMenuLanguage = languageId;
        }
        #endregion Audios

        #region Subtitles

        /// <summary>
        /// Gets the subtitles.
        /// </summary>
        public IList<SubtitleInfo> Subtitles
        {
            get
            {
                return (MediaPlayer as PlaybackBuilder).Subtitles;
            }
        }

        /// <summary>
        /// Selects the subtitle at the specified index.
        /// </summary>
        /// <param name="index">the index to select.</param>
        public void SelectSubtitle(int index)
        {
            (MediaPlayer as PlaybackBuilder).SelectSubtitle(index);
        }

        /// <summary>
        /// Sets to enable the playing subtitle.
        /// </summary>
        /// <param name="enable">state to be set.</param>
        public void SetEnableSubtitle(bool enable)
        {
            (MediaPlayer as PlaybackBuilder).SetEnableSubtitle(enable);
        }

        /// <summary>
        /// Sets the default subtitle state.
        /// </summary>
        /// <param name="enable">state to be set.</param>
        public void SetDefaultSubtitleState(bool enable)
        {
            (MediaPlayer as PlaybackBuilder).SetDefaultSubtitleState(enable);
        }

        /// <summary>
        /// Gets the index of current subtitle.
        /// </summary>
        public int CurrentSubtitleIndex
        {
            get
            {
                return (MediaPlayer as PlaybackBuilder).CurrentSubtitleIndex;
            }
        }

        /// <summary>
        /// Sets the default subtitle language.
        /// </summary>
        /// <param name="languageId">the language id.</param>
        public void SetDefaultSubtitleLanguage(int languageId)
        {
            (MediaPlayer as PlaybackBuilder).DefaultSubtitleLanguage = languageId;
        }

        /// <summary>
        /// Determines whether can select the subtitle by the specified index.
        /// </summary>
        /// <returns>true if can.</returns>
        public bool CanSelectSubtitle(int number)
        {
            return (MediaPlayer as PlaybackBuilder).CanSelectSubtitle(number);
        }

        /// <summary>
        /// Determines whether can set to enable the playing subtitle.
        /// </summary>
        /// <returns>true if can.</returns>
        public bool CanSetSubtitleState()
        {
            return (MediaPlayer as PlaybackBuilder).CanSetSubtitleState();
        }

        /// <summary>
        /// Gets the index of current subtitle style.
        /// </summary>
        public int CurrentSubtitleStyleIndex
        {
            get
            {
                return (MediaPlayer as PlaybackBuilder).CurrentSubtitleStyleIndex;
            }
        }

        /// <summary>
        /// Selects the subtitle style at the specified index.
        /// </summary>
        /// <param name="index">the index to select.</param>
        public void SelectSubtitleStyle(int index)
        {
            (MediaPlayer as PlaybackBuilder).SelectSubtitleStyle(index);
        }

        /// <summary>
        /// Gets whether subtitle is enabled.
        /// </summary>
        public bool IsSubtitleEnabled
        {
            get
            {
                return (MediaPlayer as PlaybackBuilder).IsSubtitleEnabled;
            }
        }

        private void SelectPreferredSubtitle(bool isSettingChanged)
        {
            if (mediaPlayer == null)
            {
                return;
            }

            //obtain the available subtitles
            var subtitles = Subtitles;
            if (subtitles != null)
            {
                if (subtitles == null || !subtitles.Any()) //there is no subtitle available
                {
                    return;
                }

                if (!CommonSettings.Instance.IsDefaultLanguageEnabled)
                {
                    SetEnableSubtitle(false); //disable the subtitle
                    return;
                }

                int subtitle = -1;

                // When this.subtitleLanguage is not empty and the language setting has not changed,
                // the subtitle with that language is selected.
                if (!isSettingChanged && subtitleLanguage != "")
                {
                    var subtitleInfo = subtitles.FirstOrDefault(item => CultureInfo.GetCultureInfo(item.LanguageId).DisplayName == subtitleLanguage);
                    if (!string.IsNullOrEmpty(subtitleInfo.LanguageId))
                    {
                        subtitle = subtitles.IndexOf(subtitleInfo);
                    }
                    else
                    {
                        int index = 0;
                        foreach (var item in subtitles)
                        {
                            var lang = CultureInfo.GetCultureInfo(item.LanguageId).DisplayName;
                            if (subtitleLanguage.StartsWith(lang, StringComparison.OrdinalIgnoreCase))
                            {
                                subtitle = index;
                                break;
                            }
                            index++;
                        }
                    }
                }
                else
                {
                    GenericAttribute value;
                    if (EnumAttributeHelper.TryGetAttribute(CommonSettings.Instance.PlayerVideoLanguage, out value))
                    {
                        var attributeValue = value != null ? (string)value.Value : string.Empty;
                        if (!string.IsNullOrEmpty(attributeValue))
                        {
                            var videoLangDispName = CultureInfo.GetCultureInfo(attributeValue).DisplayName;
                            int index = 0;
                            foreach (var item in subtitles)
                            {
                                string currLang = item.LanguageId;

                                // map the outdated Chinese language abbreviations to the
                                // current Traditional and Simplified Chinese culture names.
                                if (string.Compare(currLang, "zh-tw", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    currLang = "zh-Hant";
                                }
                                else if (string.Compare(currLang, "zh-cn", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    currLang = "zh-Hans";
                                }
                                if (CultureInfo.GetCultureInfo(currLang).DisplayName.StartsWith(videoLangDispName, StringComparison.OrdinalIgnoreCase))
                                {
                                    subtitle = index;
                                    break;
                                }
                                index++;
                            }
                        }
                    }
                }

                if (subtitle == -1 && subtitles.Count > 0)
                {
                    subtitle = 0;
                }

                if (subtitle >= 0)
                {
                    SetEnableSubtitle(true);          //enable the subtitle
                    mediaPlayer.SelectSubtitle(subtitle);
                }
                else
                {
                    SetEnableSubtitle(false);
                }
            }
        }
        #endregion Subtitles

        #region Angles

        /// <summary>
        /// Gets the Angles.
        /// </summary>
        public IList<AngleInfo> Angles
        {
            get
            {
                return MediaPlayer.Angles;
            }
        }

        /// <summary>
        /// Selects the Angle at specified index.
        /// </summary>
        /// <param name="index">specified index.</param>
        public void SelectAngle(int index)
        {
            MediaPlayer.SelectAngle(index);
        }

        /// <summary>
        /// Gets the index of the crrent Angle.
        /// </summary>
        public int CurrentAngleIndex
        {
            get
            {
                return MediaPlayer.CurrentAngleIndex;
            }
        }

        /// <summary>
        /// Determines whether to support selecting Angles.
        /// </summary>
        /// <returns>true or false.</returns>
        public bool CanSelectAngle(int number)
        {
            return MediaPlayer.CanSelectAngle(number);
        }

        #endregion Angles        
        #region Bookmark

        /// <summary>
        /// Sets bookmark for playback surface for DVD player.
        /// Sets bookmark for playback surface with the latest time of playing.
        /// </summary>
        public void SetBookmark()
        {
            MediaPlayer.SetBookmark(0);
        }

        /// <summary>
        /// Deletes the BD/DVD bookmark.
        /// </summary>
        public void DeleteBookmark()
        {
            MediaPlayer.DeleteBookmark();
        }

        #endregion

        #region Region code

#region Attributes
        /// <summary>
        /// Gets the supported region codes of drive. 0 means region code free. 1-8 stands for different region code.
        /// </summary>
        /// <remarks>
        /// bit0: Region0        For AC-3 decoder
        /// bit1: Region1
        /// bit2: Region2         Should be supported
        /// bit3: Region3
        /// bit4: Region4         Should be supported
        /// bit5: Region5
        /// bit6: Region6
        /// bit7: Region7
        /// bit8: Region8        Libretto WIN Copy CD
        /// </remarks>
        public IList<int> DriveRegionCodes
        {
            get
            {
                return MediaPlayer.DriveRegionCodes;
            }
        }

        /// <summary>
        /// Gets the remaining RPC drive region counter is an integer indicating the remaining number of times allowed that region code of a drive could be changed.
        /// The value would be decreased with each region code change done by ChangeRegionCode() method. 
        /// </summary>
        public int DriveRegionCounter
        {
            get
            {
                return MediaPlayer.DriveRegionCounter;
            }
        }

        /// <summary>
        /// Gets the supported region codes of disc. 0 means region code free. 1-8 stands for different region code.
        /// </summary>
        /// <remarks>
        /// bit0: Region0        For AC-3 decoder
        /// bit1: Region1
        /// bit2: Region2         Should be supported
        /// bit3: Region3
        /// bit4: Region4         Should be supported
        /// bit5: Region5
        /// bit6: Region6
        /// bit7: Region7
        /// bit8: Region8        Libretto WIN Copy CD
        /// </remarks>
        public IList<int> DiscRegionCodes
        {
            get 
            {
                return MediaPlayer.DiscRegionCodes;
            }
        }
#endregion Attributes

        /// <summary>
        /// Changes the drive region code according to the specified old and new regions.
        /// </summary>
        /// <param name="oldRegionCode">the specified old region.</param>
        /// <param name="newRegionCode">new region code to be set.</param>
        public void ChangeRegionCode(int oldRegionCode, int newRegionCode)
        {
            MediaPlayer.ChangeRegionCode(oldRegionCode, newRegionCode);
        }
        #endregion Region code

        /// <summary>
        /// The playeback error code.
        /// </summary>
        public PlaybackErrorCode ErrorCode
        {
            get
            {
                return MediaPlayer.ErrorCode;
            }
        }

        /// <summary>
        /// The internal playeback error code.
        /// </summary>
        public int InternalErrorCode 
        {
            get 
            {
                return MediaPlayer.InternalErrorCode;
            }
        }
        /// <summary>
        /// Sets the bitmap of the OSD (On-Screen Display) buffer that shares the specific DVD DVE (Digital Video Effects) alpha setting for the updated rendering area (depicted by set panel): 
        /// [Alpha value].
        /// </summary>
        /// <param name="hdcOsd">
        /// Specifies the device context (DC) of the bitmap containing the information to be separately displayed. A device context is a structure that defines a set of graphic objects and their associated attributes, as well as the graphic modes that affect the output. 
        /// The purpose of this parameter is to allow direct Windows GDI access to the DC that contains the DVD subpicture information. Once this function has returned successfully, the DC can no longer be used. 
        /// If no DC is available you can set the hdcNosd parameter to NULL, effectively disabling this optimization, creating a greater demand for time processing resources in the ddDivx component.
        /// </param>
        /// <param name="targetRectangle">
        /// RectangleF that specifies the area (given in bitmap coordinates) required that will render the image in the destination area (client coordinates given in physical pixel units). 
        /// You can use the GetDrawingRectangle() method to obtain the destination area from client coordinates.
        /// </param>
        /// <param name="sourceRectangle">
        /// RectangleF that specifies the area (given in bitmap coordinates) required that will render the image in the destination area (client coordinates given in physical pixel units). 
        /// You can use the GetDrawingRectangle() method to obtain the destination area from client coordinates.
        /// </param>
        /// <param name="alphaValue">
        /// Value to be used as DVD DVE alpha, normally corresponding to the subpicture colour setting for the subpicture stream 
        /// in use in the format [0; 1]. 
        /// In order to be effective, the alpha value needs to be identical to the currently used DVD subpicture alpha value.
        /// </param>
        public void SetOnscreenDisplayAlphaBitmap(IntPtr hdcOsd, Drawing.RectangleF targetRectangle, Drawing.Rectangle sourceRectangle, float alphaValue)
        {
            MediaPlayer.SetOSDAlphaBitmap(hdcOsd, targetRectangle, sourceRectangle, alphaValue);
        }

        /// <summary>
        /// Updates the bitmap of the OSD (On-Screen Display) buffer that shares the specific DVD DVE (Digital Video Effects) alpha setting for the updated rendering area.
        /// See parameters of SetOnscreenDisplayAlphaBitmap.
        /// </summary>
        public void UpdateOnscreenDisplayAlphaBitmap(IntPtr hdcOsd, Drawing.RectangleF targetRectangle, Drawing.Rectangle sourceRectangle, float alphaValue)
        {
            MediaPlayer.UpdateOSDAlphaBitmap(hdcOsd, targetRectangle, sourceRectangle, alphaValue);
        }

        /// <summary>
        /// Clears the OSD (On-Screen Display) buffer that shares the specific DVD DVE (Digital Video Effects) alpha setting of all values.
        /// </summary>
        public void ClearOnscreenDisplayAlphaBitmap()
        {
            MediaPlayer.ClearOSDAlphaBitmap();
        }

        /// <summary>
        /// Sets default language.
        /// </summary>
        public void SetDefaultLanguage()
        {
            PlayerVideoLanguage vidLanguage = CommonSettings.Instance.PlayerVideoLanguage;
            CultureInfo lang = System.Globalization.CultureInfo.CurrentCulture;

            GenericAttribute value;
            if (EnumAttributeHelper.TryGetAttribute(vidLanguage, out value))
            {
                lang = new CultureInfo((string)value.Value);
            }
            SetDefaultAudioLanguage(lang.LCID);
            SetDefaultMenuLanguage(lang.LCID);            
        }

        public override void SetMute(bool mute)
        {
            MediaPlayer.SetMute(mute);
            if (isMuted != mute)
            {
                try
                {
                    if (CommonSettings.Instance.Mute != mute)
                    {
                        CommonSettings.Instance.Mute = mute;
                        CommonSettings.Instance.Save(false);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
                isMuted = mute;
                ReportPropertyChanged("Mute");
            }
        }

        public override void SetVolume(double volume)
        {
            MediaPlayer.ChangeVolume(volume);
            if (volume != this.volume)
            {
                try
                {
                    if (CommonSettings.Instance.Volume != volume)
                    {
                        CommonSettings.Instance.Volume = volume;
                        CommonSettings.Instance.Save(false);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
                this.volume = volume;
                ReportPropertyChanged("Volume");
            }
        }

        public override double Volume
        {
            get { return volume; }
        }

        public override bool Mute
        {
            get { return isMuted; }
        }

        public override bool HasVolume
        {
            get { return true; }
        }

        public override bool HasIsMuted
        {
            get { return true; }
        }

        public override bool CanSetVolume
        {
            get { return true; }
        }

        public override bool CanMute
        {
            get { return true; }
        }

        public override void SetHardwareAcceleration(bool mode)
        {
            MediaPlayer.SetHardwareAcceleration(mode);
        }

        public override void SetDeinterlacing(PlayerDeinterlacingMode mode)
        {
            MediaPlayer.SetDeinterlacing(PlayerExtensions.ToPlatformString(mode));
        }

        public override void SetSplitScreen(bool isEnabled)
        {
            MediaPlayer.SetSplitScreen(isEnabled);
        }

        public override void SetEnhancedResizeSharpness(double value)
        {
            MediaPlayer.SetEnhancedResizeSharpness(value);
        }

        #region Controller command
        public ICommand PreviousChapterCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = (param) =>
                    {
                        return PreviousCommand.CanExecute(param);
                    },
                    ExecuteCallback = (param) =>
                    {
                        if (this.repeatType == Helper.RepeatType.Chapter || this.repeatType == Helper.RepeatType.AB)
                        {
                            this.RepeatType = Helper.RepeatType.Off;
                        }
                        PreviousCommand.Execute(param);
                        GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click previous");
                    }
                };
            }
        }

        public ICommand NextChapterCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = (param) =>
                    {
                        return NextCommand.CanExecute(param);
                    },
                    ExecuteCallback = (param) =>
                    {
                        if (this.repeatType == Helper.RepeatType.Chapter || this.repeatType == Helper.RepeatType.AB)
                        {
                            this.RepeatType = Helper.RepeatType.Off;
                        }
                        NextCommand.Execute(param);
                        GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click next");
                    }
                };
            }
        }
        public ICommand RepeatMenuCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = (a) =>
                        { 
                            return !MediaPlayer.IsMenuActive && MediaPlayer.CanSeek;
                        },
                    ExecuteCallback=(a) =>
                        { 
                            return;
                        }
                };
            }
        }
        public ICommand RepeatOffCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = (a) =>
                        {
                            return IsPlayEnabled;
                        },
                    ExecuteCallback=(a) =>
                        {
                            this.RepeatType = Helper.RepeatType.Off;
                            GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Repeat off");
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
                    CanExecuteCallback = (a) =>
                        {
                            if (!this.IsPlayEnabled || 
                                this.MediaPlayer.CurrentTitleNumber < 0 ||
                                this.MediaPlayer.CurrentChapterNumber < 0)
                            {
                                return false;
                            }

                            if (repeatType == Helper.RepeatType.AB)
                            {
                                return (this.repeatB - this.MediaPlayer.Position).TotalSeconds > 10;
                            }
                            return MediaPlayer.Duration.TotalSeconds - MediaPlayer.Position.TotalSeconds >
                                MediaPlayer.Duration.TotalSeconds / 30;
                        },
                    ExecuteCallback=(a) =>
                       { 
                            repeatA = MediaPlayer.Position;
                            if (repeatType != Helper.RepeatType.AB)
                            {
                                repeatB = repeatA + TimeSpan.FromSeconds(MediaPlayer.Duration.TotalSeconds * 0.1);
                                if (repeatB > MediaPlayer.Duration)
                                {
                                    repeatB = MediaPlayer.Duration;
                                }
                            }
                            this.RepeatType = Helper.RepeatType.AB;
                            GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Set A point");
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
                    CanExecuteCallback = (a) =>
                        {
                            if (!this.IsPlayEnabled || 
                                this.MediaPlayer.CurrentTitleNumber < 0 ||
                                this.MediaPlayer.CurrentChapterNumber < 0)
                            {
                                return false;
                            }

                            if (repeatType == Helper.RepeatType.AB)
                            {
                                return (this.MediaPlayer.Position - this.repeatA).TotalSeconds > 10;
                            }
                            return this.MediaPlayer.Position.TotalSeconds >
                                MediaPlayer.Duration.TotalSeconds / 30;
                        },
                    ExecuteCallback=(a) =>
                       { 
                            repeatB = MediaPlayer.Position;
                            if (repeatType != Helper.RepeatType.AB)
                            {
                                repeatA = repeatB - TimeSpan.FromSeconds(MediaPlayer.Duration.TotalSeconds * 0.1);
                                if (repeatA <= TimeSpan.Zero)
                                {
                                    repeatA = TimeSpan.FromSeconds(1);
                                }
                            }
                            this.RepeatType = Helper.RepeatType.AB;
                            GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Set B point");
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
                    CanExecuteCallback = (a) =>
                        {
                            return IsPlayEnabled &&
                                this.MediaPlayer.CurrentTitleNumber >= 0 &&
                                this.MediaPlayer.CurrentChapterNumber >= 0;
                        },
                    ExecuteCallback=(a) =>
                        {
                            RepeatTitle = MediaPlayer.CurrentTitleNumber;
                            RepeatChapter = this.MediaPlayer.CurrentChapterNumber;
                            this.RepeatType = Helper.RepeatType.Chapter;
                            GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Repeat chapter");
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
                    CanExecuteCallback = (a) =>
                        {
                            return IsPlayEnabled &&
                                this.MediaPlayer.CurrentTitleNumber >= 0 &&
                                this.MediaPlayer.CurrentChapterNumber >= 0;
                        },
                    ExecuteCallback=(a) =>
                        {
                            RepeatTitle = MediaPlayer.CurrentTitleNumber;
                            this.RepeatType = Helper.RepeatType.Title;
                            GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Repeat title");
                        }
                };
            }
        }
        #endregion
    }
}

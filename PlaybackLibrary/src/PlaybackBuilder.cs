/*
 * Wraps a playback engine chosen by disc type behind properties that report their changes.
 * BuildPlayback creates a VCD or DVD engine, pushes the cached language, audio, video and display
 * settings into it, and then SetupFinalized sets up the rendering modes. Engine events reach
 * OnEvent, which reloads stream lists on a title change and clears timing state on stop or
 * completion. Most public commands are queued through Playback_BeginInvoke or run through
 * Playback_Invoke, and do nothing when no engine exists. Three dispatcher timers apply pending
 * seeks and publish position every 0.1 seconds, optionally refresh codec and stream info every 3
 * seconds, and delay the pause after a paused seek.
 */
using EvdaZa;
using EvdaZa.Diagnostics;
using EvdaZa.Extensions;
using EvdaZa.Helper;
using Ellemex.License;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Panel = System.Windows.Controls.Panel;
using Size = System.Windows.Size;

namespace PlaybackLibrary
{
    public abstract class PlaybackBuilder : BasicPlayback
	{
        /// <summary>
        /// Maps audio format strings to the patent limitation each one needs. Two keys share one
        /// prefix and end in a channel count, 2 or 6, because CheckAudioLicense looks up the bare
        /// format first and then the format with the channel count appended. Both of those keys map
        /// to the multichannel AC3 id, while the four MPEG entries all map to the MPEG1 decoder id.
        /// </summary>
        private readonly static Dictionary<string, LicenseLimitationId> AudioFormatToLicenseIdMap = new Dictionary<string, LicenseLimitationId>
        {
            { "NMPC.Audio.Format.MPEG1..{D65D4A6C-4F58-41ab-8962-C1E58428C93D}", LicenseLimitationId.PatentMPEG1AudioDecoder },
            { "NMPC.Audio.Format.MPEG1.DRC..{0532FDBA-DAD0-45e3-B28C-5FBDAB9E3780}", LicenseLimitationId.PatentMPEG1AudioDecoder },
            { "NMPC.Audio.Format.MPEG2..{A58ED8A2-3775-4c90-A249-39D9B75EBEE9}", LicenseLimitationId.PatentMPEG1AudioDecoder },
            { "NMPC.Audio.Format.MPEG2.DRC..{0D6712AE-2188-45f3-A256-1FBE7C37510F}", LicenseLimitationId.PatentMPEG1AudioDecoder },
            { "NMPC.Audio.Format.AC3..{3CEA60F9-7153-4a73-AA63-493AAEC5DD3D}2", LicenseLimitationId.PatentAC3AudioMultichannelDecoder },
            { "NMPC.Audio.Format.AC3..{3CEA60F9-7153-4a73-AA63-493AAEC5DD3D}6", LicenseLimitationId.PatentAC3AudioMultichannelDecoder }
        };

        /// <summary>
        /// The engine that every command and timer talks to. It is null before the first build,
        /// after an unsupported disc type and after a disposing stop. Readers copy it into a local
        /// first, so a rebuild between the null check and the call cannot swap the target mid-call.
        /// </summary>
        private InternalPlaybackBase currentPlayer;
        /// <summary>
        /// Fires every 0.1 seconds while playing, and each tick either applies a pending seek or
        /// publishes the engine position. OnStarted creates it, and the stop, completion and
        /// disposal paths stop it and set it to null.
        /// </summary>
        private DispatcherTimer seekingTimer;
        /// <summary>
        /// Polls the current video stream info and audio codec info every 3 seconds. It exists only
        /// while IsUpdateVideoAndAudioStreamEnabled is true and playback has been started or the
        /// setter has created it.
        /// </summary>
        private DispatcherTimer getVideoAndAudioInfoTimer;
		/// <summary>
		/// One-shot timer that pauses the engine one second after a seek made with paused set. When
		/// another paused seek arrives first, the timer is replaced rather than added to.
		/// </summary>
		private DispatcherTimer pauseTimer;
        private bool isUpdateVideoAndAudioStreamEnabled;
        
		#region AudioFields

        /// <summary>
        /// Format of the audio stream last passed to CheckAudioLicense. It starts at a fixed
        /// unknown-format string, and DoStart resets it to that same string. The first real format
        /// of each playback is therefore checked, while a reload that keeps the same format is not
        /// checked again.
        /// </summary>
        private string lastAudioFormat = "NMPC.Audio.Format.Unknown..{CA8A70CB-C5A5-4e20-82F9-AC853D671EDA}";
        
        /// <summary>
        /// Index into AudioStreams of the selected stream; -1 means no stream is selected or no
        /// list is loaded.
        /// </summary>
        private int currentAudioIndex = -1;
        private ReadOnlyCollection<AudioStreamInfo> audioStreams = EmptyAudio;
        private AudioCodecInfo? currentAudioCodecInfo;

		private int currentSecondaryAudioIndex = -1;
        private bool isSecondaryAudioOn;
        private ReadOnlyCollection<AudioStreamInfo> secondaryAudioStreams = EmptyAudio;

        /// <summary>
        /// Shared empty list used instead of null. Instance fields declared above can use it,
        /// because static initializers complete before any constructor runs.
        /// </summary>
        private readonly static ReadOnlyCollection<AudioStreamInfo> EmptyAudio = new ReadOnlyCollection<AudioStreamInfo>(new List<AudioStreamInfo>());

		#endregion
        
		#region SubtitleFields
        
		private bool isSubtitleEnabled;

        private int currentSubtitleIndex = -1;
        private ReadOnlyCollection<SubtitleInfo> subtitles = EmptySubtitle;

		private int currentSubtitleStyleIndex = -1;
        
        private readonly static ReadOnlyCollection<SubtitleInfo> EmptySubtitle = new ReadOnlyCollection<SubtitleInfo>(new List<SubtitleInfo>());

		#endregion
        
		#region VideoFields

        private ReadOnlyCollection<VideoStreamInfo> videoStreams = EmptyVideo;
        private int currentVideoIndex = -1;
        private VideoStreamInfo? currentVideoStreamInfo;

		private ReadOnlyCollection<VideoStreamInfo> secondaryVideoStreams = EmptyVideo;
        private int currentSecondaryVideoIndex = -1;
        private bool isSecondaryVideoOn;

        private readonly static ReadOnlyCollection<VideoStreamInfo> EmptyVideo = new ReadOnlyCollection<VideoStreamInfo>(new List<VideoStreamInfo>());

		private bool isMuted;

		private bool canFastForward;
        private bool canFastBackward;
        private bool canPrevious;
        private bool canNext;
        #endregion

        private string defaultRenderingMode = "NMPC.RenderingMode.Stretch..{B571BEB6-EABD-49AD-B6FB-37236A312E1E}";
        private IEnumerable<string> renderingModes;
        private string renderingMode;
        /// <summary>
        /// Last display size that was requested. It is kept even when no engine exists, so
        /// BuildPlayback can apply it to the next engine. A zero width or height, as in this
        /// initial value, is never sent to an engine.
        /// </summary>
        private Size displayArea = new Size(0, 0);
        private RenderingPanel renderSurface;
        
        private TimeSpan duration;
        private TimeSpan position;
        private bool canSeek;
        private TimeSpan remainTime;
        private TimeSpan elapsedTime;
        /// <summary>
        /// Pending seek target in milliseconds, or -1 when no seek is waiting. Seek writes it and
        /// the seeking timer takes it; both do so under syncRoot, together with toSeekPaused.
        /// </summary>
        private long toSeekPosition = -1;
        private bool toSeekPaused = false;
        /// <summary>
        /// Guards toSeekPosition and toSeekPaused. Seek and PauseAfterseek may change these from
        /// any thread while the seeking timer reads them.
        /// </summary>
        private readonly object syncRoot = new object();
        /// <summary>
        /// Set to true when a paused seek is applied. pauseTimer_Tick sets it back to false after
        /// issuing the delayed pause, but only when an engine exists.
        /// </summary>
        public bool IsWaitPause { get; set; }

        private double speed = 1.0f;
        private int defaultAudioLanguage = WinLCID.English_UnitedStates;
        private int defaultSubtitleLanguage = WinLCID.English_UnitedStates;
        private int defaultMenuLanguage = WinLCID.English_UnitedStates;

        /// <summary>
        /// This field and the setting fields below cache the last value passed to their Set
        /// methods. BuildPlayback pushes these values into each newly created engine, and the Set
        /// methods also forward them to any current engine.
        /// </summary>
        private AudioOutputMode audioOutputMode;
        private int compressionLevel = 0;
        private string dynamicRangeControl = string.Empty;
        private bool isAudioPostProcessingDisabled;
        private bool isHardwareAccelerationEnabled;
        private string deinterlacingMode;
        private bool isSplitScreenEnabled;
        private double enhancedResizeSharpness;
        
        #region Notify
        // The property names reported on change; each equals its property's name, which is what listeners compare.
        protected const string NotifyAudioStreams = nameof(AudioStreams);
        protected const string NotifyCanFastBackward = nameof(CanFastBackward);
        protected const string NotifyCanFastForward = nameof(CanFastForward);
        protected const string NotifyCanNext = nameof(CanNext);
        protected const string NotifyCanPrevious = nameof(CanPrevious);
        protected const string NotifyCanSeek = nameof(CanSeek);
        protected const string NotifyCurrentAudioCodecInfo = nameof(CurrentAudioCodecInfo);
        protected const string NotifyCurrentAudioIndex = nameof(CurrentAudioIndex);
        protected const string NotifyCurrentRenderingMode = nameof(CurrentRenderingMode);
        protected const string NotifyCurrentSecondaryAudioIndex = nameof(CurrentSecondaryAudioIndex);
        protected const string NotifyCurrentSecondaryVideoIndex = nameof(CurrentSecondaryVideoIndex);
        protected const string NotifyCurrentSubtitleIndex = nameof(CurrentSubtitleIndex);
        protected const string NotifyCurrentSubtitleStyleIndex = nameof(CurrentSubtitleStyleIndex);
        protected const string NotifyCurrentVideoIndex = nameof(CurrentVideoIndex);
        protected const string NotifyCurrentVideoStreamInfo = nameof(CurrentVideoStreamInfo);
        protected const string NotifyDuration = nameof(Duration);
        protected const string NotifyElapsedTime = nameof(ElapsedTime);
        protected const string NotifyIsSecondaryAudioOn = nameof(IsSecondaryAudioOn);
        protected const string NotifyIsSecondaryVideoOn = nameof(IsSecondaryVideoOn);
        protected const string NotifyIsSubtitleEnabled = nameof(IsSubtitleEnabled);
        protected const string NotifyMute = nameof(Mute);
        protected const string NotifyPosition = nameof(Position);
        protected const string NotifyRemainTime = nameof(RemainTime);
        protected const string NotifyRenderingModes = nameof(RenderingModes);
        protected const string NotifySecondaryAudioStreams = nameof(SecondaryAudioStreams);
        protected const string NotifySecondaryVideoStreams = nameof(SecondaryVideoStreams);
        protected const string NotifySpeed = nameof(Speed);
        protected const string NotifySubtitles = nameof(Subtitles);
        protected const string NotifyVideoStreams = nameof(VideoStreams);
        #endregion

        /// <summary>
        /// Assigns TargetType before creating the rendering panel, which receives this instance;
        /// CanSetRenderingMode later compares TargetType against NoRender.
        /// </summary>
        protected PlaybackBuilder(RenderingTargetType type)
            : base()
        {
            TargetType = type;
            renderSurface = new RenderingPanel(this);
        }
        /// <summary>
        /// Uses a window handle as the default rendering target.
        /// </summary>
        protected PlaybackBuilder()
            : this(RenderingTargetType.WinHandle)
        {
        }

        /// <summary>
        /// 获取播放器当前加载的碟片类型。
        /// </summary>
        public MediaDiscType CurrentDiscType { get; private set; }

        #region Shortcut
        /// <summary>
        /// 处理外部快捷键的回调代理
        /// </summary>
        public Func<object, bool> ShortcutCallback { get; set; }

        #endregion

        #region Player
        /// <summary>
        /// Read this into a local before use, as the rest of the class does, because BuildPlayback
        /// and DoStopCurrentPlayback replace the engine.
        /// </summary>
        internal InternalPlaybackBase CurrentPlayer
        {
            get { return currentPlayer; }
        }
		
		public bool IsUpdateVideoAndAudioStreamEnabled
        {
            get { return isUpdateVideoAndAudioStreamEnabled; }
            // The flag is written at once, but creating or stopping the timer is queued and tests
            // the flag when it runs. Quick toggles therefore settle on the last value, and the
            // null checks keep a second poll timer from being created.
            set
            {
                if (isUpdateVideoAndAudioStreamEnabled != value)
                {
                    isUpdateVideoAndAudioStreamEnabled = value;
                    Playback_BeginInvoke(() =>
                    {
                        if (isUpdateVideoAndAudioStreamEnabled && getVideoAndAudioInfoTimer == null)
                        {
                            // The timer is created on the dispatcher of the thread running this
                            // queued work. Background priority ranks each 3-second poll below
                            // input and rendering work on that dispatcher.
                            getVideoAndAudioInfoTimer = new DispatcherTimer(TimeSpan.FromSeconds(3.0), DispatcherPriority.Background, GetVideoAndAudioInfoTimer_Tick, Dispatcher.CurrentDispatcher);
                            getVideoAndAudioInfoTimer.Start();
                        }
                        else if (!isUpdateVideoAndAudioStreamEnabled && getVideoAndAudioInfoTimer != null)
                        {
                            getVideoAndAudioInfoTimer.Stop();
                            getVideoAndAudioInfoTimer = null;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Ignores events from any engine other than the current one, such as an engine replaced by
        /// a rebuild. When CheckPlaybackAccess fails, the event code is passed as an argument to
        /// Playback_BeginInvoke instead of being handled on the raising thread.
        /// </summary>
        private void currentPlayer_PlaybackEvent(object sender, PlaybackEventArgs e)
        {
            if (sender == currentPlayer)
            {
                if (CheckPlaybackAccess())
                {
                    OnPlaybackEvent(e.eventCode);
                }
                else
                {
                    Playback_BeginInvoke((Action<PlaybackEventCode>)delegate(PlaybackEventCode event_code)
                    {
                        OnPlaybackEvent(event_code);
                    }, e.eventCode);
                }
            }
        }
        
        /// <summary>
        /// Traces and swallows any exception from OnEvent, including one from an override, so it
        /// does not propagate into the engine's event raiser.
        /// </summary>
        private void OnPlaybackEvent(PlaybackEventCode code)
        {
            try
            {
                OnEvent(code);
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }
        
        /// <summary>
        /// Returns early when no engine exists. A title change reloads the main and secondary video
        /// and audio lists and the subtitle list, while an audio-count change reloads only the main
        /// audio list. Complete and Stop share one branch: both timers stop, and the timing and
        /// capability properties return to zero, normal speed and unmuted. Stream lists are not
        /// cleared here; ResetPlayback with isTerminated does that.
        /// </summary>
        protected virtual void OnEvent(PlaybackEventCode code)
        {
            var player = CurrentPlayer;
            if (player == null)
            {
                return;
            }
            switch (code)
            {
                case PlaybackEventCode.TitleChanged:
                    LoadVideoStream();
                    LoadAudioStreams();
                    LoadSecondaryVideoStreams();
					LoadSecondaryAudioStreams();
                    LoadSubtitles();
                    break;
                case PlaybackEventCode.SpeedChanged:
                    OnSpeedChanged();
                    break;
                case PlaybackEventCode.NumberOfAudioStreamsChanged:
                    LoadAudioStreams();
                    break;
                case PlaybackEventCode.Complete:
                case PlaybackEventCode.Stop:
                    if (seekingTimer != null)
                    {
                        seekingTimer.Stop();
                        seekingTimer = null;
                    }
                    if (getVideoAndAudioInfoTimer != null)
                    {
                        getVideoAndAudioInfoTimer.Stop();
                        getVideoAndAudioInfoTimer = null;
                    }
                    CanSeek = false;
                    Duration = TimeSpan.FromSeconds(0);
                    Position = TimeSpan.FromSeconds(0);
                    RemainTime = TimeSpan.FromSeconds(0);
                    ElapsedTime = TimeSpan.FromSeconds(0);
                    Speed = 1.0;
                    Mute = false;
                    CanFastBackward = false;
                    CanFastForward = false;
                    CanPrevious = false;
                    CanNext = false;
                    break;
            }
        }
        
		#endregion

        #region Audio
        
		
		public int CurrentAudioIndex
        {
            get { return currentAudioIndex; }
            private set
            {
                if (currentAudioIndex != value)
                {
                    currentAudioIndex = value;
                    BeginReportPropertyChanged(NotifyCurrentAudioIndex);
                }
            }
        }
        public ReadOnlyCollection<AudioStreamInfo> AudioStreams
        {
            get { return audioStreams; }
            private set
            {
                // Replaces the list and notifies only when EqualAll reports a difference, so
                // reloading an unchanged list raises no event.
                if (!audioStreams.EqualAll(value))
                {
                    audioStreams = value;
                    BeginReportPropertyChanged(NotifyAudioStreams);
                }
            }
        }
        public AudioCodecInfo? CurrentAudioCodecInfo
        {
            get { return currentAudioCodecInfo; }
            private set
            {
                // Raises a change when only one side has a value, or when both have values that
                // differ; null to null, or equal to equal, is ignored. For example, a poll that
                // returns the same codec info every 3 seconds raises nothing.
                if (currentAudioCodecInfo.HasValue != value.HasValue ||
                    (currentAudioCodecInfo.HasValue && !currentAudioCodecInfo.Value.Equals(value.Value)))
                {
                    currentAudioCodecInfo = value;
                    BeginReportPropertyChanged(NotifyCurrentAudioCodecInfo);
                }
            }
        }
        /// <summary>
        /// Runs through Playback_Invoke so the answer comes back to the caller, and returns false
        /// when no engine exists.
        /// </summary>
        public bool CanSelectAudio(int number)
        {
            return Playback_Invoke((Func<bool>)(() =>
            {
                var player = CurrentPlayer;
                return player != null && player.CanSelectAudio(number);
            }));
        }
        /// <summary>
        /// Queued. CurrentAudioIndex and CurrentAudioCodecInfo change only if the engine accepts
        /// the number, so callers learn the outcome only through property notifications.
        /// </summary>
        public void SelectAudio(int number)
        {
            Playback_BeginInvoke(() => DoSelectAudio(number));
        }
        
		public bool IsSecondaryAudioOn
        {
            get { return isSecondaryAudioOn; }
            private set
            {
                if (isSecondaryAudioOn != value)
                {
                    isSecondaryAudioOn = value;
                    BeginReportPropertyChanged(NotifyIsSecondaryAudioOn);
                }
            }
        }
        /// <summary>
        /// Unlike the main audio index, this setter is public. It changes only the stored index and
        /// raises the notification; DoSelectSecondaryAudio is the path that changes the engine.
        /// </summary>
        public int CurrentSecondaryAudioIndex
        {
            get { return currentSecondaryAudioIndex; }
            set
            {
                if (currentSecondaryAudioIndex != value)
                {
                    currentSecondaryAudioIndex = value;
                    BeginReportPropertyChanged(NotifyCurrentSecondaryAudioIndex);
                }
            }
        }
        /// <summary>
        /// Looks up the index in SecondaryAudioStreams. A negative index returns null, and an index
        /// past the end raises ArgumentOutOfRangeException, which is caught and also gives null.
        /// For example, index 2 with two streams returns null.
        /// </summary>
        public AudioStreamInfo? CurrentSecondaryAudioStreamInfo
        {
            get
            {
                try
                {
                    if (currentSecondaryAudioIndex >= 0)
                    {
                        return secondaryAudioStreams[currentSecondaryAudioIndex];
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                }
                return null;
            }
        }
        public ReadOnlyCollection<AudioStreamInfo> SecondaryAudioStreams
        {
            get { return secondaryAudioStreams; }
            private set
            {
                if (!secondaryAudioStreams.EqualAll(value))
                {
                    secondaryAudioStreams = value;
                    BeginReportPropertyChanged(NotifySecondaryAudioStreams);
                }
            }
        }

        public void SelectSecondaryAudio(int number)
        {
            Playback_BeginInvoke(() => DoSelectSecondaryAudio(number));
        }
        
        /// <param name="isActive">true 表示开启, false 表示关闭。</param>
        public void SwitchSecondaryAudioState(bool isActive)
        {
            // IsSecondaryAudioOn follows the request only when the engine reports success; a
            // failed or thrown switch leaves it unchanged.
            Playback_BeginInvoke(() =>
            {
                try
                {
                    var player = CurrentPlayer;
                    if (player != null)
                    {
                        if (player.EnableSeconderyAudio(isActive))
                        {
                            IsSecondaryAudioOn = isActive;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }

        /// <summary>
        /// Clears the index first, so listeners never see an old index paired with a new list.
        /// After loading, a current stream whose format contains HDA or equals UNKNOWN, ignoring
        /// case, is swapped for the first stream that is neither. The index is set at once and the
        /// engine switch is queued through SelectAudio. The chosen format is license-checked if it
        /// differs from lastAudioFormat, and the codec info is refreshed even when the engine
        /// returns no view.
        /// </summary>
        protected void LoadAudioStreams()
        {
            CurrentAudioIndex = -1;
            var player = CurrentPlayer;
            if (player != null)
            {
                var view = player.GetAudioStreams();
                if (view != null)
                {
                    // Wraps the view's source list read-only instead of copying it, and takes the
                    // view's current position as the selected index.
                    AudioStreams = (view.SourceCollection as List<AudioStreamInfo>).AsReadOnly();
                    CurrentAudioIndex = view.CurrentPosition;

					if (CurrentAudioIndex >= 0 && CurrentAudioIndex < AudioStreams.Count)
					{
						// Example: formats [HDA, AC3, UNKNOWN] with position 0 move the selection
						// to 1. If every stream is HDA or UNKNOWN, the loop finds nothing and the
						// engine's position stays selected.
						if (AudioStreams[CurrentAudioIndex].AudioFormat.Contains("HDA") || string.Compare(AudioStreams[CurrentAudioIndex].AudioFormat, "UNKNOWN", StringComparison.OrdinalIgnoreCase) == 0)
						{
							for (int i = 0; i < AudioStreams.Count; ++i)
							{
								if (!AudioStreams[i].AudioFormat.Contains("HDA") && string.Compare(AudioStreams[i].AudioFormat, "UNKNOWN", StringComparison.OrdinalIgnoreCase) != 0)
								{
									CurrentAudioIndex = i;
									// SelectAudio is queued, so the engine switches later. If the
									// engine accepts the switch, DoSelectAudio then sets the same
									// index and refreshes the codec info.
									SelectAudio(i);
									break;
								}
							}
						}
					}

                    if (CurrentAudioIndex >= 0 && CurrentAudioIndex < AudioStreams.Count)
                    {
                        // Compares against the last checked format, so a title change or
                        // stream-count change that keeps the same format does not run the license
                        // check again.
                        if (AudioStreams[CurrentAudioIndex].AudioFormat != lastAudioFormat)
                        {
                            CheckAudioLicense(AudioStreams[CurrentAudioIndex].AudioFormat, AudioStreams[CurrentAudioIndex].ChannelCount);
                            lastAudioFormat = AudioStreams[CurrentAudioIndex].AudioFormat;
                        }
                    }
                }
                else
                {
                    // With no view, the list becomes empty and the index stays -1.
                    AudioStreams = EmptyAudio;
                    CurrentAudioIndex = -1;
                }
                CurrentAudioCodecInfo = player.GetCurrentAudioCodecInfo();
            }
        }
        /// <summary>
        /// Follows the same pattern as LoadAudioStreams for the secondary list, without the HDA
        /// fallback or the license check.
        /// </summary>
        private void LoadSecondaryAudioStreams()
        {
            CurrentSecondaryAudioIndex = -1;
            var player = CurrentPlayer;
            if (player != null)
            {
                var view = player.GetSecondaryAudioStreams();
                if (view != null)
                {
                    SecondaryAudioStreams = (view.SourceCollection as List<AudioStreamInfo>).AsReadOnly();
                    CurrentSecondaryAudioIndex = view.CurrentPosition;
                }
                else
                {
                    SecondaryAudioStreams = EmptyAudio;
                    CurrentSecondaryAudioIndex = -1;
                }
            }
        }
        
		/// <summary>
		/// Runs queued. The index and codec info update only when the engine's SelectAudio returns
		/// true. Exceptions are traced and swallowed, not thrown out of the queued work.
		/// </summary>
		private void DoSelectAudio(int number)
        {
            try
            {
                var player = CurrentPlayer;
                if (player != null)
                {
                    if (player.SelectAudio(number))
                    {
                        CurrentAudioIndex = number;
                        CurrentAudioCodecInfo = player.GetCurrentAudioCodecInfo();
                    }
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }
        private void DoSelectSecondaryAudio(int number)
        {
            try
            {
                var player = CurrentPlayer;
                if (player != null)
                {
                    if (player.SelectSecondaryAudio(number))
                    {
                        CurrentSecondaryAudioIndex = number;
                    }
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }

        /// <summary>
        /// Reads the engine directly on the calling thread rather than through Playback_Invoke as
        /// CanSelectAudio does, and returns false when no engine exists.
        /// </summary>
        public bool IsDefaultDigitalAudioSetting()
        {
            var player = CurrentPlayer;
            return player != null && player.IsDefaultDigitalAudioSetting();
        }
        /// <summary>
        /// Resolves the license key in two steps: the bare format, then the format with
        /// channelCount appended. For example, the AC3 prefix with 6 channels misses the first
        /// lookup and hits the key ending in 6, so audioFormatKey gains the 6. A format found under
        /// neither key is not checked at all.
        /// </summary>
        private void CheckAudioLicense(string audioFormat, int channelCount)
        {
            bool pass = false;
            string audioFormatKey = audioFormat;
            if (AudioFormatToLicenseIdMap.ContainsKey(audioFormat))
            {
                pass = true;
            }
            else if (AudioFormatToLicenseIdMap.ContainsKey(audioFormat + channelCount))
            {
                pass = true;
                audioFormatKey += channelCount;
            }

            if (pass)
            {
                LicenseLimitationId licenseLimitationId;
                if (AudioFormatToLicenseIdMap.TryGetValue(audioFormatKey, out licenseLimitationId))
                {
                    // When the multichannel AC3 limitation does not exist in the license but the
                    // stereo AC3 limitation reads true, the stereo id is checked instead.
                    var audioCodecToLicenseId = LicenseLimitationId.PatentAC3AudioMultichannelDecoder;
                    if (licenseLimitationId == audioCodecToLicenseId && !LicenseHelper.GetLimitation(audioCodecToLicenseId, GetLimitation_Flag.Limitation_Exist))
                    {
                        if (LicenseHelper.GetLimitation(LicenseLimitationId.PatentAC3AudioStereoDecoder, GetLimitation_Flag.Limitation_Bool))
                        {
                            licenseLimitationId = LicenseLimitationId.PatentAC3AudioStereoDecoder;
                        }
                    }

                    // needActive is fixed before the asynchronous activation starts. It is true
                    // when the Limitation_Int query for the id reads false and LicenseHelper
                    // reports the id as activatable.
                    bool needActive = !LicenseHelper.GetLimitation(licenseLimitationId, GetLimitation_Flag.Limitation_Int) && LicenseHelper.GetActivatableFor(licenseLimitationId);

                    bool isLimited = false;
                    // The callback re-reads the Limitation_Bool state after activation. When
                    // activation was needed and that state now reads true, playback is restarted
                    // on a pool thread with the same PlayUri and PlaySourceType.
                    CustomExtensions.AsyncPatentActivation(null, () => {
                        isLimited = !LicenseHelper.GetLimitation(licenseLimitationId, GetLimitation_Flag.Limitation_Bool);
                        if (needActive && !isLimited)
                        {
                            // restart playback to active gift;
                            SimpleTaskThreadPool.QueueUserWorkItem(()=>StartPlayback(PlayUri, PlaySourceType, 0, true));    
                        }   
                    });
                }
            }
        }
        #endregion

        #region Subtitle
        public bool IsSubtitleEnabled
        {
            get { return isSubtitleEnabled; }
            protected set
            {
                if (isSubtitleEnabled != value)
                {
                    isSubtitleEnabled = value;
                    BeginReportPropertyChanged(NotifyIsSubtitleEnabled);
                }
            }
        }
        /// <summary>
        /// Setting this stores the index and notifies but does not tell the engine; SelectSubtitle
        /// is the path that changes the engine's stream.
        /// </summary>
        public int CurrentSubtitleIndex
        {
            get { return currentSubtitleIndex; }
            set
            {
                if (currentSubtitleIndex != value)
                {
                    currentSubtitleIndex = value;
                    BeginReportPropertyChanged(NotifyCurrentSubtitleIndex);
                }
            }
        }
        public ReadOnlyCollection<SubtitleInfo> Subtitles
        {
            get { return subtitles; }
            private set
            {
                if (!subtitles.EqualAll(value))
                {
                    subtitles = value;
                    BeginReportPropertyChanged(NotifySubtitles);
                }
            }
        }
        public int CurrentSubtitleStyleIndex
        {
            get { return currentSubtitleStyleIndex; }
            set
            {
                if (currentSubtitleStyleIndex != value)
                {
                    currentSubtitleStyleIndex = value;
                    BeginReportPropertyChanged(NotifyCurrentSubtitleStyleIndex);
                }
            }
        }
        /// <summary>
        /// Queued. The engine's result is not read, and CurrentSubtitleStyleIndex is not changed
        /// here.
        /// </summary>
        public void SelectSubtitleStyle(int index)
        {
            Playback_BeginInvoke(() =>
            {
                var player = CurrentPlayer;
                if (player != null)
                {
                    player.SelectSubtitleStyle(index);
                }
            });
        }

        public bool CanSetSubtitleState()
        {
            return Playback_Invoke((Func<bool>)(() =>
            {
                var player = CurrentPlayer;
                return player != null && player.CanSetSubtitleState();
            }));
        }
        /// <summary>
        /// Tells the engine only when CurrentSubtitleIndex points inside Subtitles, but records
        /// IsSubtitleEnabled whenever an engine exists. For example, with an empty list and index
        /// -1, the engine is not called, yet the flag still becomes isEnable.
        /// </summary>
        public void SetEnableSubtitle(bool isEnable)
        {
            Playback_BeginInvoke(() =>
            {
                try
                {
                    var player = CurrentPlayer;
                    if (player != null)
                    {
                        if (CurrentSubtitleIndex >= 0 && CurrentSubtitleIndex < Subtitles.Count)
                        {
                            player.SetSubtitleState(isEnable);
                        }
                        IsSubtitleEnabled = isEnable;
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }
        /// <summary>
        /// Performs the same steps as SetEnableSubtitle, including recording the flag when no
        /// subtitle is selected.
        /// </summary>
        public void SetDefaultSubtitleState(bool isEnable)
        {
            Playback_BeginInvoke(() => 
            {
                try
                {
                    var player = CurrentPlayer;
                    if (player != null)
                    {
                        if (CurrentSubtitleIndex >= 0 && CurrentSubtitleIndex < Subtitles.Count)
                        {
                            player.SetSubtitleState(isEnable);
                        }
                        IsSubtitleEnabled = isEnable;
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }
        public bool CanSelectSubtitle(int number)
        {
            return Playback_Invoke((Func<bool>)(() =>
            {
                var player = CurrentPlayer;
                return player != null && player.CanSelectSubtitle(number);
            }));
        }
        /// <summary>
        /// When the engine accepts the number, both the index and IsSubtitleEnabled change, so
        /// selecting a stream also marks subtitles as on.
        /// </summary>
        public void SelectSubtitle(int number)
        {
            Playback_BeginInvoke(() => 
            {
                try
                {
                    var player = CurrentPlayer;
                    if (player != null)
                    {
                        if (player.SelectSubtitle(number))
                        {
                            CurrentSubtitleIndex = number;
                            IsSubtitleEnabled = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }
        /// <summary>
        /// Replaces the list only; CurrentSubtitleIndex and IsSubtitleEnabled keep their values
        /// across a title change.
        /// </summary>
        private void LoadSubtitles()
        {
            var player = CurrentPlayer;
            if (player != null)
            {
                var view = player.GetSubtitleStreams();
                if (view != null)
                {
                    Subtitles = (view.SourceCollection as List<SubtitleInfo>).AsReadOnly();
                }
                else
                {
                    Subtitles = EmptySubtitle;
                }
            }
        }
        #endregion

        #region Video
        /// <summary>
        /// Runs synchronously through Playback_Invoke. It returns 0 by 0 when no engine exists or
        /// the engine throws, because the exception is traced and the initial size is kept.
        /// </summary>
        public Size GetVideoResolution
        {
            get
            {
                Size resolution = new Size(0, 0);

                Playback_Invoke((Action)(() =>
                {
                    try
                    {
                        var player = CurrentPlayer;
                        if (player != null)
                        {
                            resolution = player.GetVideoResolution();
                        }
                    }
                    catch (Exception ex)
                    {
                        MHStackTrace.Instance.Trace(ex);
                    }
                }));

                return resolution;
            }
        }
        public ReadOnlyCollection<VideoStreamInfo> VideoStreams
        {
            get { return videoStreams; }
            private set
            {
                if (!videoStreams.EqualAll(value))
                {
                    videoStreams = value;
                    BeginReportPropertyChanged(NotifyVideoStreams);
                }
            }
        }
        public int CurrentVideoIndex
        {
            get { return currentVideoIndex; }
            private set
            {
                if (currentVideoIndex != value)
                {
                    currentVideoIndex = value;
                    BeginReportPropertyChanged(NotifyCurrentVideoIndex);
                }
            }
        }
        public VideoStreamInfo? CurrentVideoStreamInfo
        {
            get { return currentVideoStreamInfo; }
            private set
            {
                if (currentVideoStreamInfo.HasValue != value.HasValue ||
                    (currentVideoStreamInfo.HasValue && !currentVideoStreamInfo.Value.Equals(value.Value)))
                {
                    currentVideoStreamInfo = value;
                    BeginReportPropertyChanged(NotifyCurrentVideoStreamInfo);
                }
            }
        }
        public ReadOnlyCollection<VideoStreamInfo> SecondaryVideoStreams
        {
            get { return secondaryVideoStreams; }
            private set
            {
                if (!secondaryVideoStreams.EqualAll(value))
                {
                    secondaryVideoStreams = value;
                    BeginReportPropertyChanged(NotifySecondaryVideoStreams);
                }
            }
        }
        /// <summary>
        /// When the engine accepts the number, the stream info is re-read from the engine instead
        /// of taken from VideoStreams, so CurrentVideoStreamInfo shows what the engine reports.
        /// </summary>
        public void SelectVideo(int number)
        {
            Playback_BeginInvoke(() =>
            {
                try
                {
                    var player = CurrentPlayer;
                    if (player != null)
                    {
                        if (player.SelectVideo(number))
                        {
                            CurrentVideoIndex = number;

                            CurrentVideoStreamInfo = player.GetCurrentVideoStreamInfo();
                        }
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }

        public bool IsSecondaryVideoOn
        {
            get { return isSecondaryVideoOn; }
            private set
            {
                if (isSecondaryVideoOn != value)
                {
                    isSecondaryVideoOn = value;
                    BeginReportPropertyChanged(NotifyIsSecondaryVideoOn);
                }
            }
        }
        public int CurrentSecondaryVideoIndex
        {
            get { return currentSecondaryVideoIndex; }
            private set
            {
                if (currentSecondaryVideoIndex != value)
                {
                    currentSecondaryVideoIndex = value;
                    BeginReportPropertyChanged(NotifyCurrentSecondaryVideoIndex);
                }
            }
        }
        public VideoStreamInfo? CurrentSecondaryVideoStreamInfo
        {
            get
            {
                try
                {
                    if (currentSecondaryVideoIndex >= 0)
                    {
                        return secondaryVideoStreams[currentSecondaryVideoIndex];
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                }
                return null;
            }
        }
        public void SelectSecondaryVideo(int number)
        {
            Playback_BeginInvoke(() =>
            {
                try
                {
                    var player = CurrentPlayer;
                    if (player != null)
                    {
                        if (player.SelectSeconderyVideo(number))
                        {
                            CurrentSecondaryVideoIndex = number;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }
        /// <param name="isActive">true 表示开启, false 表示关闭。</param>
        public void SwitchSecondaryVideoState(bool isActive)
        {
            Playback_BeginInvoke(() =>
            {
                try
                {
                    var player = CurrentPlayer;
                    if (player != null)
                    {
                        if (player.EnableSeconderyVideo(isActive))
                        {
                            IsSecondaryVideoOn = isActive;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }
        /// <summary>
        /// Unlike the audio loader, this does not clear the index first. With no view, it resets
        /// the list, the index and the info together.
        /// </summary>
        private void LoadVideoStream()
        {
            var player = CurrentPlayer;
            if (player != null)
            {
                var view = player.GetVideoStreams();
                if (view != null)
                {
                    VideoStreams = (view.SourceCollection as List<VideoStreamInfo>).AsReadOnly();
                    CurrentVideoIndex = view.CurrentPosition;
                    CurrentVideoStreamInfo = player.GetCurrentVideoStreamInfo();
                }
                else
                {
                    VideoStreams = EmptyVideo;
                    CurrentVideoIndex = -1;
                    CurrentVideoStreamInfo = null;
                }
            }
        }
        private void LoadSecondaryVideoStreams()
        {
            var player = CurrentPlayer;
            if (player != null)
            {
                var view = player.GetSeconderyVideoStreams();
                if (view != null)
                {
                    SecondaryVideoStreams = (view.SourceCollection as List<VideoStreamInfo>).AsReadOnly();
                    CurrentSecondaryVideoIndex = view.CurrentPosition;
                }
                else
                {
                    SecondaryVideoStreams = EmptyVideo;
                    CurrentSecondaryVideoIndex = -1;
                }
            }
        }
        /// <summary>
        /// The public setter only records state. SetMute is the path that changes the engine, and
        /// it sets this property on success; Stop, Complete and ResetPlayback force it back to
        /// false.
        /// </summary>
        public bool Mute
        {
            get { return isMuted; }
            set
            {
                if (isMuted != value)
                {
                    isMuted = value;
                    BeginReportPropertyChanged(NotifyMute);
                }
            }
        }
        public void SetMute(bool mute)
        {
            Playback_BeginInvoke(() =>
            {
                try
                {
                    var player = CurrentPlayer;
                    if (player != null)
                    {
                        if (player.SetMute(mute))
                        {
                            Mute = mute;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }

        /// <summary>
        /// No volume value is stored here, so BuildPlayback does not pass it to a later engine.
        /// </summary>
        public void ChangeVolume(double newValue)
        {
            Playback_BeginInvoke(() => 
            {
                try
                {
                    var player = CurrentPlayer;
                    if (player != null)
                    {
                        player.ChangeVolume(newValue);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }

        /// <summary>
        /// As with SetAutoColor and SetFrameRateOptimization, the flag is not cached, so only the
        /// current engine receives it.
        /// </summary>
        public void SetHighDefinitionUpscale(bool enabled)
        {
            Playback_BeginInvoke(() =>
            {
                try
                {
                    var player = CurrentPlayer;
                    if (player != null)
                    {
                        player.SetHighDefUpscale(enabled);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }

        public void SetAutoColor(bool enabled)
        {
            Playback_BeginInvoke(() =>
            {
                try
                {
                    var player = CurrentPlayer;
                    if (player != null)
                    {
                        player.SetAutoColor(enabled);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }

        public void SetFrameRateOptimization(bool enabled)
        {
            Playback_BeginInvoke(() =>
            {
                try
                {
                    var player = CurrentPlayer;
                    if (player != null)
                    {
                        player.SetFrameRateOptimization(enabled);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }

        #endregion

        #region PlaybackBuilder
        /// <summary>
        /// Resets lastAudioFormat so the license check runs for this playback's first audio stream.
        /// It then starts the engine and loads audio and subtitles from the started engine before
        /// the base start work runs.
        /// </summary>
        protected override void DoStart()
        {
            this.lastAudioFormat = "NMPC.Audio.Format.Unknown..{CA8A70CB-C5A5-4e20-82F9-AC853D671EDA}";
            var player = CurrentPlayer;
            if (player != null)
            {
                player.StartPlayback();
                LoadAudioStreams();
                LoadSubtitles();
            }

            base.DoStart();
        }
        /// <summary>
        /// Runs the base work first. It then starts the 0.1-second seeking timer on the current
        /// thread's dispatcher and, if enabled, the 3-second info poll; the null check avoids a
        /// second poll timer when the setter already created one.
        /// </summary>
        protected override void OnStarted()
        {
            base.OnStarted();

            seekingTimer = new DispatcherTimer(TimeSpan.FromSeconds(0.1), DispatcherPriority.Background, seekingTimer_Tick, Dispatcher.CurrentDispatcher);
            seekingTimer.Start();
			
            if (isUpdateVideoAndAudioStreamEnabled && getVideoAndAudioInfoTimer == null)
            {
                getVideoAndAudioInfoTimer = new DispatcherTimer(TimeSpan.FromSeconds(3.0), DispatcherPriority.Background, GetVideoAndAudioInfoTimer_Tick, Dispatcher.CurrentDispatcher);
                getVideoAndAudioInfoTimer.Start();
            }
        }

        private System.Windows.Forms.UserControl GetRenderWindowInternal(out System.Windows.Forms.UserControl old)
        {
            return RenderSurface.CreateNewRenderWindow(out old);
        }
        
        /// <summary>
        /// On the owning dispatcher thread, the window is created directly. Otherwise the call goes
        /// through Invoke, and because a lambda cannot capture an out parameter, the old window is
        /// caught in a local and copied to old afterwards.
        /// </summary>
        internal override System.Windows.Forms.UserControl GetRenderWindow(MediaDiscType sourceType, out System.Windows.Forms.UserControl old)
        {
            if (Dispatcher.CheckAccess())
            {
                return GetRenderWindowInternal(out old);
            }
            else
            {
                System.Windows.Forms.UserControl oldRenderWindow = null;
                var result =
                    (System.Windows.Forms.UserControl)Invoke(
                    (Func<System.Windows.Forms.UserControl>)
                    (() => GetRenderWindowInternal(out oldRenderWindow)));
                old = oldRenderWindow;
                return result;
            }
        }

        /// <summary>
        /// Each build creates a new engine object, so any previous engine is unhooked through
        /// OnDisposingCurrentPlayer, which also stops both timers, and is then disposed. An unknown
        /// disc type sets InvalidArgument and leaves no engine, so the remaining steps are skipped.
        /// Cached settings are pushed before Setup so they reach the fresh engine.
        /// </summary>
        protected override void BuildPlayback(IntPtr renderWindowHandle, Uri uri, MediaDiscType sourceType, double startPosition)
        {
            InternalPlaybackBase newPlayer = null;
            switch (sourceType)
            {
                case MediaDiscType.VCD:
                case MediaDiscType.SVCD:
                    newPlayer = CreatePlayer(() => new VCDPlayback(TargetType));
                    break;
                case MediaDiscType.DVDVideo:
                case MediaDiscType.HDDVD:
                case MediaDiscType.BD:
                case MediaDiscType.BDAdvancedContent:
                    newPlayer = CreatePlayer(() => new DVDPlayback(TargetType));
                    break;
                default:
                    ErrorCode = PlaybackErrorCode.InvalidArgument;
                    break;
            }
            // newPlayer is either a new instance or null, so this differs from the current engine
            // except when both are null.
            if (currentPlayer != newPlayer)
            {
                if (currentPlayer != null)
                {
                    OnDisposingCurrentPlayer();

                    currentPlayer.Dispose();
                }
                currentPlayer = newPlayer;
                if (currentPlayer != null)
                {
                    currentPlayer.PlaybackEvent += currentPlayer_PlaybackEvent;
                    currentPlayer.EjectCompleted += currentPlayer_EjectCompleted;
                }
            }
            if (currentPlayer != null)
            {
                CurrentDiscType = sourceType;

                currentPlayer.SetDefaultAudioLanguage(defaultAudioLanguage);
                currentPlayer.SetDefaultSubtitleLanguage(defaultSubtitleLanguage);
                currentPlayer.SetDefaultMenuLanguage(defaultMenuLanguage);
                
                currentPlayer.SetAudioOutputMode(audioOutputMode);
                currentPlayer.SetAudioPostProcessing(isAudioPostProcessingDisabled);
                currentPlayer.SetDynamicRangeControl(dynamicRangeControl, compressionLevel);
                currentPlayer.SetHardwareAcceleration(isHardwareAccelerationEnabled);

                currentPlayer.SetDeinterlacing(deinterlacingMode);
                currentPlayer.SetSplitScreen(isSplitScreenEnabled);
                currentPlayer.SetEnhancedResizeSharpness(enhancedResizeSharpness);

                // An error recorded earlier skips Setup. Setup's result is stored only if
                // ErrorCode is still Success afterwards, so a code set while Setup ran is kept.
                if (ErrorCode == PlaybackErrorCode.Success)
                {
                    var error = currentPlayer.Setup(renderWindowHandle, uri, sourceType, startPosition);
                    if (ErrorCode == PlaybackErrorCode.Success)
                    {
                        ErrorCode = error;
                        if (error == PlaybackErrorCode.Success)
                        {
                            currentPlayer.SetTarget(renderWindowHandle);
                            var windowsSize = displayArea;
                            // A zero or negative size means the display area is not known yet; a
                            // later SetDisplayArea sends it.
                            if (windowsSize.Width > 0 && windowsSize.Height > 0)
                            {
                                currentPlayer.SetDisplayArea(0, 0,
                                                (int)windowsSize.Width,
                                                (int)windowsSize.Height);
                            }
                        }
                    }
                }
                // Called whenever an engine exists, even after a failed Setup; the base version
                // sets up the rendering modes.
                SetupFinalized();
            }
        }

        /// <summary>
        /// A player creates its engine at once: an engine that can't be created ends the build as
        /// FatalOnStartup, which BasicPlayback keeps instead of its ComException.
        /// </summary>
        private InternalPlaybackBase CreatePlayer(Func<InternalPlaybackBase> create)
        {
            try
            {
                return create();
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                ErrorCode = PlaybackErrorCode.FatalOnStartup;
                // Rethrowing ends BuildPlayback before the engine swap, so the previous engine
                // stays current.
                throw;
            }
        }

        /// <summary>
        /// Drops completion events from engines that are no longer current.
        /// </summary>
        private void currentPlayer_EjectCompleted(object sender, EjectCompletedEventArgs e)
        {
            if (currentPlayer == sender)
            {
                OnEjectCompleted(e);
            }
        }

        /// <summary>
        /// Stops both timers and detaches this instance's handlers from the current engine. An
        /// override that skips this base call leaves the handlers attached.
        /// </summary>
        protected virtual void OnDisposingCurrentPlayer()
        {
            if (seekingTimer != null)
            {
                seekingTimer.Stop();
                seekingTimer = null;
            }

            if (getVideoAndAudioInfoTimer != null)
            {
                getVideoAndAudioInfoTimer.Stop();
                getVideoAndAudioInfoTimer = null;
            }
			
            if (currentPlayer != null)
            {
                currentPlayer.PlaybackEvent -= currentPlayer_PlaybackEvent;
                currentPlayer.EjectCompleted -= currentPlayer_EjectCompleted;
            }
        }
        protected virtual void SetupFinalized()
        {
            SetRenderingModeControl();
        }
        /// <summary>
        /// When disposing, the engine is terminated before the base stop and disposed at the end.
        /// Each step before Dispose is traced on failure, so the cleanup after it still runs.
        /// Without disposing, only the base stop and timer shutdown happen, and currentPlayer is
        /// kept.
        /// </summary>
        protected override void DoStopCurrentPlayback(bool disposing)
        {
            var player = currentPlayer;
            if (disposing)
            {
                try
                {
                    if (player != null)
                    {
                        player.Terminate();
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }
            try
            {
                base.DoStopCurrentPlayback(disposing);
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
            if (seekingTimer != null)
            {
                seekingTimer.Stop();
                seekingTimer = null;
            }

            if (getVideoAndAudioInfoTimer != null)
            {
                getVideoAndAudioInfoTimer.Stop();
                getVideoAndAudioInfoTimer = null;
            }

            if (disposing)
            {
                CurrentDiscType = MediaDiscType.Unknown;

                if (player != null)
                {
                    try
                    {
                        OnDisposingCurrentPlayer();
                    }
                    catch (Exception ex)
                    {
                        MHStackTrace.Instance.Trace(ex);
                    }
                    player.Dispose();
                    player = null;
                    currentPlayer = null;
                }
            }
        }
        /// <summary>
        /// With no engine, or an engine that is already ejected, EjectCompleted is raised at once
        /// with empty arguments so listeners still get a completion, and false is returned.
        /// </summary>
        protected override bool DoEjectDisc()
        {
            var player = currentPlayer;
            if (player != null && !player.IsEjected)
            {
                return player.EjectDisc();
            }
            OnEjectCompleted(new EjectCompletedEventArgs());
            return false;
        }
		
        /// <summary>
        /// Only a terminated reset clears streams, subtitles and the rendering mode; otherwise only
        /// the base reset runs. Each setter notifies only for values that actually change.
        /// </summary>
        protected override void ResetPlayback(bool isTerminated)
        {
            if (isTerminated)
            {
                CanSeek = false;
                Duration = TimeSpan.FromSeconds(0);
                Position = TimeSpan.FromSeconds(0);
                RemainTime = TimeSpan.FromSeconds(0);
                ElapsedTime = TimeSpan.FromSeconds(0);
                Speed = 1.0;
                Mute = false;
                CanFastBackward = false;
                CanFastForward = false;
                CanPrevious = false;
                CanNext = false;
                IsSubtitleEnabled = false;
                Subtitles = EmptySubtitle;
                CurrentSubtitleIndex = -1;

                AudioStreams = EmptyAudio;
                SecondaryAudioStreams = EmptyAudio;
                CurrentAudioIndex = -1;
                CurrentSecondaryAudioIndex = -1;
                IsSecondaryAudioOn = false;

                VideoStreams = EmptyVideo;
                SecondaryVideoStreams = EmptyVideo;
                CurrentVideoIndex = -1;
                CurrentSecondaryVideoIndex = -1;
                IsSecondaryVideoOn = false;

                CurrentRenderingMode = null;
            }
            base.ResetPlayback(isTerminated);
        }
        /// <summary>
        /// Within this class, it is only set to false, by Stop, Complete and a terminated reset;
        /// the protected setter lets derived classes raise it.
        /// </summary>
        public bool CanFastForward
        {
            get { return canFastForward; }
            protected set
            {
                if (canFastForward != value)
                {
                    canFastForward = value;
                    BeginReportPropertyChanged(NotifyCanFastForward);
                }
            }
        }
        public bool CanFastBackward
        {
            get { return canFastBackward; }
            protected set
            {
                if (canFastBackward != value)
                {
                    canFastBackward = value;
                    BeginReportPropertyChanged(NotifyCanFastBackward);
                }
            }
        }
        protected override void DoPlay()
        {
            var player = CurrentPlayer;
            if (player == null)
            {
                return;
            }
            player.Play();
        }
        protected override void DoPlayIgnorePlaybackStatus()
        {
            var player = CurrentPlayer;
            if (player == null)
            {
                return;
            }

            player.PlayIgnorePlaybackStatus();
        }
		
        /// <summary>
        /// Pauses the engine first, then runs the base pause work.
        /// </summary>
        protected override void DoPause()
        {
            var player = CurrentPlayer;
            if (player != null)
            {
                player.Pause();
            }
            base.DoPause();
        }
        /// <summary>
        /// Unlike DoSuspend, a stop also ends both timers, so position publishing halts until
        /// OnStarted runs again.
        /// </summary>
        protected override void DoStop()
        {
            var player = CurrentPlayer;
            if (player != null)
            {
                player.Stop();
            }
            base.DoStop();
            if (seekingTimer != null)
            {
                seekingTimer.Stop();
                seekingTimer = null;
            }

            if (getVideoAndAudioInfoTimer != null)
            {
                getVideoAndAudioInfoTimer.Stop();
                getVideoAndAudioInfoTimer = null;
            }
        }
        protected override void DoStopTitle()
        {
            var player = CurrentPlayer;
            if (player != null)
            {
                player.StopTitle();
            }

            base.DoStopTitle();
        }

        /// <summary>
        /// Stops the engine but leaves the timers running, so the seeking timer keeps reading the
        /// stopped engine's position.
        /// </summary>
        protected override void DoSuspend()
        {
            var player = CurrentPlayer;
            if (player != null)
            {
                player.Stop();
            }

            base.DoSuspend();
        }

        public bool CanPrevious
        {
            get { return canPrevious; }
            internal set
            {
                if (value != canPrevious)
                {
                    canPrevious = value;
                    BeginReportPropertyChanged(NotifyCanPrevious);
                }
            }
        }
        
		protected abstract void ImplementPrevious();
        
        /// <summary>
        /// Queued; the abstract implementation runs later and returns nothing to the caller.
        /// </summary>
        public void Previous()
        {
            Playback_BeginInvoke(() => ImplementPrevious());
        }
        public bool CanNext
        {
            get { return canNext; }
            internal set
            {
                if (value != canNext)
                {
                    canNext = value;
                    BeginReportPropertyChanged(NotifyCanNext);
                }
            }
        }
        
		protected abstract void ImplementNext();
        
        public void Next()
        {
            Playback_BeginInvoke(() => ImplementNext());
        }
        #endregion

        #region RenderingMode
        public RenderingTargetType TargetType { get; private set; }
        
		public string DefaultRenderingMode
        {
            get { return defaultRenderingMode; }
            // Storing a new default also tries to apply it at once. SetRenderingMode does nothing
            // until a mode list exists, and SetRenderingModeControl applies the stored default
            // after each build.
            set
            {
                if (defaultRenderingMode != value)
                {
                    defaultRenderingMode = value;
                    SetRenderingMode(defaultRenderingMode);
                }
            }
        }
        public IEnumerable<string> RenderingModes
        {
            get { return renderingModes; }
            private set
            {
                // Compared by reference. SortRenderingModes returns a new sequence each time, so
                // each SetRenderingModeControl call notifies even when the modes are the same.
                if (renderingModes != value)
                {
                    renderingModes = value;
                    BeginReportPropertyChanged(NotifyRenderingModes);
                }
            }
        }
        public string CurrentRenderingMode
        {
            get { return renderingMode; }
            private set
            {
                if (renderingMode != value)
                {
                    renderingMode = value;
                    BeginReportPropertyChanged(NotifyCurrentRenderingMode);
                }
            }
        }
        /// <summary>
        /// Ignored unless the modes are known, rendering is possible, and the mode is non-empty and
        /// in the list. The queued work writes the field rather than DefaultRenderingMode, because
        /// that setter would call this method again.
        /// </summary>
        public void SetRenderingMode(string mode)
        {
            var modes = RenderingModes;
            if (modes == null)
            {
                return;
            }
            if (CanSetRenderingMode() && !string.IsNullOrEmpty(mode) && modes.Contains(mode))
            {
                Playback_BeginInvoke(() =>
                {
                    try
                    {
                        var player = CurrentPlayer;
                        if (player != null)
                        {
                            player.SetCurrentRenderingMode(mode);
                            // Reads the mode back from the engine, so CurrentRenderingMode shows
                            // what the engine took rather than what was requested.
                            CurrentRenderingMode = player.GetCurrentMode();
                        }
                        defaultRenderingMode = mode;
                    }
                    catch (Exception ex)
                    {
                        MHStackTrace.Instance.Trace(ex);
                    }
                });
            }
        }
        internal bool CanSetRenderingMode()
        {
            return TargetType != RenderingTargetType.NoRender;
        }
        /// <summary>
        /// Runs after each build. If the engine's mode differs from a non-empty default that the
        /// engine offers and rendering is possible, the default is applied. The sorted mode list
        /// and the resulting current mode are then published.
        /// </summary>
        internal void SetRenderingModeControl()
        {
            var player = CurrentPlayer;
            if (player != null)
            {
                string current = player.GetCurrentMode();
                var modes = player.GetRenderingModes();
                if (current != DefaultRenderingMode && !string.IsNullOrEmpty(DefaultRenderingMode) &&
                    CanSetRenderingMode() && modes.Contains(DefaultRenderingMode))
                {
                    player.SetCurrentRenderingMode(DefaultRenderingMode);
                    current = DefaultRenderingMode;
                }
                RenderingModes = SortRenderingModes(modes);
                CurrentRenderingMode = current;
            }
        }

        /// <summary>
        /// Moves the four stretch modes to the front in the fixed candidate order, followed by the
        /// remaining modes in their given order. For example, [X, StretchAuto, Stretch] becomes
        /// [Stretch, StretchAuto, X]. Intersect and Except both return distinct items, so
        /// duplicates collapse, and the result is lazy: it is evaluated again each time it is
        /// enumerated.
        /// </summary>
        internal static IEnumerable<string> SortRenderingModes(IEnumerable<string> modes)
        {
            if (modes == null)
            {
                throw new ArgumentNullException("modes");
            }
            var candidates = new string[]
            {
                "NMPC.RenderingMode.Stretch..{B571BEB6-EABD-49AD-B6FB-37236A312E1E}",
                "NMPC.RenderingMode.StretchAuto..{CAF8B9D2-CED1-4889-83E0-F5E9F608D171}",
                "NMPC.RenderingMode.StretchFreeAr..{41BE1B72-984D-4082-96F8-B9E5FA0D336A}",
                "NMPC.RenderingMode.StretchNonlinear..{DC9A548B-DBF6-4303-9E63-722951A2DEE2}"
            };
            var toTop = candidates.Intersect(modes);
            return toTop.Concat(modes.Except(toTop));
        }

        /// <param name="userData">
        /// 显示设备的句柄。
        /// </param>
        internal void NotifyRepaintWindow(IntPtr userData)
        {
            // Runs through Playback_Invoke rather than the queued path, so the caller waits until
            // the repaint request has been passed to the engine.
            Playback_Invoke((Action)(() =>
            {
                try
                {
                    var player = currentPlayer;
                    if (player != null)
                    {
                        player.NotifyRepaintWindow(userData);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }));
        }
        /// <summary>
        /// Follows the same synchronous pattern as NotifyRepaintWindow, for window moves;
        /// NotifyResizeWindow below does the same for resizes.
        /// </summary>
        internal void NotifyWindowMoved()
        {
            Playback_Invoke((Action)(() =>
            {
                try
                {
                    var player = currentPlayer;
                    if (player != null)
                    {
                        player.NotifyWindowPositionChanged();
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }));
        }
        internal void NotifyResizeWindow()
        {
            Playback_Invoke((Action)(() =>
            {
                try
                {
                    var player = currentPlayer;
                    if (player != null)
                    {
                        player.NotifyResizeWindow();
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }));
        }
        public void MoveRenderingSurfaceTo(Panel panel)
        {
            RenderSurface.MoveTo(panel);
        }
        internal RenderingPanel RenderSurface
        {
            get { return renderSurface; }
        }
        internal Size DisplayArea
        {
            set { SetDisplayArea(value); }
        }
        /// <summary>
        /// Stores the size at once so a later BuildPlayback uses it. The engine call is queued and
        /// skipped for a zero width or height. Sizes are truncated to int, so 640.7 by 480.2
        /// becomes 640 by 480.
        /// </summary>
        private void SetDisplayArea(Size newSize)
        {
            this.displayArea = newSize;
            Playback_BeginInvoke(() =>
            {
                try
                {
                    var player = CurrentPlayer;
                    if (player != null && newSize.Width > 0 && newSize.Height > 0)
                    {
                        player.SetDisplayArea(0, 0,
                            (int)newSize.Width,
                            (int)newSize.Height);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }
        /// <summary>
        /// Queued, unlike the synchronous window notifications above.
        /// </summary>
        internal void DisplayChanged()
        {
            Playback_BeginInvoke(() =>
            {
                try
                {
                    var player = CurrentPlayer;
                    if (player != null)
                    {
                        player.DisplayChanged();
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }
        #endregion

        #region TimeControl
        public TimeSpan Duration
        {
            get { return duration; }
            protected set
            {
                if (duration != value)
                {
                    duration = value;
                    BeginReportPropertyChanged(NotifyDuration);
                }
            }
        }
        public TimeSpan Position
        {
            get { return position; }
            // The public setter only records the value and notifies; seeking goes through Seek,
            // which the seeking timer applies.
            set
            {
                if (position != value)
                {
                    position = value;
                    BeginReportPropertyChanged(NotifyPosition);
                }
            }
        }
        public bool CanSeek
        {
            get { return canSeek; }
            protected set
            {
                if (canSeek != value)
                {
                    canSeek = value;
                    BeginReportPropertyChanged(NotifyCanSeek);
                }
            }
        }
        public TimeSpan RemainTime
        {
            get { return remainTime; }
            protected set
            {
                if (remainTime != value)
                {
                    remainTime = value;
                    BeginReportPropertyChanged(NotifyRemainTime);
                }
            }
        }
        public TimeSpan ElapsedTime
        {
            get { return elapsedTime; }
            protected set
            {
                if (elapsedTime != value)
                {
                    elapsedTime = value;
                    BeginReportPropertyChanged(NotifyElapsedTime);
                }
            }
        }
		
		/// <summary>
		/// Turns a seek that is still waiting into a paused seek and returns true. It returns false
		/// when no seek is pending, because the timer has already applied it or none was requested.
		/// </summary>
		public bool PauseAfterseek()
        {
            lock (syncRoot)
            {
                if (toSeekPosition >= 0)
                {
                    toSeekPaused = true;

                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        #endregion
        #region BasicPlaybackEvents
        /// <summary>
        /// Only records the target, in whole milliseconds, and the paused flag; the next
        /// seeking-timer tick applies it. A second Seek before that tick replaces the first, and a
        /// negative position leaves nothing pending. For example, 1 minute 30.5 seconds is stored
        /// as 90500.
        /// </summary>
        public void Seek(TimeSpan newPosition, bool paused)
        {
            lock (syncRoot)
            {
                toSeekPosition = (long)newPosition.TotalMilliseconds;
                toSeekPaused = paused;
            }
        }
        /// <summary>
        /// The setters notify only on a real change, so polling every 3 seconds raises events only
        /// when the engine's report differs.
        /// </summary>
        private void GetVideoAndAudioInfoTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                var player = currentPlayer;
                if (player != null)
                {
                    CurrentVideoStreamInfo = player.GetCurrentVideoStreamInfo();
                    CurrentAudioCodecInfo = player.GetCurrentAudioCodecInfo();
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }
        /// <summary>
        /// Exchange takes the pending target and leaves -1 in one step. A pending seek is applied
        /// on that tick instead of publishing the position. Otherwise the position, elapsed time
        /// and remaining time are published, with the remaining time clamped at zero. For example,
        /// Duration 60 seconds and position 20 gives 40, and Duration 0 with position 5 seconds
        /// gives 0.
        /// </summary>
        private void seekingTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                var player = CurrentPlayer;
                if (player != null)
                {
                    lock (syncRoot)
                    {
                        long tmpPosition = System.Threading.Interlocked.Exchange(ref toSeekPosition, -1);
                        if (tmpPosition >= 0)
                        {
                            player.Position = TimeSpan.FromMilliseconds(tmpPosition);
                            if (toSeekPaused)
                            {
                                // After seek, the video will stuck for a while, and can't play immediately.
                                // Therefore, if player calls Pause directly, it might be stuck in paused state. A delay of pause is needed.
                                IsWaitPause = true;
                                // Only the latest paused seek keeps a pause waiting.
                                if (pauseTimer != null)
                                {
                                    pauseTimer.Stop();
                                }
                                pauseTimer = new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.Background, pauseTimer_Tick, Dispatcher.CurrentDispatcher);
                                pauseTimer.Start();
                            }
                        }
                        else
                        {
                            Position = player.Position;
                            ElapsedTime = Position;
                            if (Duration >= ElapsedTime)
                            {
                                RemainTime = Duration - ElapsedTime;
                            }
                            else
                            {
                                RemainTime = TimeSpan.FromMilliseconds(0);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }
        /// <summary>
        /// Stops itself first so that it fires only once, then issues the pause if an engine still
        /// exists.
        /// </summary>
        private void pauseTimer_Tick(object sender, EventArgs e)
        {
            if (pauseTimer != null)
            {
                pauseTimer.Stop();
                pauseTimer = null;
            }

            var player = this.CurrentPlayer;
            if (player != null)
            {
                player.Pause();
                
                this.IsWaitPause = false;
            }
        }
        #endregion

        #region BasicPlaybackPropertys
        /// <summary>
        /// Reads the engine's actual speed after a speed-change event.
        /// </summary>
        private void OnSpeedChanged()
        {
            var player = this.CurrentPlayer;
            if (player != null)
            {
                Speed = player.Speed;
            }
        }
        public double Speed
        {
            get { return speed; }
            private set
            {
                if (speed != value)
                {
                    speed = value;
                    BeginReportPropertyChanged(NotifySpeed);
                }
            }
        }
        /// <summary>
        /// The true result is returned before the engine sees the request and says nothing about
        /// whether the engine accepted it. Speed changes only when the engine raises SpeedChanged.
        /// </summary>
        public bool SetSpeed(double newSpeed, bool isCallPlay = true)
        {
            Playback_BeginInvoke(() => 
            {
                try
                {
                    var player = CurrentPlayer;
                    if (player != null)
                    {
                        player.SetSpeed(newSpeed, isCallPlay);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });

            return true;
        }

        /// <summary>
        /// A changed value is stored and queued to the current engine, and BuildPlayback re-applies
        /// it to each new engine. The subtitle, menu and output-mode defaults below work the same
        /// way.
        /// </summary>
        public int DefaultAudioLanguage
        {
            get { return defaultAudioLanguage; }
            set
            {
                if (defaultAudioLanguage != value)
                {
                    defaultAudioLanguage = value;
                    SetDefaultAudioLanguage(value);
                }
            }
        }
        public int DefaultSubtitleLanguage
        {
            get { return defaultSubtitleLanguage; }
            set
            {
                if (defaultSubtitleLanguage != value)
                {
                    defaultSubtitleLanguage = value;
                    SetDefaultSubtitleLanguage(value);
                }
            }
        }
        public int DefaultMenuLanguage
        {
            get { return defaultMenuLanguage; }
            set
            {
                if (defaultMenuLanguage != value)
                {
                    defaultMenuLanguage = value;
                    SetDefaultMenuLanguage(value);
                }
            }
        }

        public AudioOutputMode DefaultAudioOutputMode
        {
            get { return audioOutputMode; }
            set
            {
                if (audioOutputMode != value)
                {
                    audioOutputMode = value;
                    SetAudioOutputMode(value);
                }
            }
        }

        /// <summary>
        /// The mode and level are stored before queuing, so BuildPlayback passes them to a later
        /// engine even if none exists now.
        /// </summary>
        public void SetDynamicRangeControl(string mode, int level)
        {
            this.compressionLevel = level;
            this.dynamicRangeControl = mode;
            Playback_BeginInvoke(() =>
            {
                try
                {
                    var player = currentPlayer;
                    if (player != null)
                    {
                        player.SetDynamicRangeControl(mode, level);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }

        private void SetDefaultAudioLanguage(int languageId)
        {
            Playback_BeginInvoke(() =>
            {
                try
                {
                    var player = currentPlayer;
                    if (player != null)
                    {
                        player.SetDefaultAudioLanguage(languageId);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }
        private void SetDefaultSubtitleLanguage(int languageId)
        {
            Playback_BeginInvoke(() =>
            {
                try
                {
                    var player = currentPlayer;
                    if (player != null)
                    {
                        player.SetDefaultSubtitleLanguage(languageId);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }
        private void SetDefaultMenuLanguage(int languageId)
        {
            Playback_BeginInvoke(() =>
            {
                try
                {
                    var player = currentPlayer;
                    if (player != null)
                    {
                        player.SetDefaultMenuLanguage(languageId);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }

        /// <summary>
        /// Writes the field directly, so unlike DefaultAudioOutputMode it forwards even an
        /// unchanged value.
        /// </summary>
        public void SetAudioOutputMode(AudioOutputMode mode)
        {
            this.audioOutputMode = mode;
            Playback_BeginInvoke(() =>
                {
                    try
                    {
                        var player = currentPlayer;
                        if (player != null)
                        {
                            player.SetAudioOutputMode(mode);
                        }
                    }
                    catch (Exception ex)
                    {
                        MHStackTrace.Instance.Trace(ex);
                    }
                });
        }
        public void SetAudioPostProcessing(bool isDisabled)
        {
            this.isAudioPostProcessingDisabled = isDisabled;
            Playback_BeginInvoke(() =>
                {
                    try
                    {
                        var player = currentPlayer;
                        if (player != null)
                        {
                            player.SetAudioPostProcessing(isDisabled);
                        }
                    }
                    catch (Exception ex)
                    {
                        MHStackTrace.Instance.Trace(ex);
                    }
                });
        }
        public void SetHardwareAcceleration(bool isEnabled)
        {
            this.isHardwareAccelerationEnabled = isEnabled;
            Playback_BeginInvoke(() =>
                {
                    try
                    {
                        var player = currentPlayer;
                        if (player != null)
                        {
                            player.SetHardwareAcceleration(isEnabled);
                        }
                    }
                    catch (Exception ex)
                    {
                        MHStackTrace.Instance.Trace(ex);
                    }
                });
        }

        public void SetDeinterlacing(string mode)
        {
            this.deinterlacingMode = mode;
            Playback_BeginInvoke(() =>
                {
                    try
                    {
                        var player = currentPlayer;
                        if (player != null)
                        {
                            player.SetDeinterlacing(mode);
                        }
                    }
                    catch (Exception ex)
                    {
                        MHStackTrace.Instance.Trace(ex);
                    }
                });
        }
        public void SetSplitScreen(bool isEnabled)
        {
            this.isSplitScreenEnabled = isEnabled;
            Playback_BeginInvoke(() =>
            {
                try
                {
                    var player = currentPlayer;
                    if (player != null)
                    {
                        player.SetSplitScreen(isEnabled);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }

        public void SetEnhancedResizeSharpness(double value)
        {
            this.enhancedResizeSharpness = value;
            Playback_BeginInvoke(() =>
            {
                try
                {
                    var player = currentPlayer;
                    if (player != null)
                    {
                        player.SetEnhancedResizeSharpness(value);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }
        #endregion

        #region Osd
        /// <summary>
        /// Runs through Playback_Invoke, so the caller waits while the engine receives the device
        /// context and rectangles. ClearOSDAlphaBitmap, by contrast, is queued.
        /// </summary>
        public void SetOSDAlphaBitmap(
            IntPtr hdcOsd,
            RectangleF destinationRectangle,
            Rectangle sourceRectangle,
            float alpha)
        {
            Playback_Invoke((Action)(() =>
            {
                try
                {
                    var player = currentPlayer;
                    if (player != null)
                    {
                        player.SetOSDAlphaBitmap(hdcOsd, destinationRectangle, sourceRectangle, alpha);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }));
        }
        public void UpdateOSDAlphaBitmap(
            IntPtr hdcOsd,
            RectangleF destinationRectangle,
            Rectangle sourceRectangle,
            float alpha)
        {
            Playback_Invoke((Action)(() =>
            {
                try
                {
                    var player = currentPlayer;
                    if (player != null)
                    {
                        player.UpdateOSDAlphaBitmap(hdcOsd, destinationRectangle, sourceRectangle, alpha);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }));
        }
        public void ClearOSDAlphaBitmap()
        {
            Playback_BeginInvoke(() =>
            {
                try
                {
                    var player = currentPlayer;
                    if (player != null)
                    {
                        player.ClearOSDAlphaBitmap();
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            });
        }
        #endregion

        /// <summary>
        /// Stops and disposes the engine through Playback_Invoke, then disposes the rendering
        /// panel, then runs the base disposal. Setting the panel to null keeps a second Dispose
        /// from disposing it again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Playback_Invoke((Action)(() => DoStopCurrentPlayback(true)));
            if (renderSurface != null)
            {
                renderSurface.Dispose();
                renderSurface = null;
            }

            base.Dispose(disposing);
        }
    }
}

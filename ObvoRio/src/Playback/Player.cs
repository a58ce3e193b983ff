using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using global::ObvoRio.Helper;
using global::Ellemex.Framework.Toolkit;
using ObvoRio.Models;
using ObvoRio.Properties;
using ObvoRio.Resources;
using EvdaZa;
using EvdaZa.Extensions;
using EvdaZa.Helper;
using Ellemex.License;
using PlaybackLibrary;

namespace ObvoRio.Playback
{
    /// <summary>
    /// Provides playback services to the caller. The class is instantiated as a shared resource. It offers the
    /// interface events require to render their content.
    /// </summary>
    public sealed class Player : DispatcherObject, INotifyPropertyChanged, IDisposable, IPlayer
    {
        /// <summary>
        /// COM error code reported when no audio device is available for playback.
        /// </summary>
        private const uint PTTErrorNoAudioDevice = 0x80040003;
        /// <summary>
        /// Occurs whenever playback did not succeed.
        /// </summary>
        public event EventHandler<PlaybackFailedEventArgs> PlaybackFailed;

        /// <summary>
        /// Occurs before the playback thread is set up.
        /// </summary>
        public event EventHandler<MediaPlayerSetupEventArgs> Setup;

        /// <summary>
        /// Event handler for PropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// switch external subtitle file offset
        /// </summary>
        public event EventHandler<EventArgs> OffsetSubtitleEvent;

        private readonly D3DImage surface = new D3DImage();

        private IPlaybackThread playbackThread;

        private MediaPlayerState state;
        private TimeSpan startPosition;
        private TimeSpan position;
        private TimeSpan duration = TimeSpan.FromSeconds(1);
        private int currentTrack;
        private bool canSeek;
        private bool canFrameStepForward;
        private bool canFrameStepBackward;
        private readonly RenderingTargetType targetType = RenderingTargetType.RENDERING_TARGET_TYPE_D3D_SURFACE;
        private readonly PlaybackEventLog playbackLog = new PlaybackEventLog();
        private IntPtr targetWindow;
        private Size displayArea;
        private string sessionRenderingMode = string.Empty;
        private string renderingMode;
        private IEnumerable<string> renderingModes;
        private string dynamicRangeControl = "NMPC.Settings.Value.Mode.Audio.Dynamic.Range.Control.Auto..{DA3862F3-4F3C-4452-A4E4-6EA71B56F9D4}";
        private int compressionLevel = 100;
        private AudioOutputMode audioOutputMode;
        private bool isAudioPostProcessingDisabled;
        private string videoRenderer = "NMPC.Settings.Value.Selected.Renderer.Default..{F19081A0-9AE0-482F-ADB3-D2243EE64A66}";
        private string deinterlacingMode = "NMPC.Settings.Value.Deinterlacing.Mode.Adaptive..{64ACEC0E-2C2A-4870-920B-1A973BC731BA}";
        private bool hardwareAcceleration = true;
        private bool isRepeatActive = false;
        private IEnumerable<double> availableSpeeds;
        private double speed = 1.0;
        private double lastRequestedSpeed = 1.0;
        private int threadCount;
        private readonly int threadCountMaximum = 3;
        private bool mute;
        private double volume;
        private double frameRate;
        private bool isVideoRotated;
        private Uri sourceUri;
        private readonly ObservableCollection<PlayerSettingViewModel> videoLanguages = new ObservableCollection<PlayerSettingViewModel>();
        private readonly ObservableCollection<object> videoSubtitles = new ObservableCollection<object>();
        private int initialSubtitleIndex = -1;
        private static IList<KeyValuePair<string, IList<LicenseLimitationId>>> videoLimitationIds = new List<KeyValuePair<string, IList<LicenseLimitationId>>>
        {
            new KeyValuePair<string, IList<LicenseLimitationId>>("MPEG1", new List<LicenseLimitationId> { LicenseLimitationId.Mpeg1Limitation }),
            new KeyValuePair<string, IList<LicenseLimitationId>>("MPEG2", new List<LicenseLimitationId> { LicenseLimitationId.Mpeg2Limitation }),
            new KeyValuePair<string, IList<LicenseLimitationId>>("MPEG4_P2", new List<LicenseLimitationId> { LicenseLimitationId.Mpeg4Limitation }),
            new KeyValuePair<string, IList<LicenseLimitationId>>("MPEG4_H263", new List<LicenseLimitationId> { LicenseLimitationId.H263Limitation }),
            new KeyValuePair<string, IList<LicenseLimitationId>>("MPEG4_H264", new List<LicenseLimitationId> { LicenseLimitationId.H264Limitation }),
            new KeyValuePair<string, IList<LicenseLimitationId>>("AVCP", new List<LicenseLimitationId> { LicenseLimitationId.H264Limitation }),
            new KeyValuePair<string, IList<LicenseLimitationId>>("DIVX", new List<LicenseLimitationId> { LicenseLimitationId.Mpeg4Limitation }),
            new KeyValuePair<string, IList<LicenseLimitationId>>("XVID", new List<LicenseLimitationId> { LicenseLimitationId.Mpeg4Limitation }),
            new KeyValuePair<string, IList<LicenseLimitationId>>("VC1", new List<LicenseLimitationId> { LicenseLimitationId.Vc1Limitation }),
            new KeyValuePair<string, IList<LicenseLimitationId>>("VP6", new List<LicenseLimitationId> { LicenseLimitationId.Vp6Limitation })
        };

        private static string lastOpenFileDialogPath = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="Player"/> class.
        /// </summary>
        public Player(RenderingTargetType targetType, string renderingMode)
        {
            this.sessionRenderingMode = renderingMode;
            this.targetType = targetType;
        }

        /// <summary>
        /// Gets the source URI of the content that is actually being played. Usually this value is identical to the
        /// URI passed to one of the Play methods. There are some platform features that allow screen mirroring.
        /// In this case the URI points to a playlist that has been automatically generated by the platform.
        /// </summary>
        public Uri SourceUri
        {
            get { return sourceUri; }
        }

        /// <summary>
        /// Gets the <see cref="ImageSource"/> that represents the current content on its
        /// screen.
        /// </summary>
        public ImageSource RenderingSurfaceSource
        {
            get { return this.surface; }
        }

        /// <summary>
        /// Gets the <see cref="MediaPlayerState"/> value that indicates whether or not the
        /// player is currently in use by anyone.
        /// </summary>
        public MediaPlayerState State
        {
            get { return this.state; }
            private set
            {
                if (this.state != value)
                {
                    this.state = value;
                    this.ReportPropertyChanged("State");
                }
            }
        }

        /// <summary>
        /// Gets the latest speed value that has been set by user.
        /// </summary>
        public double LastRequestedSpeed
        {
            get { return this.lastRequestedSpeed; }
            private set
            {
                if (this.lastRequestedSpeed != value)
                {
                    this.lastRequestedSpeed = value;
                    this.ReportPropertyChanged("LastRequestedSpeed");
                }
            }
        }

        /// <summary>
        /// Gets the speed of the current playback.
        /// </summary>
        public double Speed
        {
            get { return this.speed; }
            private set
            {
                if (this.speed != value)
                {
                    this.speed = value;
                    this.ReportPropertyChanged("Speed");
                }
            }
        }

        /// <summary>
        /// Gets all possible speed values the player supports for the current content. If the speed cannot be changed
        /// for this content, this list will only contain one value. If speed changes are supported, any list will
        /// contain more values than the initial value listed here. However, a  player might decide to not make these
        /// values available due to internal considerations (pitch adaptation, frame interpolation issues, ...).
        /// </summary>
        public IEnumerable<double> AvailableSpeeds
        {
            get { return this.availableSpeeds; }
            private set
            {
                if (this.availableSpeeds != value)
                {
                    this.availableSpeeds = value;
                    this.ReportPropertyChanged("AvailableSpeeds");
                }
            }
        }

        /// <summary>
        /// Gets the start position of the media that is played.
        /// </summary>
        public TimeSpan StartPosition
        {
            get { return this.startPosition; }
            private set
            {
                this.startPosition = value;
            }
        }

        /// <summary>
        /// Gets the duration of the media that is played.
        /// </summary>
        public TimeSpan Duration
        {
            get { return this.duration; }
            private set
            {
                if (this.duration != value)
                {
                    if (value > TimeSpan.FromSeconds(1))
                    {
                        this.duration = value;
                    }
                    else
                    {
                        this.duration = TimeSpan.FromSeconds(1);
                    }
                    this.ReportPropertyChanged("Duration");
                }
            }
        }

        /// <summary>
        /// Gets the latest error that is reported by player.
        /// </summary>
        public EventArgs LastError
        {
            get
            {
                EventArgs lastError = null;

                if (this.playbackThread != null)
                {
                    lastError = this.playbackThread.EventsLog.PlaybackErrors.LastOrDefault();
                }

                return lastError;
            }
        }

        /// <summary>
        /// Gets the current position of the underlying media.
        /// </summary>
        public TimeSpan Position
        {
            get { return this.position; }
            private set
            {
                if (this.position != value)
                {
                    this.position = value;
                    this.ReportPropertyChanged("Position");
                }
            }
        }

        /// <summary>
        /// Gets or sets the active track (of a media type depending on the media being played like video track for a
        /// movie or track number for audio). For a DVD this can be a title, for CDs the track number. For videos this
        /// is usually 0 (only one track).
        /// </summary>
        public int CurrentTrack
        {
            get { return this.currentTrack; }
            private set
            {
                this.currentTrack = value;
                this.ReportPropertyChanged("CurrentTrack");
            }
        }

        /// <summary>
        /// Get the number of thread handling playback. Maximum is 3 (decoding, subtitle, read).
        /// </summary>
        public int ThreadCount
        {
            get { return this.threadCount; }
        }

        /// <summary>
        /// Gets a value indicating whether the player is busy (i.e. cannot accept any further incoming requests).
        /// </summary>
        /// <remarks>
        /// Here there are 3 thread when playing (decoding, subtitle, read), so busy is ThreadCount == 3
        /// </remarks>
        public bool IsBusy
        {
            get { return ThreadCount >= this.threadCountMaximum; }
        }

        /// <summary>
        /// Gets a value indicating whether any kind of seeking/scanning operation is supported for the current content.
        /// </summary>
        public bool CanSeek
        {
            get { return this.canSeek; }
            private set
            {
                if (this.canSeek != value)
                {
                    this.canSeek = value;
                    this.ReportPropertyChanged("CanSeek");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the jump into any position of the current content paused internally (if supported) is supported.
        /// </summary>
        public bool CanPauseForSeeking
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether frame stepping forward is supported.
        /// </summary>
        public bool CanFrameStepForward
        {
            get { return this.canFrameStepForward; }
            private set
            {
                if (this.canFrameStepForward != value)
                {
                    this.canFrameStepForward = value;
                    this.ReportPropertyChanged("CanFrameStepForward");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether frame stepping backward is supported.
        /// </summary>
        public bool CanFrameStepBackward
        {
            get { return this.canFrameStepBackward; }
            private set
            {
                if (this.canFrameStepBackward != value)
                {
                    this.canFrameStepBackward = value;
                    this.ReportPropertyChanged("CanFrameStepBackward");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether speed value of the player shall be used for cycling speed in the timeline.
        /// </summary>
        public bool ShallUsePlayerSpeedsAsSpeedCycle
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the list of all rendering modes available with the player.
        /// </summary>
        public IEnumerable<string> RenderingModes
        {
            get { return this.renderingModes; }
            private set
            {
                if (this.renderingModes != value)
                {
                    this.renderingModes = value;
                    this.ReportPropertyChanged("RenderingModes");
                }
            }
        }

        /// <summary>
        /// Gets the curernt rendering mode.
        /// </summary>
        public string RenderingMode
        {
            get { return this.renderingMode; }
            private set
            {
                if (this.renderingMode != value)
                {
                    this.renderingMode = value;
                    this.ReportPropertyChanged("RenderingMode");
                }
            }
        }

        /// <summary>
        /// Gets the list of video and embedded sound languages.
        /// </summary>
        public ObservableCollection<PlayerSettingViewModel> VideoLanguages
        {
            get { return this.videoLanguages; }
        }

        public ObservableCollection<object> Subtitles
        {
            get { return this.videoSubtitles; }
        }

        /// <summary>
        /// Gets the value how the player renders its output.
        /// </summary>
        public RenderingTargetType TargetType { get { return this.targetType; } }

        /// <summary>
        /// Gets the target window that is used by the player to paint its output.
        /// </summary>
        public IntPtr TargetWindow
        {
            get { return this.targetWindow; }
            set
            {
                if (this.targetWindow != value)
                {
                    this.targetWindow = value;
                    this.SetVideoWindow(this.targetWindow);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value how big the area is on which rendering is done
        /// </summary>
        public Size DisplayArea
        {
            get { return this.displayArea; }
            set
            {
                if (this.displayArea != value)
                {
                    this.displayArea = value;
                    this.SetDisplayArea(this.displayArea);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether repeat function is active or not.
        /// </summary>
        public bool IsRepeatActive
        {
            get
            {
                IPlaybackThread pbThread = this.playbackThread;
                if (pbThread != null)
                {
                    this.isRepeatActive = pbThread.IsRepeatActive;
                }
                return this.isRepeatActive;
            }
            set
            {
                IPlaybackThread pbThread = this.playbackThread;
                this.isRepeatActive = value;
                if (pbThread != null)
                {
                    pbThread.IsRepeatActive = value;
                }
            }
        }

        /// <summary>
        /// Gets the current frame
        /// </summary>
        public double FrameRate
        {
            get { return this.frameRate; }
            private set
            {
                if (this.frameRate != value)
                {
                    this.frameRate = value;
                    this.ReportPropertyChanged("FrameRate");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can rotate video.
        /// </summary>
        public bool CanRotateVideo { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the video is rotated.
        /// </summary>
        public bool IsVideoRotated
        {
            get { return this.isVideoRotated; }
            private set
            {
                if (this.isVideoRotated != value)
                {
                    this.isVideoRotated = value;
                    this.ReportPropertyChanged("IsVideoRotated");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the subtitle list has been rebuilt.
        /// </summary>
        public bool IsSubtitlesChanged { get; set; }

        /// <summary>
        /// Resumes playback of the current content.
        /// </summary>
        public void Play()
        {
            this.LastRequestedSpeed = 1.0;
            IPlaybackThread pbThread = this.playbackThread;
            if (pbThread != null)
            {
                pbThread.BeginPlay();
            }
        }

        /// <summary>
        /// Pauses playback of the current content.
        /// </summary>
        public void Pause()
        {
            IPlaybackThread pbThread = this.playbackThread;
            if (pbThread != null)
            {
                pbThread.BeginPause();
            }
        }

        public void CancelFrameStepping()
        {
            IPlaybackThread pbThread = this.playbackThread;
            if (pbThread != null)
            {
                pbThread.BeginCancelFrameStepping();
            }
        }

        public void FrameStepForward()
        {
            IPlaybackThread pbThread = this.playbackThread;
            if (pbThread != null)
            {
                pbThread.BeginFrameStepGoForward();
            }
        }

        public void FrameStepBackward()
        {
            IPlaybackThread pbThread = this.playbackThread;
            if (pbThread != null)
            {
                pbThread.BeginFrameStepGoBackward();
            }
        }

        /// <summary>
        /// Stops the current playback.
        /// </summary>
        /// <returns>A handle that is signaled when the playback thread has been released, or null.</returns>
        public EventWaitHandle Stop()
        {
            IPlaybackThread oldThread = Interlocked.Exchange(ref this.playbackThread, null);
            this.Reset(null, MediaPlayerState.Ready);
            if (oldThread != null)
            {
                if (oldThread is HDRPlaybackThread)
                {
                    return (oldThread as HDRPlaybackThread).Reset();
                }
                return oldThread.BeginDispose();
            }
            return null;
        }

        public void IncreasePositionBy(TimeSpan time)
        {
            IPlaybackThread pbThread = this.playbackThread;
            if (pbThread != null)
            {
                pbThread.IncreasePositionBy(time);
            }
        }

        public void Seek(TimeSpan newPosition)
        {
            IPlaybackThread pbThread = this.playbackThread;
            if (pbThread != null)
            {
                pbThread.BeginSeek(newPosition);
            }
        }

        public void Seek(TimeSpan newPosition, bool paused)
        {
            IPlaybackThread pbThread = this.playbackThread;
            if (pbThread != null)
            {
                pbThread.BeginSeek(newPosition);
            }
        }

        /// <summary>
        /// Starts playback of the given media URI.
        /// </summary>
        /// <param name="mediaUri">The media URI to be played.</param>
        public void Play(Uri mediaUri)
        {
            this.sourceUri = mediaUri;
            this.Play(mediaUri, TimeSpan.Zero, false, 0, false, false, false, new NeMF.HDRMetaData(), false, false);
        }

        /// <summary>
        /// Starts playback of the given media URI.
        /// </summary>
        /// <param name="mediaUri">The media URI to be played.</param>
        /// <param name="startPosition">Video startPoint to jump at a certain position.</param>
        public void Play(Uri mediaUri, TimeSpan startPosition)
        {
            this.sourceUri = mediaUri;
            this.LastRequestedSpeed = 1.0;
            this.StartPosition = startPosition;
            this.StartPlayback(mediaUri, "NMPC.SourceType.File..{33E82F21-E596-4dce-B21E-9E6E38DCE7A9}", startPosition, false, 0, false, false, false, new NeMF.HDRMetaData());
        }

        public void Play(Uri mediaUri, TimeSpan startPosition, bool isPaused)
        {
            this.sourceUri = mediaUri;
            this.LastRequestedSpeed = 1.0;
            this.StartPosition = startPosition;
            this.StartPlayback(mediaUri, "NMPC.SourceType.File..{33E82F21-E596-4dce-B21E-9E6E38DCE7A9}", startPosition, isPaused, 0, false, false, false, new NeMF.HDRMetaData());
        }

        public void Play(Uri mediaUri, TimeSpan startPosition, bool isPaused, int videoRotation, bool isHighDefinitionUpscaleEnabled, bool isFrameRateOptimizationEnabled, bool isAutoColorEnabled, NeMF.HDRMetaData HDRMetadata, bool isHDR, bool isPlaybackWithSuperResolution)
        {
            this.sourceUri = mediaUri;
            this.LastRequestedSpeed = 1.0;
            this.StartPlayback(mediaUri, "NMPC.SourceType.File..{33E82F21-E596-4dce-B21E-9E6E38DCE7A9}", startPosition, isPaused, videoRotation, isHighDefinitionUpscaleEnabled, isFrameRateOptimizationEnabled, isAutoColorEnabled, HDRMetadata,isHDR, isPlaybackWithSuperResolution);
        }

        /// <summary>
        /// Start playing the active timeline.
        /// If there is already a playback in progress, then, this function will be equivalent to play()
        /// </summary>
        /// A playlist should be set before calling this function.
        public void PlayTimeline(TimeSpan startPosition)
        {
            this.LastRequestedSpeed = 1.0;
            this.StartPosition = startPosition;

            IPlaybackThread pbThread = this.playbackThread;
            if (pbThread != null)
            {
                pbThread.BeginSeek(startPosition);
                pbThread.BeginPlay();
            }
            else
            {
                this.StartPlayback(null, "NMPC.SourceType.Timeline..{319C2CF0-284E-4efb-9647-87C6DB610A5C}", startPosition, false, 0, false, false, false, new NeMF.HDRMetaData());
            }
        }

        /// <summary>
        /// Start playing the active timeline.
        /// If there is already a playback in progress, then, this function will be equivalent to play()
        /// </summary>
        /// A playlist should be set before calling this function.
        public void PlayTimeline()
        {
            this.LastRequestedSpeed = 1.0;
            this.StartPosition = TimeSpan.Zero;
            IPlaybackThread pbThread = this.playbackThread;
            if (pbThread != null)
            {
                // Timeline is already played, so we just re-play it.
                pbThread.AddPostUpdatePositionAction(pbThread.Play);
            }
            else
            {
                this.StartPlayback(null, "NMPC.SourceType.Timeline..{319C2CF0-284E-4efb-9647-87C6DB610A5C}", TimeSpan.Zero, false, 0, false, false, false, new NeMF.HDRMetaData());
            }
        }

        public void SetPlaylist(IEnumerable<IUIMediaItem> mediaItems, int index)
        {

        }

        public void Next() { }

        public void Previous() { }

        public void SetPlayMode(string playMode) { }

        public void SetReferenceResolution(Size size)
        {
            IPlaybackThread pbThread = this.playbackThread;
            if (pbThread != null)
            {
                pbThread.SetReferenceResolution(size);
            }
        }

        /// <summary>
        /// Sets the current rendering mode.
        /// </summary>
        /// <param name="mode"></param>
        public void SetRenderingMode(string mode)
        {
            IPlaybackThread pbThread = this.playbackThread;
            this.sessionRenderingMode = mode;
            if (pbThread != null)
            {
                pbThread.SetRenderingMode(mode);
            }
        }

        public void SetDynamicRangeControl(string mode, int level)
        {
            IPlaybackThread pbThread = this.playbackThread;
            this.compressionLevel = level;
            this.dynamicRangeControl = mode;
            if (pbThread != null)
            {
                pbThread.SetDynamicRangeControl(mode, this.compressionLevel);
            }
        }

        public void SetAudioOutputMode(AudioOutputMode mode)
        {
            IPlaybackThread pbThread = this.playbackThread;
            this.audioOutputMode = mode;
            if (pbThread != null)
            {
                pbThread.SetAudioOutputMode(mode);
            }
        }

        public void SetAudioPostProcessing(bool isDisabled)
        {
            IPlaybackThread pbThread = this.playbackThread;
            this.isAudioPostProcessingDisabled = isDisabled;
            if (pbThread != null)
            {
                pbThread.SetAudioPostProcessing(isDisabled);
            }
        }

        public void SetVideoRenderer(string renderer)
        {
            IPlaybackThread pbThread = this.playbackThread;
            this.videoRenderer = renderer;
            if (pbThread != null)
            {
                pbThread.SetVideoRenderer(renderer);
            }
        }

        /// <summary>
        /// Accepts an integer greater or equals zero, representing the volume level - 100 means maximum.
        /// </summary>
        /// <param name="value"></param>
        public void SetVolume(double value)
        {
            IPlaybackThread pbThread = this.playbackThread;
            this.volume = value;
            if (CommonSettings.Instance.Volume != this.volume)
            {
                CommonSettings.Instance.Volume = this.volume;
                CommonSettings.Instance.Save(false);
            }
            if (pbThread != null)
            {
                pbThread.SetVolume(value);
            }

            this.ReportPropertyChanged("Volume");
        }

        /// <summary>
        /// Boolean, representing the mute status, true muted, false unmuted.
        /// </summary>
        /// <param name="value"></param>
        public void SetMute(bool value)
        {
            IPlaybackThread pbThread = this.playbackThread;
            this.mute = value;
            if (CommonSettings.Instance.Mute != this.mute)
            {
                CommonSettings.Instance.Mute = this.mute;
                CommonSettings.Instance.Save(false);
            }
            if (pbThread != null)
            {
                pbThread.SetMute(value);
            }

            this.ReportPropertyChanged("Mute");
        }

        public double Volume
        {
            get
            {
                return CommonSettings.Instance.Volume;
            }
        }

        public bool Mute
        {
            get
            {
                return CommonSettings.Instance.Mute;
            }
        }

        public bool CanSetVolume
        {
            get { return true; }
        }

        public bool HasVolume
        {
            get { return true; }
        }

        public bool CanMute
        {
            get { return true; }
        }

        public bool HasMute
        {
            get { return true; }
        }

        public void SetDeinterlacingMode(string mode)
        {
            IPlaybackThread pbThread = this.playbackThread;
            this.deinterlacingMode = mode;
            if (pbThread != null)
            {
                pbThread.SetDeinterlacing(mode);
            }
        }

        public void SetHardwareAcceleration(bool mode)
        {
            IPlaybackThread pbThread = this.playbackThread;
            this.hardwareAcceleration = mode;
            if (pbThread != null)
            {
                pbThread.SetHardwareAcceleration(mode);
            }
        }

        /// <summary>
        /// Request the given speed.
        /// </summary>
        /// <param name="newSpeed"></param>
        public void RequestSpeed(double newSpeed)
        {
            IPlaybackThread pbThread = this.playbackThread;
            if (pbThread != null)
            {
                this.LastRequestedSpeed = newSpeed;
                pbThread.BeginSetSpeed(newSpeed);
            }
        }

        private void SetDisplayArea(Size size)
        {
            IPlaybackThread pbThread = this.playbackThread;
            if (pbThread != null)
            {
                pbThread.SetDisplayArea(size);
            }
        }

        private void SetVideoWindow(IntPtr handle)
        {
            IPlaybackThread pbThread = this.playbackThread;
            if (pbThread != null)
            {
                pbThread.SetVideoWindow(handle);
            }
        }

        /// <summary>
        /// Sets the audio track.
        /// </summary>
        /// <param name="index"></param>
        public void SelectTrack(int index)
        {
            IPlaybackThread pbThread = this.playbackThread;
            if (pbThread != null)
            {
                this.currentTrack = index;
                pbThread.SetCurrentTrack(index);
            }
        }

        public void RotateVideo(bool clockwise)
        {
            IPlaybackThread pbThread = this.playbackThread;
            if (pbThread != null)
            {
                pbThread.BeginRotateVideo(clockwise);
            }
        }

        public void SetAutoColor(bool enabled)
        {
            IPlaybackThread pbThread = this.playbackThread;
            if (pbThread != null)
            {
                pbThread.BeginSetAutoColor(enabled);
            }
        }

        public void SetHighDefinitionUpscale(bool enabled)
        {
            IPlaybackThread pbThread = this.playbackThread;
            if (pbThread != null)
            {
                pbThread.BeginSetHighDefinitionUpscale(enabled);
            }
        }

        private void StartPlayback(object source, string sourceType, TimeSpan startPosition, bool isPaused, int videoRotation, bool isHighDefinitionUpscaleEnabled, bool isFrameRateOptimizationEnabled, bool isAutoColorEnabled, NeMF.HDRMetaData hDRMetaData, bool isHDR = false, bool isPlaybackWithSuperResolution = false)
        {
            if (Application.Current.MainWindow == null)
            {
                Trace.Fail("Invalid application state for playback");
                return;
            }

            this.State = MediaPlayerState.Loading;

            HwndSource win = (HwndSource)PresentationSource.FromDependencyObject(Application.Current.MainWindow);

            if (Environment.OSVersion.Version.Major == 6
                && Environment.OSVersion.Version.Minor == 1)
            {
                if (this.targetType == default(RenderingTargetType))
                {
                    win.CompositionTarget.RenderMode = RenderMode.Default;
                }
                else
                {
                    win.CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
                }
            }

            IntPtr windowHandle = win.Handle;

            new Thread(() =>
            {
                try
                {
                    Interlocked.Increment(ref threadCount);
                    this.ReportPropertyChanged("ThreadCount");
                    PlaybackThreadProc(windowHandle, source, sourceType, startPosition, isPaused, videoRotation, isHighDefinitionUpscaleEnabled, isFrameRateOptimizationEnabled, isAutoColorEnabled, hDRMetaData, isHDR, isPlaybackWithSuperResolution);
                }
                finally
                {
                    Interlocked.Decrement(ref threadCount);
                    this.ReportPropertyChanged("ThreadCount");
                }
            })
            { IsBackground = true }.Start();
        }

        /// <summary>
        /// Render thread. Should only be called instanced by StartPlayback.
        /// </summary>
        private void PlaybackThreadProc(IntPtr hwnd, object source, string sourceType, TimeSpan startPosition, bool isPaused, int videoRotation,
            bool isUpscaleEnabled, bool isFrameRateOptimizationEnabled, bool isAutoColorEnabled, NeMF.HDRMetaData hDRMetaData, bool isHDR, bool isPlaybackWithSuperResolution)
        {
            IPlaybackThread renderThread = null;
            IPlaybackThread oldThread = null;

            MHStackTrace.Instance.TraceMessage("begin PlaybackThreadProc");
            try
            {
                renderThread = HDRPlaybackThread.Instance;
                HDRPlaybackThread.Instance.SetOwner(this);

                if (renderThread == null)
                {
                    return;
                }

                // Reset state (stops any old playback)
                oldThread = Interlocked.Exchange(ref this.playbackThread, renderThread);
                duration = TimeSpan.FromSeconds(1);
                this.Reset(renderThread, MediaPlayerState.Loading);
                this.SetPosition(renderThread, startPosition);

                MediaPlayerSetupEventArgs setupEvent = new MediaPlayerSetupEventArgs
                {
                    WindowHandle = hwnd,
                    Source = source,
                    SourceType = sourceType,
                    StartPosition = startPosition,
                    IsPaused = isPaused,
                    RenderingMode = sessionRenderingMode,
                    DynamicRangeControl = dynamicRangeControl,
                    CompressionLevel = compressionLevel,
                    AudioOutputMode = audioOutputMode,
                    IsAudioPostProcessingDisabled = isAudioPostProcessingDisabled,
                    VideoRenderer = videoRenderer,
                    DeinterlacingMode = deinterlacingMode,
                    HardwareAcceleration = hardwareAcceleration,
                    Mute = mute,
                    Volume = volume,
                    VideoRotation = videoRotation,
                    IsHighDefinitionUpscaleEnabled = isUpscaleEnabled,
                    IsFrameRateOptimizationEnabled = isFrameRateOptimizationEnabled,
                    IsAutoColorEnabled = isAutoColorEnabled,
                    HDRMetadata = hDRMetaData,
                    IsPlaybackWithSuperResolution = isPlaybackWithSuperResolution
                };

                if (this.Setup != null)
                {
                    this.Setup(this, setupEvent);
                }

                renderThread.Setup(setupEvent);

                renderThread.IsRepeatActive = this.isRepeatActive;
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
                //Validate the catched exception, in particular in order to determine if the given exception comes from
                //internal playback error
                bool isInternalException = ex is InternalException;

                if (isInternalException || ex is InvalidOperationException || ex.IsIORelatedException() ||
                    ex.IsComException() || ex is TimeoutException || ex is AdvertisingSessionException ||
                    ex is AggregateException)
                {
                    Trace.TraceError("Playback thread failed: " + ex);

                    if (!isInternalException)
                    {
                        // One little difference. If there is no such source, we get an ArgumentException, but we want
                        // to track this error state in any case.
                        ReportPlaybackFailed(SetupExceptionToError(ex));
                    }

                    this.Stop();
                    this.Reset(null, MediaPlayerState.Error);
                }

                return;
            }
            finally
            {
                if (oldThread != null)
                {
                    if (oldThread is HDRPlaybackThread)
                    {
                        (oldThread as HDRPlaybackThread).Reset();
                    }
                    else
                    {
                        oldThread.Dispose();
                    }
                }
            }

            // If we reach here, setup was successful. Run method must be called here, because it blocks until playback is completed.
            renderThread.Run();
        }

        /// <summary>
        /// Reset state. After invoking this method the instance is idle again, ready to serve another playback start
        /// request.
        /// </summary>
        /// <param name="sender">The instance of the playback thread that deceased.</param>
        private void Reset(IPlaybackThread sender, MediaPlayerState newState)
        {
            this.SetSpeed(sender, 1.0);
            this.SetPosition(sender, TimeSpan.Zero);
            this.SetAvailableSpeeds(sender, Enumerable.Empty<double>());
            this.SetCanFrameStepBackward(sender, false);
            this.SetCanFrameStepForward(sender, false);
            this.SetCanRotateVideo(sender, false);
            this.SetCanSeek(sender, false);
            this.SetState(sender, newState);
            this.SetIsVideoRotated(sender, false);
        }

        /// <summary>
        /// Translate an exception that has been thrown while setting up playback into an error code.
        /// </summary>
        /// <param name="ex">The exception that occured while setting up playback.</param>
        /// <returns>An error code.</returns>
        private static PlaybackError SetupExceptionToError(Exception ex)
        {
            if (ex is FileNotFoundException || ex is DirectoryNotFoundException)
            {
                return PlaybackError.PlaybackStartFileNotFound;
            }

            if (ex is UnauthorizedAccessException)
            {
                return PlaybackError.PlaybackStartAccessDenied;
            }

            if (ex is IOException || ex is TimeoutException)
            {
                return PlaybackError.PlaybackStartFileLocked;
            }

            COMException comException = ex as COMException;
            if (comException != null && comException.ErrorCode == unchecked((int)PTTErrorNoAudioDevice))
            {
                return PlaybackError.PlaybackStartNoAudioDevice;
            }

            return PlaybackError.PlaybackStartFileCorrupt;
        }

        /// <summary>
        /// Report a property change.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        private void ReportPropertyChanged(string propertyName)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
                }
            }));
        }

        /// <summary>
        /// Report an error to view layer which occured during playback.
        /// </summary>
        /// <param name="eventArgs"></param>
        internal void ReportPlaybackFailed(PlaybackFailedEventArgs eventArgs)
        {
            if (this.playbackThread != null)
            {
                this.playbackThread.EventsLog.ErrorReported = DateTime.Now;
                this.playbackThread.EventsLog.PlaybackErrors.Add(eventArgs);
            }

            Dispatcher.Invoke(() =>
            {
                if (this.PlaybackFailed != null)
                {
                    this.PlaybackFailed(this, eventArgs);
                }
            });
        }

        /// <summary>
        /// Report an error to view layer which occured during playback.
        /// </summary>
        /// <param name="error"></param>
        internal void ReportPlaybackFailed(PlaybackError error, string fileName)
        {
            this.ReportPlaybackFailed(new PlaybackFailedEventArgs(error, fileName));
        }

        /// <summary>
        /// Report an error to view layer which occured during playback.
        /// </summary>
        /// <param name="error"></param>
        internal void ReportPlaybackFailed(PlaybackError error, Guid contentGuid)
        {
            this.ReportPlaybackFailed(new PlaybackFailedEventArgs(error, contentGuid));
        }

        /// <summary>
        /// Report an error to view layer which occured during playback.
        /// </summary>
        /// <param name="error"></param>
        internal void ReportPlaybackFailed(PlaybackError error)
        {
            this.ReportPlaybackFailed(new PlaybackFailedEventArgs(error));
        }

        #region Player callbacks
        internal void ClearSurface(IPlaybackThread sender)
        {
            if (ReferenceEquals(sender, this.playbackThread) || this.playbackThread == null)
            {
                try
                {
                    Dispatcher.Invoke(
                        new Action(() =>
                        {
                            this.surface.Lock();
                            this.playbackLog.SetLastClearSurface(DateTime.Now);
                            this.surface.SetBackBuffer(D3DResourceType.IDirect3DSurface9, IntPtr.Zero);
                            this.surface.Unlock();
                        }));
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.TraceMessage(ex.Message);
                }
            }
        }

        internal void SetState(IPlaybackThread sender, MediaPlayerState value)
        {
            if (ReferenceEquals(sender, this.playbackThread))
            {
                this.State = value;
            }
        }

        internal void SetSpeed(IPlaybackThread sender, double value)
        {
            if (ReferenceEquals(sender, this.playbackThread))
            {
                this.Speed = value;
            }
        }

        internal void SetLastRequestedSpeed(IPlaybackThread sender, double value)
        {
            if (ReferenceEquals(sender, this.playbackThread))
            {
                this.LastRequestedSpeed = value;
            }
        }

        internal void SetAvailableSpeeds(IPlaybackThread sender, IEnumerable<double> value)
        {
            if (ReferenceEquals(sender, this.playbackThread))
            {
                this.AvailableSpeeds = value;
            }
        }

        internal void SetVideoLanguages(IPlaybackThread sender, IEnumerable<AudioStreamInformation> languages)
        {
            if (ReferenceEquals(sender, this.playbackThread))
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.VideoLanguages.Clear();
                    var selectedIndex = languages.FindIndex(item => item.IsHDAudio == false);

                    // Two entries that only differ by their index are the same insofar as changing a track is a no-op anyway.
                    var index = 0;
                    foreach (var language in languages)
                    {
                        int idx = index;
                        var settingModelItem = new PlayerSettingViewModel
                        {
                            Title = language.AudioLanguage,
                            IsChecked = idx == selectedIndex,
                            Command = new GenericCommand
                            {
                                //hook button to select the item of selection change
                                CanExecuteCallback = (object model) =>
                                    {
                                        // disable hd audio codec in setting menu
                                        return !language.IsHDAudio;
                                    },
                                ExecuteCallback = (object model) =>
                                {
                                    sender.SelectVideoLanguage(idx);
                                }
                            }
                        };
                        this.VideoLanguages.Add(settingModelItem);
                        index++;
                    }
                }));
            }
        }

        internal void SetSubtitles(IPlaybackThread sender, IEnumerable<string> subtitles, int currentSubtitleIndex, bool isInit)
        {
            if (ReferenceEquals(sender, this.playbackThread))
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        this.Subtitles.Clear();
                        IsSubtitlesChanged = false;
                        if (isInit)
                        {
                            ReportPropertyChanged("IsSubtitlesChanged");
                        }
                        int index = 0;
                        // add file subtitle menu
                        var openFileSettingItem = new PlayerSettingViewModel
                        {
                            Title = Strings.IDS_OPEN_SUBTITLE,
                            Command = new GenericCommand
                            {
                                //hook button to select the item of selection change
                                ExecuteCallback = (object model) =>
                                {
                                    // to avoid callback terminating mouse idle fading
                                    MouseCursorFader.IsOpenDialogOpen = true;
                                    // cached path is sometimes invalid
                                    if (string.IsNullOrEmpty(lastOpenFileDialogPath) || Directory.Exists(lastOpenFileDialogPath) == false)
                                    {
                                        lastOpenFileDialogPath = @"C:\";
                                    }
                                    System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                                    openFileDialog.InitialDirectory = lastOpenFileDialogPath;
                                    openFileDialog.Filter = Strings.IDS_SUBTITLE_FILES + "(*.srt;*.sub;*.ass;*.ssa;*.vtt;*.smi;*.ttml;*.idx)|*.srt;*.sub;*.ass;*.ssa;*.vtt;*.smi;*.ttml;*.idx";
                                    openFileDialog.ValidateNames = true;
                                    openFileDialog.CheckPathExists = true;
                                    openFileDialog.CheckFileExists = true;
                                    openFileDialog.Multiselect = true;
                                    if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                    {
                                        // Open document
                                        List<string> names = openFileDialog.FileNames.ToList<string>();
                                        bool isNeedParserSubtitle = false;

                                        foreach (string name in names)
                                        {
                                            if (string.IsNullOrEmpty(name))
                                            {
                                                continue;
                                            }
                                            if (LoadExternalSubpictures(name))
                                            {
                                                isNeedParserSubtitle = true;
                                            }
                                        }
                                        if (isNeedParserSubtitle)
                                        {
                                            ParserSubtitles();
                                        }
                                        var firstName = names.FirstOrDefault();
                                        if (string.IsNullOrEmpty(firstName) == false)
                                        {
                                            lastOpenFileDialogPath = Path.GetDirectoryName(firstName);
                                        }
                                    }
                                    MouseCursorFader.IsOpenDialogOpen = false;
                                }
                            }
                        };
                        this.Subtitles.Add(openFileSettingItem);

                        if (!subtitles.IsNullOrEmpty())
                        {
                            index++;
                            // No subtitles
                            var noSubtitleModelItem = new PlayerSettingViewModel
                            {
                                Title = Strings.IDS_NOSUBTITLE,
                                Command = new GenericCommand
                                {
                                    ExecuteCallback = (object model) =>
                                    {
                                        sender.SetNoSubtitle();
                                    }
                                },
                                IsChecked = currentSubtitleIndex == -1,
                                ToolTip = Strings.IDS_TOOLTIP_NO_SUBTITLE
                            };
                            this.Subtitles.Add(noSubtitleModelItem);
                        }
                        foreach (string subtitle in subtitles)
                        {
                            int idx = index++;
                            // Menu indices of the subtitles start from 1.
                            var subtitleModelItem = new PlayerSettingViewModel
                            {
                                Title = subtitle,
                                Command = new GenericCommand
                                {
                                    ExecuteCallback = (object model) =>
                                    {
                                        SelecSubtitle(sender, idx);
                                    }
                                },
                                IsChecked = currentSubtitleIndex == idx - 1
                            };
                            this.Subtitles.Add(subtitleModelItem);
                        }

                        //Add subtitle offset menu option
                        if (this.playbackThread != null && subtitles.Count() > this.playbackThread.MainSubtitleCount)
                        {
                            var openSubtitleOffsetItem = new PlayerSettingViewModel
                            {
                                Title = Strings.IDS_SUBTITLE_OFFSET,
                                Command = new GenericCommand
                                {
                                    ExecuteCallback = (object model) =>
                                    {
                                        //Send a subtitle offset event
                                        SendOffsetSubtitleEvent();
                                    }
                                }
                            };
                            this.Subtitles.Add(openSubtitleOffsetItem);
                        }

                        IsSubtitlesChanged = true;
                        if (isInit)
                        {
                            ReportPropertyChanged("IsSubtitlesChanged");
                        }
                    }
                    catch (Exception EX)
                    {
                        MHStackTrace.Instance.Trace(EX);
                    }
                    // init subtitle state and show message when set subtitle language
                    if (!isInit && subtitles.Count() > 0)
                    {
                        SetSelectedSubtitle(subtitles.Count());
                    }
                }));
            }
        }

        /// <summary>
        /// Send a subtitle offset event
        /// </summary>
        private void SendOffsetSubtitleEvent()
        {
            if (OffsetSubtitleEvent != null)
            {
                this.OffsetSubtitleEvent(this, null);
            }
        }

        /// <summary>
        /// Select a subtitle.
        /// </summary>
        /// <param name="index"></param>
        public void SetSelectedSubtitle(int index)
        {
            if (playbackThread == null) return;
            if (index < 0)
            {
                playbackThread.SetNoSubtitle();
            }
            else
            {
                //Get the correct subtitle index, because there is an external subtitle option
                SelecSubtitle(this.playbackThread, index);
            }
        }

        /// <summary>
        /// delay subtitle time in play mode
        /// </summary>
        /// <param name="delayTime"></param>
        public void OffsetSubtitle(int delayTime)
        {
            this.playbackThread.OffsetSubtitle(delayTime);
        }

        /// <summary>
        /// Check whether input playing external subtitles
        /// </summary>
        /// <returns></returns>
        public bool HasExternalSubtitles()
        {
            return this.Subtitles.Count - 2 > this.playbackThread.MainSubtitleCount;
        }

        private void SelecSubtitle(IPlaybackThread sender, Int32 index)
        {
            // Menu indices start from 1, the playback thread counts from 0.
            sender.SelectSubtitle(index - 1);
        }

        internal void SetDuration(IPlaybackThread sender, TimeSpan value)
        {
            if (ReferenceEquals(sender, this.playbackThread))
            {
                this.Duration = value;
            }
        }

        internal void SetPosition(IPlaybackThread sender, TimeSpan value)
        {
            if (ReferenceEquals(sender, this.playbackThread))
            {
                this.Position = value;
            }
        }

        internal void SetCurrentTrack(IPlaybackThread sender, int value)
        {
            if (ReferenceEquals(sender, this.playbackThread))
            {
                this.CurrentTrack = value;
            }
        }

        internal void SetCanSeek(IPlaybackThread sender, bool value)
        {
            if (ReferenceEquals(sender, this.playbackThread))
            {
                this.CanSeek = value;
            }
        }

        internal void SetCanFrameStepForward(IPlaybackThread sender, bool value)
        {
            if (ReferenceEquals(sender, this.playbackThread))
            {
                this.CanFrameStepForward = value;
            }
        }

        internal void SetCanFrameStepBackward(IPlaybackThread sender, bool value)
        {
            if (ReferenceEquals(sender, this.playbackThread))
            {
                this.CanFrameStepBackward = value;
            }
        }

        internal void SetRenderingModes(IPlaybackThread sender, IEnumerable<string> available)
        {
            if (ReferenceEquals(sender, this.playbackThread))
            {
                this.RenderingModes = available;
            }
        }

        internal void SetRenderingMode(IPlaybackThread sender, string current)
        {
            if (ReferenceEquals(sender, this.playbackThread))
            {
                if (this.RenderingMode == current)
                {
                    this.ReportPropertyChanged("RenderingMode");
                }
                this.RenderingMode = current;
            }
        }

        internal void SetCurrentFrameRate(IPlaybackThread sender, double value)
        {
            if (ReferenceEquals(sender, this.playbackThread))
            {
                this.FrameRate = value;
            }
        }

        internal void SetCanRotateVideo(IPlaybackThread sender, bool value)
        {
            if (ReferenceEquals(sender, this.playbackThread))
            {
                this.CanRotateVideo = value;
            }
        }

        internal void SetIsVideoRotated(IPlaybackThread sender, bool value)
        {
            if (ReferenceEquals(sender, this.playbackThread))
            {
                this.IsVideoRotated = value;
            }
        }

        public bool IsSuperResolutionSupported { get; set; }

        internal void SetSuperResolutionSupported(IPlaybackThread sender, bool isSupported)
        {
            if (ReferenceEquals(sender, this.playbackThread))
            {
                this.IsSuperResolutionSupported = isSupported;
                ReportPropertyChanged("IsSuperResolutionSupported");
            }
        }

        internal void Stop(IPlaybackThread sender)
        {
            IPlaybackThread oldThread = Interlocked.CompareExchange(ref playbackThread, null, sender);
            if (sender is HDRPlaybackThread)
            {
                (sender as HDRPlaybackThread).Reset();
            }
            else
            {
                sender.Dispose();
            }
            if (oldThread != null || playbackThread == null)
            {
                this.Reset(null, MediaPlayerState.Ready);
            }
        }

        internal void RenderSurface(IPlaybackThread sender, object pSurface)
        {
            if (ReferenceEquals(sender, this.playbackThread))
            {
                sender.EventsLog.LastRenderSurface = DateTime.Now;

                IntPtr surfacePtr = Marshal.GetIUnknownForObject(pSurface);

                Dispatcher.Invoke(new Action(() =>
                {
                    this.surface.Lock();
                    sender.EventsLog.UpdateLastSetBackBufferTo(DateTime.Now);
                    this.surface.SetBackBuffer(D3DResourceType.IDirect3DSurface9, surfacePtr);
                    this.surface.AddDirtyRect(new Int32Rect(0, 0, this.surface.PixelWidth, this.surface.PixelHeight));
                    this.surface.Unlock();
                    Marshal.Release(surfacePtr);
                    Marshal.FinalReleaseComObject(pSurface);
                    sender.EventsLog.LastReleasedSurface = DateTime.Now;
                }), DispatcherPriority.Render);
            }
        }

        /// <summary>
        /// Add a given subtitle file to media file
        /// </summary>
        /// <param name="mediaPath"></param>
        public bool LoadExternalSubpictures(string mediaPath)
        {
            var pbThread = this.playbackThread;
            if (pbThread != null)
            {
                return pbThread.LoadExternalSubpictures(mediaPath);
            }

            return false;
        }

        /// <summary>
        /// Parse and add subtitle tracks to current track
        /// </summary>
        public void ParserSubtitles()
        {
            IPlaybackThread pbThread = this.playbackThread;
            if (pbThread != null)
            {
                pbThread.ParserSubtitles();
            }
        }

        #endregion Player callbacks

        /// <summary>
        /// Dispose resource.
        /// </summary>
        public void Dispose()
        {
            Trace.TraceInformation(string.Format(CultureInfo.CurrentCulture, "Player.Dispose() - state was={0}", this.State));

            this.Stop(); // must be stopped manually when Dispose called explicitly
        }

        public int ThreadCountMaximum
        {
            get { return this.threadCountMaximum; }
        }

    }
}

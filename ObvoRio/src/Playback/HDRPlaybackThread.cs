/*
 * Drives playback of one local media file through a NeMF player object, with a separate NeMF
 * source object for reading duration and audio stream details. Commands from other threads are
 * queued onto the dispatcher captured by SetOwner. Seek, speed and resize requests are only stored
 * there and are applied by a 0.1 second timer that Run starts before entering the dispatcher loop.
 * Setup opens the file, binds the video window, starts or pauses playback, then publishes audio
 * tracks, subtitles and speeds to the owning Player. BeginDispose or Reset stop playback on the
 * dispatcher thread and shut that dispatcher down.
 */
using ObvoRio.Helper;
using ObvoRio.Properties;
using Ellemex.Framework.Wpf;
using EvdaZa;
using EvdaZa.Extensions;
using EvdaZa.Helper;
using NeMF;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace ObvoRio.Playback
{
    /// <summary>
    /// Represents playback information that is kept in the playback thread.
    /// </summary>
    internal class HDRPlaybackThread : IPlaybackThread, IDisposable, NeMFEvent, INeMFEvent
    {
        #region Private fields

        /// <summary>
        /// Player used for opening, rendering, seeking, rate and subtitle control. It is created in
        /// the constructor, recreated by CheckHDRSupported when null, and set to null by
        /// ReleaseMediaPlayback. Setup reuses the same object for each new file after shutting down
        /// the previous session.
        /// </summary>
        private INeMFPlayer neMFPlayer = null;

        /// <summary>
        /// Separate reader for file-level information such as duration, audio stream count, stream
        /// names and codec types. Setup and IsAudioSupported both open a media path on it, so it
        /// reflects whichever file was opened last.
        /// </summary>
        private INeMFSource neMFSource = null;

        /// <summary>
        /// Playback dispatcher.
        /// </summary>
        private Dispatcher threadDispatcher;

        /// <summary>
        /// Playback thread owner.
        /// </summary>
        private Player owner;

        /// <summary>
        /// Supported predefined speed values.
        /// </summary>
        private static readonly IEnumerable<double> predefinedSpeeds = new[] { 1.0, 2.0, 3.0, 18.0, 60.0 };

        /// <summary>
        /// Shared instance.
        /// </summary>
        private static HDRPlaybackThread instance;

        /// <summary>
        /// Source prepared for playback.
        /// </summary>
        private object sourceToCleanup;

        /// <summary>
        /// Event for logging the events that took place in this object. Used when troubleshooting
        /// crashes in the playback thread.
        /// </summary>
        private PlaybackThreadEvents threadEventsLog = new PlaybackThreadEvents();

        /// <summary>
        /// Position requested by application.
        /// </summary>
        private TimeSpan? seekingPosition;

        /// <summary>
        /// Playback speed requested by application.
        /// </summary>
        private double? requestedSpeed;

        /// <summary>
        /// Timer for updatint the playback position.
        /// </summary>
        private DispatcherTimer updateTimer;

        /// <summary>
        /// Rendering modes that the playback supports.
        /// </summary>
        private IEnumerable<string> renderingModes = new List<string>();

        /// <summary>
        /// Size to which the display area should be made.
        /// </summary>
        private Size? displayArea = null;

        /// <summary>
        /// Playback duration.
        /// </summary>
        private TimeSpan duration;

        /// <summary>
        /// Track the task started.
        /// </summary>
        private readonly List<DispatcherTask> tasks = new List<DispatcherTask>();

        /// <summary>
        /// Composite format string used when an audio stream has no name; {0} receives the 1-based
        /// stream number, so a format such as "Audio {0}" gives "Audio 2" for the second stream.
        /// </summary>
        private string defaultAudioTrackName = string.Empty;
        /// <summary>
        /// Composite format string for subtitle tracks without a usable language; {0} receives how
        /// many unnamed entries have been seen so far, as counted by GetSubtitleLanguageCount.
        /// </summary>
        private string defaultSubtitleName = string.Empty;

        /// <summary>
        /// queue of update position actions.
        /// </summary>
        private readonly Queue<Action> postUpdatePositionActionQueue = new Queue<Action>();

        /// <summary>
        /// Source of the current file, stored by MediaPlaybackInitialize before InitializeSubtitles
        /// runs, because TryGetLocalPath reads it to find the file whose folder is scanned.
        /// </summary>
        private Uri sourceUri;

        /// <summary>
        /// Number of subtitle tracks embedded in the media file itself. These take the first
        /// indices of the player's subtitle track list and externally loaded files come after them.
        /// ParserSubtitles splits the list on this count, and LoadExternalSubpictures offsets
        /// external positions by it.
        /// </summary>
        private int mainSubtitleCount;

        /// <summary>
        /// Number of OffsetSubtitle requests queued but not yet finished. It is incremented on the
        /// calling thread and decremented on the playback thread through Interlocked, so that only
        /// the newest pending delay is sent to the player.
        /// </summary>
        private int offsetSubtitleCount;

        private bool disposed;

        /// <summary>
        /// Set by OnErrorOccured and cleared at the start of each Setup. The polling loops in Setup
        /// and Play check it, so a reported error ends the wait for the Opened state.
        /// </summary>
        private bool isFaied;

        #endregion Private fields


        /// <summary>
        /// Is the repeat playback option active.
        /// </summary>
        public bool IsRepeatActive { get; set; }

        #region Subtitle property

        /// <summary>
        /// External subtitle files already handed to the player, in the order they were added. A
        /// file's position here plus mainSubtitleCount gives its place among the player's subtitle
        /// tracks. InitializeSubtitles replaces it with an empty list for each new file.
        /// </summary>
        private IList<FileInfo> subtitleFiles = new List<FileInfo>();
        /// <summary>
        /// Position in subtitleFiles of a file passed again to LoadExternalSubpictures that was
        /// already loaded, or -1 when there is none. It is reset at the start of each call.
        /// </summary>
        private int externalSubtitleIndex = -1;

        /// <summary>
        /// Event for logging the events that took place in this object. Used when troubleshooting
        /// crashes in the playback thread.
        /// </summary>
        public PlaybackThreadEvents EventsLog
        {
            get
            {
                return this.threadEventsLog;
            }
        }

        /// <summary>
        /// Local path of the current file, set by InitializeSubtitles and read by its queued step
        /// that checks for embedded Matroska subtitles and loads them.
        /// </summary>
        private string mediaFilePath = string.Empty;

        /// <summary>
        /// Is HDR playback supported.
        /// </summary>
        public bool? IsHDRSupported { get; set; }

        /// <summary>
        /// Manual-reset event that starts signalled. PlaybackStop resets it while stopping and sets
        /// it again on success or failure. Setup waits on it so a new file is not opened while a
        /// stop is in progress. BeginDispose disposes it and sets it to null only on the path where
        /// no dispatcher was captured.
        /// </summary>
        private EventWaitHandle stopEvent = new ManualResetEvent(true);

        #endregion Subtitle property

        /// <summary>
        /// Gets the shared instance.
        /// </summary>
        public static HDRPlaybackThread Instance
        {
            // Lazily creates the shared instance. The Application.Exit subscription is queued on
            // the application's dispatcher instead of being made inline, so it is attached on the
            // UI thread after this getter returns.
            get
            {
                if (instance == null)
                {
                    EllemexApplication.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Application.Current.Exit += Application_Exit;
                    }));
                    instance = new HDRPlaybackThread();
                }
                return instance;
            }
        }

        /// <summary>
        /// Disposes the shared instance when the application exits. Any exception is traced and
        /// swallowed so that shutdown continues.
        /// </summary>
        private static void Application_Exit(object sender, ExitEventArgs e)
        {
            try
            {
                Instance.Dispose();
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.TraceMessage(ex.Message);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HDRPlaybackThread"/> class.
        /// </summary>
        internal HDRPlaybackThread()
        {
            if (neMFPlayer == null)
            {
                neMFPlayer = new NeMFPlayerClass();
            }
            if (neMFSource == null)
            {
                neMFSource = new NeMFSourceClass();
            }
        }
        /// <summary>
        /// Set owner
        /// </summary>
        /// <param name="playOwner"></param>
        public void SetOwner(Player playOwner)
        {
            // Must be called on the thread that later calls Run, because it captures that thread's
            // dispatcher and every BeginInvoke in this class queues to it. Until it is called,
            // queued commands return null and are dropped, and TrySetThreadIdentifier cannot name
            // the thread.
            this.owner = playOwner;
            this.threadDispatcher = Dispatcher.CurrentDispatcher;
            // When the dispatcher loop finishes shutting down, the owner is asked to clear the
            // rendering surface.
            this.threadDispatcher.ShutdownFinished += threadDispatcher_ShutdownFinished;
        }

        /// <summary>
        /// Checks the hardware is supported for HDR
        /// </summary>
        /// <param name="width">Specifies the width of the frame</param>
        /// <param name="height">Specifies the height of the frame</param>
        /// <param name="frameRateNumerator">Specifies the frame rate as a fraction: the numerator of the fraction.</param>
        /// <param name="frameRateDenominator">Specifies the frame rate as a fraction: the denominator of the fraction</param>
        /// <returns>Return true if the hardware is supported, otherwise false</returns>
        public bool CheckHDRSupported(uint width, uint height, uint frameRateNumerator, uint frameRateDenominator)
        {
            // The player may have been released by ReleaseMediaPlayback, so it is recreated here
            // before hardware support is queried.
            if (neMFPlayer == null)
            {
                neMFPlayer = new NeMFPlayerClass();
            }
            // A positive result from the hardware check counts as supported. The outcome is cached
            // in IsHDRSupported, which SetVideoWindow and Setup use to choose between hardware and
            // software decoding.
            if (neMFPlayer.HWASupportCheck(width, height, frameRateNumerator, frameRateDenominator) > 0)
            {
                IsHDRSupported = true;
            }
            else
            {
                IsHDRSupported = false;
            }
            return IsHDRSupported.Value;
        }
        /// <summary>
        /// Checks the audio is supported for HDR.
        /// </summary>
        /// <param name="sourceFile">file path.</param>
        /// <returns>Return true if its supported, otherwise false.</returns>
        public bool IsAudioSupported(string sourceFile)
        {
            // Runs on the caller's thread and reopens the shared source object on the given file.
            // It returns false as soon as one audio stream reports a codec type value below 8.
            // Otherwise it returns true, which includes a file with no audio streams at all.
            neMFSource.OpenURL(sourceFile);
            uint audioCount = Convert.ToUInt32(this.neMFSource.GetFileInfo(NeMFMediaInfoKey.NeMF_AudioStreamNum), CultureInfo.InvariantCulture);
            bool isNotSupportAudioCodec = false;//false: audio is suppert.
            for (uint audioIndex = 0; audioIndex < audioCount; audioIndex++)
            {
                var codecType = Convert.ToUInt32(this.neMFSource.GetAudioStreamInfo(audioIndex, NeMFMediaInfoKey.NeMF_Audio_CodecType), CultureInfo.InvariantCulture);
                if (codecType < 8)
                {
                    isNotSupportAudioCodec = true;
                    break;
                }
            }
            return !isNotSupportAudioCodec;
        }
        private void threadDispatcher_ShutdownFinished(object sender, EventArgs e)
        {
            this.threadEventsLog.DispatcherShutdownFinished = DateTime.Now;
            this.owner.ClearSurface(this);
        }

        /// <summary>
        /// Sets the reference resolution to which the native aspect ratio is calculated from.
        /// </summary>
        /// <param name="size">Reference resolution</param>
        public void SetReferenceResolution(Size size)
        {
            // Queued to the playback thread. A zero width is accepted, but the height must be
            // positive. Convert.ToUInt32 rounds each dimension to the nearest integer, so 1279.6
            // by 720 resizes the player to 1280 by 720. COM errors from the player are ignored.
            this.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (size.Width >= 0 && size.Height > 0)
                    {
                        this.neMFPlayer.Resize(Convert.ToUInt32(size.Width), Convert.ToUInt32(size.Height));
                    }
                }
                catch (COMException)
                {
                }
            }));
        }

        /// <summary>
        /// Sets the display area size.
        /// </summary>
        /// <param name="size">New size the the area should be resized to.</param>
        public void SetDisplayArea(Size size)
        {
            // Only records the size. The next timer tick resizes the player and clears the field,
            // so several calls within one 0.1 second interval produce a single resize to the last
            // size.
            this.BeginInvoke(new Action(() =>
            {
                this.displayArea = size;
            }));
        }

        /// <summary>
        /// Sets the rendering mode into use.
        /// </summary>
        /// <param name="mode">Rendering mode name.</param>
        public void SetRenderingMode(string mode)
        {

        }

        /// <summary>
        /// Set playback volume
        /// </summary>
        /// <param name="volume"></param>
        public void SetVolume(double volume)
        {
            // While the global mute setting is on, volume changes are not sent to the player, so
            // adjusting the volume cannot make a muted player audible. SetMute(false) later
            // applies CommonSettings.Instance.Volume.
            if (CommonSettings.Instance.Mute) return;
            this.BeginInvoke(new Action(() =>
            {
                try
                {
                    this.neMFPlayer.SetVolume((float)volume);
                }
                catch (Exception ex)
                {

                }
            }));
        }

        /// <summary>
        /// Sets the mute state active or inactive.
        /// </summary>
        /// <param name="mute">True if mute is active.</param>
        public void SetMute(bool mute)
        {
            this.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (mute)
                    {
                        this.neMFPlayer.SetVolume(0);
                    }
                    else
                    {
                        // Unmuting restores the volume read from CommonSettings when this queued
                        // action runs, not the value at the moment SetMute was called.
                        this.neMFPlayer.SetVolume((float)CommonSettings.Instance.Volume);
                    }
                }
                catch (Exception ex)
                {

                }
            }));
        }

        /// <summary>
        /// Sets the dynamic range control.
        /// </summary>
        /// <param name="mode">Mode to set.</param>
        /// <param name="compressionLevel">Compression level to use.</param>
        public void SetDynamicRangeControl(string mode, int compressionLevel)
        {

        }

        /// <summary>
        /// Sets the audio output mode.
        /// </summary>
        /// <param name="mode">Mode to use.</param>
        public void SetAudioOutputMode(AudioOutputMode mode)
        {

        }

        /// <summary>
        /// Sets the audio post processing state.
        /// </summary>
        /// <param name="isDisabled">Is the audio post processing disabled or not.</param>
        public void SetAudioPostProcessing(bool isDisabled)
        {

        }

        /// <summary>
        /// Sets the video renderer into use.
        /// </summary>
        /// <param name="renderer">Renderer to use.</param>
        public void SetVideoRenderer(string renderer)
        {

        }

        /// <summary>
        /// Sets the rendering target window handle.
        /// </summary>
        /// <param name="handle">Window handle for target rendering.</param>
        public void SetVideoWindow(IntPtr handle)
        {
            this.BeginInvoke(new Action(() =>
            {
                int hwnd = handle.ToInt32();
                // Decoding mode rule, shared with Setup. When hardware support is known, hardware
                // chroma decoding needs both that support and the hardware acceleration setting;
                // otherwise software decoding is used. When support was never checked, the setting
                // alone picks hardware chroma (on) or hardware luma (off). For example, support
                // known as false with the setting on gives software decoding.
                DecodingMode decodingMode = DecodingMode.DecodingMode_SW;

                if (IsHDRSupported.HasValue)
                {
                    decodingMode = (IsHDRSupported.Value && Settings.Default.PlayerHardwareAcceleration) ? DecodingMode.DecodingMode_HW_CHROMA : DecodingMode.DecodingMode_SW;
                }
                else
                {
                    decodingMode = Settings.Default.PlayerHardwareAcceleration ? DecodingMode.DecodingMode_HW_CHROMA : DecodingMode.DecodingMode_HW_LUMA;
                }
                this.neMFPlayer.BindWindow(hwnd, decodingMode);
            }));
        }

        /// <summary>
        /// Starts the playback.
        /// </summary>
        public void BeginPlay()
        {
            // Play is queued, but the owner is told right away that the speed is 1, before the
            // queued Play has run.
            this.BeginInvoke(new Action(this.Play));
            this.owner.SetSpeed(this, 1);
        }

        /// <summary>
        /// Runs on the playback thread. In the invalid state it does nothing, and a paused or
        /// stopped player is started. While an open is pending, it polls the state without sleeping
        /// until Opened is reached or an error sets isFaied, and then starts playback. An already
        /// started player only has its rate set back to 1.0, for example after UpdateSpeed applied
        /// a speed of 2.
        /// </summary>
        public void Play()
        {
            this.threadDispatcher?.CheckAccess();
            var playerState = this.neMFPlayer.GetState();
            if (playerState == PlayerState.InvalidState)
            {
                return;
            }
            if (playerState == PlayerState.Paused || playerState == PlayerState.Stopped)
            {
                this.neMFPlayer.Play();
                // The rate is set after Play, so playback resumes at normal speed even if a faster
                // rate was in effect before.
                this.neMFPlayer.SetRate(1.0f);
            }
            else if (playerState == PlayerState.OpenPending)
            {
                try
                {
                    do
                    {
                        playerState = this.neMFPlayer.GetState();
                    } while (playerState != PlayerState.Opened && !isFaied);
                    if (isFaied)
                    {
                        return;
                    }
                    this.neMFPlayer.Play();
                    this.neMFPlayer.SetRate(1.0f);
                }
                catch (COMException)
                {
                }
            }
            else if (playerState == PlayerState.Started)
            {
                this.neMFPlayer.SetRate(1.0f);
            }
        }

        /// <summary>
        /// Pauses the playback.
        /// </summary>
        public void BeginPause()
        {
            this.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Pause is skipped in the invalid state, which is the state ShutdownMFPlayer
                    // waits for and the state Setup treats as a failed open.
                    if (this.neMFPlayer.GetState() != PlayerState.InvalidState)
                    {
                        this.neMFPlayer.Pause();
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }));
        }

        /// <summary>
        /// Begins settings the playback speed.
        /// </summary>
        /// <param name="speed">Speed in which to play.</param>
        public void BeginSetSpeed(double speed)
        {
            // Only stores the speed. UpdateSpeed applies it on the next timer tick, so the last of
            // several requests made within one tick wins.
            this.BeginInvoke(new Action(() =>
            {
                this.requestedSpeed = speed;
            }));
        }
        #region IPlaybackThread Members

        /// <summary>
        /// Request playback to seek a position.
        /// </summary>
        /// <param name="position">New position.</param>
        public void BeginSeek(TimeSpan position)
        {
            // Only stores the target. UpdatePosition seeks on the next timer tick, so several
            // seeks within one 0.1 second interval collapse into a single seek to the last
            // position.
            this.BeginInvoke(new Action(() =>
            {
                this.seekingPosition = position;
            }));
        }
        /// <summary>
        /// Request add action after running of updating position.
        /// </summary>
        /// <param name="action">New actrion.</param>
        public void AddPostUpdatePositionAction(Action action)
        {
            // Actions run on the playback thread in the order they were added, right after the
            // next timer tick has reported duration and position to the owner.
            this.BeginInvoke(new Action(() =>
            {
                this.postUpdatePositionActionQueue.Enqueue(action);
            }));
        }

        /// <summary>
        /// Request playback to move forward the position.
        /// </summary>
        /// <param name="delta">Amount to move.</param>
        public void IncreasePositionBy(TimeSpan delta)
        {
            this.BeginInvoke(new Action(() =>
            {
                // Builds on a pending seek if there is one, otherwise on the player's current
                // position, so steps made before a tick accumulate. At 10 s, two calls with +5 s
                // before the next tick leave a pending seek to 20 s. A result below zero is
                // dropped: at 3 s, a -5 s step does nothing instead of seeking to 0.
                var position = (seekingPosition ?? new TimeSpan((long)neMFPlayer.GetCurrentPosition())) + delta;
                if (position.Ticks >= 0)
                {
                    this.seekingPosition = position;
                }
            }));
        }

        /// <summary>
        /// Queued at Send priority, so it runs ahead of normally queued work. It aborts every
        /// tracked operation of kind FrameStepping and removes them from tasks. Only operations
        /// queued through the BeginInvoke overload that takes a TaskKind are tracked, and aborting
        /// an operation that has already run has no effect.
        /// </summary>
        private void ExpireTasks()
        {
            this.BeginInvoke(
                DispatcherPriority.Send,
                new Action(() =>
                {
                    Predicate<DispatcherTask> isExpired = (task) => { return task.TaskKind == TaskKind.FrameStepping; };
                    foreach (var task in this.tasks.Where((task) => { return isExpired(task); }))
                    {
                        task.Operation.Abort();
                    }
                    this.tasks.RemoveAll(isExpired);
                }));
        }

        /// <summary>
        /// Cancels frame stepping.
        /// </summary>
        public void BeginCancelFrameStepping()
        {
            this.ExpireTasks();
        }

        /// <summary>
        /// Frame steps forward.
        /// Volatile api for overlay window.
        /// </summary>
        public void BeginFrameStepGoForward()
        {

        }

        /// <summary>
        /// Frame steps backward.
        /// Volatile api for overlay window.
        /// </summary>
        public void BeginFrameStepGoBackward()
        {

        }

        /// <summary>
        /// Rotate video play anticlockwise.
        /// </summary>
        /// <param name="clockwise">rotate clockwise.</param>
        public void BeginRotateVideo(bool clockwise)
        {
        }

        /// <summary>
        /// Set video auto color enabled or disabled.
        /// </summary>
        /// <param name="enabled">Should the auto color enabled or disabled.</param>
        public void BeginSetAutoColor(bool enabled)
        {
        }

        public void BeginSetHighDefinitionUpscale(bool enabled)
        {

        }

        /// <summary>
        /// Selects an audio stream by its index in the list built by InitializeVideoLanguages. It
        /// then checks exactly the item at that index on the owner's dispatcher. A negative index
        /// makes Convert.ToUInt32 throw OverflowException, which is swallowed, so nothing changes;
        /// other player errors are swallowed the same way.
        /// </summary>
        public void SelectVideoLanguage(int index)
        {
            this.BeginInvoke(new Action(() =>
            {
                try
                {
                    neMFPlayer.SelectAudioStream(Convert.ToUInt32(index));
                    owner.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        for (int i = 0; i < owner.VideoLanguages.Count; i++)
                        {
                            owner.VideoLanguages[i].IsChecked = (i == index);
                        }
                    }));
                }
                catch (Exception ex)
                {

                }
            }));
        }
        #endregion

        /// <summary>
        /// Runs the playback thread.
        /// </summary>
        public void Run()
        {
            // Must run on the thread given to SetOwner. The timer is bound to this thread's
            // dispatcher at Background priority, so its ticks run after higher-priority queued
            // commands. Dispatcher.Run blocks here until DisposePlayback or Reset shuts the
            // dispatcher down.
            this.updateTimer = new DispatcherTimer(
                TimeSpan.FromSeconds(0.1),
                DispatcherPriority.Background,
                this.updateTimer_Tick,
                Dispatcher.CurrentDispatcher);
            this.updateTimer.Start();

            this.threadEventsLog.DispatcherRunCalled = DateTime.Now;
            // Entering the loop is skipped when this dispatcher has already finished shutting
            // down.
            if (!Dispatcher.CurrentDispatcher.HasShutdownFinished)
            {
                Dispatcher.Run();
            }
        }

        /// <summary>
        /// Setup playback to play specific file.
        /// Async API that does not wait for actual completion.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        public void Setup(MediaPlayerSetupEventArgs e)
        {
            // The thread identifier is applied first, so the events log names the source even if
            // setup fails. A null source throws before the player is touched.
            this.threadEventsLog.SetupStarted = DateTime.Now;
            this.TrySetThreadIdentifier(e);
            if (e.Source == null)
            {
                throw new InvalidOperationException("Playback needs source.");
            }
            // The default names are stored before the media is opened, because
            // InitializeVideoLanguages and ParserSubtitles format them later in this call or in
            // queued work.
            this.defaultAudioTrackName = e.DefaultAudioTrackName;
            this.defaultSubtitleName = e.DefaultSubtitleName;

            Uri sourceUri = e.Source as Uri;
            //To ensure this.PlaybackStop() method was completed.
            stopEvent.WaitOne();
            if (this.neMFPlayer != null)
            {
                // A session that is still playing is stopped and then polled, without sleeping or
                // a limit, until it reports Stopped. The session is then shut down with errors
                // ignored, so the same player object can open the new file.
                if (this.neMFPlayer.GetState() == PlayerState.Started)
                {
                    this.neMFPlayer.Stop();
                    do
                    {
                    } while (this.neMFPlayer.GetState() != PlayerState.Stopped);
                }
                try
                {
                    ShutdownMFPlayer();
                }
                catch (Exception) { }
            }

            // Cleared before this object is registered for player events, so an error left over
            // from an earlier session cannot end this setup early. Errors raised during OpenURL
            // set it again.
            isFaied = false;
            this.neMFPlayer.SetEventObject(this);
            // The source object opens the same path so that InitializeVideoLanguages can later
            // read the file's duration and audio streams.
            this.neMFSource.OpenURL(sourceUri.LocalPath);

            this.neMFPlayer.OpenURL(sourceUri.LocalPath);
            if (isFaied)
            {
                //if HDR DLL initialization failesd, do not call SetMetadata
                return;
            }

            // The metadata is copied to a local variable because a property value cannot be passed
            // by ref.
            var hdrMetaData = e.HDRMetadata;
            this.neMFPlayer.SetHDRMetaData(ref hdrMetaData); //Call SetMetaData after OpenURL because m_pSession MUST be initialized

            // Binds the owner's target window using the same decoding mode rule as SetVideoWindow.
            int hwnd = this.owner.TargetWindow.ToInt32();
            DecodingMode decodingMode = DecodingMode.DecodingMode_SW;

            if (IsHDRSupported.HasValue)
            {
                decodingMode = (IsHDRSupported.Value && Settings.Default.PlayerHardwareAcceleration) ? DecodingMode.DecodingMode_HW_CHROMA : DecodingMode.DecodingMode_SW;
            }
            else
            {
                decodingMode = Settings.Default.PlayerHardwareAcceleration ? DecodingMode.DecodingMode_HW_CHROMA : DecodingMode.DecodingMode_HW_LUMA;
            }
            this.neMFPlayer.BindWindow(hwnd, decodingMode);
            PlayerState playerState;
            // Polls without sleeping until the player reports Opened or an error callback sets
            // isFaied.
            do
            {
                playerState = this.neMFPlayer.GetState();
            } while (playerState != PlayerState.Opened && !isFaied);

            if (isFaied)
            {
                return;
            }
            this.displayArea = this.owner.DisplayArea;

            // If the state is invalid, it is read up to three more times 500 ms apart, about 1.5 s
            // in total. A state that stays invalid is reported to the owner as a corrupt file, and
            // setup ends without initializing tracks.
            playerState = this.neMFPlayer.GetState();
            if (playerState == PlayerState.InvalidState)
            {
                int cnt = 0;
                do
                {
                    playerState = neMFPlayer.GetState();
                    cnt++;
                    System.Threading.Thread.Sleep(500);

                } while (playerState == PlayerState.InvalidState && cnt < 3);

                if (playerState == PlayerState.InvalidState)
                {
                    this.owner.ReportPlaybackFailed(PlaybackError.PlaybackStartFileCorrupt);
                    //Open fail. Exit playback.
                    return;
                }
            }

            // A paused or stopped player is only started; the rate, the start position and a
            // requested pause are not applied on this path. An OpenPending state is waited out,
            // without a limit, before the same steps as for Opened are taken.
            if (playerState == PlayerState.Paused || playerState == PlayerState.Stopped)
            {
                this.neMFPlayer.Play();
            }
            else if (playerState == PlayerState.OpenPending)
            {
                do
                {
                    playerState = neMFPlayer.GetState();

                } while (playerState != PlayerState.Opened);

                try
                {
                    this.StartPlayback();
                    this.neMFPlayer.SetRate(1.0f);

                    // A paused start queues a pause and skips SetStartPosition. On this path the
                    // start position is not sought and the owner is not told that seeking is
                    // possible.
                    if (e.IsPaused)
                    {
                        this.BeginPause();
                    }
                    else
                    {
                        this.SetStartPosition(e.StartPosition);
                    }
                }
                catch (InternalException ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }
            else if (playerState == PlayerState.Opened)
            {
                try
                {
                    this.StartPlayback();
                    this.neMFPlayer.SetRate(1.0f);

                    if (e.IsPaused)
                    {
                        this.BeginPause();
                    }
                    else
                    {
                        this.SetStartPosition(e.StartPosition);
                    }
                }
                catch (InternalException ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }
            // Reached on every path that did not return early, including the path for a paused or
            // stopped player.
            this.MediaPlaybackInitialize(e);
            this.threadEventsLog.SetupFinished = DateTime.Now;
        }

        /// <summary>
        /// Order matters: sourceUri must be stored before InitializeSubtitles runs, because
        /// InitializeSubtitles finds the local file through it. Volume errors are only traced, so
        /// track initialization still runs.
        /// </summary>
        private void MediaPlaybackInitialize(MediaPlayerSetupEventArgs e)
        {
            try
            {
                if (e.Mute)
                {
                    this.neMFPlayer.SetVolume(0);
                }
                else
                {
                    this.neMFPlayer.SetVolume((float)e.Volume);
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.TraceMessage(ex.Message);
            }
            this.owner.SetRenderingModes(this, this.renderingModes);
            InitializeVideoLanguages();
            this.sourceUri = e.Source as Uri;
            InitializeSubtitles();
            InitializeSpeeds();
        }

        private void Instance_getSubscriptionInfoDone(object sender, EventArgs e)
        {
            // Unsubscribes before rebuilding, so the handler runs once per subscription.
            StoreLicenseHelper.Instance._getSubscriptionInfoDone -= Instance_getSubscriptionInfoDone;
            InitializeSubtitles();
        }

        /// <summary>
        /// Queued to the playback thread. From the speeds 1, 2, 3, 18 and 60, it keeps those for
        /// which the player's IsRateSupported returns a positive value; if only 1 and 2 qualify,
        /// the owner receives 1 and 2. Where is deferred, so the rate checks run when the owner
        /// enumerates the sequence, and again on each later enumeration.
        /// </summary>
        private void InitializeSpeeds()
        {
            this.BeginInvoke((Action)(() =>
            {
                if (neMFPlayer != null)
                {
                    try
                    {
                        var availableSpeeds = predefinedSpeeds.Where(speed => neMFPlayer.IsRateSupported((float)speed) > 0);
                        this.owner.SetAvailableSpeeds(this, availableSpeeds);
                    }
                    catch (COMException ex)
                    {
                        MHStackTrace.Instance.Trace(ex);
                    }
                    catch (Exception ex)
                    {
                        MHStackTrace.Instance.Trace(ex);
                    }
                }
            }));
        }

        public void SetHardwareAcceleration(bool mode)
        {

        }

        public void SetFrameRateOptimization(bool enabled)
        {

        }

        public void SetDeinterlacing(string mode)
        {

        }

        private bool TrySetThreadIdentifier(MediaPlayerSetupEventArgs e)
        {
            // Records the identifier and source type in the events log. The dispatcher thread is
            // named only when SetOwner has already captured a dispatcher, and the return value
            // tells which case happened.
            string identifier = CreateThreadIdentifier(e);
            this.threadEventsLog.Identifier = identifier;
            this.threadEventsLog.SourceType = e.SourceType;
            if (this.threadDispatcher != null)
            {
                this.threadDispatcher.Thread.Name = identifier;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads duration and audio streams from the source object. The duration, in TimeSpan
        /// ticks, is kept for UpdatePosition to report on every tick. Any exception abandons the
        /// rest of this step silently, leaving the owner's audio list and the selected stream
        /// unchanged.
        /// </summary>
        private void InitializeVideoLanguages()
        {
            var audioList = new List<AudioStreamInformation>();
            try
            {
                var durationTicks = Convert.ToUInt64(neMFSource.GetFileInfo(NeMFMediaInfoKey.NeMF_FileDuration), CultureInfo.InvariantCulture);
                this.duration = new TimeSpan((long)durationTicks);
                uint audioCount = Convert.ToUInt32(neMFSource.GetFileInfo(NeMFMediaInfoKey.NeMF_AudioStreamNum), CultureInfo.InvariantCulture);
                for (uint i = 0; i < audioCount; i++)
                {
                    var item = new AudioStreamInformation();
                    string name = Convert.ToString(this.neMFSource.GetAudioStreamInfo(i, NeMFMediaInfoKey.NeMF_Audio_Name), CultureInfo.InvariantCulture);
                    if (!name.IsNullOrEmpty())
                    {
                        item.AudioLanguage = name;
                    }
                    else
                    {
                        // An unnamed stream gets the default track name with its 1-based number,
                        // so the third stream (i = 2) is formatted with 3.
                        item.AudioLanguage = string.Format(CultureInfo.InvariantCulture, this.defaultAudioTrackName, i + 1);
                    }
                    // A stream counts as HD audio when its frame-size info, read as a string,
                    // contains "HD".
                    if (Convert.ToString(this.neMFSource.GetAudioStreamInfo(i, NeMFMediaInfoKey.NeMF_Audio_FrameSize), CultureInfo.InvariantCulture).Contains("HD"))
                    {
                        item.IsHDAudio = true;
                    }
                    else
                    {
                        item.IsHDAudio = false;
                    }
                    audioList.Add(item);
                }

                // Selects the first stream not marked HD, so with streams [HD, plain, plain] index
                // 1 is selected. When every stream is HD, or there are no streams, no selection is
                // made and the player keeps its own choice.
                int videoIndex = audioList.FindIndex(item => item.IsHDAudio == false);
                if (videoIndex >= 0)
                {
                    SelectVideoLanguage(videoIndex);
                }
                // The owner receives the list right away. The selection queued above runs later
                // and updates the checked states on the owner's dispatcher.
                owner.SetVideoLanguages(this, audioList);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// TryGetLocalPath returns true when there is no local file, so non-file sources get no
        /// subtitles. The list and count are reset on the calling thread and the rest is queued.
        /// For a Matroska file, the media path itself is added as a subtitle source and the
        /// player's track count becomes the embedded count. Matching external files are then
        /// loaded, and the combined list is sent to the owner.
        /// </summary>
        private void InitializeSubtitles()
        {
            string mediaPath = string.Empty;
            if (TryGetLocalPath(out mediaPath)) return;
            this.subtitleFiles = new List<FileInfo>();
            this.mediaFilePath = mediaPath;
            this.mainSubtitleCount = 0;

            this.BeginInvoke(new Action(() =>
            {
                if (this.neMFPlayer.IsMatroska(this.mediaFilePath))
                {
                    if (this.neMFPlayer.AddSubtitle(this.mediaFilePath))
                    {
                        var num = this.neMFPlayer.GetSubtitleTrackNum();
                        this.mainSubtitleCount = (int)num;
                    }
                }

                LoadExternalSubpictures(mediaPath, true);
                ParserSubtitles(true);
            }));
        }

        /// <summary>
        /// Returns true when no local path was found, which covers a missing URI or a non-file URI.
        /// It returns false when mediaPath holds the file's local path, so callers treat true as
        /// meaning there is nothing to scan.
        /// </summary>
        private bool TryGetLocalPath(out string mediaPath)
        {
            mediaPath = string.Empty;
            var sourceUri = this.sourceUri;
            if (sourceUri != null && sourceUri.IsFile)
            {
                mediaPath = sourceUri.LocalPath;
            }
            return string.IsNullOrEmpty(mediaPath);
        }

        public int MainSubtitleCount
        {
            get { return this.mainSubtitleCount; }
        }

        /// <summary>
        /// Coalesces bursts of delay changes. Three quick calls raise the counter to 3. The first
        /// queued action sees 3, decrements to 2 and returns; the second sees 2 and returns leaving
        /// 1; the third sees 1, sends its delay and drops the counter to 0. Only the last delay
        /// reaches the player, as long as no new call arrives in the meantime.
        /// </summary>
        public void OffsetSubtitle(int delayTime)
        {
            Interlocked.Increment(ref offsetSubtitleCount);
            this.BeginInvoke(new Action(() =>
            {
                if (offsetSubtitleCount > 1)
                {
                    Interlocked.Decrement(ref offsetSubtitleCount);
                    return;
                }
                try
                {
                    neMFPlayer.SetSubtitleDelay(delayTime);
                }
                catch (Exception e)
                {
                    MHStackTrace.Instance.Trace(e);
                }
                Interlocked.Decrement(ref offsetSubtitleCount);
            }));
        }

        /// <summary>
        /// With isInit true, scans the media file's folder for subtitle files whose names start
        /// with the media name and end in one of eight extensions. With isInit false, only the path
        /// passed in is considered, and the name checks then compare that file with itself, so they
        /// pass. Each file not yet loaded is added to the player, and true is returned when at
        /// least one new file was added.
        /// </summary>
        public bool LoadExternalSubpictures(string mediaPath, bool isInit)
        {
            bool bSuccess = false;
            // Reset on each call, so a stale index from an earlier call cannot trigger the
            // selection at the end.
            this.externalSubtitleIndex = -1;
            try
            {
                if (!string.IsNullOrEmpty(mediaPath))
                {
                    try
                    {
                        string file1Name = Path.GetFileNameWithoutExtension(mediaPath);
                        List<FileInfo> files = new List<FileInfo>();
                        files.Add(new FileInfo(mediaPath));

                        if (isInit)
                        {
                            // Classify the media file path.
                            DirectoryInfo directoryInfo = new DirectoryInfo(Path.GetDirectoryName(mediaPath));
                            // Obtain the .srt/.sub/.ass/.ssa/.vtt/.smi/.ttml/.idx subtitle files in the specified directory 
                            FileInfo[] files1 = directoryInfo.GetFiles(String.Format(CultureInfo.CurrentCulture, "{0}*.srt", (object)file1Name));
                            FileInfo[] files2 = directoryInfo.GetFiles(String.Format(CultureInfo.CurrentCulture, "{0}*.sub", (object)file1Name));
                            FileInfo[] files3 = directoryInfo.GetFiles(String.Format(CultureInfo.CurrentCulture, "{0}*.ass", (object)file1Name));
                            FileInfo[] files4 = directoryInfo.GetFiles(String.Format(CultureInfo.CurrentCulture, "{0}*.ssa", (object)file1Name));
                            FileInfo[] files5 = directoryInfo.GetFiles(String.Format(CultureInfo.CurrentCulture, "{0}*.vtt", (object)file1Name));
                            FileInfo[] files6 = directoryInfo.GetFiles(String.Format(CultureInfo.CurrentCulture, "{0}*.smi", (object)file1Name));
                            FileInfo[] files7 = directoryInfo.GetFiles(String.Format(CultureInfo.CurrentCulture, "{0}*.ttml", (object)file1Name));
                            FileInfo[] files8 = directoryInfo.GetFiles(String.Format(CultureInfo.CurrentCulture, "{0}*.idx", (object)file1Name));
                            files = files1.Concat<FileInfo>((IEnumerable<FileInfo>)files2).Concat<FileInfo>((IEnumerable<FileInfo>)files3).Concat<FileInfo>((IEnumerable<FileInfo>)files4).Concat<FileInfo>((IEnumerable<FileInfo>)files5).Concat<FileInfo>((IEnumerable<FileInfo>)files6).Concat<FileInfo>((IEnumerable<FileInfo>)files7).Concat<FileInfo>((IEnumerable<FileInfo>)files8).ToList();
                        }

                        var addList = new List<FileInfo>();//The Added subtitle files list.
                        // Select is lazy, so the Contains check below also sees files added
                        // earlier in this loop, and a file listed twice is added only once.
                        var subtitleFullPathList = subtitleFiles.Select((f) => { return f.FullName; });
                        foreach (FileInfo file in files)
                        {
                            if (!subtitleFullPathList.Contains(file.FullName))
                            {
                                // Two extensions are stripped, so "Movie.en.srt" becomes "Movie"
                                // for comparison with the media name.
                                string file2Name = Path.GetFileNameWithoutExtension(file.Name);
                                file2Name = Path.GetFileNameWithoutExtension(file2Name);

                                // Determine whether the subtitle files and media Path has the same file name, Length.
                                bool isExten = true;
                                try
                                {
                                    // Only whether this language extraction throws affects the
                                    // checks below; a failure turns off the two name checks that
                                    // depend on isExten.
                                    var subExtension = Path.GetExtension(Path.GetFileNameWithoutExtension(file.Name)).TrimStart('.');
                                    string subLanguage = "";
                                    foreach (char c in subExtension)
                                    {
                                        if (Char.IsNumber(c))
                                            break;
                                        subLanguage += c;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    isExten = false;
                                    MHStackTrace.Instance.Trace(ex);
                                }

                                bool isPlay = false;
                                // A file is accepted when its name minus two extensions has the
                                // media name's length, when its name minus one extension does, or
                                // when one name contains the other ignoring case. For media
                                // "Movie.mkv", "Movie.en.srt" passes the first check and
                                // "Movie.720p.en.srt" passes the containment check.
                                if (isExten && file1Name.Length == file2Name.Length)
                                {
                                    isPlay = true;
                                }
                                else if (file1Name.Length == Path.GetFileNameWithoutExtension(file.Name).Length)
                                {
                                    isPlay = true;
                                }
                                else if (isExten && CompareSubtitleAndMediaName(file2Name, file1Name))
                                {
                                    isPlay = true;
                                }

                                if (isPlay)
                                {
                                    bool isAdd = false;
                                    // The file is held open for reading while the player loads it
                                    // by path. If opening fails, the exception leaves the loop for
                                    // the outer handler, so the remaining files in the list are
                                    // not processed.
                                    using (StreamAdapter adapter = new StreamAdapter(file.OpenRead()))
                                    {
                                        try
                                        {
                                            isAdd = neMFPlayer.AddSubtitle(file.FullName);
                                        }
                                        catch (Exception ex)
                                        {
                                            MHStackTrace.Instance.Trace(ex);
                                        }
                                    }
                                    if (isAdd)
                                    {
                                        addList.Add(file);
                                        subtitleFiles.Add(file);
                                        bSuccess = true;
                                    }
                                }
                            }
                            else if (!isInit)
                            {
                                // On a reload of a file already in subtitleFiles, its position
                                // there is found with a case-insensitive comparison.
                                externalSubtitleIndex = subtitleFullPathList.ToList().FindIndex((it) => { return string.Compare(it, file.FullName, StringComparison.OrdinalIgnoreCase) == 0; });
                            }
                        }
                    }
                    catch (PathTooLongException ex)
                    {
                        MHStackTrace.Instance.TraceMessage(String.Format(CultureInfo.InvariantCulture, "Path Is Too Long: {0}\n{1}", (object)mediaPath, (object)ex));
                    }
                }
            }
            catch (Exception ex2)
            {
                MHStackTrace.Instance.Trace(ex2);
            }

            // When a reload added nothing new but found the file already loaded, the owner selects
            // that file's entry. With 2 embedded tracks and the file at position 1 of
            // subtitleFiles, entry 2 + 1 + 1 = 4 is selected.
            if (!bSuccess && !isInit && externalSubtitleIndex >= 0)
            {
                owner.SetSelectedSubtitle(mainSubtitleCount + externalSubtitleIndex + 1);
            }

            return bSuccess;

        }

        /// <summary>
        /// Assume that the user may have customized the name of the subtitle file, but there is a sure movie file, like Name + ".720p", Name + "#0001".。
        /// </summary>
        private bool CompareSubtitleAndMediaName(string subtitleName, string mediaName)
        {
            // Compares uppercase invariant copies, so "movie" matches "MOVIE.720p". An empty name
            // is contained in any string, so it matches every other name.
            var subName = subtitleName.ToUpper(CultureInfo.InvariantCulture);
            var mediName = mediaName.ToUpper(CultureInfo.InvariantCulture);

            if (subName.Contains(mediName) || mediName.Contains(subName))
            {
                return true;
            }
            return false;

        }
        /// <summary>
        /// Builds one display name per player subtitle track, in track order, and sends them to the
        /// owner with the player's current track index. Tracks below mainSubtitleCount are
        /// embedded, and the name the player reports for them is treated as a culture name. Later
        /// tracks are external files whose language is read from the file name. Repeated languages
        /// get a running number, and on any exception the names gathered so far are still sent.
        /// </summary>
        public void ParserSubtitles(bool isInit)
        {
            List<string> subtitleList = new List<string>();
            List<string> langSubtitleList = new List<string>();
            int index = -1;
            int langCount = 0;
            try
            {
                ulong count = neMFPlayer.GetSubtitleTrackNum();
                // With no tracks, an empty list and index -1 are sent.
                if (count > 0)//if subtitle is not none.
                {
                    for (ulong i = 0; i < count; i++)
                    {
                        string path = neMFPlayer.GetSubtitleNameByIndex(i);
                        //mainSubtitle
                        if ((int)i < mainSubtitleCount)
                        {
                            if (!string.IsNullOrEmpty(path))
                            {
                                string subtitles = "";
                                try
                                {
                                    // An embedded track name such as "en" becomes its culture
                                    // display name, for example English. When the display name
                                    // contains "unknown", a culture whose three-letter Windows
                                    // language name matches is looked up instead. An invalid name
                                    // throws, which is swallowed, and the raw name is shown
                                    // whenever nothing usable is found.
                                    subtitles = CultureInfo.GetCultureInfo(path).DisplayName;
                                    if (subtitles.ToUpperInvariant().Contains("UNKNOWN"))
                                    {
                                        var culture = CultureInfo.GetCultures(CultureTypes.AllCultures).FirstOrDefault(
                                            item => string.Compare(item.ThreeLetterWindowsLanguageName, path, StringComparison.OrdinalIgnoreCase) == 0);
                                        if (culture != null)
                                            subtitles = culture.DisplayName;
                                    }
                                }
                                catch (Exception) { }

                                if (string.IsNullOrEmpty(subtitles) || subtitles.ToUpperInvariant().Contains("UNKNOWN")) subtitles = path;
                                langSubtitleList.Add(path);
                                // Counting uses substring matches over all names seen so far, so a
                                // second "en" track is shown as "English 2".
                                langCount = GetSubtitleLanguageCount(langSubtitleList, path);

                                if (langCount > 1)
                                {
                                    subtitleList.Add(String.Format(CultureInfo.InvariantCulture, "{0} {1}", subtitles, langCount));
                                }
                                else
                                {
                                    subtitleList.Add(subtitles);
                                }
                            }
                            else
                            {
                                // A track without a name gets the default subtitle name, numbered
                                // by how many unnamed entries have been seen so far.
                                langSubtitleList.Add("Subtitle");
                                langCount = GetSubtitleLanguageCount(langSubtitleList, "Subtitle");
                                subtitleList.Add(String.Format(CultureInfo.InvariantCulture, this.defaultSubtitleName, langCount));
                            }
                        }
                        else
                        {
                            //Obtain the subtitle language sign for External subtitle file name.
                            string sub = Path.GetExtension(Path.GetFileNameWithoutExtension(path)).TrimStart('.');
                            // The language comes from the second extension of the file name, cut
                            // at the first digit and with a trailing "(" removed, so
                            // "movie.en2.srt" gives "en". A file name with only one extension
                            // yields nothing and gets the default name.
                            if (!string.IsNullOrEmpty(sub))
                            {
                                string subLanguage = "";
                                foreach (char c in sub)
                                {
                                    if (Char.IsNumber(c))
                                        break;
                                    subLanguage += c;
                                }
                                if (subLanguage.EndsWith("(", StringComparison.OrdinalIgnoreCase)) subLanguage = subLanguage.TrimEnd('(');
                                try
                                {
                                    // The language code is resolved the same way as an embedded
                                    // name. An invalid code throws, the exception is traced, and
                                    // the track gets the default name.
                                    var temp = CultureInfo.GetCultureInfo(subLanguage).DisplayName;
                                    if (temp.ToUpperInvariant().Contains("UNKNOWN"))
                                    {
                                        var culture = CultureInfo.GetCultures(CultureTypes.AllCultures).FirstOrDefault(
                                            item => string.Compare(item.ThreeLetterWindowsLanguageName, subLanguage, StringComparison.OrdinalIgnoreCase) == 0);
                                        if (culture != null)
                                            temp = culture.DisplayName;
                                    }
                                    if (!string.IsNullOrEmpty(temp) && !string.IsNullOrEmpty(subLanguage))
                                    {
                                        langSubtitleList.Add(subLanguage);
                                        langCount = GetSubtitleLanguageCount(langSubtitleList, subLanguage);
                                        // If the code itself has not appeared before, duplicates
                                        // are counted again by display name.
                                        if (langCount <= 1)
                                        {
                                            langCount = GetSubtitleLanguageCount(langSubtitleList, temp);
                                        }
                                        if (langCount > 1)
                                        {
                                            subtitleList.Add(String.Format(CultureInfo.InvariantCulture, "{0} {1}", temp, langCount));
                                        }
                                        else
                                        {
                                            subtitleList.Add(temp);
                                        }
                                    }
                                    else
                                    {
                                        langSubtitleList.Add("Subtitle");
                                        langCount = GetSubtitleLanguageCount(langSubtitleList, "Subtitle");
                                        subtitleList.Add(String.Format(CultureInfo.InvariantCulture, this.defaultSubtitleName, langCount));
                                    }
                                    continue;
                                }
                                catch (Exception ex)
                                {
                                    MHStackTrace.Instance.Trace(ex);
                                    langSubtitleList.Add("Subtitle");
                                    langCount = GetSubtitleLanguageCount(langSubtitleList, "Subtitle");
                                    subtitleList.Add(String.Format(CultureInfo.InvariantCulture, this.defaultSubtitleName, langCount));
                                    continue;
                                }
                            }
                            langSubtitleList.Add("Subtitle");
                            langCount = GetSubtitleLanguageCount(langSubtitleList, "Subtitle");
                            subtitleList.Add(String.Format(CultureInfo.InvariantCulture, this.defaultSubtitleName, langCount));
                        }
                    }
                    // index starts at -1 and is not changed in the loop, so whenever there are
                    // tracks it is replaced here by the player's current subtitle track.
                    if (index < 0)
                    {
                        index = (int)neMFPlayer.GetSubtitleTrack();
                    }
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
            owner.SetSubtitles(this, subtitleList, index, isInit);

        }

        /// <summary>
        /// Counts entries that contain the name as a substring, not only equal entries, so ["en",
        /// "en", "eng"] with "en" returns 3. An empty list or an empty name gives 0.
        /// </summary>
        private int GetSubtitleLanguageCount(IList<string> subtitle, string Name)
        {
            int count = 0;
            if (subtitle.Count > 0 && Name.Length > 0)
            {
                for (int i = 0; i < subtitle.Count; i++)
                {
                    if (subtitle[i].Contains(Name))
                    {
                        count += 1;
                    }
                }
            }
            return count;
        }
        /// <summary>
        /// The owner's subtitle list is offset from player track numbers by two: track 0 checks
        /// item 2, while SetNoSubtitle checks item 1. Items that are not PlayerSettingViewModel are
        /// left as they are.
        /// </summary>
        public void SelectSubtitle(int index)
        {
            this.BeginInvoke(new Action(() =>
            {
                this.neMFPlayer.SetSubtitleTrack(index);
                owner.Dispatcher.BeginInvoke(new Action(() =>
                {
                    for (int i = 0; i < owner.Subtitles.Count; i++)
                    {
                        var item = this.owner.Subtitles[i] as PlayerSettingViewModel;
                        if (item != null)
                        {
                            item.IsChecked = ((index + 2) == i);
                        }
                    }
                }));
            }));
        }

        /// <summary>
        /// Passes -1 as the track to the player and checks item 1 of the owner's subtitle list.
        /// </summary>
        public void SetNoSubtitle()
        {
            this.BeginInvoke(new Action(() =>
            {
                this.neMFPlayer.SetSubtitleTrack(-1);

                owner.Dispatcher.BeginInvoke(new Action(() =>
                {
                    for (int i = 0; i < owner.Subtitles.Count; i++)
                    {
                        var item = this.owner.Subtitles[i] as PlayerSettingViewModel;
                        if (item != null)
                        {
                            item.IsChecked = (1 == i);
                        }
                    }
                }));
            }));
        }

        private void SetStartPosition(TimeSpan startPosition)
        {
            this.owner.SetCanSeek(this, true);  //Refresh the status of play panel.
            // A zero start position skips the seek; any other position is sent in TimeSpan ticks.
            if (startPosition.TotalSeconds != 0.0)
            {
                neMFPlayer.Seek((ulong)startPosition.Ticks);
            }
        }

        public void SetCurrentTrack(int track)
        {

        }

        /// <summary>
        /// Records in the events log when Play was issued, then starts playback.
        /// </summary>
        private void StartPlayback()
        {
            this.threadEventsLog.PlayCalled = DateTime.Now;
            this.neMFPlayer.Play();
        }

        /// <summary>
        /// Creates a string identifier for the thread.
        /// </summary>
        /// <returns>Hashcode of the playback object.</returns>
        private string CreateThreadIdentifier()
        {
            return this.GetHashCode().ToString(CultureInfo.InvariantCulture);
        }

        private string CreateThreadIdentifier(MediaPlayerSetupEventArgs e)
        {
            // Without a source type, the identifier is only the hash code. Otherwise it is the
            // hash, " - File - " and the file name, for example "12345 - File - clip.mkv".
            if (!CheckSetupArgs(e))
            {
                return CreateThreadIdentifier();
            }
            String identifier = "Unknown source";
            identifier = this.GetHashCode() + " - File - ";

            Uri sourceUri = e.Source as Uri;
            if (sourceUri != null)
            {
                identifier += Path.GetFileName(sourceUri.AbsolutePath);
            }

            return identifier;
        }

        private static bool CheckSetupArgs(MediaPlayerSetupEventArgs args)
        {
            return !String.IsNullOrEmpty(args.SourceType);
        }

        private void updateTimer_Tick(object sender, EventArgs e)
        {

            // BeginDispose and Reset clear threadDispatcher, and the timer then stops itself on
            // its next tick.
            if (this.threadDispatcher == null)
            {
                this.updateTimer.Stop();
                return;
            }

            this.threadEventsLog.LastTimerLoop = DateTime.Now;
            // Each 0.1 s tick applies pending work in this order: seek, position report, speed,
            // resize. Exceptions are traced so the timer keeps ticking.
            try
            {
                UpdatePosition();
                UpdateSpeed();
                if (this.displayArea != null)
                {
                    this.neMFPlayer.Resize(Convert.ToUInt32(this.displayArea.Value.Width), Convert.ToUInt32(this.displayArea.Value.Height));
                    this.displayArea = null;
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }

        private void UpdatePosition()
        {
            try
            {
                // A pending seek is applied before the position is read and reported.
                if (this.seekingPosition != null)
                {
                    this.neMFPlayer.Seek((ulong)this.seekingPosition.Value.Ticks);
                    this.seekingPosition = null;
                }

                this.threadEventsLog.LastPositionUpdate = DateTime.Now;

                // The duration is reported on every tick, not only when it changes.
                this.owner.SetDuration(this, this.duration);
                PlayerState playerState = this.neMFPlayer.GetState();
                // The position is not reported while stopped or while an open is pending.
                if (playerState != PlayerState.Stopped && playerState != PlayerState.OpenPending)
                {
                    this.owner.SetPosition(this, TimeSpan.FromTicks((long)neMFPlayer.GetCurrentPosition()));
                }
                // The loop re-checks the count, so if an action enqueues further actions, those
                // also run in the same tick. If an action throws, the catch below ends the drain
                // and the remaining actions run on a later tick.
                if (postUpdatePositionActionQueue.Count > 0)
                {
                    while (postUpdatePositionActionQueue.Count > 0)
                    {
                        postUpdatePositionActionQueue.Dequeue().Invoke();
                    }
                    this.postUpdatePositionActionQueue.Clear();
                }
            }
            catch (Exception) { }
        }

        private void UpdateSpeed()
        {
            // If SetRate throws, the exception skips the line that clears the request, so the same
            // speed is tried again on the next tick.
            if (this.requestedSpeed != null)
            {
                var speed = this.requestedSpeed.Value;
                this.neMFPlayer.SetRate((float)speed);
                this.owner.SetSpeed(this, speed);
            }
            this.requestedSpeed = null;
        }

        /// <summary>
        /// Restarts from the beginning. OnPlaybackStateChanged calls it when playback ends while
        /// repeat is active.
        /// </summary>
        public void BeginPlayAgain()
        {
            this.BeginInvoke(new Action(() =>
            {
                try
                {
                    neMFPlayer.Seek(0);
                    neMFPlayer.Play();
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }));
        }
        #region IDisposable Members

        /// <summary>
        /// Starts surrendering the thread resources.
        /// </summary>
        /// <returns>Event handle that can be waited for releasing the thread finished.</returns>
        public EventWaitHandle BeginDispose()
        {
            // Interlocked.Exchange hands the dispatcher to the first caller only; after that,
            // every BeginInvoke in this class returns null and commands are dropped. The returned
            // handle is set on the playback thread once playback is stopped and released. When no
            // dispatcher was captured, null is returned and stopEvent is disposed right away.
            threadEventsLog.BeginDisposeCalled = DateTime.Now;

            this.disposed = true;
            var dispatcher = Interlocked.Exchange(ref this.threadDispatcher, null);
            if (dispatcher != null)
            {
                EventWaitHandle disposedEvent = new ManualResetEvent(false);
                dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    DisposePlayback();
                    disposedEvent.Set();
                }));
                return disposedEvent;
            }
            stopEvent.Dispose();
            stopEvent = null;
            return null;
        }

        /// <summary>
        /// Runs on the playback thread: it stops playback, releases the player and source, then
        /// queues dispatcher shutdown at ApplicationIdle priority so that work already queued at
        /// higher priority still runs first. ShutdownFinished then asks the owner to clear the
        /// surface.
        /// </summary>
        private void DisposePlayback()
        {
            PlaybackStop();
            ReleaseAllPlaybackResources();
            Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.ApplicationIdle);
        }

        private void PlaybackStop()
        {
            this.threadEventsLog.StopCallStarted = DateTime.Now;
            try
            {
                // stopEvent is reset so that a Setup call on another thread waits until this stop
                // completes. It is set again on both success and failure.
                if (stopEvent != null) stopEvent.Reset();
                int cnt = 0;
                var playerState = this.neMFPlayer.GetState();
                // Only a playing or paused player is stopped. The state is then polled up to 10
                // times 300 ms apart, about 3 s, and shutdown follows whether or not Stopped was
                // reached.
                if (playerState == PlayerState.Paused || playerState == PlayerState.Started)
                {
                    this.neMFPlayer.Stop();
                    playerState = this.neMFPlayer.GetState();
                    while (playerState != PlayerState.Stopped && cnt < 10)
                    {
                        playerState = this.neMFPlayer.GetState();
                        cnt++;
                        System.Threading.Thread.Sleep(300);
                    }
                }
                ShutdownMFPlayer();
                
                if (stopEvent != null) stopEvent.Set();
            }
            catch (Exception ex)
            {
                this.threadEventsLog.StopFailed = DateTime.Now;
                MHStackTrace.Instance.Trace(ex);
                if (stopEvent != null) stopEvent.Set();
            }
        }

        /// <summary>
        /// Shuts the session down and polls up to 10 times, 300 ms apart, for the invalid state. It
        /// returns after about 3 s even if that state was not reached.
        /// </summary>
        private void ShutdownMFPlayer()
        {
            if (neMFPlayer != null)
            {
                neMFPlayer.Shutdown();
                PlayerState playerState = neMFPlayer.GetState();
                var cnt = 0;
                if (playerState != PlayerState.InvalidState)
                {
                    while (playerState != PlayerState.InvalidState && cnt < 10)
                    {
                        System.Threading.Thread.Sleep(300);
                        playerState = neMFPlayer.GetState();
                        cnt++;
                    }
                }
            }
        }

        /// <summary>
        /// Releases all resources which are used in playback (including source).
        /// </summary>
        public void ReleaseAllPlaybackResources()
        {
            // The player and source objects are released first, then the prepared source object.
            ReleaseMediaPlayback();
            ReleaseSource();
        }

        private void ReleaseMediaPlayback()
        {
            try
            {
                // COM references are released only when the objects are COM objects, and the
                // fields are then cleared. If the player shutdown throws, the source object is
                // neither shut down nor released.
                this.ShutdownMFPlayer();
                if (Marshal.IsComObject(neMFPlayer)) Marshal.ReleaseComObject(neMFPlayer);
                neMFPlayer = null;
                neMFSource.Shutdown();
                if (Marshal.IsComObject(neMFSource)) Marshal.ReleaseComObject(neMFSource);
                neMFSource = null;
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }

        private void ReleaseSource()
        {
            try
            {
                if (this.sourceToCleanup != null)
                {
                    var disposableSource = this.sourceToCleanup as IDisposable;
                    if (disposableSource != null)
                    {
                        disposableSource.Dispose();
                    }
                    else if (Marshal.IsComObject(this.sourceToCleanup))
                    {
                        Marshal.ReleaseComObject(this.sourceToCleanup);
                    }
                    this.sourceToCleanup = null;
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }

        #endregion
        #region Dispatcher

        /// <summary>
        /// Records the operation together with its kind, so that ExpireTasks can abort it later.
        /// </summary>
        private DispatcherOperation BeginInvoke(TaskKind taskKind, Delegate method)
        {
            var task = this.BeginInvoke(DispatcherPriority.Normal, method);
            this.tasks.Add(new DispatcherTask(taskKind, task));
            return task;
        }

        private DispatcherOperation BeginInvoke(Delegate method)
        {
            return BeginInvoke(DispatcherPriority.Normal, method);
        }

        /// <summary>
        /// Every queued command passes through here. Once BeginDispose or Reset has cleared
        /// threadDispatcher, this returns null and the command is dropped.
        /// </summary>
        private DispatcherOperation BeginInvoke(DispatcherPriority priority, Delegate method)
        {
            var dispatcher = this.threadDispatcher;
            if (dispatcher != null)
            {
                return dispatcher.BeginInvoke(priority, method);
            }
            return null;
        }

        #endregion
        #region INeMFEvent Members

        public void OnErrorOccured(int hr, NeMFErrorCode errorCode, string msg)
        {
            // Setting isFaied first ends the open-wait loops in Setup and Play. For one specific
            // HRESULT the error is only traced. Otherwise, with repeat active, the owner is told
            // to stop. Without repeat, the error is mapped for the owner: the four
            // hardware-not-supported codes for MPEG-2, HEVC, VP9 and AV1 become the matching
            // extension-not-found errors, and anything else becomes PlaybackRunningFileCorrupt.
            isFaied = true;
            if (hr != unchecked((int)0x80040195))
            {
                if (this.IsRepeatActive)
                {
                    this.owner.Stop(this);
                }
                else
                {
                    PlaybackError error = PlaybackError.PlaybackRunningFileCorrupt;
                    switch (errorCode)
                    {
                        case NeMFErrorCode.NeMF_HWA_NotSupported_MPEG2:
                            error = PlaybackError.MPEG2VideoExtensionNotFound;
                            break;
                        case NeMFErrorCode.NeMF_HWA_NotSupported_HEVC:
                            error = PlaybackError.HEVCVideoExtensionNotFound;
                            break;
                        case NeMFErrorCode.NeMF_HWA_NotSupported_VP9:
                            error = PlaybackError.VP9VideoExtensionNotFound;
                            break;
                        case NeMFErrorCode.NeMF_HWA_NotSupported_AV1:
                            error = PlaybackError.AV1VideoExtensionNotFound;
                            break;
                    }
                    this.owner.ReportPlaybackFailed(error);
                }
            }
            MHStackTrace.Instance.TraceMessage("HDRPlayback failed: " + msg);
        }

        /// <summary>
        /// Maps player states to owner updates. Ended replays the file when repeat is active and
        /// the dispatcher is still present, and otherwise tells the owner to stop. Paused and
        /// Started report Paused and Playing. Opened and OpenPending both report Buffering. Stopped
        /// and any other state report nothing.
        /// </summary>
        public void OnPlaybackStateChanged([ComAliasName("NeMF.PlayerState")] PlayerState newState)
        {
            MediaPlayerState state = MediaPlayerState.Stopped;

            switch (newState)
            {
                case NeMF.PlayerState.Ended:
                    state = MediaPlayerState.Ended;
                    if (this.IsRepeatActive && this.threadDispatcher != null)
                    {
                        this.BeginPlayAgain();
                    }
                    else
                    {
                        this.owner.Stop(this);
                    }
                    break;
                case NeMF.PlayerState.Paused:
                    state = MediaPlayerState.Paused;
                    this.owner.SetState(this, state);
                    break;
                case NeMF.PlayerState.Started:
                    state = MediaPlayerState.Playing;
                    this.owner.SetState(this, state);
                    break;
                case NeMF.PlayerState.Stopped:
                    state = MediaPlayerState.Stopped;
                    break;
                case NeMF.PlayerState.Opened:
                case NeMF.PlayerState.OpenPending:
                    state = MediaPlayerState.Buffering;
                    this.owner.SetState(this, state);
                    break;
                default:
                    state = MediaPlayerState.Stopped;
                    break;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// The wait handle from BeginDispose is discarded, so this returns without waiting for the
        /// playback thread to finish releasing.
        /// </summary>
        public void Dispose()
        {
            this.BeginDispose();
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Like BeginDispose, but it only stops the player session and shuts down the dispatcher.
        /// It keeps the player and source objects and does not touch stopEvent. Commands are
        /// dropped until SetOwner captures a dispatcher again, after which Setup can reuse the same
        /// player object.
        /// </summary>
        public EventWaitHandle Reset()
        {
            threadEventsLog.BeginDisposeCalled = DateTime.Now;

            this.disposed = true;
            var dispatcher = Interlocked.Exchange(ref this.threadDispatcher, null);
            if (dispatcher != null)
            {
                EventWaitHandle disposedEvent = new ManualResetEvent(false);
                dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    PlaybackStop();
                    Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.ApplicationIdle);
                    disposedEvent.Set();
                }));
                return disposedEvent;
            }
            return null;
        }
    }
}

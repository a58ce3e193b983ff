/*
 * The engine-backed part shared by DVDPlayback and VCDPlayback. It owns the disc playback engine
 * object, routes the engine's signal strings through the event queue into PlaybackEvent, and
 * implements the members both share, mostly through the PTTHelper extension methods. Positions and
 * durations are engine ticks (100 ns). DVD-Video and VCD carry one video stream and no secondary
 * (picture-in-picture) video or audio and no subtitle styles, so those lists stay empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Input;
using EvdaZa.Helper;
using NMCoFoundationLib;
using NMPlaybackComponentLib;

namespace PlaybackLibrary
{
    internal abstract class PTTPlayback : InternalPlaybackBase
    {
        /// <summary>
        /// Selection-group identifiers for the PTTHelper element calls. The audio, subpicture and
        /// angle members differ only in which of these three strings they pass, so a new selectable
        /// element kind needs its own string here and the same helper calls.
        /// </summary>
        private const string ElementSelectionAudio = "NMPC.ElementSelection.AudioPrimary..{913C1397-C6FE-4C72-906B-75D4D706D646}";
        private const string ElementSelectionSubpicture = "NMPC.ElementSelection.SubpicturePrimary..{69AB40C7-FC13-488C-8121-A12FB96AE845}";
        private const string ElementSelectionAngles = "NMPC.ElementSelection.Angles..{0022D56F-34AC-4ECA-B49E-DD593FA143F7}";

        /// <summary>
        /// Holds the outcome of the last EjectDisc call. Setup clears it, so a freshly set-up disc
        /// reads as not ejected until an eject succeeds.
        /// </summary>
        private bool isEjected;
        /// <summary>
        /// The start position handed to Setup. StartPlayback reads it as milliseconds, seeks to it
        /// once and then zeroes it, so only the first start after a Setup seeks.
        /// </summary>
        private double startPosition;

        /// <summary>
        /// The rendering target type goes to the base class, and Setup later reads it back as
        /// TargetType to build the media target.
        /// </summary>
        protected PTTPlayback(RenderingTargetType type)
            : base(type)
        {
            // Created at once: settings are applied before Setup.
            MediaPlayback = new NMPCAdvancedMediaPlaybackClass();
        }

        /// <summary>
        /// The engine object for the player's whole life. Members ask it for a setup,
        /// runtime-control or settings interface on each call and release that interface when the
        /// call ends. Terminate leaves it in place; only Dispose terminates it and sets it to null.
        /// </summary>
        protected NMPCAdvancedMediaPlaybackClass MediaPlayback { get; private set; }

        /// <summary>
        /// Hands each signal string the engine raises on as a PlaybackEventCode.
        /// </summary>
        private sealed class EventQueue : INMCFEventQueue
        {
            /// <summary>
            /// The player whose ReportPlaybackEvent receives every event pushed into this queue.
            /// </summary>
            private readonly PTTPlayback owner;

            public EventQueue(PTTPlayback owner)
            {
                this.owner = owner;
            }

            /// <summary>
            /// The engine calls this for each signal. Only the id string is used, turned into a
            /// code by the ToPlaybackEventCode extension; eventParam is never read.
            /// </summary>
            public void PushEvent(string eventId, object eventParam)
            {
                owner.ReportPlaybackEvent(eventId.ToPlaybackEventCode());
            }
        }

        #region Setup
        /// <summary>
        /// The order matters: the event queue is registered before SetupPlayback, so signals the
        /// engine raises while opening the disc already reach ReportPlaybackEvent. The source is
        /// built from the URI and disc type, and the target from the rendering type and reference
        /// window. The only code this method returns is Success, so an engine failure reaches the
        /// caller as an exception, never as an error code.
        /// </summary>
        public override PlaybackErrorCode Setup(IntPtr referenceWnd, Uri uri, MediaDiscType sourceType, double startPosition)
        {
            // The setup interface is held only for the registration call and is released when the
            // using block ends.
            using (AutoComPtr<INMPCSetupEventQueue> queue = MediaPlayback.RequestSetupInterface<INMPCSetupEventQueue>())
            {
                queue.Ptr.SetupEventQueue(new EventQueue(this), null);
            }
            INMPCMediaSource source = PTTHelper.GetMediaSource(uri, sourceType);
            INMPCMediaTarget target = PTTHelper.GetMediaTarget(TargetType, referenceWnd);
            MediaPlayback.SetupPlayback(source, target);
            // A new Setup resets the eject state and stores the start position, which
            // StartPlayback uses afterwards.
            isEjected = false;
            this.startPosition = startPosition;
            return PlaybackErrorCode.Success;
        }

        /// <summary>
        /// Stops the engine's playback but keeps MediaPlayback. Dispose calls TerminatePlayback
        /// again on the same object.
        /// </summary>
        public override void Terminate()
        {
            MediaPlayback.TerminatePlayback();
        }

        /// <summary>
        /// This member and the window members below pass the engine object to the PTTHelper method
        /// of the same name and add no logic of their own.
        /// </summary>
        public override void SetDisplayArea(int x, int y, int width, int height)
        {
            PTTHelper.SetDisplayArea(MediaPlayback, x, y, width, height);
        }

        public override void SetTarget(IntPtr targetWindow)
        {
            PTTHelper.SetTarget(MediaPlayback, targetWindow);
        }

        public override void SetReferenceResolution(System.Windows.Size resolution)
        {
            PTTHelper.SetReferenceResolution(MediaPlayback, resolution);
        }

        public override void DisplayChanged()
        {
            PTTHelper.DisplayChanged(MediaPlayback);
        }

        public override void NotifyRepaintWindow(IntPtr userData)
        {
            PTTHelper.NotifyRepaintWindow(MediaPlayback);
        }

        public override void NotifyWindowPositionChanged()
        {
            PTTHelper.NotifyWindowPositionChanged(MediaPlayback);
        }

        public override void NotifyResizeWindow()
        {
            PTTHelper.NotifyResizeWindow(MediaPlayback);
        }
        #endregion

        #region Control
        /// <summary>
        /// Rendering modes and stretch are forwarded to PTTHelper, with the mode given as a string.
        /// </summary>
        public override IEnumerable<string> GetRenderingModes()
        {
            return PTTHelper.GetRenderingModes(MediaPlayback);
        }

        public override void SetCurrentRenderingMode(string mode)
        {
            PTTHelper.SetCurrentRenderingMode(MediaPlayback, mode);
        }

        public override string GetCurrentMode()
        {
            return PTTHelper.GetCurrentMode(MediaPlayback);
        }

        public override void UseNonLinearStretch(bool isNonLinearStretch)
        {
            PTTHelper.UseNonLinearStretch(MediaPlayback, isNonLinearStretch);
        }

        /// <summary>
        /// Runs one query on a runtime playback interface that is requested for the call and
        /// released after it. Any exception, a failed interface request included, is traced and
        /// gives default(T). The bool queries built on this therefore read false whenever the
        /// engine can't answer, so IsPlaying, IsPaused and IsStopped can all be false at once.
        /// </summary>
        private T Playback<T>(Func<INMPCRTPlayback, T> query)
        {
            try
            {
                using (AutoComPtr<INMPCRTPlayback> playback = MediaPlayback.RequestRuntimeControlInterface<INMPCRTPlayback>())
                {
                    return query(playback.Ptr);
                }
            }
            catch (Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return default(T);
            }
        }

        public override bool IsPlaying()
        {
            return Playback(p => p.IsPlaying());
        }

        public override bool IsPaused()
        {
            return Playback(p => p.IsPaused());
        }

        public override bool IsStopped()
        {
            return Playback(p => p.IsStopped());
        }

        /// <summary>
        /// Starts the opened disc, at the start position given to Setup (milliseconds) if any.
        /// </summary>
        public override void StartPlayback()
        {
            // Play is issued first and the seek follows. The Position setter clamps the target
            // into the seek range: a start of 90000 ms becomes 90 s, or 900,000,000 ticks, and
            // that value is then clamped.
            Play();
            if (startPosition > 0)
            {
                Position = TimeSpan.FromMilliseconds(startPosition);
                // Cleared so that a second StartPlayback after the same Setup does not jump back
                // to the start position.
                startPosition = 0;
            }
        }

        /// <summary>
        /// Unlike the queries, Play, Pause and Stop catch nothing, so an engine failure here
        /// reaches the caller.
        /// </summary>
        public override void Play()
        {
            using (AutoComPtr<INMPCRTPlayback> playback = MediaPlayback.RequestRuntimeControlInterface<INMPCRTPlayback>())
            {
                playback.Ptr.Play();
            }
        }

        public override void Pause()
        {
            using (AutoComPtr<INMPCRTPlayback> playback = MediaPlayback.RequestRuntimeControlInterface<INMPCRTPlayback>())
            {
                playback.Ptr.Pause();
            }
        }

        public override void Stop()
        {
            using (AutoComPtr<INMPCRTPlayback> playback = MediaPlayback.RequestRuntimeControlInterface<INMPCRTPlayback>())
            {
                playback.Ptr.Stop();
            }
        }

        /// <summary>
        /// Stopping the title is the same engine Stop as stopping playback.
        /// </summary>
        public override void StopTitle()
        {
            Stop();
        }

        /// <summary>
        /// No playback-status check is made here either, so this is a plain Play.
        /// </summary>
        public override void PlayIgnorePlaybackStatus()
        {
            Play();
        }

        /// <summary>
        /// These read false both when the engine says no and when the query throws, because
        /// Playback&lt;T&gt; turns failures into default(bool).
        /// </summary>
        public override bool CanPlay()
        {
            return Playback(p => p.CanPlay());
        }

        public override bool CanPause()
        {
            return Playback(p => p.CanPause());
        }

        public override bool CanStop()
        {
            return Playback(p => p.CanStop());
        }

        /// <summary>
        /// Engine ticks and TimeSpan ticks are both 100 ns, so FromTicks takes the engine value as
        /// it is. A failed query reads as zero length rather than throwing.
        /// </summary>
        public override TimeSpan Duration
        {
            get
            {
                try
                {
                    using (AutoComPtr<INMPCRTSeeking> runtimeSeeking = MediaPlayback.RequestRuntimeControlInterface<INMPCRTSeeking>())
                    {
                        return TimeSpan.FromTicks(runtimeSeeking.Ptr.GetDuration());
                    }
                }
                catch (Exception exp)
                {
                    MHStackTrace.Instance.Trace(exp);
                    return TimeSpan.FromSeconds(0);
                }
            }
        }

        /// <summary>
        /// Like Duration, a failed read gives zero, which callers can't tell apart from a real
        /// position at the start.
        /// </summary>
        public override TimeSpan Position
        {
            get
            {
                try
                {
                    using (AutoComPtr<INMPCRTSeeking> runtimeSeeking = MediaPlayback.RequestRuntimeControlInterface<INMPCRTSeeking>())
                    {
                        return TimeSpan.FromTicks(runtimeSeeking.Ptr.GetCurrentPosition());
                    }
                }
                catch (Exception exp)
                {
                    MHStackTrace.Instance.Trace(exp);
                    return TimeSpan.FromSeconds(0);
                }
            }
            // The requested time is clamped into the engine's seek range before the seek. With a
            // range of 0 to 3,000,000,000 ticks (300 s), a request for 400 s seeks to 300 s and a
            // negative request seeks to 0. Unlike the getter, the setter catches nothing.
            set
            {
                using (AutoComPtr<INMPCRTSeeking> runtimeSeeking = MediaPlayback.RequestRuntimeControlInterface<INMPCRTSeeking>())
                {
                    long startTime;
                    long stopTime;
                    runtimeSeeking.Ptr.GetSeekRange(out startTime, out stopTime);
                    runtimeSeeking.Ptr.Seek(Math.Max(startTime, Math.Min(stopTime, value.Ticks)));
                }
            }
        }

        public override bool CanSeek()
        {
            try
            {
                using (AutoComPtr<INMPCRTSeeking> runtimeSeeking = MediaPlayback.RequestRuntimeControlInterface<INMPCRTSeeking>())
                {
                    return runtimeSeeking.Ptr.CanSeek();
                }
            }
            catch (Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return false;
            }
        }

        /// <summary>
        /// Both outs are set to zero before the engine is asked, so they hold a defined value when
        /// the method returns false. True means the engine supplied the range.
        /// </summary>
        public override bool GetSeekRange(out TimeSpan min, out TimeSpan max)
        {
            min = max = TimeSpan.Zero;
            try
            {
                using (AutoComPtr<INMPCRTSeeking> runtimeSeeking = MediaPlayback.RequestRuntimeControlInterface<INMPCRTSeeking>())
                {
                    long startTime;
                    long stopTime;
                    runtimeSeeking.Ptr.GetSeekRange(out startTime, out stopTime);
                    min = TimeSpan.FromTicks(startTime);
                    max = TimeSpan.FromTicks(stopTime);
                    return true;
                }
            }
            catch (Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return false;
            }
        }

        /// <summary>
        /// The same pattern as Playback&lt;T&gt;, applied to the speed interface. A failure gives
        /// default, so Speed reads 0 and CanSetSpeed reads false when the engine can't answer.
        /// </summary>
        private T PlaybackSpeed<T>(Func<INMPCRTPlaybackSpeed, T> query)
        {
            try
            {
                using (AutoComPtr<INMPCRTPlaybackSpeed> playbackSpeed = MediaPlayback.RequestRuntimeControlInterface<INMPCRTPlaybackSpeed>())
                {
                    return query(playbackSpeed.Ptr);
                }
            }
            catch (Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return default(T);
            }
        }

        public override double Speed
        {
            get { return PlaybackSpeed(s => s.GetCurrentPlaybackSpeed()); }
        }

        public override bool CanSetSpeed(double value)
        {
            return PlaybackSpeed(s => s.CanSetPlaybackSpeed(value));
        }

        /// <summary>
        /// The engine refuses a speed it can't play and reports that as a prohibited operation.
        /// A new speed plays from pause unless isCallPlay is false.
        /// </summary>
        public override bool SetSpeed(double value, bool isCallPlay)
        {
            // Both interfaces are held at once so that the pause state can be read before the
            // speed change and again after it. This method catches nothing, so an engine failure
            // reaches the caller.
            using (AutoComPtr<INMPCRTPlayback> playback = MediaPlayback.RequestRuntimeControlInterface<INMPCRTPlayback>())
            using (AutoComPtr<INMPCRTPlaybackSpeed> playbackSpeed = MediaPlayback.RequestRuntimeControlInterface<INMPCRTPlaybackSpeed>())
            {
                // The pause state from before the change, which is compared below with the state
                // after it.
                bool wasPaused = playback.Ptr.IsPaused();
                // The set call is skipped when the speed is already current, so a repeat call only
                // adjusts the pause state.
                if (playbackSpeed.Ptr.GetCurrentPlaybackSpeed() != value)
                {
                    playbackSpeed.Ptr.SetPlaybackSpeed(value);
                }
                // Acts only when the player was paused beforehand. If it is still paused and
                // isCallPlay is true, it plays. If the speed change left it unpaused and
                // isCallPlay is false, it is paused again. A player that was not paused before is
                // left as the engine left it.
                if (wasPaused && isCallPlay && playback.Ptr.IsPaused())
                {
                    playback.Ptr.Play();
                }
                else if (wasPaused && !isCallPlay && !playback.Ptr.IsPaused())
                {
                    playback.Ptr.Pause();
                }
                // Success comes from reading the speed back, not from the set call, so a refused
                // speed returns false. The comparison is exact: setting 2.0 and reading back 2.0
                // gives true.
                return playbackSpeed.Ptr.GetCurrentPlaybackSpeed() == value;
            }
        }

        /// <summary>
        /// Fast forward and backward: double speed either way.
        /// </summary>
        public override bool CanForward()
        {
            // These only ask whether the speed can be set; the current speed is not changed.
            return CanSetSpeed(2.0);
        }

        public override bool CanBackward()
        {
            return CanSetSpeed(-2.0);
        }
        #endregion

        #region Navigation
        /// <summary>
        /// The menu queries and menu jumps are forwarded to PTTHelper with the engine object.
        /// StillOff below is the only navigation call here that goes straight to the engine.
        /// </summary>
        public override bool IsMenuActive()
        {
            return PTTHelper.IsMenuActive(MediaPlayback);
        }

        public override bool Resume()
        {
            return PTTHelper.Resume(MediaPlayback);
        }

        /// <summary>
        /// The runtime navigation interface is requested directly, and an engine failure propagates
        /// to the caller.
        /// </summary>
        public override void StillOff()
        {
            using (AutoComPtr<INMPCRTNavigation> navigation = MediaPlayback.RequestRuntimeControlInterface<INMPCRTNavigation>())
            {
                navigation.Ptr.StillOff();
            }
        }

        public override void GoToRootMenu()
        {
            PTTHelper.GoToRootMenu(MediaPlayback);
        }

        public override void GoToTitleMenu()
        {
            PTTHelper.GoToTitleMenu(MediaPlayback);
        }

        /// <summary>
        /// These properties ask the engine through PTTHelper on every read, so the result can
        /// change while the disc is navigated.
        /// </summary>
        public override bool CanSelectRootMenu
        {
            get { return PTTHelper.CanSelectRootMenu(MediaPlayback); }
        }

        public override bool CanSelectTitleMenu
        {
            get { return PTTHelper.CanSelectTitleMenu(MediaPlayback); }
        }

        public override bool CanResume
        {
            get { return PTTHelper.CanResume(MediaPlayback); }
        }

        public override bool IsRootMenuExisting()
        {
            return PTTHelper.IsRootMenuExisting(MediaPlayback);
        }

        public override bool IsTitleMenuExisting()
        {
            return PTTHelper.IsTitleMenuExisting(MediaPlayback);
        }
        #endregion

        #region Video
        public override ICollectionView GetVideoStreams()
        {
            return PTTHelper.GetVideoStreams(MediaPlayback);
        }

        /// <summary>
        /// The one video stream is stream 0.
        /// </summary>
        public override bool SelectVideo(int number)
        {
            // Nothing is switched. With a single stream, 0 returns true only while a current
            // stream can be read, and any other number returns false.
            return number == 0 && GetCurrentVideoStreamInfo().HasValue;
        }

        /// <summary>
        /// Secondary video is absent. The view is built over an empty list with -1 passed as its
        /// index, which matches the -1 that CurrentSecondaryVideoIndex returns, and selecting or
        /// enabling it returns false.
        /// </summary>
        public override ICollectionView GetSeconderyVideoStreams()
        {
            return PlaybackEventHelper.GetNewView(new List<VideoStreamInfo>(), -1);
        }

        public override bool SelectSeconderyVideo(int number)
        {
            return false;
        }

        public override bool EnableSeconderyVideo(bool isEnable)
        {
            return false;
        }

        public override bool IsSeconderyVideoEnabled
        {
            get { return false; }
        }

        public override int CurrentVideoIndex
        {
            // 0 while the engine reports a current video stream, and -1 when it reports none.
            get { return GetCurrentVideoStreamInfo().HasValue ? 0 : -1; }
        }

        public override int CurrentSecondaryVideoIndex
        {
            get { return -1; }
        }

        public override VideoStreamInfo? GetCurrentVideoStreamInfo()
        {
            return PTTHelper.GetCurrentVideoStreamInfo(MediaPlayback);
        }

        public override System.Windows.Size GetVideoResolution()
        {
            // A 0×0 size stands for no readable video stream.
            VideoStreamInfo? info = GetCurrentVideoStreamInfo();
            return info.HasValue ? info.Value.Resolution : new System.Windows.Size(0, 0);
        }
        #endregion

        #region Audio
        public override bool CanSelectAudio(int number)
        {
            // Audio, subtitle and angle choices all use these element-selection helpers; only the
            // selection-group string differs.
            return PTTHelper.CanSelectElement(MediaPlayback, ElementSelectionAudio, number);
        }

        public override bool SelectAudio(int nNumber)
        {
            return PTTHelper.SelectElement(MediaPlayback, ElementSelectionAudio, nNumber);
        }

        public override ICollectionView GetAudioStreams()
        {
            return PTTHelper.GetAudioStreams(MediaPlayback);
        }

        public override AudioCodecInfo? GetCurrentAudioCodecInfo()
        {
            return PTTHelper.GetCurrentAudioCodecInfo(MediaPlayback);
        }

        /// <summary>
        /// Secondary audio is absent: selecting or enabling it returns false, its view is empty and
        /// its index is -1.
        /// </summary>
        public override bool SelectSecondaryAudio(int number)
        {
            return false;
        }

        public override ICollectionView GetSecondaryAudioStreams()
        {
            return PlaybackEventHelper.GetNewView(new List<AudioStreamInfo>(), -1);
        }

        public override bool EnableSeconderyAudio(bool isActive)
        {
            return false;
        }

        public override bool IsSeconderyAudioEnabled
        {
            get { return false; }
        }

        public override int CurrentAudioIndex
        {
            get { return PTTHelper.CurrentElementIndex(MediaPlayback, ElementSelectionAudio); }
        }

        public override int CurrentSecondaryAudioIndex
        {
            get { return -1; }
        }

        public override bool IsDefaultDigitalAudioSetting()
        {
            return PTTHelper.IsDefaultDigitalAudioSetting(MediaPlayback);
        }
        #endregion

        #region Subtitles
        public override bool CanSetSubtitleState()
        {
            // Answered by whether subpicture stream 0 can be selected. No separate subtitle-state
            // query is made.
            return PTTHelper.CanSelectElement(MediaPlayback, ElementSelectionSubpicture, 0);
        }

        public override void SetSubtitleState(bool isActive)
        {
            // The subpicture-state interface switches subpictures on or off. A failure here
            // propagates, while IsSubtitleActive below reads false on failure.
            using (AutoComPtr<INMPCRTSubpictureState> subpicture = MediaPlayback.RequestRuntimeControlInterface<INMPCRTSubpictureState>())
            {
                subpicture.Ptr.SetSubpictureOn(isActive);
            }
        }

        public override bool CanSelectSubtitle(int number)
        {
            return PTTHelper.CanSelectElement(MediaPlayback, ElementSelectionSubpicture, number);
        }

        public override bool SelectSubtitle(int number)
        {
            return PTTHelper.SelectElement(MediaPlayback, ElementSelectionSubpicture, number);
        }

        public override ICollectionView GetSubtitleStreams()
        {
            return PTTHelper.GetSubtitleStreams(MediaPlayback);
        }

        public override bool IsSubtitleActive
        {
            get
            {
                try
                {
                    using (AutoComPtr<INMPCRTSubpictureState> subpicture = MediaPlayback.RequestRuntimeControlInterface<INMPCRTSubpictureState>())
                    {
                        return subpicture.Ptr.IsSubpictureOn();
                    }
                }
                catch (Exception exp)
                {
                    MHStackTrace.Instance.Trace(exp);
                    return false;
                }
            }
        }

        public override int CurrentSubtitleIndex
        {
            get { return PTTHelper.CurrentElementIndex(MediaPlayback, ElementSelectionSubpicture); }
        }

        /// <summary>
        /// There are no subtitle styles: the view is empty, the index is -1, and selecting a style
        /// does nothing.
        /// </summary>
        public override ICollectionView GetSubtitleStyleStreams()
        {
            return PlaybackEventHelper.GetNewView(new List<SubtitleInfo>(), -1);
        }

        public override int CurrentSubtitleStyleIndex
        {
            get { return -1; }
        }

        public override void SelectSubtitleStyle(int index)
        {
        }

        public override void SetDefaultSubtitleState(bool isEnable)
        {
            // The default state is applied at once as the current subpicture state.
            SetSubtitleState(isEnable);
        }
        #endregion

        #region Angle
        public override ICollectionView GetAngles()
        {
            return PTTHelper.GetAngles(MediaPlayback);
        }

        public override bool CanSelectAngle(int number)
        {
            return PTTHelper.CanSelectElement(MediaPlayback, ElementSelectionAngles, number);
        }

        public override bool SelectAngle(int number)
        {
            return PTTHelper.SelectElement(MediaPlayback, ElementSelectionAngles, number);
        }

        /// <summary>
        /// The current angle as PTTHelper reads it from the angle selection group.
        /// </summary>
        public override int CurrentAngleIndex
        {
            get { return PTTHelper.CurrentElementIndex(MediaPlayback, ElementSelectionAngles); }
        }
        #endregion

        #region Title / Chapter
        /// <summary>
        /// Tracks of a video CD have no chapters.
        /// </summary>
        public override int CurrentChapterNumber
        {
            get { return -1; }
        }

        /// <summary>
        /// No chapter can be selected through this class, for any title or chapter number.
        /// </summary>
        public override bool CanSelectChapter(int titleNumber, int chapterNumber)
        {
            return false;
        }
        #endregion

        #region Bookmark
        public override Bookmark CreateBookmarksAtCurrentPosition()
        {
            // Bookmarks are created, identified and moved through a caller-supplied IStream, all
            // by PTTHelper with the engine object.
            return PTTHelper.CreateBookmarksAtCurrentPosition(MediaPlayback);
        }

        public override string BookmarkGetMediaID()
        {
            return PTTHelper.BookmarkGetMediaID(MediaPlayback);
        }

        public override void BookmarkUnserializeFromStream(IStream stream)
        {
            PTTHelper.BookmarkUnserializeFromStream(MediaPlayback, stream);
        }

        public override void BookmarkSerializeToStream(IStream stream)
        {
            PTTHelper.BookmarkSerializeToStream(MediaPlayback, stream);
        }
        #endregion

        #region Audio Volume
        public override bool SetMute(bool mute)
        {
            // The bool returned is PTTHelper's result for mute or volume.
            return PTTHelper.SetMute(MediaPlayback, mute);
        }

        public override bool ChangeVolume(double volume)
        {
            return PTTHelper.ChangeVolume(MediaPlayback, volume);
        }
        #endregion

        #region RegionCode
        /// <summary>
        /// A video CD has no region codes.
        /// </summary>
        public override bool ValidateRegionCode()
        {
            // The region check always passes.
            return true;
        }

        public override IList<int> DriveRegionCodes
        {
            // A new empty list is returned on each read, so a caller that changes it affects only
            // its own copy.
            get { return new List<int>(); }
        }

        public override IList<int> DiscRegionCodes
        {
            get { return new List<int>(); }
        }

        public override int DriveRegionCounter
        {
            get { return 0; }
        }

        /// <summary>
        /// No region change takes place here.
        /// </summary>
        public override void ChangeRegionCode(int oldRegionCode, int newRegionCode)
        {
        }
        #endregion

        #region EjectDisc
        public override bool IsEjected
        {
            get { return isEjected; }
        }

        public override bool EjectDisc()
        {
            bool ejected = false;
            // Eject is sent only when the engine reports that it can eject. A failed interface
            // request throws before any event is raised.
            using (AutoComPtr<INMPCRTEject> eject = MediaPlayback.RequestRuntimeControlInterface<INMPCRTEject>())
            {
                if (eject.Ptr.CanEject())
                {
                    eject.Ptr.Eject();
                    ejected = true;
                }
            }
            // A refused eject sets isEjected to false, even if an earlier eject had succeeded.
            isEjected = ejected;
            // Listeners hear of every attempt that reaches this point, failed ones included,
            // before the result is returned.
            OnEjectCompleted(new EjectCompletedEventArgs() { IsSuccessful = ejected });
            return ejected;
        }
        #endregion

        #region Feature IF
        public override void SetHighDefUpscale(bool enabled)
        {
            // Upscaling is set through the settings interface, not a runtime-control one.
            using (AutoComPtr<INMPCSASmartResize> smartResize = MediaPlayback.RequestSettingsInterface<INMPCSASmartResize>())
            {
                smartResize.Ptr.EnableSmartResizePlugin = enabled;
            }
        }

        public override void SetAutoColor(bool enabled)
        {
            // These feature setters forward to PTTHelper and return nothing, so the caller gets no
            // sign of whether a setting took effect.
            PTTHelper.SetSmartColor(MediaPlayback, enabled);
        }

        public override void SetFrameRateOptimization(bool enabled)
        {
            PTTHelper.TrySetFrameRateOptimization(MediaPlayback, enabled);
        }

        public override void SetDefaultAudioLanguage(int languageId)
        {
            // Languages are passed as numeric ids.
            PTTHelper.SetDefaultAudioLanguage(MediaPlayback, languageId);
        }

        public override void SetDefaultSubtitleLanguage(int languageId)
        {
            PTTHelper.SetDefaultSubtitleLanguage(MediaPlayback, languageId);
        }

        public override void SetDefaultMenuLanguage(int languageId)
        {
            PTTHelper.SetDefaultMenuLanguage(MediaPlayback, languageId);
        }

        public override void SetAudioOutputMode(AudioOutputMode mode)
        {
            PTTHelper.SetAudioOutputMode(MediaPlayback, mode);
        }

        public override void SetAudioPostProcessing(bool isDisabled)
        {
            PTTHelper.SetAudioPostProcessing(MediaPlayback, isDisabled);
        }

        public override void SetDynamicRangeControl(string mode, int level)
        {
            PTTHelper.SetDynamicRangeControl(MediaPlayback, mode, level);
        }

        public override void SetHardwareAcceleration(bool isEnabled)
        {
            PTTHelper.SetHardwareAcceleration(MediaPlayback, isEnabled);
        }

        public override void SetDeinterlacing(string mode)
        {
            PTTHelper.SetDeinterlacing(MediaPlayback, mode);
        }

        public override void SetSplitScreen(bool isEnabled)
        {
            PTTHelper.SetSplitScreen(MediaPlayback, isEnabled);
        }

        public override void SetEnhancedResizeSharpness(double value)
        {
            PTTHelper.SetEnhancedResizeSharpness(MediaPlayback, value);
        }

        public override void SetOSDAlphaBitmap(IntPtr hdcBmpCompatible, RectangleF destRect, Rectangle srcRect, float osdAlpha)
        {
            // The overlay is drawn from a compatible bitmap DC. The float destination rectangle
            // and the integer source rectangle are passed field by field, together with the alpha.
            using (AutoComPtr<INMPCRTOSDAlphaBitmap> osd = MediaPlayback.RequestRuntimeControlInterface<INMPCRTOSDAlphaBitmap>())
            {
                osd.Ptr.SetOSDAlphaBitmap(hdcBmpCompatible, destRect.X, destRect.Y, destRect.Width, destRect.Height, srcRect.X, srcRect.Y, srcRect.Width, srcRect.Height, osdAlpha);
            }
        }

        public override void UpdateOSDAlphaBitmap(IntPtr hdcBmpCompatible, RectangleF destRect, Rectangle srcRect, float osdAlpha)
        {
            // Passes the same fields as SetOSDAlphaBitmap, but through the engine's update call.
            using (AutoComPtr<INMPCRTOSDAlphaBitmap> osd = MediaPlayback.RequestRuntimeControlInterface<INMPCRTOSDAlphaBitmap>())
            {
                osd.Ptr.UpdateOSDAlphaBitmap(hdcBmpCompatible, destRect.X, destRect.Y, destRect.Width, destRect.Height, srcRect.X, srcRect.Y, srcRect.Width, srcRect.Height, osdAlpha);
            }
        }

        public override void ClearOSDAlphaBitmap()
        {
            using (AutoComPtr<INMPCRTOSDAlphaBitmap> osd = MediaPlayback.RequestRuntimeControlInterface<INMPCRTOSDAlphaBitmap>())
            {
                // Removes the overlay; no rectangles are needed.
                osd.Ptr.ClearOSDAlphaBitmap();
            }
        }

        /// <summary>
        /// Pointer input for menus: a move selects the button under the pointer, a left click
        /// activates it.
        /// </summary>
        public override void SendMouseEvent(MouseEventParameter parameter)
        {
            using (AutoComPtr<INMPCRTNavigation> navigation = MediaPlayback.RequestRuntimeControlInterface<INMPCRTNavigation>())
            {
                // The casts truncate the coordinates to whole pixels, so 120.7 becomes 120.
                int x = (int)parameter.position.X;
                int y = (int)parameter.position.Y;
                // Any other mouse event, left-button down included, is ignored. The navigation
                // interface is still requested for it.
                if (parameter.mouseEvent == MouseEvent.MouseMove)
                {
                    navigation.Ptr.NavigationSelectButtonAtPosition(x, y);
                }
                else if (parameter.mouseEvent == MouseEvent.LeftMouseUp)
                {
                    navigation.Ptr.NavigationActivateButtonAtPosition(x, y);
                }
            }
        }

        /// <summary>
        /// Arrow keys move the menu selection, Enter activates it.
        /// </summary>
        public override void SendKeyboardEvent(bool isPressed, Key key)
        {
            // Key releases return before any interface is requested, so each key acts on its
            // press.
            if (!isPressed)
            {
                return;
            }
            using (AutoComPtr<INMPCRTNavigation> navigation = MediaPlayback.RequestRuntimeControlInterface<INMPCRTNavigation>())
            {
                // Keys other than the four arrows and Enter fall through the switch with no
                // effect.
                switch (key)
                {
                    case Key.Up:
                        navigation.Ptr.NavigationSelectButtonInDirection(NMPC_NAVIGATION_DIRECTION.NMPC_NAVIGATION_UP);
                        break;
                    case Key.Down:
                        navigation.Ptr.NavigationSelectButtonInDirection(NMPC_NAVIGATION_DIRECTION.NMPC_NAVIGATION_DOWN);
                        break;
                    case Key.Left:
                        navigation.Ptr.NavigationSelectButtonInDirection(NMPC_NAVIGATION_DIRECTION.NMPC_NAVIGATION_LEFT);
                        break;
                    case Key.Right:
                        navigation.Ptr.NavigationSelectButtonInDirection(NMPC_NAVIGATION_DIRECTION.NMPC_NAVIGATION_RIGHT);
                        break;
                    case Key.Enter:
                        navigation.Ptr.NavigationActivateSelectedButton();
                        break;
                }
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Only an explicit dispose terminates the engine and drops it. The null check makes a
            // second dispose skip the termination, and base.Dispose runs in every case.
            if (disposing && MediaPlayback != null)
            {
                MediaPlayback.TerminatePlayback();
                MediaPlayback = null;
            }
            base.Dispose(disposing);
        }
    }
}

/*
 * Wraps a disc player (reached through CurrentPlayer) as a set of change-notifying properties and
 * queued commands, on top of PlaybackBuilder. Opening a URI records three values: the drive name,
 * the volume label and the local path. IsMediaInUseOrInvalid compares a new URI against these, and
 * ejecting, region failure or termination clears them. Player events arrive in OnEvent, which
 * re-reads titles, chapters, angles and control flags from the player. Most commands queue a
 * lambda through Playback_BeginInvoke and trace any exception instead of throwing. Bookmarks are
 * serialized to per-media files under local application data, and listed in a lock-guarded list
 * that holds each media id once.
 */
namespace PlaybackLibrary
{
    using EvdaZa;
    using EvdaZa.Extensions;
    using EvdaZa.Helper;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;

    public class DiscPlayer : PlaybackLibrary.PlaybackBuilder
    {
        /// <summary>
        /// The three values below identify the open media. SetPlaybackUri fills them and
        /// IsMediaInUseOrInvalid compares against them. They are reset to empty strings whenever
        /// the media must no longer count as in use.
        /// </summary>
        private string currentVolumeLabel;
        private string currentDriveLetter;
        private string currentPath;

        /// <summary>
        /// Shared empty collections. Titles and Angles start as these and fall back to them, so the
        /// EqualAll checks in those setters always have a collection to compare against.
        /// </summary>
        private static readonly ReadOnlyCollection<TitleInfo> EmptyTitles = new ReadOnlyCollection<TitleInfo>(new List<TitleInfo>());
        private static readonly ReadOnlyCollection<AngleInfo> EmptyAngle = new ReadOnlyCollection<AngleInfo>(new List<AngleInfo>());

        /// <summary>
        /// This counter, the timer and isTransiting are only reset in this class, in
        /// OnDisposingCurrentPlayer.
        /// </summary>
        private int transitionCounter;

        private DispatcherTimer transitionTimer;
        private bool isMenuActive;
        private bool canResume;
        private bool canSelectRootMenu;
        private bool canSelectTitleMenu;
        private bool isRootMenuExisting;
        private bool isTitleMenuExisting;
        private bool isTransiting;

        /// <summary>
        /// Guards the bookmarks list. HasMediaBookmark, RememberBookmark, DeleteBookmark and
        /// ClearAllBookmarks all lock it, and the nesting in RememberBookmark works because Monitor
        /// locks are re-entrant on one thread.
        /// </summary>
        private readonly object syncObject = new object();

        private TimeSpan titleDuration;
        private TimeSpan chapterDuration;

        /// <summary>
        /// In-memory list of known bookmarks, one entry per media id. Its entries can hold COM
        /// streams, which DeleteBookmark and ClearAllBookmarks release.
        /// </summary>
        private List<Bookmark> bookmarks = new List<Bookmark>();
        /// <summary>
        /// A value of -1 in this field and in the title and chapter numbers below means nothing is
        /// selected or known.
        /// </summary>
        private int currentAngleIndex = -1;
        private ReadOnlyCollection<AngleInfo> angles = EmptyAngle;
        private ReadOnlyCollection<TitleInfo> titles = EmptyTitles;
        private int currentTitleNumber = -1;
        private int currentChapterNumber = -1;
        private object SyncObject { get { return this.syncObject; } }

        public DiscPlayer(RenderingTargetType type)
            : base(type)
        {
            // Defaults LazyTransitionSkip to one second; callers can replace it through the public
            // setter.
            this.LazyTransitionSkip = TimeSpan.FromMilliseconds(1000.0);
        }

        protected override void OnEjectCompleted(EjectCompletedEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // Only a successful eject forgets the open media. Afterwards, reopening the same path
            // in the same drive is no longer reported as already in use.
            if (e.IsSuccessful)
            {
                this.currentPath = "";
                this.currentDriveLetter = "";
                this.currentVolumeLabel = "";
            }

            base.OnEjectCompleted(e);
        }

        protected override void DoStart()
        {
            // The base start runs first, so CurrentPlayer is available when titles, angles and
            // menu flags are read from it.
            base.DoStart();

            this.LoadTitles();
            this.LoadAngles();

            var player = this.CurrentPlayer;
            if (player != null)
            {
                this.IsRootMenuExisting = player.IsRootMenuExisting();
                this.IsTitleMenuExisting = player.IsTitleMenuExisting();

                var mediaId = player.BookmarkGetMediaID();
                // A plain bookmark file left from an earlier session for this media id puts the
                // media back in the Bookmarks list. The A/B repeat files are not checked here.
                if (!string.IsNullOrEmpty(mediaId) && File.Exists(this.GetBookmarkPath(mediaId)))
                {
                    this.RememberBookmark(mediaId);
                }
            }
        }

        protected override void SetupFinalized()
        {
            base.SetupFinalized();

            // Region checking only runs when setup finished without an error. It only applies to
            // CD-ROM type drives; DriveInfo rejects some paths with ArgumentException, and those
            // skip the check.
            if (this.ErrorCode == PlaybackErrorCode.None)
            {
                DriveInfo currentDrive = null;
                try
                {
                    currentDrive = new DriveInfo(this.currentPath);
                }
                catch (ArgumentException)
                {
                }

                if (currentDrive != null
                    && currentDrive.DriveType == DriveType.CDRom
                    && !this.ValidateRegionCode())
                {
                    // Clearing the identity stops IsMediaInUseOrInvalid from treating a retry of
                    // the same URI as already open.
                    this.currentPath = "";
                    this.currentDriveLetter = "";
                    this.currentVolumeLabel = "";
                    this.ErrorCode = PlaybackErrorCode.RegionCodeError;
                }
            }
        }

        protected override void OnDisposingCurrentPlayer()
        {
            base.OnDisposingCurrentPlayer();

            if (this.transitionTimer != null)
            {
                this.transitionTimer.Stop();
                this.transitionTimer = null;
            }

            // Resets the counter atomically and drops the transition flag, so a new player starts
            // with no transition pending.
            Interlocked.Exchange(ref this.transitionCounter, 0);
            this.IsTransiting = false;
        }

        protected override bool IsMediaInUseOrInvalid(Uri uri, MediaDiscType sourceType)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            // These two locals must be built exactly as SetPlaybackUri builds the fields, or the
            // comparison below never matches. Example: a non-CD path such as C:\movie gives label
            // "C:\movie" and drive "C:\".
            string volumeLabel = null;
            string driveLetter = null;

            try
            {
                DriveInfo currentDrive = null;
                try
                {
                    currentDrive = new DriveInfo(uri.LocalPath);
                    if (currentDrive != null
                        && currentDrive.DriveType == DriveType.CDRom)
                    {
                        if (currentDrive.IsReady)
                        {
                            volumeLabel = currentDrive.VolumeLabel;
                        }
                        else
                        {
                            // A CD drive with no readable disc gets an empty label, matching
                            // SetPlaybackUri in the same case.
                            volumeLabel = "";
                        }
                    }
                    else
                    {
                        volumeLabel = uri.LocalPath;
                    }

                    driveLetter = currentDrive.Name;
                }
                catch (ArgumentException)
                {
                    // When DriveInfo rejects the path (it throws ArgumentException for some path
                    // forms), the local path stands in for both drive and label, as in
                    // SetPlaybackUri.
                    volumeLabel = uri.LocalPath;
                    driveLetter = uri.LocalPath;
                }

                // Returns true only when drive, label and path all equal the stored ones. After an
                // eject or reset, the stored values are empty strings and a real path will not
                // match.
                if (driveLetter == this.currentDriveLetter
                    && volumeLabel == this.currentVolumeLabel
                    && this.currentPath != null
                    && this.currentPath == uri.LocalPath)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any other failure, such as reading the label of a drive that is not ready, is
                // traced and reported as an IO error. The method returns true, so the URI is not
                // opened.
                MHStackTrace.Instance.Trace(ex);
                this.ErrorCode = PlaybackErrorCode.IOException;
                return true;
            }

            return false;
        }

        protected override void SetPlaybackUri(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            // Stores the drive identity that IsMediaInUseOrInvalid later compares against. The
            // rules for drive name and label must stay in step with that method.
            DriveInfo currentDrive = null;
            try
            {
                currentDrive = new DriveInfo(uri.LocalPath);
                this.currentDriveLetter = currentDrive.Name;
            }
            catch (ArgumentException)
            {
                this.currentDriveLetter = uri.LocalPath;
            }

            if (currentDrive != null
                && currentDrive.DriveType == DriveType.CDRom)
            {
                if (currentDrive.IsReady)
                {
                    this.currentVolumeLabel = currentDrive.VolumeLabel;
                }
                else
                {
                    this.currentVolumeLabel = "";
                }
            }
            else
            {
                this.currentVolumeLabel = uri.LocalPath;
            }

            this.currentPath = uri.LocalPath;
        }

        protected override void ResetPlayback(bool isTerminated)
        {
            // Only a terminating reset forgets the media and the title, chapter and angle state. A
            // non-terminating reset keeps them so playback can carry on with the same disc.
            if (isTerminated)
            {
                this.currentDriveLetter = "";
                this.currentVolumeLabel = "";
                this.currentPath = "";
                this.Angles = EmptyAngle;
                this.CurrentAngleIndex = -1;
                this.Titles = EmptyTitles;
                this.CurrentTitleNumber = -1;
                this.CurrentChapterNumber = -1;
                this.IsMenuActive = false;
                this.TitleDuration = TimeSpan.FromSeconds(0.0);
                this.ChapterDuration = TimeSpan.FromSeconds(0.0);
            }

            // The derived state is cleared before the base reset runs, so listeners of the base
            // reset already see the empty values.
            base.ResetPlayback(isTerminated);
        }

        public TimeSpan LazyTransitionSkip { get; set; }

        protected override void OnEvent(PlaybackEventCode code)
        {
            var player = this.CurrentPlayer;

            switch (code)
            {
                case PlaybackEventCode.Complete:
                    // Completion, an explicit stop and an eject all end in the Stopped state. Only
                    // the error, copy-protection and eject cases also tear down the playback with
                    // DoStopCurrentPlayback(true).
                    this.PlayState = ObvoRio.Playback.MediaPlayerState.Stopped;
                    break;

                case PlaybackEventCode.Stop:
                    this.PlayState = ObvoRio.Playback.MediaPlayerState.Stopped;
                    break;

                case PlaybackEventCode.Pause:
                    this.PlayState = ObvoRio.Playback.MediaPlayerState.Paused;
                    break;

                case PlaybackEventCode.Play:
                    this.PlayState = ObvoRio.Playback.MediaPlayerState.Playing;
                    // A Play event refreshes every control flag and the position, because what the
                    // player allows can change when playback starts.
                    this.SetPlaybackControlState();
                    break;

                case PlaybackEventCode.ErrorRead:
                case PlaybackEventCode.ErrorUnknown:
                    this.PlayState = ObvoRio.Playback.MediaPlayerState.Stopped;
                    this.ErrorCode = PlaybackErrorCode.UnknownError;
                    this.DoStopCurrentPlayback(true);
                    break;

                case PlaybackEventCode.CopyProtection:
                    this.PlayState = ObvoRio.Playback.MediaPlayerState.Stopped;
                    this.ErrorCode = PlaybackErrorCode.CopyProtected;
                    this.DoStopCurrentPlayback(true);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                    }));
                    break;

                case PlaybackEventCode.CPRMLicenseDialog:
                    this.OnCPRMLicenseDialogOpened();
                    break;

                case PlaybackEventCode.TitleChanged:
                    this.OnTitleChanged();
                    // Reported explicitly because the setter only notifies on a change. A title
                    // change to the same number would otherwise raise no notification.
                    this.BeginReportPropertyChanged("CurrentTitleNumber");
                    if (player != null)
                    {
                        // CanResume is read again after OnTitleChanged has already set it through
                        // SetPlaybackControlState.
                        this.CanResume = player.CanResume;
                    }
                    break;

                case PlaybackEventCode.ChapterStart:
                    this.OnChapterStart();
                    this.BeginReportPropertyChanged("CurrentChapterNumber");
                    break;

                case PlaybackEventCode.SignalUpdate:
                    this.SetPlaybackControlState();
                    break;

                case PlaybackEventCode.NumberOfAnglesChanged:
                    // The angle list is reloaded whenever the player reports that the number of
                    // angles changed; LoadAngles also resets the current angle index.
                    this.LoadAngles();
                    break;

                case PlaybackEventCode.Ejected:
                    this.PlayState = ObvoRio.Playback.MediaPlayerState.Stopped;
                    this.DoStopCurrentPlayback(true);
                    break;

                case PlaybackEventCode.UserOperationInvalidated:
                    this.OnUserOperationInvalidated();
                    break;
            }

            // The base handler runs after this class has updated its own properties, so base logic
            // sees the new state.
            base.OnEvent(code);
        }

        private void OnTitleChanged()
        {
            // The control state is read first. The Position it copies from the player is then
            // overridden with zero below, because a new title starts at its beginning.
            this.SetPlaybackControlState();

            var player = this.CurrentPlayer;
            if (player != null)
            {
                this.CanSeek = player.CanSeek();
                this.Duration = player.Duration;
                this.Position = TimeSpan.FromSeconds(0.0);
                // TitleDuration keeps the whole-title length separately from Duration, which
                // SetPlaybackControlState overwrites on later refreshes.
                this.TitleDuration = this.Duration;
                this.CurrentTitleNumber = player.CurrentTitleNumber;
                // A valid title always starts at chapter 0. A negative title number, meaning no
                // title, also marks the chapter as none (-1).
                if (this.CurrentTitleNumber < 0)
                {
                    this.CurrentChapterNumber = -1;
                }
                else
                {
                    this.CurrentChapterNumber = 0;
                }
                // Angles are reloaded per title, because the available angles can differ between
                // titles.
                this.LoadAngles();
            }
            else
            {
                this.CanSeek = false;
                this.Duration = TimeSpan.FromMilliseconds(0.0);
                this.TitleDuration = TimeSpan.FromMilliseconds(0.0);
                this.Position = TimeSpan.FromSeconds(0.0);
                this.CurrentTitleNumber = -1;
                this.CurrentChapterNumber = -1;
            }
        }

        private void OnChapterStart()
        {
            // Refreshes control flags first, then copies title and chapter numbers directly from
            // the player. Unlike OnTitleChanged, the position and durations are left as
            // SetPlaybackControlState set them.
            this.SetPlaybackControlState();

            var player = this.CurrentPlayer;
            if (player != null)
            {
                this.CurrentTitleNumber = player.CurrentTitleNumber;
                this.CurrentChapterNumber = player.CurrentChapterNumber;
            }
            else
            {
                this.CurrentTitleNumber = -1;
                this.CurrentChapterNumber = -1;
            }
        }

        private void SetPlaybackControlState()
        {
            // Copies each capability flag from the player into its notifying property; each setter
            // only raises a notification when the value changes. With no player, every flag
            // becomes false and position and duration become zero.
            var player = this.CurrentPlayer;
            if (player != null)
            {
                this.CanPause = player.CanPause();
                this.CanStop = player.CanStop();
                this.CanSelectTitleMenu = player.CanSelectTitleMenu;
                this.Position = player.Position;
                this.Duration = player.Duration;
                this.CanResume = player.CanResume;
                this.IsMenuActive = player.IsMenuActive();
                this.CanSelectRootMenu = player.CanSelectRootMenu;
                this.CanPrevious = player.CanPrevious();
                this.CanNext = player.CanNext();
                this.CanFastForward = player.CanForward();
                this.CanFastBackward = player.CanBackward();
            }
            else
            {
                this.CanPause = false;
                this.CanStop = false;
                this.CanFastForward = false;
                this.CanFastBackward = false;
                this.CanSelectRootMenu = false;
                this.CanSelectTitleMenu = false;
                this.IsMenuActive = false;
                this.CanPrevious = false;
                this.CanNext = false;
                this.CanResume = false;
                this.Position = TimeSpan.FromMilliseconds(0.0);
                this.Duration = TimeSpan.FromMilliseconds(0.0);
            }
        }

        public IList<int> DriveRegionCodes
        {
            get
            {
                var player = this.CurrentPlayer;
                if (player != null)
                {
                    // Without a player, this returns a fresh empty list on each call, so changes a
                    // caller makes to it affect nothing.
                    return player.DriveRegionCodes;
                }

                return new List<int>();
            }
        }

        public int DriveRegionCounter
        {
            get
            {
                var player = this.CurrentPlayer;
                if (player != null)
                {
                    return player.DriveRegionCounter;
                }

                // Zero is the value reported when no player is present.
                return 0;
            }
        }

        public IList<int> DiscRegionCodes
        {
            get
            {
                var player = this.CurrentPlayer;
                if (player != null)
                {
                    return player.DiscRegionCodes;
                }

                return new List<int>();
            }
        }

        public void ChangeRegionCode(int oldRegionCode, int newRegionCode)
        {
            // Unlike most commands here, this uses Playback_Invoke, so the caller waits for the
            // change to run. Any exception is traced and swallowed, not passed back to the caller.
            this.Playback_Invoke(new Action(() =>
            {
                try
                {
                    var player = this.CurrentPlayer;
                    if (player != null)
                    {
                        player.ChangeRegionCode(oldRegionCode, newRegionCode);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }));
        }

        private bool ValidateRegionCode()
        {
            // With no player, region validation fails. SetupFinalized then reports a region error
            // for a CD drive.
            var validated = false;

            var player = this.CurrentPlayer;
            if (player != null)
            {
                validated = player.ValidateRegionCode();
                // The three region properties are re-announced because validation can change what
                // the player reports for them.
                this.BeginReportPropertyChanged("DriveRegionCodes", "DriveRegionCounter", "DiscRegionCodes");
            }

            return validated;
        }

        public bool IsMenuActive
        {
            get
            {
                return this.isMenuActive;
            }

            private set
            {
                if (this.isMenuActive != value)
                {
                    this.isMenuActive = value;
                    this.BeginReportPropertyChanged("IsMenuActive");

                    // When a menu becomes active, the render surface is given focus
                    // asynchronously, so keyboard input can reach the menu.
                    if (value)
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            this.RenderSurface.SetFocus();
                        }));
                    }
                }
            }
        }

        public void GoToRootMenu()
        {
            // Queued through Playback_BeginInvoke, so the call returns before the player acts. A
            // missing player is ignored, and exceptions are traced. The title menu, resume and
            // still-off commands below follow the same pattern.
            this.Playback_BeginInvoke(new Action(() =>
            {
                try
                {
                    var player = this.CurrentPlayer;
                    if (player != null)
                    {
                        player.GoToRootMenu();
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }));
        }

        public void GoToTitleMenu()
        {
            this.Playback_BeginInvoke(new Action(() =>
            {
                try
                {
                    var player = this.CurrentPlayer;
                    if (player != null)
                    {
                        player.GoToTitleMenu();
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }));
        }

        public void Resume()
        {    
            this.Playback_BeginInvoke(new Action(() =>
            {
                try
                {
                    var player = this.CurrentPlayer;
                    if (player != null)
                    {
                        player.Resume();
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }));
        }

        public bool CanResume
        {
            get
            {
                return this.canResume;
            }

            // This setter is internal, unlike the private setters of the other flags, so code
            // elsewhere in the assembly can set it too. OnEvent and SetPlaybackControlState set it
            // from the player.
            internal set
            {
                if (this.canResume != value)
                {
                    this.canResume = value;
                    this.BeginReportPropertyChanged("CanResume");
                }
            }
        }

        public void StillOff()
        {
            this.Playback_BeginInvoke(new Action(() =>
            {
                try
                {
                    var player = this.CurrentPlayer;
                    if (player != null)
                    {
                        player.StillOff();
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }));
        }

        public bool CanSelectRootMenu
        {
            get
            {
                return this.canSelectRootMenu;
            }

            private set
            {
                if (this.canSelectRootMenu != value)
                {
                    this.canSelectRootMenu = value;
                    this.BeginReportPropertyChanged("CanSelectRootMenu");
                }
            }
        }

        public bool CanSelectTitleMenu
        {
            get
            {
                return this.canSelectTitleMenu;
            }

            private set
            {
                if (this.canSelectTitleMenu != value)
                {
                    this.canSelectTitleMenu = value;
                    this.BeginReportPropertyChanged("CanSelectTitleMenu");
                }
            }
        }

        public bool IsRootMenuExisting
        {
            get
            {
                return this.isRootMenuExisting;
            }

            private set
            {
                if (this.isRootMenuExisting != value)
                {
                    this.isRootMenuExisting = value;
                    this.BeginReportPropertyChanged("IsRootMenuExisting");
                }
            }
        }

        public bool IsTitleMenuExisting
        {
            get
            {
                return this.isTitleMenuExisting;
            }

            private set
            {
                if (this.isTitleMenuExisting != value)
                {
                    this.isTitleMenuExisting = value;
                    this.BeginReportPropertyChanged("IsTitleMenuExisting");
                }
            }
        }

        public bool IsTransiting
        {
            get
            {
                return this.isTransiting;
            }

            private set
            {
                if (this.isTransiting != value)
                {
                    this.isTransiting = value;
                    this.BeginReportPropertyChanged("IsTransiting");
                }
            }
        }

        internal void SendMouseEvent(MouseEventParameter args)
        {
            this.Playback_BeginInvoke(new Action(() =>
            {
                try
                {
                    var player = this.CurrentPlayer;
                    // Mouse input is dropped unless a disc menu is active. Keyboard input below is
                    // forwarded whenever a player exists.
                    if (player == null || !this.IsMenuActive)
                    {
                        return;
                    }

                    player.SendMouseEvent(args);
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }));
        }

        internal void SendKeyboardEvent(bool isPressed, Key key)
        {
            this.Playback_BeginInvoke(new Action(() =>
            {
                try
                {
                    var player = this.CurrentPlayer;
                    if (player != null)
                    {
                        player.SendKeyboardEvent(isPressed, key);
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }));
        }

        public void GoTo(int titleNumber)
        {
            this.Playback_BeginInvoke(new Action(() =>
            {
                // Passes -1 for both chapter and position, so only the title number is given. The
                // player's ImplementSelectionChange decides what to do with those values.
                this.ImplementSelectionChange(titleNumber, -1, -1L);
            }));
        }

        public void GoTo(int titleNumber, int chapterNumber)
        {
            this.Playback_BeginInvoke(new Action(() =>
            {
                // Gives both title and chapter, and leaves the position at -1.
                this.ImplementSelectionChange(titleNumber, chapterNumber, -1L);
            }));
        }

        /// <summary>
        /// Shared by both GoTo overloads, which call it from inside their queued lambdas.
        /// Exceptions from the player are traced rather than returned to the queue.
        /// </summary>
        private void ImplementSelectionChange(int titleNumber, int chapterNumber, long position)
        {
            try
            {
                var player = this.CurrentPlayer;
                if (player != null)
                {
                    player.ImplementSelectionChange(titleNumber, chapterNumber, position);
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }

        public ReadOnlyCollection<Bookmark> Bookmarks
        {
            get
            {
                // AsReadOnly returns a wrapper over the live list, so later additions and removals
                // show through the returned collection.
                return this.bookmarks.AsReadOnly();
            }
        }

        public void SetBookmark(int repeatAB = 0)
        {
            this.Playback_BeginInvoke(new Action(() =>
            {
                try
                {
                    // The file work happens on the queued call. Exceptions, such as a failing file
                    // move, are traced and never reach the caller of SetBookmark.
                    this.DoSetBookmark(repeatAB);
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }));
        }

        /// <summary>
        /// With repeatAB true, the A-point file is restored; otherwise the plain resume bookmark
        /// is.
        /// </summary>
        public void ResumeBookmark(bool repeatAB = false)
        {
            this.Playback_BeginInvoke(new Action(() =>
            {
                try
                {
                    this.DoResumeBookmark(repeatAB);
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }));
        }

        public bool HasMediaBookmark(string mediaId)
        {
            // A linear search under the lock, using ordinal string equality on MediaId. It returns
            // true as soon as one entry matches.
            lock (this.SyncObject)
            {
                foreach (var bm in this.bookmarks)
                {
                    if (bm.MediaId == mediaId)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        protected virtual void DoSetBookmark(int repeatAB)
        {
            var player = this.CurrentPlayer;
            if (player == null)
            {
                return;
            }

            // repeatAB chooses what to do. Any value below -1 swaps the A and B files. 1 or more
            // writes the A file, -1 writes the B file, and 0 writes the plain resume bookmark.
            var mediaId = player.BookmarkGetMediaID();
            if (repeatAB < -1)
            {
                // The C file is only a temporary name for the three-step swap: A moves to C, B
                // moves to A, and C moves to B. Example: if A holds point 1 and B holds point 2,
                // afterwards A holds 2 and B holds 1. File.Move throws if either file is missing
                // or C already exists.
                string pathA = this.GetBookmarkPath(mediaId + "A");
                string pathB = this.GetBookmarkPath(mediaId + "B");
                string pathC = this.GetBookmarkPath(mediaId + "C");
                File.Move(pathA, pathC);
                File.Move(pathB, pathA);
                File.Move(pathC, pathB);
            }
            else
            {
                if (repeatAB > 0)
                {
                    mediaId += "A";
                }
                else if (repeatAB < 0)
                {
                    mediaId += "B";
                }

                // FileMode.Create replaces an older bookmark for the same id. The player
                // serializes its state through an IStream wrapper over the file stream.
                using (var fs = new FileStream(this.GetBookmarkPath(mediaId), FileMode.Create))
                {
                    IStream bookmarkStream = new StreamAdapter(fs);
                    this.CurrentPlayer.BookmarkSerializeToStream(bookmarkStream);
                }

                // Only the plain resume bookmark is added to the Bookmarks list. The A and B files
                // are written to disk but never listed.
                if (repeatAB == 0)
                {
                    this.RememberBookmark(mediaId);
                }
            }
        }

        /// <summary>
        /// Lists the media's resume bookmark, kept in its bookmark file.
        /// </summary>
        private void RememberBookmark(string mediaId)
        {
            // The check and the add happen under one lock, so one media id is never listed twice.
            // The entry also records the current volume label and drive name for display.
            lock (this.SyncObject)
            {
                if (!this.HasMediaBookmark(mediaId))
                {
                    this.bookmarks.Add(new Bookmark { MediaId = mediaId, DVDName = this.currentVolumeLabel, DriveLetter = this.currentDriveLetter });
                    this.BeginReportPropertyChanged("Bookmarks");
                }
            }
        }

        /// <summary>
        /// Runs on the caller's thread, not through the playback queue. It removes the plain
        /// bookmark file of the current media and its list entry; the A and B files stay on disk.
        /// </summary>
        public void DeleteBookmark()
        {
            var player = this.CurrentPlayer;
            if (player == null)
            {
                return;
            }

            lock (this.SyncObject)
            {
                try
                {
                    var mediaId = player.BookmarkGetMediaID();
                    // File.Delete does not throw when the file is absent. An error here, such as a
                    // locked file, skips the list removal, and the exception is traced.
                    File.Delete(this.GetBookmarkPath(mediaId));
                    var bm = this.bookmarks.Find(item => { return item.MediaId == mediaId; });
                    if (bm != null)
                    {
                        if (bm.BookmarkStream != null)
                        {
                            // A COM stream held by the entry is released before the entry is
                            // dropped, so no reference outlives the list.
                            Marshal.ReleaseComObject(bm.BookmarkStream);
                            bm.BookmarkStream = null;
                        }

                        this.bookmarks.Remove(bm);
                        this.BeginReportPropertyChanged("Bookmarks");
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }
        }

        public void ClearAllBookmarks()
        {
            // Releases every held COM stream, then empties the list. Bookmark files on disk are
            // kept, so DoStart can list them again later.
            lock (this.SyncObject)
            {
                foreach (var bm in this.bookmarks)
                {
                    if (bm.BookmarkStream != null)
                    {
                        Marshal.ReleaseComObject(bm.BookmarkStream);
                        bm.BookmarkStream = null;
                    }
                }

                this.bookmarks.Clear();
                this.BeginReportPropertyChanged("Bookmarks");
            }
        }

        protected virtual void DoResumeBookmark(bool repeatAB)
        {
            var player = this.CurrentPlayer;
            if (player == null)
            {
                return;
            }

            var mediaId = player.BookmarkGetMediaID();
            // Example: with repeatAB true and media id M, the file read is M + "A" + ".bookmark".
            // A missing file makes this a silent no-op.
            var fileName = this.GetBookmarkPath(repeatAB ? mediaId + "A" : mediaId);
            if (File.Exists(fileName))
            {
                // FileMode.Open only opens an existing file, which is why the existence check
                // comes first. The player reads its state back through the same IStream adapter
                // used for saving.
                using (var fs = new FileStream(fileName, FileMode.Open))
                {
                    IStream bookmarkStream = new StreamAdapter(fs);
                    this.CurrentPlayer.BookmarkUnserializeFromStream(bookmarkStream);
                }
            }
        }

        private string GetBookmarkPath(string id)
        {
            // Builds the bookmark folder below local application data, creating each missing level
            // in turn. Every call may create directories on disk, including calls from the
            // CurrentMediaBookmarkPath getter.
            var localPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var appPath = Path.Combine(localPath);
            if (!Directory.Exists(appPath))
            {
                Directory.CreateDirectory(appPath);
            }

            var vendor = appPath + @"\ExampleVendor";
            if (!Directory.Exists(vendor))
            {
                Directory.CreateDirectory(vendor);
            }

            var dvd = vendor + @"\ExampleDiscPlayer";
            if (!Directory.Exists(dvd))
            {
                Directory.CreateDirectory(dvd);
            }

            var book = dvd + @"\Bookmarks";
            if (!Directory.Exists(book))
            {
                Directory.CreateDirectory(book);
            }

            // The id is used directly as the file name. Example: id "M" gives
            // "...\Bookmarks\M.bookmark", and with the A suffix it gives "MA.bookmark".
            return book + "\\" + id + ".bookmark";
        }

        public string CurrentMediaBookmarkPath
        {
            get
            {
                // Returns null when there is no player and an empty string when the player has no
                // media id. This lets callers tell the two cases apart.
                var player = this.CurrentPlayer;
                if (player == null)
                {
                    return null;
                }

                var mediaId = player.BookmarkGetMediaID();
                if (!string.IsNullOrEmpty(mediaId))
                {
                    return GetBookmarkPath(mediaId);
                }

                return "";
            }
        }

        public int CurrentAngleIndex
        {
            get
            {
                return this.currentAngleIndex;
            }

            // A protected setter, so derived classes can set the angle too. SelectAngle and
            // LoadAngles set it here.
            protected set
            {
                if (this.currentAngleIndex != value)
                {
                    this.currentAngleIndex = value;
                    this.BeginReportPropertyChanged("CurrentAngleIndex");
                }
            }
        }

        public ReadOnlyCollection<AngleInfo> Angles
        {
            get
            {
                return this.angles;
            }

            private set
            {
                // The new collection replaces the old one only when EqualAll finds a difference.
                // Reloading the same angles therefore raises no notification.
                if (!this.angles.EqualAll(value))
                {
                    this.angles = value;
                    this.BeginReportPropertyChanged("Angles");
                }
            }
        }

        public bool CanSelectAngle(int number)
        {
            // Asks the player synchronously through Playback_Invoke. Without a player, the answer
            // is false.
            return this.Playback_Invoke<bool>(new Func<bool>(() =>
            {
                var player = this.CurrentPlayer;
                return player != null && player.CanSelectAngle(number);
            }));
        }

        public void SelectAngle(int number)
        {
            this.Playback_BeginInvoke(new Action(() =>
            {
                try
                {
                    var player = this.CurrentPlayer;
                    // The stored angle index only changes when the player confirms the selection.
                    // A refused angle leaves the old index in place.
                    if (player != null
                        && player.SelectAngle(number))
                    {
                        this.CurrentAngleIndex = number;
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }));
        }

        private void LoadAngles()
        {
            // The index is cleared first. With no player it stays -1, while the previous Angles
            // list is kept.
            this.CurrentAngleIndex = -1;
            var player = this.CurrentPlayer;
            if (player != null)
            {
                var angleView = player.GetAngles();
                if (angleView != null)
                {
                    var angle = angleView.SourceCollection as List<AngleInfo>;
                    this.Angles = angle.AsReadOnly();
                    // The collection view's CurrentPosition becomes the selected angle; a view
                    // positioned before its first item gives -1.
                    this.CurrentAngleIndex = angleView.CurrentPosition;
                }
                else
                {
                    this.Angles = EmptyAngle;
                }
            }
        }

        public TimeSpan TitleDuration
        {
            get
            {
                return this.titleDuration;
            }

            private set
            {
                if (this.titleDuration != value)
                {
                    this.titleDuration = value;
                    this.BeginReportPropertyChanged("TitleDuration");
                }
            }
        }

        public TimeSpan ChapterDuration
        {
            get
            {
                return this.chapterDuration;
            }

            private set
            {
                if (this.chapterDuration != value)
                {
                    this.chapterDuration = value;
                    this.BeginReportPropertyChanged("ChapterDuration");
                }
            }
        }

        public ReadOnlyCollection<TitleInfo> Titles
        {
            get
            {
                return this.titles;
            }

            private set
            {
                if (!this.titles.EqualAll(value))
                {
                    this.titles = value;
                    this.BeginReportPropertyChanged("Titles");
                }
            }
        }

        public int CurrentTitleNumber
        {
            get
            {
                return this.currentTitleNumber;
            }

            private set
            {
                if (this.currentTitleNumber != value)
                {
                    this.currentTitleNumber = value;
                    this.BeginReportPropertyChanged("CurrentTitleNumber");
                }
            }
        }

        public string CurrentTitleName
        {
            get
            {
                try
                {
                    if (this.currentTitleNumber < 0)
                    {
                        return null;
                    }

                    // Title numbers are used as zero-based indexes into Titles. A number at or
                    // past the count falls through to null.
                    if (this.currentTitleNumber < this.titles.Count)
                    {
                        return this.titles[this.currentTitleNumber].TitleName;
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                }
                return null;
            }
        }

        public bool IsCurrentTitleHidden
        {
            get
            {
                try
                {
                    if (this.currentTitleNumber < 0)
                    {
                        return false;
                    }

                    if (this.currentTitleNumber < this.titles.Count)
                    {
                        // Out-of-range or negative title numbers count as not hidden.
                        return this.titles[this.currentTitleNumber].IsHidden;
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                }
                return false;
            }
        }

        public int CurrentChapterNumber
        {
            get
            {
                return this.currentChapterNumber;
            }

            private set
            {
                if (this.currentChapterNumber != value)
                {
                    this.currentChapterNumber = value;
                    this.BeginReportPropertyChanged("CurrentChapterNumber");
                }
            }
        }

        public string CurrentChapterName
        {
            get
            {
                try
                {
                    // Both numbers must be non-negative and in range. Example: title 2 with 3
                    // chapters allows chapter numbers 0 to 2, and chapter 3 gives null.
                    if (this.currentTitleNumber < 0)
                    {
                        return null;
                    }
                    else if (this.currentChapterNumber < 0)
                    {
                        return null;
                    }

                    if (this.currentTitleNumber < this.titles.Count)
                    {
                        if (this.currentChapterNumber < this.titles[this.currentTitleNumber].Chapters.Count)
                        {
                            return this.titles[this.currentTitleNumber].Chapters[this.currentChapterNumber];
                        }
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                }
                return null;
            }
        }

        public string TheFirstChapterNameOfCurrentTitle
        {
            get
            {
                try
                {
                    if (this.currentTitleNumber < 0)
                    {
                        return null;
                    }
                    else if (this.currentTitleNumber < this.titles.Count)
                    {
                        // The chapter list's length is not checked. An index error raised as
                        // ArgumentOutOfRangeException is caught below and gives null.
                        return this.titles[this.currentTitleNumber].Chapters[0];
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                }
                return null;
            }
        }

        public bool CanSelectChapter(int titleNumber, int chapterNumber)
        {
            // A synchronous query through Playback_Invoke; with no player, it returns false.
            // Exceptions are not caught here, unlike in CanSelectTitle.
            return this.Playback_Invoke<bool>(new Func<bool>(() =>
            {
                var player = this.CurrentPlayer;
                return player != null && player.CanSelectChapter(titleNumber, chapterNumber);
            }));
        }

        public bool CanSelectTitle(int index)
        {
            return this.Playback_Invoke<bool>(new Func<bool>(() =>
            {
                try
                {
                    var player = this.CurrentPlayer;
                    // The index is checked against the loaded Titles before the player is asked.
                    // An out-of-range index returns false without a player call, and a failure in
                    // the player call is traced and returns false too.
                    return player != null && index >= 0 && index < this.Titles.Count && player.CanSelectTitle(index);
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                    return false;
                }
            }));
        }

        private void LoadTitles()
        {
            // With no player, nothing changes. With a player but no title view, titles, title and
            // chapter all return to their empty or -1 values.
            var player = this.CurrentPlayer;
            if (player != null)
            {
                var titleView = player.GetTitles();
                if (titleView != null)
                {
                    var titleList = titleView.SourceCollection as List<TitleInfo>;
                    this.Titles = titleList.AsReadOnly();
                    // The view's CurrentPosition becomes the current title; the chapter is left
                    // for later events to set.
                    this.CurrentTitleNumber = titleView.CurrentPosition;
                }
                else
                {
                    this.Titles = EmptyTitles;
                    this.CurrentTitleNumber = -1;
                    this.CurrentChapterNumber = -1;
                }
            }
        }

        protected override void ImplementPrevious()
        {
            try
            {
                // Skips to the previous chapter or title as the player decides. Exceptions are
                // traced so that one failed command does not break the caller. ImplementNext below
                // works the same way.
                var player = this.CurrentPlayer;
                if (player != null)
                {
                    player.Previous();
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }

        protected override void ImplementNext()
        {
            try
            {
                var player = this.CurrentPlayer;
                if (player != null)
                {
                    player.Next();
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Bookmark COM streams are released before the base class disposes the player, and the
            // bookmark files stay on disk.
            this.ClearAllBookmarks();
            base.Dispose(disposing);
        }
    }
}

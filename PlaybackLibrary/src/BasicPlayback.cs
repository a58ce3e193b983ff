/*
 * Runs all media-engine work for a player on one dedicated background Dispatcher thread, created
 * on first use, while public members are called from the UI thread that owns the object. Commands
 * such as Play, Pause, Stop and EjectDisc are queued to that thread, wrap the virtual Do* hooks
 * that subclasses override, and trace exceptions instead of throwing them. StartPlayback must be
 * called from the UI thread; it raises BusyCounter until the build ends, which makes the
 * synchronous Playback_Invoke helpers return early. State, error and capability properties post
 * change notifications back to the UI thread, and Dispose shuts the background dispatcher down.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;
using ObvoRio.Playback;
using Ellemex.Framework.Toolkit;
using EvdaZa;
using EvdaZa.Extensions;
using EvdaZa.Helper;

namespace PlaybackLibrary
{
    public abstract class BasicPlayback : DisposableObject
    {
        /// <summary>
        /// Assigned by the background thread itself once it starts; null before first use and again
        /// after Dispose.
        /// </summary>
        private Dispatcher playbackDispatcher;

        private PlaybackErrorCode errorCode;

        private MediaPlayerState state;

        private bool canPause;

        private bool canStop;

        private readonly object busyCounterLock = new object();

        /// <summary>
        /// Above zero while a playback build or StopCurrentPlayback is running; Playback_Invoke
        /// skips its call in that time instead of waiting.
        /// </summary>
        private int BusyCounter { get; set; }

        /// <summary>
        /// Recorded by StartPlayback before the in-use check, so subclasses can read the last
        /// requested media even when nothing is built.
        /// </summary>
        protected Uri PlayUri { get; set; }

        protected MediaDiscType PlaySourceType { get; set; }

        private Dispatcher PlaybackDispatcher
        {
            get
            {
                // The first access starts a background thread and blocks until that thread has
                // stored its Dispatcher, so the getter never returns before the field is set.
                if (playbackDispatcher == null)
                {
                    using (EventWaitHandle wait = new EventWaitHandle(false, EventResetMode.ManualReset))
                    {
                        Thread dispatcherThread =
                            new Thread(() =>
                            {
                                Dispatcher.CurrentDispatcher.Thread.Name = string.Format(CultureInfo.InvariantCulture, "PlaybackLibrary::Playback is created at {0}.", DateTime.Now.ToString(CultureInfo.InvariantCulture));
                                playbackDispatcher = Dispatcher.CurrentDispatcher;
                                try
                                {
                                    // When TestEngineHelper.IsStartedByTestEngine is true,
                                    // unhandled exceptions on this thread are traced by
                                    // playbackDispatcher_UnhandledException, which does not mark
                                    // them handled; the handler is removed again when the loop
                                    // ends.
                                    if (TestEngineHelper.IsStartedByTestEngine)
                                    {
                                        Dispatcher.CurrentDispatcher.UnhandledException += playbackDispatcher_UnhandledException;
                                    }
                                    // Signal only after the field is set, then block in
                                    // Dispatcher.Run until BeginInvokeShutdown from Dispose ends
                                    // the loop.
                                    wait.Set();
                                    Dispatcher.Run();
                                }
                                finally
                                {
                                    if (TestEngineHelper.IsStartedByTestEngine)
                                    {
                                        Dispatcher.CurrentDispatcher.UnhandledException -= playbackDispatcher_UnhandledException;
                                    }
                                }
                            });
                        // A background thread does not keep the process alive if Dispose is never
                        // called.
                        dispatcherThread.IsBackground = true;
                        dispatcherThread.Start();
                        wait.WaitOne();
                    }
                }
                return playbackDispatcher;
            }
        }

        /// <summary>
        /// Queues work without waiting and returns the DispatcherOperation, so a caller can wait on
        /// it if needed.
        /// </summary>
        internal DispatcherOperation Playback_BeginInvoke(Delegate method, params object[] args)
        {
            Dispatcher dispatcher = this.PlaybackDispatcher;
            return dispatcher != null ? dispatcher.BeginInvoke(method, args) : null;
        }

        /// <summary>
        /// Runs method on the playback thread, waits, and casts its result to TResult. While
        /// BusyCounter is above zero it returns default(TResult) without running anything, for
        /// example false or null during a StartPlayback build.
        /// </summary>
        internal TResult Playback_Invoke<TResult>(Delegate method, params object[] args)
        {
            if (this.BusyCounter > 0)
            {
                return default(TResult);
            }
            Dispatcher dispatcher = this.PlaybackDispatcher;
            return dispatcher != null ? (TResult)dispatcher.Invoke(method, args) : default(TResult);
        }

        /// <summary>
        /// The typed form callers use with a Func; same early return while busy.
        /// </summary>
        internal TResult Playback_Invoke<TResult>(Func<TResult> method)
        {
            return this.Playback_Invoke<TResult>((Delegate)method);
        }

        /// <summary>
        /// Same early return as the generic overload, so the call is silently dropped while busy.
        /// </summary>
        internal void Playback_Invoke(Delegate method, params object[] args)
        {
            if (this.BusyCounter > 0)
            {
                return;
            }
            Dispatcher dispatcher = this.PlaybackDispatcher;
            if (dispatcher != null) dispatcher.Invoke(method, args);
        }

        
        /// <summary>
        /// True only on the playback thread; Dispatcher.CurrentDispatcher never returns null, so
        /// before the playback thread exists this is false.
        /// </summary>
        internal bool CheckPlaybackAccess()
        {
            return Dispatcher.CurrentDispatcher == this.playbackDispatcher;
        }

        protected abstract bool DoEjectDisc();

        /// <summary>
        /// When this returns true and no restart is forced, StartPlayback only raises Initialized
        /// and builds nothing.
        /// </summary>
        protected abstract bool IsMediaInUseOrInvalid(Uri uri, MediaDiscType sourceType);

        /// <summary>
        /// Called on the playback thread with the handle of a window created on the UI thread; any
        /// exception here is classified into ErrorCode by StartPlayback.
        /// </summary>
        protected abstract void BuildPlayback(IntPtr renderWindowHandle, Uri uri, MediaDiscType sourceType, double startPosition);

        protected abstract void SetPlaybackUri(Uri uri);

        /// <summary>
        /// Called on the UI thread; a control returned in old is disposed on the UI thread once the
        /// build ends.
        /// </summary>
        internal abstract UserControl GetRenderWindow(MediaDiscType sourceType, out UserControl old);

        protected BasicPlayback()
        {
        }

        public PlaybackErrorCode ErrorCode
        {
            get
            {
                return this.errorCode;
            }
            // Only a change is traced and reported. InternalErrorCode is read for the trace, so it
            // must be set before ErrorCode: StartPlayback's COM branch assigns ce.ErrorCode first,
            // then ComException, and the trace shows both values.
            protected set
            {
                if (this.errorCode != value)
                {
                    this.errorCode = value;
                    if (value != PlaybackErrorCode.Success)
                    {
                        Trace.TraceInformation("An playback error occurs: " + value);
                        int internalErrorCode = this.InternalErrorCode;
                        if (internalErrorCode != 0)
                        {
                            Trace.TraceInformation("and its internal error is: " + internalErrorCode);
                        }
                    }
                    this.BeginReportPropertyChanged("ErrorCode");
                }
            }
        }

        /// <summary>
        /// Zero means no internal code and is left out of the error trace.
        /// </summary>
        public int InternalErrorCode { get; protected set; }

        /// <summary>
        /// Initialized is raised on the caller's thread when nothing is built and on the playback
        /// thread after a build; Started and Terminated are raised on the playback thread, so
        /// handlers that touch UI must marshal back themselves. The other events are raised through
        /// the protected On* methods, which subclasses call.
        /// </summary>
        public event EventHandler<EventArgs> Initialized;
        public event EventHandler<EventArgs> Started;
        public event EventHandler<EventArgs> Terminated;
        public event EventHandler<EjectCompletedEventArgs> EjectCompleted;
        public event EventHandler<EventArgs> UserOperationInvalidated;
        public event EventHandler<EventArgs> CPRMLicenseDialogOpened;

        protected virtual void OnInitialized()
        {
            if (Initialized != null)
            {
                Initialized(this, EventArgs.Empty);
            }
        }

        protected virtual void OnStarted()
        {
            if (Started != null)
            {
                Started(this, EventArgs.Empty);
            }
        }

        protected virtual void OnTerminated()
        {
            if (Terminated != null)
            {
                Terminated(this, EventArgs.Empty);
            }
        }

        protected virtual void OnEjectCompleted(EjectCompletedEventArgs e)
        {
            if (this.EjectCompleted != null)
            {
                this.EjectCompleted(this, e);
            }
        }

        protected virtual void OnUserOperationInvalidated()
        {
            if (this.UserOperationInvalidated != null)
            {
                this.UserOperationInvalidated(this, EventArgs.Empty);
            }
        }

        protected virtual void OnCPRMLicenseDialogOpened()
        {
            if (this.CPRMLicenseDialogOpened != null)
            {
                this.CPRMLicenseDialogOpened(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Must be called on the owning UI thread. It resets both error codes, then either reports
        /// Initialized at once or queues an asynchronous rebuild. It always returns true; the
        /// outcome reaches callers through ErrorCode, PlayState and Initialized.
        /// </summary>
        public virtual bool StartPlayback(Uri uri, MediaDiscType sourceType, double startPosition, bool isForceRestart)
        {
            Trace.Assert(this.Dispatcher.CheckAccess(), "Consider initialize playback in the UI thread.");
            this.PlayUri = uri;
            this.PlaySourceType = sourceType;
            this.InternalErrorCode = 0;
            this.ErrorCode = PlaybackErrorCode.Success;

            if (IsMediaInUseOrInvalid(uri, sourceType) && isForceRestart == false)
            {
                OnInitialized();
            }
            else
            {
                // Raised on the UI thread before queuing and lowered on the playback thread in
                // finally, so Playback_Invoke calls return early for the whole build.
                lock (this.busyCounterLock) { this.BusyCounter++; }
                PlayState = MediaPlayerState.Undefined;
                UserControl oldRenderWindow = null;
                // Reading Handle here, on the UI thread, makes sure the window exists before its
                // handle is passed to the playback thread.
                IntPtr renderWindowHandle = this.GetRenderWindow(sourceType, out oldRenderWindow).Handle;
                this.PlaybackDispatcher.BeginInvoke(new Action(() => 
                {
                    try
                    {
                        // The previous playback is reset with isTerminated true, then the Uri is
                        // set, so BuildPlayback already sees the new Uri.
                        ResetPlayback(true);
                        this.SetPlaybackUri(uri);
                        this.BuildPlayback(renderWindowHandle, uri, sourceType, startPosition);
                    }
                    catch (Exception e)
                    {
                        Trace.TraceError("BuildPlayback Error: " + e.ToString());

                        if (e.IsComException())
                        {
                            // An error code already set by the subclass during the build takes
                            // priority; only a code that is still Success is replaced.
                            if (this.ErrorCode == PlaybackErrorCode.Success)
                            {
                                COMException ce = e as COMException;
                                if (ce != null)
                                {
                                    this.InternalErrorCode = ce.ErrorCode;
                                }
                                this.ErrorCode = PlaybackErrorCode.ComException;
                            }
                        }
                        else if (e.IsIORelatedException())
                        {
                            if (this.ErrorCode == PlaybackErrorCode.Success)
                            {
                                this.ErrorCode = PlaybackErrorCode.IOException;
                            }
                        }
                        else
                        {
                            // Other exceptions are traced but leave ErrorCode unchanged, so on
                            // their own they do not stop playback or set NoMedia.
                            MHStackTrace.Instance.Trace(e);
                        }
                    }
                    finally
                    {
                        // The old render window belongs to the UI thread, so it is disposed there,
                        // asynchronously.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (oldRenderWindow != null)
                                {
                                    oldRenderWindow.Dispose();
                                    oldRenderWindow = null;
                                }
                            }
                        ));

                        if (this.ErrorCode != PlaybackErrorCode.Success)
                        {
                            // A region code error keeps the built playback instead of stopping it;
                            // every other error stops with disposing true, and every error ends in
                            // NoMedia.
                            if (this.ErrorCode != PlaybackErrorCode.RegionCodeError)
                            {
                                this.DoStopCurrentPlayback(true);
                            }
                            
                            PlayState = MediaPlayerState.NoMedia;
                        }
                        
                        // Lowered before Initialized is raised, so its handlers can use
                        // Playback_Invoke again.
                        lock (this.busyCounterLock) { this.BusyCounter--; }
                        
                        this.OnInitialized();
                    }
                }));
            }
            return true;
        }

        /// <summary>
        /// Blocks the caller until DoStopCurrentPlayback has run on the playback thread. It calls
        /// Dispatcher.Invoke directly rather than Playback_Invoke, so it is not skipped during a
        /// build, and its own BusyCounter raise makes other Playback_Invoke calls return early
        /// while it stops.
        /// </summary>
        public void StopCurrentPlayback()
        {
            Dispatcher dispatcher = this.PlaybackDispatcher;
            if (dispatcher != null)
            {
                dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            lock (this.busyCounterLock) { this.BusyCounter++; }
                            this.DoStopCurrentPlayback(false);
                        }
                        finally
                        {
                            lock (this.busyCounterLock) { this.BusyCounter--; }
                        }
                    }
                ));
            }
        }

        /// <summary>
        /// Queued without waiting; a failure in DoEjectDisc is traced and its boolean result is
        /// discarded here, so any outcome has to reach callers another way, such as EjectCompleted.
        /// </summary>
        public void EjectDisc()
        {
            this.Playback_BeginInvoke(new Action(() =>
                {
                    try
                    {
                        this.DoEjectDisc();
                    }
                    catch(Exception e)
                    {
                        MHStackTrace.Instance.Trace(e);
                    }
                }
            ));
        }

        public virtual void StartPlay()
        {
            this.Playback_BeginInvoke(new Action(() =>
                {
                    try
                    {
                        this.DoStart();
                    }
                    catch (Exception e)
                    {
                        MHStackTrace.Instance.Trace(e);
                        // Returning here means Started is raised only when DoStart completes
                        // without throwing.
                        return;
                    }
                    this.OnStarted();
                }
            ));
        }

        protected virtual void DoStart()
        {
        }

        protected virtual void DoStopCurrentPlayback(bool disposing)
        {
            // Terminated is raised before ResetPlayback(true) runs; the base ignores the disposing
            // flag.
            this.OnTerminated();
            this.ResetPlayback(true);
        }

        /// <summary>
        /// isTerminated is true when called from StartPlayback and DoStopCurrentPlayback, and false
        /// from DoStop and DoSuspend; the base does nothing.
        /// </summary>
        protected virtual void ResetPlayback(bool isTerminated)
        {
            
        }

        public MediaPlayerState PlayState 
        { 
            get
            {
                return this.state;
            }
            // Set to Undefined while a disc loads, on the UI thread, and to NoMedia on the playback thread; only a change
            // is reported, and the notification always runs on the owner thread.
            protected set
            {
                if (this.state != value)
                {
                    this.state = value;
                    this.BeginReportPropertyChanged("PlayState");
                }
            }
        }

        public virtual void Play()
        {
            this.Playback_BeginInvoke(new Action(()=>
                {
                    try
                    {
                        this.DoPlay();
                    }
                    catch (Exception e)
                    {
                        MHStackTrace.Instance.Trace(e);
                    }
                }
            ));
        }

        public virtual void PlayIgnorePlaybackStatus()
        {
            this.Playback_BeginInvoke(new Action(() =>
            {
                try
                {
                    this.DoPlayIgnorePlaybackStatus();
                }
                catch (Exception e)
                {
                    MHStackTrace.Instance.Trace(e);
                }
            }
            ));        
        }

        public virtual void Pause()
        {
            this.Playback_BeginInvoke(new Action(() =>
                {
                    try
                    {
                        this.DoPause();
                    }
                    catch (Exception e)
                    {
                        MHStackTrace.Instance.Trace(e);
                    }
                }
            ));
        }

        /// <summary>
        /// Returns a ManualResetEvent that is set after DoStop finishes, whether or not it threw;
        /// the caller owns the handle and should dispose of it after waiting.
        /// </summary>
        public EventWaitHandle Stop()
        {
            EventWaitHandle handle = new ManualResetEvent(false);
            this.Playback_BeginInvoke(new Action(() =>
                {
                    try
                    {
                        this.DoStop();
                    }
                    catch (Exception e)
                    {
                        MHStackTrace.Instance.Trace(e);
                    }
                    finally
                    {
                        handle.Set();
                    }
                }
            ));

            return handle;
        }

        public void StopTitle()
        {
            this.Playback_BeginInvoke(new Action(() =>
                {
                    try
                    {
                        this.DoStopTitle();
                    }
                    catch (Exception e)
                    {
                        MHStackTrace.Instance.Trace(e);
                    }
                }
            ));
        }

        public void Suspend()
        {
            this.Playback_BeginInvoke(new Action(() =>
                {
                    try
                    {
                        this.DoSuspend();
                    }
                    catch (Exception e)
                    {
                        MHStackTrace.Instance.Trace(e);
                    }
                }
            ));
        }

        public bool CanPause
        {
            get
            {
                return this.canPause;
            }
            // Internal setter; only a change is reported. CanStop follows the same rule.
            internal set
            {
                if (this.canPause != value)
                {
                    this.canPause = value;
                    this.BeginReportPropertyChanged("CanPause");
                }
            }
        }

        public bool CanStop
        {
            get
            {
                return this.canStop;
            }
            internal set
            {
                if (this.canStop != value)
                {
                    this.canStop = value;
                    this.BeginReportPropertyChanged("CanStop");
                }
            }
        }

        protected virtual void DoPlay()
        {

        }

        protected virtual void DoPlayIgnorePlaybackStatus()
        {

        }

        protected virtual void DoPause()
        {

        }

        /// <summary>
        /// By default Stop and Suspend both just call ResetPlayback(false).
        /// </summary>
        protected virtual void DoStop()
        {
            ResetPlayback(false);
        }

        protected virtual void DoSuspend()
        {
            ResetPlayback(false);
        }

        protected virtual void DoStopTitle()
        {
            
        }

        #region IDisposable Members

        private static void playbackDispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Trace.TraceError("Caught Unhandled exception: " + e.Exception.ToString());
        }

        protected override void Dispose(bool disposing)
        {
            // Exchange takes the dispatcher exactly once, so repeated Dispose calls, including the
            // finalizer's, shut it down only once. Shutdown at ApplicationIdle lets queued work of
            // higher priority run first; then Dispatcher.Run returns and the background thread
            // ends.
            Dispatcher disp = Interlocked.Exchange(ref playbackDispatcher, null);
            if (disp != null)
            {
                disp.BeginInvokeShutdown(DispatcherPriority.ApplicationIdle);
                disp = null;
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}

/*
 * Abstract base for media playback controllers that WPF views bind to. Subclasses supply the real
 * player work (starting and stopping items, seeking through Position, volume, mute), and this
 * class turns that work into shared state and commands. The playback flags are dependency
 * properties, and each one's change callback raises a static event, so one subscriber hears every
 * controller instance and tells them apart by the sender argument. Each command property builds a
 * new GenericCommand on every read and routes CanExecute and Execute to the abstract or virtual
 * members. Optional features stay disabled or do nothing until a subclass overrides them, and
 * every constructor leaves the controller in the stopped state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using ObvoRio.Models;
using ObvoRio.Playback;
using ObvoRio.ViewModels;
using EvdaZa;
using EvdaZa.Extensions;
using EvdaZa.Helper;
using ObvoRio;
using PlaybackLibrary;
using System.Windows.Media;

namespace ObvoRio.Helper
{
    public abstract class PlaybackController : ViewModelBase
    {
		/// <summary>
		/// Seconds that SkipBackCommand jumps back. A position at or below this value snaps to zero
		/// instead.
		/// </summary>
		private const double SkipBackTime = 10.0;
		/// <summary>
		/// Seconds that SkipForwardCommand jumps ahead. Within this distance of the end, the
		/// position is set to Duration instead.
		/// </summary>
		private const double SkipForwardTime = 30.0;

		#region Fields

		/// <summary>
		/// Every constructor chain ends in the single-argument constructor, so this initial
		/// Undefined is always overwritten.
		/// </summary>
		private PlaybackLibrary.RenderingTargetType renderingTarget = RenderingTargetType.Undefined;
        private RenderingModeViewModel currentPlayerRenderingMode;
		/// <summary>
		/// Only the two-argument constructor leaves a value other than Undefined here. Subclasses
		/// read it through DefaultRenderingMode.
		/// </summary>
		private PlayerRenderingMode defaultRenderingMode = PlayerRenderingMode.Undefined;
        /// <summary>
        /// Hides a base member with the same name. It is read and written only through
        /// IsPlayEnabled.
        /// </summary>
        new private bool isPlayEnabled = true;
        IEnumerable<RenderingModeViewModel> playerRenderingModes = new List<RenderingModeViewModel>();
        private DispatcherTimer pauseTimer = null;
        private ImageSource currentThumbnail = null;
		private MediaPlayerState state;
		#endregion

		#region Events

		/// <summary>
		/// These are static, so they fire for every controller instance with that instance as
		/// sender. CurrentItemChanged hides a base event with the same name.
		/// </summary>
		new public static event EventHandler CurrentItemChanged;
		public static event EventHandler IsPausedChanged;
		public static event EventHandler IsStoppedChanged;
		public static event EventHandler IsPlayingChanged;
		public static event EventHandler IsStartingChanged;
		public static event EventHandler IsInErrorStateChanged;
		/// <summary>
		/// Raised after the play, fast-forward and fast-backward commands run, with this controller
		/// as sender.
		/// </summary>
		public static event EventHandler LastRequestedSpeedChanged;
		/// <summary>
		/// Per-instance event, raised only through ReportStartPlayback.
		/// </summary>
		public event EventHandler<EventArgs> StartPlayback;

		#endregion

		#region DependencyProperties

		/// <summary>
		/// The bool flags below have no explicit default, so they start false. WPF calls their
		/// change callback only when the value actually changes, and that callback forwards to the
		/// matching static event.
		/// </summary>
		public static readonly DependencyProperty IsStoppedProperty = DependencyProperty.Register("IsStopped", typeof(bool), typeof(PlaybackController),
			new PropertyMetadata(IsStopped_Changed));

		public static readonly DependencyProperty IsPlayingProperty = DependencyProperty.Register("IsPlaying", typeof(bool), typeof(PlaybackController),
			new PropertyMetadata(IsPlaying_Changed));

		public static readonly DependencyProperty IsPausedProperty = DependencyProperty.Register("IsPaused", typeof(bool), typeof(PlaybackController),
			new PropertyMetadata(IsPaused_Changed));

		public static readonly DependencyProperty IsStartingProperty = DependencyProperty.Register("IsStarting", typeof(bool), typeof(PlaybackController),
		   new PropertyMetadata(IsStarting_Changed));

		public static readonly DependencyProperty IsInErrorStateProperty = DependencyProperty.Register("IsInErrorState", typeof(bool),
		   typeof(PlaybackController), new PropertyMetadata(IsInErrorState_Changed));

		/// <summary>
		/// No change callback is registered here, so this flag has no static notification event.
		/// </summary>
		public static readonly DependencyProperty IsUserOperationUnavailableProperty = DependencyProperty.Register("IsUserOperationUnavailable", typeof(bool), typeof(PlaybackController));

		public static readonly DependencyProperty RepeatModeProperty = DependencyProperty.Register("RepeatMode", typeof(PlaylistRepeatMode),
			typeof(PlaybackController), new PropertyMetadata(RepeatMode_Changed));

		/// <summary>
		/// The change callback also refreshes CurrentThumbnail to match the new item.
		/// </summary>
		public static readonly DependencyProperty CurrentItemProperty = DependencyProperty.Register("CurrentItem", typeof(IUIMediaItem),
			typeof(PlaybackController), new PropertyMetadata(CurrentItem_Changed));
		#endregion

		#region Constructor

		/// <summary>
		/// Chains to window rendering, then selects the Free rendering mode. defaultRenderingMode
		/// stays Undefined.
		/// </summary>
		protected PlaybackController()
            : this(RenderingTargetType.WindowRendering)
        {
            this.currentPlayerRenderingMode = PlayerRenderingMode.Free.ToPlayerSetting();
        }

		/// <summary>
		/// The chained constructor resets defaultRenderingMode to Undefined first, so this
		/// assignment must come after it to stick.
		/// </summary>
		protected PlaybackController(PlaybackLibrary.RenderingTargetType renderTarget, PlayerRenderingMode renderMode)
              : this(renderTarget)
		{
			defaultRenderingMode = renderMode;
		}

		/// <summary>
		/// Setting IsStopped from its false default to true raises IsStoppedChanged during
		/// construction.
		/// </summary>
		protected PlaybackController(PlaybackLibrary.RenderingTargetType mode)
		{
		    defaultRenderingMode = PlayerRenderingMode.Undefined;
            this.renderingTarget = mode;
			this.IsStopped = true;
        }

        #endregion

		#region Abstract Members

		/// <summary>
		/// Read by IsPlayableItem and SkipForwardCommand.
		/// </summary>
		public abstract TimeSpan Duration { get; }

		/// <summary>
		/// The skip commands seek by assigning this setter.
		/// </summary>
		public abstract TimeSpan Position { get; set; }

		protected abstract IEnumerable<double> SpeedCycle { get; }

		public abstract void Next();

		public abstract void Previous();

		public abstract void Play();

		public abstract void Play(IEnumerable items);

		/// <summary>
		/// StopCommand calls this and discards the returned handle.
		/// </summary>
		public abstract EventWaitHandle Stop();

		protected abstract void Play(IUIMediaItem item);

		public abstract void Pause();

		public abstract bool PauseForSeeking();

		public abstract void MoveRenderingSurfaceTo(Panel panel);

		public abstract void SetVolume(double volume);

		public abstract void SetMute(bool mute);

		public abstract bool CanSetVolume { get; }

		public abstract bool CanMute { get; }

		public abstract bool HasVolume { get; }

		public abstract bool HasIsMuted { get; }

		public abstract double Volume { get; }

		public abstract bool Mute { get; }

		#endregion

		#region Properties

		public bool IsStopped
		{
			get { return (bool)this.GetValue(IsStoppedProperty); }
			set { this.SetValue(IsStoppedProperty, value); }
		}

		public bool IsPlaying
		{
			get
			{
				return (bool)this.GetValue(IsPlayingProperty);
			}
			// Only subclasses may change the playing flag.
			protected set
			{
				this.SetValue(IsPlayingProperty, value);
			}
		}

		public bool IsPaused
		{
			get { return (bool)this.GetValue(IsPausedProperty); }
			set { this.SetValue(IsPausedProperty, value); }
		}

		public bool IsStarting
		{
			get { return (bool)this.GetValue(IsStartingProperty); }
			set { this.SetValue(IsStartingProperty, value); }
		}

		public bool IsInErrorState
		{
			get { return (bool)this.GetValue(IsInErrorStateProperty); }
			set { this.SetValue(IsInErrorStateProperty, value); }
		}

		public bool IsUserOperationUnavailable
		{
			get { return (bool)this.GetValue(IsUserOperationUnavailableProperty); }
			set { this.SetValue(IsUserOperationUnavailableProperty, value); }
		}

		/// <summary>
		/// Returns 0 unless a subclass reports a real rate.
		/// </summary>
		public virtual double FrameRate
		{
			get { return 0; }
		}

	    /// <summary>
	    /// Setting a different value asks the CommandManager to re-query CanExecute on all
	    /// commands, so bound controls refresh their enabled state. Setting the same value does
	    /// nothing.
	    /// </summary>
	    public bool IsPlayEnabled
	    {
	        get { return isPlayEnabled; }
	        set
	        {
	            if (isPlayEnabled != value)
	            {
	                isPlayEnabled = value;
	                CommandManager.InvalidateRequerySuggested();
	            }
	        }
	    }

	    public RenderingTargetType RenderingTarget
		{
            get { return this.renderingTarget; }
        }

		/// <summary>
		/// Used by ToString after the type name.
		/// </summary>
		protected string Name { get; set; }

		#endregion

		#region Optional Methods

		public virtual void SetHardwareAcceleration(bool mode)
		{
		}

		public virtual void SetDeinterlacing (PlayerDeinterlacingMode mode)
		{
		}

        public virtual void SetSplitScreen(bool isEnabled)
        {
        }

        public virtual void SetEnhancedResizeSharpness(double value)
        {
        }

        /// <summary>
        /// Some APIs may keep a frame stepping status internally, which will be
        /// clumsy later when resuming playback. Thus we give a change to explictly
        /// terminate frame stepping.
        /// </summary>
        public virtual void CancelFrameStepping()
        {
        }
        #endregion

        #region Player Rendering Methods

        /// <summary>
        /// Compares by reference, so notification fires only when a different view-model object is
        /// assigned.
        /// </summary>
        public RenderingModeViewModel CurrentPlayerRenderingMode
        {
            get { return this.currentPlayerRenderingMode; }
            protected set
            {
                if (this.currentPlayerRenderingMode != value)
                {
                    this.currentPlayerRenderingMode = value;
                    this.ReportPropertyChanged("CurrentPlayerRenderingMode");
                }
            }
        }

        /// <summary>
        /// Starts as an empty list rather than null. Assigning a new collection always notifies,
        /// even if its contents are equal.
        /// </summary>
        public IEnumerable<RenderingModeViewModel> PlayerRenderingModes
        {
            get { return this.playerRenderingModes; }
            protected set
            {
                if (this.playerRenderingModes != value)
                {
                    this.playerRenderingModes = value;
                    this.ReportPropertyChanged("PlayerRenderingModes");
                }
            }
        }

        public abstract void SetRenderingMode(PlayerRenderingMode mode);

        /// <summary>
        /// Null unless a subclass exposes its video language list.
        /// </summary>
        public virtual ICollectionView PlayerVideoLanguages
        {
            get { return null; }
        }

        #endregion

        #region Subtitle Methods

        /// <summary>
        /// Offsets the entered subtitle by the entered time
        /// </summary>
        /// <param name="delayTime"> Time that subtitle should be delayed (can also be negative), in milliseconds</param>
        public virtual void OffsetSubtitle(int delayTime)
        {
        }

        /// <summary>
        /// False unless a subclass detects external subtitle files.
        /// </summary>
        public virtual bool HasExternalSubtitles()
        {
            return false;
        }

        public virtual ICollectionView PlayerSubtitles
        {
            get { return null; }
        }

        #endregion

        #region Repeat and Shuffle Methods

        /// <summary>
        /// Gets a value indicating whether the repeat function is active
        /// </summary>
        public virtual bool IsRepeatActive { get; set; }

        /// <summary>
        /// Gets a value indicating the repeat mode
        /// </summary>
        public PlaylistRepeatMode RepeatMode
        {
            get { return (PlaylistRepeatMode)GetValue(RepeatModeProperty); }
            set { SetValue(RepeatModeProperty, value); }
        }

        /// <summary>
        /// A static callback cannot reach instance code directly, so it casts the source and
        /// forwards to the virtual RepeatModeChanged. A source of another type is ignored.
        /// </summary>
        private static void RepeatMode_Changed(
                   System.Windows.DependencyObject source,
                   System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (source == null)
                return;

            var controller = (source as PlaybackController);
            if (controller != null)
                controller.RepeatModeChanged();
        }

        public virtual void RepeatModeChanged()
        {
        }

        /// <summary>
        /// Undefined unless the two-argument constructor was used.
        /// </summary>
        protected PlayerRenderingMode DefaultRenderingMode
	    {
            get { return this.defaultRenderingMode; }
        }

	    #endregion

		#region Inline Properties

		/// <summary>
		/// True only while playing, not in error, and with Duration or Position above zero.
		/// Example: a stream reporting Duration 0 and Position 1500 ms counts as playable. An item
		/// that has just started, with both values at 0, does not.
		/// </summary>
		public bool IsPlayableItem
		{
			get
			{
				if ((IsPlaying == true) && (Duration.TotalMilliseconds > 0 || Position.TotalMilliseconds > 0))
                {
                    return !IsInErrorState;
                }
                return false;
			}
		}

        public string AssociatedMixerName { get; protected set; }

        public virtual bool IsShuffleActive { get; set; }

        #endregion

        #region Command Properties
        /// <summary>
        /// A new command object is built on each read. The parameter must be null or a bool. True
        /// forces playback from the beginning and makes the command executable even when
        /// CanExecutePlay returns false.
        /// </summary>
        public ICommand PlayCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = (playbackFromBegin) => CanExecutePlay() || ((playbackFromBegin != null) && ((bool)playbackFromBegin)),
                    ExecuteCallback = (playbackFromBegin) =>
                                          {
                                              if ((playbackFromBegin != null) && ((bool)playbackFromBegin))
                                                  PlayFromBegin();
                                              else
                                                  this.Play();
                                              // Raised after either branch, so listeners to the
                                              // speed event update after any play request.
                                              if (LastRequestedSpeedChanged != null)
                                                  LastRequestedSpeedChanged(this, EventArgs.Empty);
                                          }
                };
            }
        }

        protected abstract bool CanExecutePlay();

        public virtual ICommand PauseCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = (a) => this.CanExecutePause(),
                    ExecuteCallback = (a) => this.Pause()
                };
            }
        }

        /// <summary>
        /// Pause takes precedence, so while pausing is possible the toggle pauses, and otherwise it
        /// plays. The null parameter means the from-beginning branch of PlayCommand is never used
        /// here.
        /// </summary>
        public ICommand PlayPauseCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = (a) => this.PlayCommand.CanExecute(null) || this.PauseCommand.CanExecute(null),
                    ExecuteCallback = (a) =>
                    {
                        if (this.PauseCommand.CanExecute(null))
                            this.PauseCommand.Execute(null);
                        else
                            this.PlayCommand.Execute(null);
                    }
                };
            }
        }

        protected abstract bool CanExecutePause();

        public ICommand StopCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = (a) => this.CanExecuteStop(),
                    ExecuteCallback = (a) =>
                    {
                        this.Stop();

                        // The tracking event is recorded after Stop returns.
                        GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click stop");
                    }
                };
            }
        }

        protected abstract bool CanExecuteStop();

        /// <summary>
        /// Calls to this method are dropped from builds that do not define DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        private void WriteDebug(string s)
        {
        }

        /// <summary>
        /// Enabled only if a subclass overrides CanFastForward, which returns false by default.
        /// </summary>
        public ICommand FastForwardCommand
        {
            get
            {

                return new GenericCommand
                {
                    CanExecuteCallback = (a) => this.CanFastForward(),
                    ExecuteCallback = (a) =>
                    {
                        this.FastForward();
                        if (LastRequestedSpeedChanged != null)
                            LastRequestedSpeedChanged(this, EventArgs.Empty);

                        GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click fast forward");
                    }
                };
            }
        }

        /// <summary>
        /// The default false keeps FastForwardCommand disabled.
        /// </summary>
        public virtual bool CanFastForward()
        {
            return false;
        }

        public virtual void FastForward()
        {
        }

        public ICommand FastBackwardCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = (a) => this.CanFastBackward(),
                    ExecuteCallback = (a) =>
                    {
                        this.FastBackward();
                        if (LastRequestedSpeedChanged != null)
                            LastRequestedSpeedChanged(this, EventArgs.Empty);

                        GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click rewind");
                    }
                };
            }
        }

        /// <summary>
        /// The default false keeps FastBackwardCommand disabled.
        /// </summary>
        public virtual bool CanFastBackward()
        {
            return false;
        }

        public virtual void FastBackward()
        {
        }

	    /// <summary>
	    /// The slow-motion hooks below are disabled and do nothing unless a subclass overrides
	    /// them.
	    /// </summary>
	    public virtual bool CanSlowForward()
	    {
	        return false;
	    }

	    public virtual void StartSlowForward()
	    {
	    }

	    public virtual void StopSlowForward()
	    {
	    }

	    /// <summary>
	    /// Returns a GenericCommand with no callbacks set. Subclasses that support frame stepping
	    /// override it.
	    /// </summary>
	    public virtual ICommand PreviousFrameCommand
	    {
	        get { return new GenericCommand(); }
	    }

	    public virtual bool CanSlowBackward()
	    {
	        return false;
	    }

	    public virtual void StartSlowBackward()
	    {
	    }

	    public virtual void StopSlowBackward()
	    {
	    }

	    public virtual ICommand NextFrameCommand
	    {
	        get { return new GenericCommand(); }
	    }

	    public ICommand PreviousCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = (a) => this.CanExecutePrevious(),
                    ExecuteCallback = (a) =>
                    {
                        this.Previous();

                        GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click previous");
                    }
                };
            }
        }

        protected abstract bool CanExecutePrevious();

        public ICommand NextCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = (a) => this.CanExecuteNext(),
                    ExecuteCallback = (a) =>
                    {
                        this.Next();

                        GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Click next");
                    }
                };
            }
        }

        protected abstract bool CanExecuteNext();

        /// <summary>
        /// Enabled whenever not stopped, including while paused. Example: at 00:00:07 a 10 s jump
        /// would go negative, so the position becomes 0. At 00:01:00 it becomes 00:00:50.
        /// </summary>
        public ICommand SkipBackCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = (a) => !this.IsStopped,
                    ExecuteCallback = (a) =>
                    {
                        var isPaused = this.IsPaused;

                        if (this.Position <= TimeSpan.FromSeconds(SkipBackTime))
                            this.Position = TimeSpan.FromSeconds(0);
                        else
                            this.Position = this.Position - TimeSpan.FromSeconds(SkipBackTime);
                    }
                };
            }
        }

        /// <summary>
        /// Enabled whenever not stopped. Example: with Duration 01:00:00 and Position 00:59:40, the
        /// position is at or past 00:59:30, so it is set exactly to Duration. At 00:10:00 it
        /// becomes 00:10:30.
        /// </summary>
        public ICommand SkipForwardCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = (a) => !this.IsStopped,
                    ExecuteCallback = (a) =>
                    {
                        var isPaused = this.IsPaused;

                        if (this.Position >= this.Duration - TimeSpan.FromSeconds(SkipForwardTime))
                            this.Position = this.Duration;
                        else
                            this.Position = this.Position + TimeSpan.FromSeconds(SkipForwardTime);
                    }
                };
            }
        }

        /// <summary>
        /// Stops and releases the timer before pausing, so one tick leads to exactly one Pause
        /// call.
        /// </summary>
        void pauseTimer_Tick(object sender, EventArgs e)
        {
            if (pauseTimer != null)
            {
                this.pauseTimer.Stop();
                this.pauseTimer = null;
            }
            this.Pause();
        }

        /// <summary>
        /// Disabled unless a subclass overrides CanOpenRootMenu.
        /// </summary>
        public ICommand OpenRootMenuCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = (a) => this.CanOpenRootMenu(),
                    ExecuteCallback = (a) =>
                    {
                        this.OpenRootMenu();

                        GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Open root menu");
                    }
                };
            }
        }

        /// <summary>
        /// Always enabled. It passes a web address to Process.Start, which opens it with the
        /// system's default handler.
        /// </summary>
        public ICommand OpenHelpMenuCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = (a) => true,
                    ExecuteCallback = (a) =>
                    {
                        Process.Start(@"https://support.example/category/dvd-player/");
                    }
                };
            }
        }

        public virtual bool CanOpenRootMenu()
	    {
            return false;
	    }

	    public virtual void OpenRootMenu()
	    {
	    }

	    #endregion

	    #region CurrentItem

        /// <summary>
        /// Set by subclasses to report whether the current playback can be suspended.
        /// </summary>
        public bool CanSuspend { get; protected set; }

	    public IUIMediaItem CurrentItem
	    {
	        get { return (IUIMediaItem)GetValue(CurrentItemProperty); }
	        set { SetValue(CurrentItemProperty, value); }
	    }

	    /// <summary>
	    /// There is no setter. The value is refreshed only when CurrentItem changes.
	    /// </summary>
	    public ImageSource CurrentThumbnail
	    {
	        get { return this.currentThumbnail; }
	    }
		#endregion

		/// <summary>
		/// Defaults to true. Subclasses return false to suppress the status view.
		/// </summary>
		public virtual bool ShowMediaStatusViewIfActive
		{
			get { return true;}
		}

		/// <summary>
		/// Order matters: the subclass hook runs first, then the static event, then the thumbnail
		/// update. CurrentItemChanged listeners can therefore still see the previous thumbnail.
		/// </summary>
		private static void CurrentItem_Changed(
			System.Windows.DependencyObject sender,
			System.Windows.DependencyPropertyChangedEventArgs e)
		{
			((PlaybackController)sender).OnCurrentItemChanged(e.OldValue as IUIMediaItem, e.NewValue as IUIMediaItem);

			if (CurrentItemChanged != null)
				CurrentItemChanged(sender, EventArgs.Empty);

			var instance = sender as PlaybackController;
			var uiMediaItem = e.NewValue as IUIMediaItem;
			// A null item clears the thumbnail.
			instance.currentThumbnail = uiMediaItem != null ? uiMediaItem.Thumbnail : null;
		    instance.ReportPropertyChanged("CurrentThumbnail");

		}

		private static void IsStopped_Changed(
		 System.Windows.DependencyObject sender,
		 System.Windows.DependencyPropertyChangedEventArgs e)
		{
			if (IsStoppedChanged != null)
				IsStoppedChanged(sender, EventArgs.Empty);
		}

		private static void IsPlaying_Changed(
		  System.Windows.DependencyObject sender,
		  System.Windows.DependencyPropertyChangedEventArgs e)
		{
			if (IsPlayingChanged != null)
				IsPlayingChanged(sender, EventArgs.Empty);
		}

		private static void IsPaused_Changed(
		  System.Windows.DependencyObject sender,
		  System.Windows.DependencyPropertyChangedEventArgs e)
		{
			if (IsPausedChanged != null)
				IsPausedChanged(sender, EventArgs.Empty);
		}

		private static void IsStarting_Changed(
		  System.Windows.DependencyObject sender,
		  System.Windows.DependencyPropertyChangedEventArgs e)
		{
			if (IsStartingChanged != null)
				IsStartingChanged(sender, EventArgs.Empty);
		}

		private static void IsInErrorState_Changed(System.Windows.DependencyObject sender, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			if (IsInErrorStateChanged != null)
				IsInErrorStateChanged(sender, EventArgs.Empty);
		}

		protected virtual void OnPositionChanged()
		{
		}

		protected virtual void OnDurationChanged()
		{
		}

		protected virtual void OnCurrentItemChanged(IUIMediaItem oldValue, IUIMediaItem newValue)
		{
		}

		protected virtual void OnItemStarting()
		{
		}

		protected virtual void OnItemStarted()
		{
		}

		/// <summary>
		/// Overrides must call this base method, or ItemFinished stops being raised.
		/// </summary>
		protected virtual void OnItemFinished()
		{
			var handler = ItemFinished;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		protected virtual void OnError()
		{
		}

		protected virtual void OnItemPaused()
		{
		}

		public event EventHandler<EventArgs> ItemFinished;

        /// <summary>
        /// By default, playing from the beginning is the same as Play. Subclasses that can rewind
        /// override this.
        /// </summary>
        public virtual void PlayFromBegin()
        {
            this.Play();
        }

	    public virtual bool StartToSeeking()
        {
            return false;
        }

        /// <summary>
        /// By default, asks that the system not sleep, the monitor not turn off and the backlight
        /// not dim. Subclasses may return fewer flags.
        /// </summary>
        public virtual PowerManagementModes PowerManagementMode { get { return PowerManagementModes.DontSleep | PowerManagementModes.MonitorDontTurnOff | PowerManagementModes.DontDimBacklight; } }

		/// <summary>
		/// Lets subclasses raise StartPlayback, which outside code can only subscribe to.
		/// </summary>
		protected void ReportStartPlayback()
		{
			if (StartPlayback != null)
				StartPlayback(this, EventArgs.Empty);
		}

		public virtual bool IsMenuActive
		{
			get { return false; }
		}

		public virtual bool CanRotateVideo
		{
			get { return false; }
		}

		public virtual void RotateVideo(bool clockwise)
		{
		}

		/// <summary>
		/// Example: a subclass named FooController with Name "main" yields "FooController main". A
		/// null Name leaves a trailing space.
		/// </summary>
		public override string ToString()
		{
			return this.GetType().Name + " " + Name;
		}

		#region Disposable Implementation

		/// <summary>
		/// Suppressing finalization means the finalizer never runs after an explicit Dispose.
		/// </summary>
		public override void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// disposing is false only when reached from the finalizer, meaning Dispose was never
		/// called. That case is passed to ObjectNotDisposedError.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!disposing)
				this.ObjectNotDisposedError();
		}

		~PlaybackController()
		{
			Dispose(false);
		}
		#endregion

		/// <summary>
		/// Only subclasses set this. A change is stored without raising any property-change
		/// notification.
		/// </summary>
		public MediaPlayerState MediaPlayerState
		{
			get { return this.state; }
			protected set
			{
				if (this.state != value)
				{
					this.state = value;
				}
			}
		}
	}
}

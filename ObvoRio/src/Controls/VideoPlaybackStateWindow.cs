/*
 * Shows an overlay for the playback state of a PlaybackController taken from the owning
 * VideoPlaybackStateControl's DataContext. While loaded, PlaybackController is bound to that
 * DataContext. Each new controller gets watchers on IsPaused and IsUserOperationUnavailable and a
 * Speed binding, and changes through them rerun UpdateVideoPlaybackState. That method maps the
 * controller's flags and Speed to a VideoPlaybackFeedback value. UpdateStateAnimation then turns
 * it into IsOpen and IsSpeedVisible, starting a two-second timer for steady states whose tick
 * closes or refreshes the overlay. Unloading removes the watchers and bindings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using ObvoRio.Helper;
using EvdaZa;

namespace ObvoRio.Controls
{
        /// <summary>
        /// Interaction logic for VideoPlaybackStateControl.xaml
        /// </summary>
        public partial class VideoPlaybackStateWindow : Window
        {
                /// <summary>
                /// Anchor corner forwarded from VideoPlaybackStateControl; defaults to TopCenter.
                /// </summary>
                public static readonly DependencyProperty AnchorPointProperty =
                        DependencyProperty.Register("AnchorPoint", typeof(AnchorPoint), typeof(VideoPlaybackStateWindow),
                                                    new UIPropertyMetadata(AnchorPoint.TopCenter));

                public AnchorPoint AnchorPoint
                {
                        get { return (AnchorPoint)GetValue(AnchorPointProperty); }
                        set { SetValue(AnchorPointProperty, value); }
                }

                /// <summary>
                /// Whether the overlay is shown; set by UpdateStateAnimation and the timeout tick.
                /// </summary>
                public static readonly DependencyProperty IsOpenProperty =
                        DependencyProperty.Register("IsOpen", typeof(bool), typeof(VideoPlaybackStateWindow),
                                                    new UIPropertyMetadata(false));

                public bool IsOpen
                {
                        get { return (bool)GetValue(IsOpenProperty); }
                        set { SetValue(IsOpenProperty, value); }
                }

                /// <summary>
                /// Bound to the controller's Speed. The metadata sets only a change callback, so
                /// the default is 0, and every change reruns the state mapping.
                /// </summary>
                public static readonly DependencyProperty SpeedProperty =
                        DependencyProperty.Register("Speed", typeof(double), typeof(VideoPlaybackStateWindow),
                                                    new PropertyMetadata(Speed_ValueChanged));

                public double Speed
                {
                        get { return (double)GetValue(SpeedProperty); }
                        set { SetValue(SpeedProperty, value); }
                }

                public static readonly DependencyProperty IsSpeedVisibleProperty =
                        DependencyProperty.Register("IsSpeedVisible", typeof(bool), typeof(VideoPlaybackStateWindow),
                                                    new UIPropertyMetadata(false));

                public bool IsSpeedVisible
                {
                        get { return (bool)GetValue(IsSpeedVisibleProperty); }
                        set { SetValue(IsSpeedVisibleProperty, value); }
                }

                public static readonly DependencyProperty VideoPlaybackFeedbackProperty =
                        DependencyProperty.Register("VideoPlaybackFeedback", typeof(VideoPlaybackFeedback), typeof(VideoPlaybackStateWindow),
                                                    new UIPropertyMetadata(VideoPlaybackFeedback.Undefined));

                public VideoPlaybackFeedback VideoPlaybackFeedback
                {
                        get { return (VideoPlaybackFeedback)GetValue(VideoPlaybackFeedbackProperty); }
                        set { SetValue(VideoPlaybackFeedbackProperty, value); }
                }

                #region Methods

                #region Constructor

                /// <summary>
                /// Creates no timer, sets no DataContext and hooks no Loaded or Unloaded handlers,
                /// so the controller logic below works only for windows built with a state control.
                /// </summary>
                public VideoPlaybackStateWindow()
                {
                        InitializeComponent();
                }

                public VideoPlaybackStateWindow(VideoPlaybackStateControl stateControl)
                {
                        if (stateControl == null)
                                throw new System.ArgumentNullException("stateControl");
                        
                        this.InitializeComponent();

                        // The window is its own DataContext, so XAML bindings read its dependency
                        // properties.
                        this.DataContext = this;
                        
                        this.stateControl = stateControl;

                        // Ticks every two seconds on this window's dispatcher at Background
                        // priority; it is created disabled and only UpdateStateAnimation starts
                        // it.
                        this.timeoutTimer = new DispatcherTimer(
                                TimeSpan.FromSeconds(2),
                                DispatcherPriority.Background,
                                PlayStateTimeout_Tick,
                                Dispatcher) { IsEnabled = false };

                        this.Loaded += self_Loaded;
                        this.Unloaded += self_Unloaded;
                }

                #endregion

                #endregion

                #region Properties

                public static readonly DependencyProperty PlaybackControllerProperty =
                        DependencyProperty.Register("PlaybackController", typeof(PlaybackController), typeof(VideoPlaybackStateWindow),
                                                    new UIPropertyMetadata(null, (sender, e) => ((VideoPlaybackStateWindow) sender).OnPlaybackControllerChanged()));

                public PlaybackController PlaybackController
                {
                        get { return (PlaybackController)GetValue(PlaybackControllerProperty); }
                        set { SetValue(PlaybackControllerProperty, value); }
                }

                #endregion

                #region Events

                #region DependencyProperty-PlaybackControllerProperty-ValueChanged
                void OnPlaybackControllerChanged()
                {
                        BindingPlaybackController();
                }
                #endregion

                #region Loaded
                /// <summary>
                /// Setting this binding raises OnPlaybackControllerChanged when the resolved
                /// controller differs from the current value.
                /// </summary>
                void self_Loaded(object sender, RoutedEventArgs e)
                {
                        BindingOperations.SetBinding(this, PlaybackControllerProperty, new Binding("DataContext") { Source = stateControl });
                }
                #endregion

                #region ValueChanged
                /// <summary>
                /// Stops the timer first so a pending timeout does not act on the old controller,
                /// then detaches and disposes both watchers. The Speed binding is cleared with the
                /// IsPaused watcher because BindingPlaybackController creates them together.
                /// </summary>
                void ClearBindingPlaybackController()
                {
                        this.timeoutTimer.Stop();

                        if (this.isPaused != null)
                        {
                                this.isPaused.ValueChanged -= state_ValueChanged;
                                this.isPaused.Dispose();
                                this.isPaused = null;

                                BindingOperations.ClearBinding(this, SpeedProperty);
                        }

                        if (this.isUserOperationUnavailable != null)
                        {
                                this.isUserOperationUnavailable.ValueChanged -= this.UserOperationUnavailable_ValueChanged;
                                this.isUserOperationUnavailable.Dispose();
                                this.isUserOperationUnavailable = null;
                        }
                }

                /// <summary>
                /// Rebinds from scratch on every controller change. The old watchers go first. For
                /// a non-null controller, new watchers and a Speed binding are created, and the
                /// overlay is synced once to the controller's current state.
                /// </summary>
                void BindingPlaybackController()
                {
                        this.ClearBindingPlaybackController();

                        if (PlaybackController != null)
                        {
                                this.isPaused = new PropertyBinding<bool>(PlaybackController, "IsPaused");
                                this.isPaused.ValueChanged += state_ValueChanged;

                                BindingOperations.SetBinding(this, SpeedProperty, new Binding("Speed") { Source = PlaybackController });

                                this.isUserOperationUnavailable = new PropertyBinding<bool>(PlaybackController, "IsUserOperationUnavailable");
                                this.isUserOperationUnavailable.ValueChanged += this.UserOperationUnavailable_ValueChanged;

                                this.UpdateVideoPlaybackState();
                        }
                }
                #endregion

                #region Unloaded
                /// <summary>
                /// Clears the watchers before the PlaybackController binding. Dropping that binding
                /// reverts PlaybackController to null, which runs BindingPlaybackController again
                /// with nothing to bind.
                /// </summary>
                void self_Unloaded(object sender, RoutedEventArgs e)
                {
                        this.ClearBindingPlaybackController();
                        BindingOperations.ClearBinding(this, PlaybackControllerProperty);
                }
                #endregion

                void state_ValueChanged(object sender, PropertyChangedEventArgs<bool> e)
                {
                        this.UpdateVideoPlaybackState();
                }

                static void Speed_ValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
                {
                        ((VideoPlaybackStateWindow) sender).Speed_ValueChanged();
                }

                /// <summary>
                /// Clearing or setting the Speed binding during a controller switch raises this
                /// callback while PlaybackController may already be null; the check skips the
                /// mapping then.
                /// </summary>
                void Speed_ValueChanged()
                {
                        if (this.PlaybackController != null)
                                this.UpdateVideoPlaybackState();
                }

                /// <summary>
                /// Reacts only when the watched value is true and the controller is not starting; a
                /// change back to false is not mapped here.
                /// </summary>
                void UserOperationUnavailable_ValueChanged(object sender, PropertyChangedEventArgs<bool> e)
                {
                        PlaybackController state = this.PlaybackController;

                        if (this.isUserOperationUnavailable.Value && !state.IsStarting)
                        {
                                this.UpdateVideoPlaybackState();
                        }
                }

                /// <summary>
                /// While UserOperationUnavailable is shown, playback at a speed other than 1 is
                /// remapped; otherwise the overlay closes and the controller's flag is reset to
                /// false. Any other state simply closes the overlay.
                /// </summary>
                private void PlayStateTimeout_Tick(object sender, EventArgs e)
                {
                        if (this.VideoPlaybackFeedback == VideoPlaybackFeedback.UserOperationUnavailable)
                        {
                                PlaybackController controller = this.PlaybackController;

                                if (controller.IsPlaying && this.Speed != 1)
                                {
                                        this.UpdateVideoPlaybackState();
                                }
                                else
                                {
                                        this.IsOpen = false;
                                        controller.IsUserOperationUnavailable = false;
                                }
                        }
                        else
                        {
                                this.IsOpen = false;
                        }

                        // Runs after any Start done inside UpdateVideoPlaybackState above, so the
                        // repeating timer does not tick again until a later update starts it.
                        this.timeoutTimer.Stop();
                }

                /// <summary>
                /// The first matching check wins, so IsUserOperationUnavailable overrides
                /// everything and Stopped beats Paused. While playing, Speed 1 gives Play, 0.5
                /// SlowForward, -0.5 SlowBackward and 2 FastForward. Both -1 and -3 give
                /// FastBackward, because any negative speed outside (-1, 0) falls to that branch.
                /// Speed 0 while playing, or no playing, paused or stopped flag at all, gives
                /// Undefined.
                /// </summary>
                void UpdateVideoPlaybackState()
                {
                        PlaybackController controller = this.PlaybackController;

                        if (controller.IsUserOperationUnavailable)
                                this.VideoPlaybackFeedback = VideoPlaybackFeedback.UserOperationUnavailable;
                        else if (controller.IsStopped)
                                this.VideoPlaybackFeedback = VideoPlaybackFeedback.Stopped;
                        else if (controller.IsPaused)
                                this.VideoPlaybackFeedback = VideoPlaybackFeedback.Pause;
                        else if (controller.IsPlaying && this.Speed == 1)
                                this.VideoPlaybackFeedback = VideoPlaybackFeedback.Play;
                        else if (controller.IsPlaying && (this.Speed > 0 && this.Speed < 1))
                                this.VideoPlaybackFeedback = VideoPlaybackFeedback.SlowForward;
                        else if (controller.IsPlaying && (this.Speed > -1 && this.Speed < 0))
                                this.VideoPlaybackFeedback = VideoPlaybackFeedback.SlowBackward;
                        else if (controller.IsPlaying && this.Speed > 1)
                                this.VideoPlaybackFeedback = VideoPlaybackFeedback.FastForward;
                        else if (controller.IsPlaying && this.Speed < 0)
                                this.VideoPlaybackFeedback = VideoPlaybackFeedback.FastBackward;
                        else
                                this.VideoPlaybackFeedback = VideoPlaybackFeedback.Undefined;

                        this.UpdateStateAnimation(this.VideoPlaybackFeedback);
                }

                /// <summary>
                /// Stopping the timer first gives each new state a full two seconds. Fast states
                /// stay open with the speed shown and no timeout. Play, Pause, Stopped and
                /// UserOperationUnavailable open without the speed and close on the timeout. Slow
                /// states and Undefined close the overlay.
                /// </summary>
                void UpdateStateAnimation(VideoPlaybackFeedback state)
                {
                        PlaybackController controller = this.PlaybackController;
                        this.timeoutTimer.Stop();

                        if (controller.IsUserOperationUnavailable
                            && this.VideoPlaybackFeedback != VideoPlaybackFeedback.UserOperationUnavailable)
                        {
                                controller.IsUserOperationUnavailable = false;
                        }

                        switch (state)
                        {
                                case VideoPlaybackFeedback.FastForward:
                                case VideoPlaybackFeedback.FastBackward:
                                        this.IsOpen = true;
                                        this.IsSpeedVisible = true;
                                        break;
                                case VideoPlaybackFeedback.Play:
                                case VideoPlaybackFeedback.Pause:
                                case VideoPlaybackFeedback.Stopped:
                                case VideoPlaybackFeedback.UserOperationUnavailable:
                                        this.IsOpen = true;
                                        this.IsSpeedVisible = false;
                                        this.timeoutTimer.Start();
                                        break;
                                default:
                                        this.IsOpen = false;
                                        this.IsSpeedVisible = false;
                                        break;
                        }
                }

                #endregion

                #region Private Fields

                readonly DispatcherTimer timeoutTimer;
                /// <summary>
                /// Watchers on the controller's IsPaused and IsUserOperationUnavailable; both are
                /// null while no controller is bound.
                /// </summary>
                PropertyBinding<bool> isPaused;
                PropertyBinding<bool> isUserOperationUnavailable;
                /// <summary>
                /// Owning control whose DataContext supplies PlaybackController; fixed at
                /// construction and required to be non-null.
                /// </summary>
                readonly VideoPlaybackStateControl stateControl;

                #endregion
        }
}

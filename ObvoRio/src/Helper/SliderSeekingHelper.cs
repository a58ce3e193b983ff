/*
 * Adds seeking to a WPF Slider through an attached Controller property. The first time a non-null
 * controller is attached, mouse and keyboard handlers are hooked onto the slider. Pressing on the
 * track or pressing Left or Right pauses through PauseForSeeking. On release, StartToSeeking and
 * Play resume at the new position, and the mouse path also reports a Seek analytics event. The
 * release handlers for a track click and for keys are one-shot: each is added on press and removed
 * when it first runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using EvdaZa.Extensions;
using ObvoRio;

namespace ObvoRio.Helper
{
    public static class SliderSeekingHelper
    {
        // Set when the track release handler has already seeked for the current mouse-up.
        private static bool _seekHandledByTrack;

        #region Controller

        public static PlaybackController GetController(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return (PlaybackController)obj.GetValue(ControllerProperty);
        }

        public static void SetController(DependencyObject obj, PlaybackController value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            obj.SetValue(ControllerProperty, value);
        }

        public static readonly DependencyProperty ControllerProperty =
            DependencyProperty.RegisterAttached(
                "Controller",
                typeof(PlaybackController),
                typeof(SliderSeekingHelper),
                new UIPropertyMetadata(null, ControllerChanged));

        #endregion

        #region Value Changed Handling

        /// <summary>
        /// The attached object is cast to Slider, so attaching the property to any other element
        /// type throws InvalidCastException.
        /// </summary>
        private static void ControllerChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            Slider slider = (Slider)obj;

            if (IsFirstValidControllerChanged(args))
            {
                Attach(slider);
            }
        }

        /// <summary>
        /// Only a change from null to non-null attaches handlers. Replacing one controller with
        /// another does not add a second set, and setting it back to null does not detach them.
        /// </summary>
        private static bool IsFirstValidControllerChanged(DependencyPropertyChangedEventArgs args)
        {
            return args.OldValue == null && args.NewValue != null;
        }

        private static void Attach(Slider slider)
        {
            slider.PreviewMouseLeftButtonDown += MediaPlayerTimeSlider_PreviewMouseLeftButtonDown;
            slider.PreviewKeyDown += MediaPlayerTimeSlider_PreviewKeyDown;
            // handledEventsToo is true so this handler still runs when the slider's parts have
            // already marked the mouse-up as handled.
            slider.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(MediaPlayerTimeSlider_MouseLeftButtonUp), true);
        }
        /// <summary>
        /// This method is used for setting the playbacktiming
        /// When the event was processing the time could not be properly 
        /// refer to: http://stackoverflow.com/questions/4622201/can-i-get-the-track-object-from-sender-sendereventargs-here
        /// http://stackoverflow.com/questions/1706970/xaml-i-need-my-wpf-trackbar-to-stop-moving-when-i-release-it?lq=1
        /// [WorkAround for this issue] The custom logic has to be implemented on the event of MouseLeftButtonButtonUp - but when this event is raised, the thumb has already been moved. Therefore, use PreviewMouseLeftButtonUp and a test to determine whether the mouse pointer is over the thumb.
        /// The timing does not appear to change correctly after having altered the media progress. But if the mouse was released in another place(outside of the slider range)
        /// it plays well. Hope in the future we can find a way to get the exact value for the slider when user finish dragging.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void MediaPlayerTimeSlider_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The track is searched for upward from the element actually clicked. When the click
            // did not land inside a Track, no release handler is added.
            Track track = ((FrameworkElement)e.OriginalSource).TryFindAncestor<Track>();

            PlaybackController controller = GetController((Slider)sender);

            // The release handler is added only if PauseForSeeking reports success.
            if (controller != null && controller.PauseForSeeking() && track != null)
            {
                track.PreviewMouseLeftButtonUp += track_PreviewMouseLeftButtonUp;
            }
        }

        /// <summary>
        /// The controller is looked up again from the track's ancestor Slider, because the static
        /// handler has no reference to the slider that started the press.
        /// </summary>
        private static void track_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Track track = (Track)sender;
            Slider slider = track.TryFindAncestor<Slider>();
            PlaybackController controller = GetController(slider);
            if (track != null)
            {
                // Removing the handler first keeps it one-shot for each press.
                track.PreviewMouseLeftButtonUp -= track_PreviewMouseLeftButtonUp;
            }

            if (controller != null && slider != null)
            {
                // StartToSeeking runs before Play so the player has the new slider position when
                // playback resumes.
                controller.StartToSeeking();
                controller.Play();
                _seekHandledByTrack = true;
                //GAnalytics
                GAnalyticsHelper.TrackLevelTwoEvent(
                    "Main screen",
                    "General",
                    "Seek");

            }
        }

        /// <summary>
        /// This runs on every left-button release over the slider, including after a track click
        /// that has already been handled above.
        /// </summary>
        private static void MediaPlayerTimeSlider_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Slider slider = (Slider)sender;

            if (_seekHandledByTrack)
            {
                _seekHandledByTrack = false;
                return;
            }

            if (slider != null)
            {
                PlaybackController controller = GetController(slider);

                if (controller != null)
                {
                    controller.StartToSeeking();//the SliderPositionReceived callback will check and sync up the movement.

                    // Playback is started here only when the controller is neither paused nor
                    // playing. This avoids a second Play after the track handler has already
                    // resumed.
                    if (!controller.IsPaused && !controller.IsPlaying)
                    {
                        controller.Play();
                    }
                    //GAnalytics
                    GAnalyticsHelper.TrackLevelTwoEvent(
                        "Main screen",
                        "General",
                        "Seek");
                }
            }
        }

        private static void MediaPlayerTimeSlider_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Left || e.Key == Key.Right)
            {
                // The keys count only with no Alt, Control or Shift held, so modified arrow keys
                // never pause playback.
                if ((e.KeyboardDevice.Modifiers & (ModifierKeys.Alt | ModifierKeys.Control | ModifierKeys.Shift)) == 0)
                {
                    Slider slider = (Slider)sender;
                    PlaybackController controller = GetController(slider);

                    if (controller != null && controller.PauseForSeeking())
                    {
                        // A key-up handler is added for each successful pause and removed on the
                        // next Left or Right release. Play then resumes at the position the key
                        // moved the slider to.
                        slider.PreviewKeyUp += MediaPlayerTimeSlider_PreviewKeyUp;
                    }
                }
            }
        }

        private static void MediaPlayerTimeSlider_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Left || e.Key == Key.Right)
            {
                Slider slider = (Slider)sender;
                PlaybackController controller = GetController(slider);

                // The handler detaches before calling Play, so resuming happens once for each
                // release.
                slider.PreviewKeyUp -= MediaPlayerTimeSlider_PreviewKeyUp;

                if (controller != null)
                {
                    controller.Play();
                }
            }
        }

        #endregion
    }

}

/*
 * Helpers that pull playback objects out of a MainViewStatus and tolerate null. Each returns null
 * when the status is null or its view model does not implement IPlaybackViewModel. The controller
 * and type helpers both build on GetPlaybackViewModel, so they can also be called on a null
 * status.
 */
using ObvoRio.Helper;

namespace ObvoRio.Models
{
    static class MainViewStatusExtensions
    {
        public static IPlaybackViewModel GetPlaybackViewModel(this MainViewStatus context)
        {
            IPlaybackViewModel playbackViewModel = null;
            if (context != null)
            {
                playbackViewModel = context.ViewModel as IPlaybackViewModel;
            }

            return playbackViewModel;
        }

        public static PlaybackController GetPlaybackController(this MainViewStatus context)
        {
            IPlaybackViewModel playbackViewModel = context.GetPlaybackViewModel();
            PlaybackController controller = null;
            if (playbackViewModel != null)
            {
                controller = playbackViewModel.Controller;
            }
            return controller;
        }

        public static System.Type GetPlaybackViewModelType(this MainViewStatus context)
        {
            IPlaybackViewModel playbackViewModel = context.GetPlaybackViewModel();
            System.Type vmType = null;
            if (playbackViewModel != null)
            {
                // Returns the concrete runtime class, not the IPlaybackViewModel interface.
                vmType = playbackViewModel.GetType();
            }

            return vmType;
        }
    }
}

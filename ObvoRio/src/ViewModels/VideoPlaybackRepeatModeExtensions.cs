using EvdaZa.Helper;

namespace ObvoRio.ViewModels
{
    public static class VideoPlaybackRepeatModeExtensions
    {
        /// <summary>
        /// The playlist repeat mode named by the mode's Generic attribute.
        /// </summary>
        public static PlaylistRepeatMode ToPlaylistRepeatMode(this VideoPlaybackRepeatMode mode)
        {
            GenericAttribute attribute;
            return mode.TryGetAttribute(out attribute) ? (PlaylistRepeatMode)attribute.Value : PlaylistRepeatMode.None;
        }
    }
}

using System.Collections;

namespace ObvoRio.ViewModels
{
    /// <summary>
    /// Playlist controller's read-only state
    /// </summary>
    public interface IPlaylistControllerState : IPlaybackControllerState
    {
        /// <summary>
        /// Items of the play list
        /// </summary>
        IEnumerable Items { get; }
    }
}

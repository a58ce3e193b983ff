using System;
using ObvoRio.Models;

namespace ObvoRio.ViewModels
{
    /// <summary>
    /// Playback controller's read-only state
    /// </summary>
    public interface IPlaybackControllerState
    {
        /// <summary>
        /// Current item
        /// </summary>
        IUIMediaItem CurrentItem { get; }

        /// <summary>
        /// Current position.
        /// </summary>
        TimeSpan Position { get; }

        /// <summary>
        /// Shuffle on/off
        /// </summary>
        bool IsShuffleActive { get; }

        /// <summary>
        /// Repeat on/off
        /// </summary>
        bool IsRepeatActive { get; }

        /// <summary>
        /// If we are active.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// If we are just displaying some dummy file.
        /// </summary>
        bool IsDummy { get; }

        /// <summary>
        /// Repeat mode
        /// </summary>
        PlaylistRepeatMode RepeatMode { get; }
    }
}

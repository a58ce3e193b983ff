/*
 * Describes playback as callers see it: current item, position, shuffle, repeat and activity
 * flags; State is the only member with a setter.
 */
using System;
using ObvoRio.Models;
using ObvoRio.Playback;

namespace ObvoRio.Helper
{
    public interface IPlaybackControllerState
    {
        IUIMediaItem CurrentItem { get; }

        TimeSpan Position { get; }

        MediaPlayerState State { get; set; }

        bool IsShuffleActive { get; }

        bool IsRepeatActive { get; }

        bool IsActive { get; }

        bool IsDummy { get; }
    }
}

/*
 * Creates the player a playback controller drives.
 */
using PlaybackLibrary;

namespace ObvoRio.Playback
{
    public interface IPlayerFactory
    {
        IPlayer CreatePlayer(RenderingTargetType targetType, string renderingMode, Helper.GenericPlaybackController parent);
    }
}

/*
 * Implements IPlayerFactory by constructing a Player from the target type and rendering mode only.
 */
using PlaybackLibrary;

namespace ObvoRio.Playback
{
    public sealed class PlayerFactory : IPlayerFactory
    {
        public IPlayer CreatePlayer(RenderingTargetType targetType, string renderingMode, Helper.GenericPlaybackController parent) => new Player(targetType, renderingMode);
    }
}

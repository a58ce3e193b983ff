/*
 * Eight icon kinds for playback state, with implicit values Play = 0 through
 * UserOperationUnavailable = 7.
 */
namespace ObvoRio.Helper
{    
	public enum PlaybackStateIconType
	{
		Play,
		Stop,
		Pause,
		Forward,
		Rewind,
		SlowForward,
		SlowRewind,
		UserOperationUnavailable
	}
}

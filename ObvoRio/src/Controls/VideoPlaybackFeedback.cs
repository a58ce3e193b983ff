/*
 * Lists the playback states that can be shown as feedback, from play and pause through fast and
 * slow seeking to stopped.
 */
using ObvoRio.Helper;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ObvoRio.Controls
{
    public enum VideoPlaybackFeedback
    {
        Undefined,
        Play,
        Pause,
        FastBackward,
        FastForward,
        SlowBackward,
        SlowForward,
        Stopped,
        UserOperationUnavailable
    }
}

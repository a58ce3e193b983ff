/*
 * Exposes a playback controller together with a current thumbnail and a default thumbnail, both
 * System.Drawing images.
 */
using System.Drawing;
using System.Windows.Threading;

namespace ObvoRio.Helper
{
    public interface IAudioPlaybackController
    {
        PlaybackController Controller { get; }

        Image Thumbnail { get; }

        Image DefaultThumbnail { get; }
    }
}

/*
 * Exposes a playback controller and slider visibility, takes a WPF panel to hold the rendering
 * surface, and starts playback of a collection view.
 */
using ObvoRio.Playback;

using System.Windows.Controls;
using System.ComponentModel;

namespace ObvoRio.Helper
{
    public interface IPlaybackViewModel
    {
        PlaybackController Controller { get; }

        bool IsGlobalDurationSliderVisible { get; }

        void SetRenderingSurfaceContainer(Panel panel);

        void Play(ICollectionView items);
    }
}

using System;
using System.Windows.Media;

namespace ObvoRio.Models
{
    /// <summary>
    /// A playable item as the views and playback controllers see it: a video file
    /// (<see cref="GenericMediaItem"/>) or a disc (ViewModels.DiscMediaItem).
    /// </summary>
    public interface IUIMediaItem
    {
        Uri Uri { get; }

        string DisplayName { get; }

        string Artist { get; }

        string AlbumArtist { get; }

        string Title { get; }

        string Album { get; }

        string Genre { get; }

        TimeSpan Duration { get; }

        int TrackNumber { get; }

        int ProductionYear { get; }

        int Width { get; }

        int Height { get; }

        float AspectRatio { get; }

        DateTime FileCreationTime { get; }

        DateTime FileModificationTime { get; }

        DateTime ItemCreationTime { get; }

        long FileSize { get; }

        string MimeType { get; }

        int DiskNumber { get; }

        string FileName { get; }

        string Extension { get; }

        bool? IsProtectedContent { get; }

        ImageSource Thumbnail { get; }

        MediaKind MediaKind { get; }

        int Rating { get; }

        double Longitude { get; }

        double Latitude { get; }

        /// <summary>
        /// Clockwise rotation in degrees (0, 90, 180, 270) applied when the item is played.
        /// </summary>
        int PostProcessingRotation { get; }

        void SetPostProcessingRotation(int value);

        ErrorState ErrorState { get; }

        void SetErrorState(ErrorState value);
    }
}

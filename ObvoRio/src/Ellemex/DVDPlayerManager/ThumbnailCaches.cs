using System.Collections.Generic;
using System.Windows.Media;

namespace Ellemex.DVDPlayerManager
{
    /// <summary>
    /// Decoded preview images by file, for the build queue's previews.
    /// </summary>
    public static class ImageThumbnailCache
    {
        private static readonly ImageSourceCache cache = new ImageSourceCache();

        public static ImageSource TryGetThumbnail(string fileID)
        {
            return cache.TryGet(fileID);
        }

        public static void Add(string fileID, ImageSource imageSource)
        {
            cache.Add(fileID, imageSource);
        }

        public static void ClearAll()
        {
            cache.Clear();
        }
    }

    /// <summary>
    /// Decoded small previews by file, for the Exif queue's previews.
    /// </summary>
    public static class ExifThumbnailCache
    {
        private static readonly ImageSourceCache cache = new ImageSourceCache();

        public static ImageSource TryGetThumbnail(string fileID)
        {
            return cache.TryGet(fileID);
        }

        public static void Add(string fileID, ImageSource imageSource)
        {
            cache.Add(fileID, imageSource);
        }

        public static void ClearAll()
        {
            cache.Clear();
        }
    }

    /// <summary>
    /// A thread-safe map of file to image; a later Add for the same file replaces the image.
    /// </summary>
    internal sealed class ImageSourceCache
    {
        private readonly Dictionary<string, ImageSource> images = new Dictionary<string, ImageSource>();

        public ImageSource TryGet(string fileID)
        {
            if (fileID == null)
            {
                return null;
            }

            lock (images)
            {
                ImageSource image;
                return images.TryGetValue(fileID, out image) ? image : null;
            }
        }

        public void Add(string fileID, ImageSource imageSource)
        {
            if (fileID == null || imageSource == null)
            {
                return;
            }

            lock (images)
            {
                images[fileID] = imageSource;
            }
        }

        public void Clear()
        {
            lock (images)
            {
                images.Clear();
            }
        }
    }
}

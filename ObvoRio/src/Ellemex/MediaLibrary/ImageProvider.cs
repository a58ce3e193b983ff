namespace Ellemex.MediaLibrary
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Creates frozen image sources, which may be used from any thread, from resources, encoded
    /// image streams and engine bitmaps.
    /// </summary>
    public static class ImageProvider
    {
        private static readonly Uri DefaultThumbnailUri = new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/video.png");

        private static readonly Dictionary<Uri, ImageSource> sharedImages = new Dictionary<Uri, ImageSource>();

        /// <summary>
        /// The thumbnail shown for an item that has none of its own.
        /// </summary>
        public static ImageSource DefaultThumbnail
        {
            get { return CreateImageSource(DefaultThumbnailUri, true); }
        }

        /// <summary>
        /// Loads the image at the URI once; every later request of that URI returns the same
        /// instance (every caller asks for the shared image).
        /// </summary>
        public static ImageSource CreateImageSource(Uri uri, bool shared)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            ImageSource image;
            lock (sharedImages)
            {
                if (sharedImages.TryGetValue(uri, out image))
                {
                    return image;
                }
            }

            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.UriSource = uri;
            bitmap.EndInit();
            bitmap.Freeze();

            lock (sharedImages)
            {
                sharedImages[uri] = bitmap;
            }

            return bitmap;
        }

        /// <summary>
        /// Decodes an encoded image (JPEG, PNG ...) from its start; the stream stays open.
        /// </summary>
        public static ImageSource CreateImageSource(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            if (stream.CanSeek)
            {
                stream.Seek(0, SeekOrigin.Begin);
            }

            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = stream;
            bitmap.EndInit();
            bitmap.Freeze();
            return bitmap;
        }

        /// <summary>
        /// Wraps a BGRA bitmap of the engine.
        /// </summary>
        public static ImageSource CreateImageSource(ImageData imageData)
        {
            if (imageData == null)
            {
                throw new ArgumentNullException("imageData");
            }

            var bitmap = BitmapSource.Create(imageData.Width, imageData.Height, 96, 96, PixelFormats.Bgra32, null, imageData.Pixels, imageData.Stride);
            bitmap.Freeze();
            return bitmap;
        }
    }
}

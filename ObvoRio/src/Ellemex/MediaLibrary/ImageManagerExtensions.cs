namespace Ellemex.MediaLibrary.Extensions
{
    using System;
    using System.Windows;

    using ImageProcessLib;

    public static class ImageManagerExtensions
    {
        /// <summary>
        /// The size the image takes when fitted into the frame with its aspect ratio kept, never
        /// larger than the image itself. An empty or zero frame leaves the image's own size.
        /// </summary>
        public static tagSIZE CalculateTargetSize(this INMImageManager image, Size frameSize)
        {
            if (image == null)
            {
                throw new ArgumentNullException("image");
            }

            tagSIZE resolution = image.ImageResolution;
            if (frameSize.IsEmpty || frameSize.Width <= 0 || frameSize.Height <= 0 || resolution.cx <= 0 || resolution.cy <= 0)
            {
                return resolution;
            }

            double scale = Math.Min(1.0, Math.Min(frameSize.Width / resolution.cx, frameSize.Height / resolution.cy));
            return new tagSIZE
            {
                cx = Math.Max(1, (int)Math.Round(resolution.cx * scale)),
                cy = Math.Max(1, (int)Math.Round(resolution.cy * scale))
            };
        }
    }
}

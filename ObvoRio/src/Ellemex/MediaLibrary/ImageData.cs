namespace Ellemex.MediaLibrary
{
    using System;

    using ImageProcessLib;

    /// <summary>
    /// A managed copy of an engine bitmap (BGRA, 4 bytes per pixel), so that the engine object can
    /// be released at once.
    /// </summary>
    public class ImageData
    {
        public ImageData(INMImageData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            Width = data.Resolution.cx;
            Height = data.Resolution.cy;
            Stride = data.Stride;
            Pixels = (byte[])data.Data.Clone();
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        /// <summary>
        /// Bytes per row of <see cref="Pixels"/>.
        /// </summary>
        public int Stride { get; private set; }

        public byte[] Pixels { get; private set; }
    }
}

/*
 * Wraps one image held by an external image-processing engine and serializes use of it through
 * syncRoot. A static constructor creates and configures the engine's factory once; if that fails
 * the factory stays null, every instance is left without an image and IsValid is false.
 * Constructors open the image from a file path, a Stream through a StreamAdapter, or a COM
 * IStream, and record its format in OriginalFormat. The instance then serves thumbnails, previews,
 * edit operations with undo and redo, snapshots and exports, all through the engine object, until
 * Dispose releases that COM object.
 */
namespace Ellemex.MediaLibrary
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows;

    using Ellemex.DVDPlayerManager;
    using EvdaZa.Helper;
    using Ellemex.MediaLibrary.Extensions;

    using ImageProcessLib;
    using System.Runtime.InteropServices.ComTypes;
    
    public class ImageManager : IDisposable
    {
        /// <summary>
        /// Quality used by every Export and ExportTo; thumbnails use 0.8 and ExportJpegTo the
        /// caller's value.
        /// </summary>
        public const double DefaultJpegQuality = 0.97;

        #region constructors

        /// <summary>
        /// Exceptions here are traced, not thrown, so initializing the type does not fail when the
        /// factory cannot be created.
        /// </summary>
        static ImageManager()
        {
            try
            {
                const Int64 MaxResolution = 25000000;

                ImageFactory = (INMImageFactory)new ImageFactoryClass();
                var config = ImageFactory as INMImageProcessingConfig;
                if (config != null)
                {
                    config.BehaviorFlags = 15;

                    // Maximum resolution for loading images with original size for processing (25 million pixels)
                    config.MaxImageResolutionForFullProcessing = MaxResolution;
                }
            }
            catch (Exception ex)
            {
                // After a failure ImageFactory stays null, every constructor skips opening, and
                // members that check imageManager throw InvalidOperationException.
                MHStackTrace.Instance.Trace(ex);
            }
        }

        /// <summary>
        /// Used in the constructor chain so that a null Uri throws ArgumentNullException before the
        /// path constructor runs.
        /// </summary>
        private static string GetLocalPath(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            return uri.LocalPath;
        }

        public ImageManager(Uri imageUri)
            : this(GetLocalPath(imageUri), (Func<bool>)null)
        {
        }

        public ImageManager(Uri imageUri, Func<bool> progressCallback)
            : this(GetLocalPath(imageUri), progressCallback)
        {
        }

        public ImageManager(string imagePath)
            : this(imagePath, (Func<bool>)null)
        {
        }

        /// <summary>
        /// Initialized before any constructor body runs. After construction every member that
        /// touches imageManager, except NMImageManager, locks it, so calls on one instance run one
        /// at a time.
        /// </summary>
        private readonly object syncRoot = new Object();

        /// <summary>
        /// Unlike the Stream and IStream constructors, this one traces and swallows an open
        /// failure. That leaves an invalid instance with OriginalFormat at its default, so callers
        /// must check IsValid. A null or empty path still throws.
        /// </summary>
        public ImageManager(string imagePath, Func<bool> progressCallback)
        {
            if(DVDPlayerHelper.IsNullOrEmpty(imagePath))
            {
                throw new ArgumentNullException("imagePath");
            }

            if(ImageFactory != null)
            {
                try
                {
                    imageManager = ImageFactory.OpenJPEGFile(imagePath, true);
                }
                catch(Exception ex)
                {
                    // Log the file open exception
                    MHStackTrace.Instance.Trace(ex);
                    return;
                }

                // Recorded so Export() and the ExportTo overloads without a format write the image
                // back in the format it was read in.
                this.OriginalFormat = imageManager.RawFormat;
            }
        }
 
        public ImageManager(Stream imageStream)
            : this(imageStream, (Func<bool>)null)
        {
        }

        public ImageManager(Stream imageStream, Func<bool> progressCallback)
        {
            if (imageStream == null)
            {
                throw new ArgumentNullException("imageStream");
            }

            if (ImageFactory != null)
            {
                // The adapter exposes the caller's Stream to the engine and is detached inside the
                // using block, before it is disposed. Open failures propagate to the caller here.
                using (var streamAdapter = new StreamAdapter(imageStream, progressCallback))
                {
                    imageManager = ImageFactory.OpenJPEGImage(streamAdapter, true);
                    streamAdapter.DetachOriginal();
                }

                this.OriginalFormat = imageManager.RawFormat;
            }
        }

        /// <summary>
        /// Hands the COM stream to the engine directly, with no adapter and no progress callback.
        /// </summary>
        public ImageManager(IStream imageStream)
        {
            if (imageStream == null)
            {
                throw new ArgumentNullException("imageStream");
            }

            if (ImageFactory != null)
            {
                imageManager = ImageFactory.OpenJPEGImage(imageStream, true);
                this.OriginalFormat = imageManager.RawFormat;
            }
        }

        /// <summary>
        /// Leaves imageManager null, so an instance made this way reports IsValid false.
        /// </summary>
        protected ImageManager()
        {
        }

        static readonly INMImageFactory ImageFactory;

        #endregion

        #region properties

        /// <summary>
        /// Null when no image was opened and after Dispose; checked members test it under syncRoot.
        /// </summary>
        private INMImageManager imageManager;

        /// <summary>
        /// Returns the engine object without locking; after Dispose a reference taken here can no
        /// longer be used.
        /// </summary>
        public INMImageManager NMImageManager
        {
            get { return imageManager; }
        }

        public ImageProcess_ImageFormat OriginalFormat { get; set; }

        public bool IsValid
        {
            get
            {
                lock (syncRoot)
                {
                    return (imageManager != null);
                }
            }
        }

        /// <summary>
        /// Returns 0x0 when invalid. The Preview and PreviewDirect overloads without a frame size
        /// pass this full image size.
        /// </summary>
        public Size ImageSize
        {
            get
            {
                lock (syncRoot)
                {
                    Size result = new Size();
                    if (imageManager != null)
                    {
                        result.Width = imageManager.ImageResolution.cx;
                        result.Height = imageManager.ImageResolution.cy;
                    }

                    return result;
                }
            }
        }

        public int UndoCount
        {
            get
            {
                lock (syncRoot)
                {
                    if (imageManager != null)
                    {
                        // The count comes from the engine's operation list that Undo uses; the
                        // lock is released before the fallback 0 is returned.
                        return imageManager.OperationList.GetCanUndoCount();
                    }
                }

                return 0;
            }
        }

        public int RedoCount
        {
            get
            {
                lock (syncRoot)
                {
                    if (imageManager != null)
                    {
                        return imageManager.OperationList.GetCanRedoCount();
                    }
                }

                return 0;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// The overloads chain to the last one, filling in a new MemoryStream, JPEG and a square
        /// size. Example: CreateThumbnail(160, true) returns a 160x160 JPEG in a fresh
        /// MemoryStream, positioned at 0, with Exif data allowed.
        /// </summary>
        public Stream CreateThumbnail(int size, bool exif)
        {
            return CreateThumbnail(size, new MemoryStream(), exif);
        }

        public Stream CreateThumbnail(int width, int height, bool exif)
        {
            return CreateThumbnail(width, height, new MemoryStream(), exif);
        }

        public Stream CreateThumbnail(int size, Stream targetStream, bool exif)
        {
            return CreateThumbnail(size, targetStream, ImageProcess_ImageFormat.JPEG, exif);
        }

        public Stream CreateThumbnail(int width, int height, Stream targetStream, bool exif)
        {
            return CreateThumbnail(width, height, targetStream, ImageProcess_ImageFormat.JPEG, exif);
        }

        public Stream CreateThumbnail(int size, Stream targetStream, ImageProcess_ImageFormat format, bool exif)
        {
            return CreateThumbnail(size, size, targetStream, format, exif);
        }

        /// <summary>
        /// Precondition: IsValid is true, since imageManager is used here without a null test. Only
        /// a null targetStream is rejected.
        /// </summary>
        public Stream CreateThumbnail(int width, int height, Stream targetStream, ImageProcess_ImageFormat format, bool exif)
        {
            lock (syncRoot)
            {
                if (targetStream == null)
                {
                    throw new ArgumentNullException("targetStream");
                }

                using (StreamAdapter stream = new StreamAdapter(targetStream))
                {
                    tagSIZE thumbnailResolution = new tagSIZE { cx = width, cy = height };
                    INMImageOption option = imageManager as INMImageOption;
                    // Quality and the Exif choice are set before every thumbnail, so those of an
                    // earlier call don't carry over.
                    option.JPEGQuality = .8;
                    option.AllowExifDataTransfer = exif;

                    imageManager.CreateThumbnail(format, thumbnailResolution, 1, 0U, 0U, stream);
                    stream.DetachOriginal();
                }

                // The stream is rewound so the caller reads the thumbnail from its start; the same
                // stream object is returned.
                targetStream.Position = 0;
                return targetStream;
            }
        }

        /// <summary>
        /// A null operation throws ArgumentNullException before an invalid instance is reported;
        /// the operation itself works on the engine object.
        /// </summary>
        public void Apply(ImageEditOperation operation)
        {
            lock (syncRoot)
            {
                if (operation == null)
                {
                    throw new ArgumentNullException("operation");
                }

                if (imageManager == null)
                {
                    throw new InvalidOperationException();
                }

                operation.Apply(imageManager);
            }
        }

        public Stream Preview(ImageEditOperation operation)
        {
            return Preview(operation, ImageSize);
        }

        /// <summary>
        /// With an operation, that operation renders the preview. Without one, the whole image is
        /// rendered as RAW into a new MemoryStream sized through CalculateTargetSize, and that
        /// stream is returned.
        /// </summary>
        public Stream Preview(ImageEditOperation operation, Size frameSize)
        {
            lock (syncRoot)
            {
                if (imageManager == null)
                {
                    throw new InvalidOperationException();
                }

                if (operation != null)
                {
                    return operation.Preview(imageManager, frameSize);
                }

                using (StreamAdapter stream = new StreamAdapter(new MemoryStream()))
                {
                    // Try to limit memory requirement
                    var targetSize = imageManager.CalculateTargetSize(frameSize);

                    imageManager.Preview(null,
                          ImageProcess_ImageFormat.RAW,
                          targetSize,
                          stream);

                    return stream.DetachOriginal();
                }
            }
        }

        /// <summary>
        /// Works like the operation-free path above but writes into the caller's stream, as JPEG
        /// when asJpeg is true and otherwise as RAW.
        /// </summary>
        public Stream Preview(Size frameSize, Stream targetStream, bool asJpeg)
        {
            lock (syncRoot)
            {
                if (imageManager == null)
                {
                    throw new InvalidOperationException();
                }

                using (StreamAdapter stream = new StreamAdapter(targetStream))
                {
                    var targetSize = imageManager.CalculateTargetSize(frameSize);

                    imageManager.Preview(null,
                          asJpeg ? ImageProcess_ImageFormat.JPEG : ImageProcess_ImageFormat.RAW,
                          targetSize,
                          stream);

                    return stream.DetachOriginal();
                }
            }
        }

        public INMImageData PreviewDirect(ImageEditOperation operation)
        {
            return PreviewDirect(operation, ImageSize);
        }

        /// <summary>
        /// Returns the engine's BGRA pixel data instead of an encoded stream; ImageData can copy
        /// such a result into managed memory.
        /// </summary>
        public INMImageData PreviewDirect(ImageEditOperation operation, Size frameSize)
        {
            lock (syncRoot)
            {
                if (imageManager == null)
                {
                    throw new InvalidOperationException();
                }

                if (operation != null)
                {
                    return operation.PreviewDirect(imageManager, frameSize);
                }

                // Try to limit memory requirement
                var targetSize = imageManager.CalculateTargetSize(frameSize);

                return imageManager.PreviewDirect(null,
                      ImageProcess_PixelFormat.BGRA,
                      targetSize);
            }
        }

        /// <summary>
        /// Renders, as BGRA, a combination of a resize to frameSize and the caller's optional
        /// operation. Here the resize is added first, the reverse of
        /// PreviewDirectResizedAndCropped.
        /// </summary>
        public INMImageData PreviewDirectResized(INMImageOperation operation, Size frameSize)
        {
            lock (syncRoot)
            {
                if (imageManager == null)
                {
                    throw new InvalidOperationException();
                }

                // The frame counts as empty only when both sides are at most 1e-7. One nonzero
                // side is enough to continue, so 0x50 gives a target of 0x50.
                if (frameSize.Width > 1e-7 ||
                    frameSize.Height > 1e-7)
                {
                    var operationFactory = new ImageOperationFactoryClass();

                    // Create resize operation
                    var resizeOperation = operationFactory.CreateOperation("Image.Operation.Resize.{CAED5A4E-31D8-4c35-AB97-857102300D2C}") as INMImageOperationResize;
                    if (resizeOperation == null)
                    {
                        // When the engine cannot create an operation, the caller gets null rather
                        // than an exception.
                        return null;
                    }

                    resizeOperation.KeepAspectRatio = true;
                    resizeOperation.CropToAspectRatio = true;
                    resizeOperation.ResizeMode = ImageProcess_ResizeMode.bigger;
                    // Sizes are truncated to whole pixels: a frame of 320.6x240.9 becomes 320x240,
                    // and the same values serve as the render target below.
                    tagSIZE resolution = new tagSIZE { cx = (int)frameSize.Width, cy = (int)frameSize.Height };
                    resizeOperation.Resolution = resolution;

                    // Create operation combination
                    var combinationOperation = operationFactory.CreateOperation("Image.Operation.Combination.{EDF3BACA-B427-4b78-BC7B-408814E6AF2D}") as INMImageOperationCombination;
                    if (combinationOperation == null)
                    {
                        return null;
                    }

                    combinationOperation.AddOperation(resizeOperation as INMImageOperation);

                    if (operation != null)
                    {
                        combinationOperation.AddOperation(operation);
                    }

                    tagSIZE targetSize = new tagSIZE { cx = (int)frameSize.Width, cy = (int)frameSize.Height };
                    return imageManager.PreviewDirect((INMImageOperation)combinationOperation, ImageProcess_PixelFormat.BGRA, targetSize);
                }
            }

            // Reached only when both frame sides are at most 1e-7.
            return null;
        }

        /// <summary>
        /// Like PreviewDirectResized, but the resize reads only cropRectangle of the source and
        /// runs after the caller's operation.
        /// </summary>
        public INMImageData PreviewDirectResizedAndCropped(INMImageOperation operation, Size frameSize, Rect cropRectangle)
        {
            lock (syncRoot)
            {
                if (imageManager == null)
                {
                    throw new InvalidOperationException();
                }

                if (frameSize.Width > 1e-7 ||
                    frameSize.Height > 1e-7)
                {
                    var operationFactory = new ImageOperationFactoryClass();

                    // Create resize operation
                    var resizeOperation = operationFactory.CreateOperation("Image.Operation.Resize.{CAED5A4E-31D8-4c35-AB97-857102300D2C}") as INMImageOperationResize;
                    if (resizeOperation == null)
                    {
                        return null;
                    }

                    // Create crop rectangle
                    tagRECT cropRect = new tagRECT { left = (int)cropRectangle.Left, top = (int)cropRectangle.Top, right = (int)cropRectangle.Right, bottom = (int)cropRectangle.Bottom };
                    // The rectangle is truncated to whole pixels: Rect(10.7, 20.2, 100, 50) gives
                    // left 10, top 20, right 110 from 110.7 and bottom 70 from 70.2.
                    resizeOperation.SourceRect = cropRect;

                    resizeOperation.KeepAspectRatio = true;
                    resizeOperation.CropToAspectRatio = true;
                    resizeOperation.ResizeMode = ImageProcess_ResizeMode.bigger;
                    tagSIZE resolution = new tagSIZE { cx = (int)frameSize.Width, cy = (int)frameSize.Height };
                    resizeOperation.Resolution = resolution;

                    // Create operation combination
                    var combinationOperation = operationFactory.CreateOperation("Image.Operation.Combination.{EDF3BACA-B427-4b78-BC7B-408814E6AF2D}") as INMImageOperationCombination;
                    if (combinationOperation == null)
                    {
                        return null;
                    }

                    if (operation != null)
                    {
                        combinationOperation.AddOperation(operation);
                    }

                    // Note: The resize operation must be the last in the combination
                    combinationOperation.AddOperation(resizeOperation as INMImageOperation);

                    tagSIZE targetSize = new tagSIZE { cx = (int)frameSize.Width, cy = (int)frameSize.Height };
                    try
                    {
                        return imageManager.PreviewDirect((INMImageOperation)combinationOperation, ImageProcess_PixelFormat.BGRA, targetSize);
                    }

                    catch (AccessViolationException)
                    {
                        // An access violation during rendering gives a null result, the same as
                        // the other early returns here.
                        return null;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Copies the current image by exporting it as RAW into memory and opening a new manager
        /// from that data, carrying over OriginalFormat. The copy is opened inside the using block,
        /// while the adapter is still alive.
        /// </summary>
        public ImageManager CreateSnapshot()
        {
            lock (syncRoot)
            {
                if (imageManager == null)
                {
                    throw new InvalidOperationException();
                }

                using (StreamAdapter stream = new StreamAdapter(new MemoryStream()))
                {
                    imageManager.ExportTo(ImageProcess_ImageFormat.RAW, stream);
                    stream.OriginalStream.Position = 0; // IMPORTANT: Reset the stream
                    return new ImageManager((IStream)stream) { OriginalFormat = OriginalFormat };
                }
            }
        }

        public Stream Export()
        {
            return Export(OriginalFormat);
        }

        /// <summary>
        /// Exports into a new MemoryStream that is rewound to 0 and detached from its adapter, so
        /// the caller gets a stream it can read from the start.
        /// </summary>
        public Stream Export(ImageProcess_ImageFormat format)
        {
            lock (syncRoot)
            {
                if (imageManager == null)
                {
                    throw new InvalidOperationException();
                }

                using (StreamAdapter stream = new StreamAdapter(new MemoryStream()))
                {
                    // Set before each export so that a quality left on the option by ExportJpegTo,
                    // such as 0.5, does not apply here.
                    imageManager.Option.JPEGQuality = DefaultJpegQuality;
                    imageManager.ExportTo(format, stream);
                    stream.OriginalStream.Position = 0;  // IMPORTANT: Reset the stream
                    return stream.DetachOriginal();
                }
            }
        }

        public void ExportTo(Stream targetStream)
        {
            ExportTo(targetStream, OriginalFormat);
        }

        /// <summary>
        /// Writes at the caller's stream's current position and does not rewind it afterwards.
        /// </summary>
        public void ExportTo(Stream targetStream, ImageProcess_ImageFormat format)
        {
            lock (syncRoot)
            {
                if (imageManager == null)
                {
                    throw new InvalidOperationException();
                }

                using (StreamAdapter stream = new StreamAdapter(targetStream))
                {
                    imageManager.Option.JPEGQuality = DefaultJpegQuality;
                    imageManager.ExportTo(format, stream);
                    stream.DetachOriginal();
                }
            }
        }

        public void ExportTo(IStream targetStream)
        {
            ExportTo(targetStream, OriginalFormat);
        }

        /// <summary>
        /// No adapter is needed; the COM stream goes to the engine directly.
        /// </summary>
        public void ExportTo(IStream targetStream, ImageProcess_ImageFormat format)
        {
            lock (syncRoot)
            {
                if (imageManager == null)
                {
                    throw new InvalidOperationException();
                }

                imageManager.Option.JPEGQuality = DefaultJpegQuality;
                imageManager.ExportTo(format, targetStream);
            }
        }

        public void ExportJpegTo(Stream targetStream, double quality)
        {
            ExportJpegTo(targetStream, quality, true);
        }

        public void ExportJpegTo(Stream targetStream, double quality, bool preferLossless)
        {
            lock (syncRoot)
            {
                if (imageManager == null)
                {
                    throw new InvalidOperationException();
                }

                using (StreamAdapter stream = new StreamAdapter(targetStream))
                {
                    System.Diagnostics.Trace.Fail("Enable the commented code after handover of PTT!");
                    System.Diagnostics.Trace.Assert(preferLossless, "Dummy to avoid CA!");
                    imageManager.Option.JPEGQuality = quality;
                    imageManager.ExportTo(ImageProcess_ImageFormat.JPEG, stream);
                    stream.DetachOriginal();
                }
            }
        }

        /// <summary>
        /// Steps back count operations in the engine's operation list; UndoCount tells how many are
        /// available.
        /// </summary>
        public void Undo(int count)
        {
            lock (syncRoot)
            {
                if (imageManager == null)
                {
                    throw new InvalidOperationException();
                }

                imageManager.OperationList.Undo(count);
            }
        }

        /// <summary>
        /// Mirrors Undo; RedoCount tells how many steps are available.
        /// </summary>
        public void Redo(int count)
        {
            lock (syncRoot)
            {
                if (imageManager == null)
                {
                    throw new InvalidOperationException();
                }

                imageManager.OperationList.Redo(count);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// FinalReleaseComObject drops every runtime reference to the engine object at once, so
        /// references taken earlier through NMImageManager stop working too. Afterwards IsValid is
        /// false and checked members throw InvalidOperationException. A second call finds
        /// imageManager null and does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            lock (syncRoot)
            {
                if (imageManager != null)
                {
                    if (Marshal.IsComObject(imageManager)) Marshal.FinalReleaseComObject(imageManager);
                    imageManager = null;
                }
            }
        }

        #endregion
    }
}

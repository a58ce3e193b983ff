/*
 * Builds thumbnails of image files through the ImageProcessLib COM engine. CreateThumbnail opens
 * the file through a StreamAdapter and queues a resize and the shared auto-orientation operation
 * on the image's operation list. It then exports either an engine BGRA bitmap (exif true) or a
 * JPEG MemoryStream (exif false), and CreateImageThumbnail wraps the bitmap kind in an ImageData.
 * The factory and the orientation operation are built once in the static constructor. The last
 * resize operation is kept in static fields and reused while the requested size stays the same.
 */
namespace Ellemex.MediaLibrary
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    
    using EvdaZa.Helper;
    using Ellemex.MediaLibrary.Extensions;

    using ImageProcessLib;

    public static class ThumbnailImageManager
    {
        /// <summary>
        /// Stays null when the engine factory can't be created; CreateThumbnail then returns null
        /// for every file.
        /// </summary>
        static readonly INMImageFactory2 ImageFactory;

        /// <summary>
        /// The last resize operation built and the size it was built for; cachedOperationSize
        /// starts at 0, so the first request for any other size builds a new one.
        /// </summary>
        static ImageProcessLib.INMImageOperation cachedResizeOperation;
        static int cachedOperationSize;

        static readonly ImageProcessLib.INMImageOperation AutoOrientation;

        static ThumbnailImageManager()
        {
            AutoOrientation = CreateAutoOrientation();

            try
            {
                // A failure here is traced and not rethrown, so the type still initialises and
                // callers get null results instead of a type-initialisation error.
                ImageFactory = new ImageFactoryClass();
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }

        public static ImageData CreateImageThumbnail(string filePath, int size, bool exif)
        {
            try
            {
                // The as cast gives null unless the engine result is image data, which
                // CreateThumbnail returns only for exif true; a JPEG stream from exif false ends
                // in null here.
                var thumbnail = CreateThumbnail(filePath, size, exif) as INMImageData;

                if (thumbnail != null)
                {
                    var result = new ImageData(thumbnail);
                    // Released only after the ImageData has been built from it; the engine object
                    // is not touched after this.
                    if (Marshal.IsComObject(thumbnail)) Marshal.ReleaseComObject(thumbnail);

                    return result;
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }

            return null;
        }

        public static object CreateThumbnail(string imagePath, int thumbnailSize, bool exif)
        {
            if (imagePath == null)
            {
                throw new ArgumentNullException("imagePath");
            }

            if (ImageFactory != null)
            {
                INMImageManager mgr = null;
                INMImageOperationList opList = null;
                Stream fileStream = null;
                StreamAdapter fileAdapter = null;

                try
                {
                    int error;

                    int options = 0;
                    if(exif){
                        options = 6;
                    }
                    
                    fileStream = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
                    if(fileStream != null){
                        fileAdapter = new StreamAdapter(fileStream);
                        ImageFactory.OpenImage(null, fileAdapter, options, out error, out mgr);
                    }

                    // Any exception from opening, resizing or exporting is caught below, traced
                    // and turned into a null result, and the finally block still releases whatever
                    // was acquired so far.
                    opList = mgr.OperationList;

                    // Example: a 4000-pixel-wide image with thumbnailSize 256 gets a resize built
                    // for 256, while a 200-pixel-wide one gets a resize built for its own width of
                    // 200.
                    if (mgr.ImageResolution.cx > thumbnailSize)
                    {
                        var resize = CreateResizeOperation(thumbnailSize);
                        opList.AddOperation(resize);
                    }
                    else
                    {
                        var resize2 = CreateResizeOperation((int)mgr.ImageResolution.cx);
                        opList.AddOperation(resize2);
                    }

                    // Orientation is queued after the resize, on the same operation list.
                    opList.AddOperation(AutoOrientation);

                    if (exif)
                    {
                        return mgr.ExportDirect(ImageProcess_PixelFormat.BGRA);
                    }
                    else
                    {
                        // The caller owns the returned MemoryStream; the adapter over it is
                        // detached before the using block disposes the adapter.
                        Stream resultStream = new MemoryStream();
                        using (var stream = new StreamAdapter(resultStream))
                        {
                            // JPEG quality and EXIF transfer are set on the manager itself, so
                            // they must be set before ExportTo runs.
                            INMImageOption option = mgr as INMImageOption;
                            option.JPEGQuality = 0.8;
                            option.AllowExifDataTransfer = false;

                            mgr.ExportTo(ImageProcess_ImageFormat.JPEG, stream);
                            stream.DetachOriginal();
                        }

                        // The export leaves the stream at its end; its readers start at the current position.
                        resultStream.Position = 0;
                        return resultStream;
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
                finally
                {
                    // Release order: operation list, then the manager it came from, then the
                    // adapter and the file stream the manager read from.
                    if (opList != null && Marshal.IsComObject(opList))
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(opList);
                    }

                    if (mgr != null && Marshal.IsComObject(mgr))
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(mgr);
                    }

                    if (fileAdapter != null)
                    {
                        fileAdapter.Dispose();
                    }

                    if (fileStream != null)
                    {
                        fileStream.Dispose();
                    }
                }
            }

            return null;
        }

        private static INMImageOperation CreateResizeOperation(int size)
        {
            // Example: two thumbnails of size 256 share one operation object; a request for 200
            // replaces it, and a later request for 256 builds a new one.
            if (cachedOperationSize != size)
            {
                INMImageOperationResize resize = (INMImageOperationResize)ImageEditOperation.OperationFactory.CreateOperation("Image.Operation.Resize.{CAED5A4E-31D8-4c35-AB97-857102300D2C}");

                resize.KeepAspectRatio = true;
                resize.CropToAspectRatio = true;
                resize.ResizeMode = ImageProcess_ResizeMode.smaller;
                // A square bound, for example 256 by 256 for size 256.
                resize.Resolution = new tagSIZE { cx = size, cy = size };

                cachedResizeOperation = (INMImageOperation)resize;
                cachedOperationSize = size;
            }

            return cachedResizeOperation;
        }

        private static INMImageOperation CreateAutoOrientation()
        {
            // Built once by the static constructor and added to every thumbnail's operation list.
            INMImageOperationOrientation resize = (INMImageOperationOrientation)ImageEditOperation.OperationFactory.CreateOperation("Image.Operation.Orientation.{B3EC005C-959C-4cca-9048-592F02F82D0E}");
            resize.AutoOrientation = true;
            resize.Lossless = false;
            return (INMImageOperation)resize;
        }
    }
}

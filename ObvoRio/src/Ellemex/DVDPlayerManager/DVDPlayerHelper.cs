/*
 * Keeps preview thumbnails for media files either as streams in an in-memory dictionary or in a
 * disk-backed provider, chosen by how many paths a build run is given, and fills them from
 * background queues. BuildThumbnailProviderAsyc drains a path list guarded by ThumbnailLock, and
 * the lookups move a missing path to the front of that list so it is produced next. A second list,
 * guarded by ExifLock, feeds smaller previews built on Locator.ExifDispatcher. Both loops end on
 * StopGetThumbnail and set an event that the Close methods wait on. It also deletes the player's
 * folder under the temp path.
 */
namespace Ellemex.DVDPlayerManager
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Media;
    using ObvoRio;
    using EvdaZa.Helper;
    using Ellemex.MediaLibrary;

    public class ThumbnailExtractedEventArgs : EventArgs
    {
        public ThumbnailExtractedEventArgs(string path)
        {
            Path = path;
        }

        public string Path { get; set; }
    }

    public static class DVDPlayerHelper
    {
        public delegate void GetThumbnailFinish();

        /// <summary>
        /// Paths still waiting for a preview, with the head processed next. Every read and edit,
        /// here and in the lookups, happens under thumbnailLock.
        /// </summary>
        private static List<string> thumbnailFileName = new List<string>();
        private static object thumbnailLock = new object();
        public static event EventHandler<ThumbnailExtractedEventArgs> ThumbnailExtracted;

        public static object ThumbnailLock
        {
            get { return thumbnailLock; }
        }

        private static List<string> exifFileName = new List<string>();
        private static object exifLock = new object();
        public static object ExifLock
        {
            get { return exifLock; }
        }

        /// <summary>
        /// Checked by both background loops before each item and again after each pass. Setting it
        /// true ends them after the current file, and unprocessed paths stay in their queues.
        /// </summary>
        public static bool StopGetThumbnail
        {
            get { return stopGetThumbnail; }
            set
            {
                if (stopGetThumbnail != value)
                {
                    stopGetThumbnail = value;
                }
            }
        }

        private static bool stopGetThumbnail = false;

        public static bool IsOpenNrgFailed
        {
            get { return isOpenNrgFailed; }
            set
            {
                if (isOpenNrgFailed != value)
                {
                    isOpenNrgFailed = value;
                }
            }
        }

        private static bool isOpenNrgFailed = false;

        public static string DvdEnumDiscDrive { get => dvdEnumDiscDrive; set => dvdEnumDiscDrive = value; }
        private static string dvdEnumDiscDrive = "";

        public enum GetThumbnailMethod
        {
            GetThumbnailFromMemory = 0,
            GetThumbnailFromFile = 1,
        }

        /// <summary>
        /// Set again at the start of each BuildThumbnailProviderAsyc run and read by every lookup.
        /// Changing it later sends lookups to the other store, where earlier previews are not
        /// found.
        /// </summary>
        public static GetThumbnailMethod GetThumbnailMethodType { get => getThumbnailMethod; set => getThumbnailMethod = value; }
        private static GetThumbnailMethod getThumbnailMethod = GetThumbnailMethod.GetThumbnailFromMemory;

        /// <summary>
        /// Disk-backed store, created by InitThumbnailProvider. While it is null, the next build
        /// run counts as a first launch and skips looking up stored previews.
        /// </summary>
        private static ImageThumbnailProvider imageThumbnailProvider = null;
        /// <summary>
        /// Memory store keyed by path; Dictionary.Add throws on a key that is already present.
        /// </summary>
        private static Dictionary<string, Stream> thumbnailStreamDictionary = null;
        private static readonly object thumbnailStreamLock = new object();

        public static void InitThumbnailProvider()
        {
            if (imageThumbnailProvider == null)
            {
                imageThumbnailProvider = new ImageThumbnailProvider();
            }
            if (thumbnailStreamDictionary == null) thumbnailStreamDictionary = new Dictionary<string, Stream>();
        }

        /// <summary>
        /// Afterwards both stores are null, so the next build run counts as a first launch and
        /// recreates them, and both image caches are empty.
        /// </summary>
        public static void CleanupThumbnialProvider()
        {
            if (imageThumbnailProvider != null)
            {
                imageThumbnailProvider.Dispose();
                imageThumbnailProvider = null;
            }
            if (thumbnailStreamDictionary != null)
            {
                thumbnailStreamDictionary.Clear();
                thumbnailStreamDictionary = null;
            }
            ImageThumbnailCache.ClearAll();
            ExifThumbnailCache.ClearAll();
        }

        public static void AddThumbnailStreamToFile(string fileID, Stream thumbnailStream)
        {
            if (imageThumbnailProvider != null)
            {
                imageThumbnailProvider.AddThumbnailStream(fileID, thumbnailStream);
            }
        }
        /// <summary>
        /// Throws if InitThumbnailProvider has not run yet, because the dictionary is still null,
        /// or if fileID is already stored.
        /// </summary>
        public static void AddThumbnailStreamToMemory(string fileID, Stream thumbnailStream)
        {
            lock (thumbnailStreamLock) thumbnailStreamDictionary.Add(fileID, thumbnailStream);
        }
        private static ManualResetEventSlim realThumbnailEvent;
        /// <summary>
        /// Blocks until the current build run sets the event, and returns at once if no run has
        /// ever started.
        /// </summary>
        public static void CloseBuildThumbnailTask()
        {
            if (realThumbnailEvent != null)
            {
                realThumbnailEvent.Wait();
            }
        }

        /// <summary>
        /// Runs on the calling thread. It replaces the queue with the given paths, then repeatedly
        /// takes the head path, reuses a stored preview or creates one, and removes the path. It
        /// stops when the queue is empty or StopGetThumbnail is set.
        /// </summary>
        public static bool BuildThumbnailProviderAsyc(List<string> result)
        {
            string fileName = string.Empty;
            // Captured before InitThumbnailProvider creates the stores, so on a first run every
            // path is created fresh rather than looked up.
            bool firstLaunch = imageThumbnailProvider == null;
            if (realThumbnailEvent == null) realThumbnailEvent = new ManualResetEventSlim(false);
            realThumbnailEvent.Reset();
            InitThumbnailProvider();

            int count = result.Count;
            // Example: 2500 paths keep their previews through the disk provider, while 2000 or
            // fewer keep them in the dictionary.
            if (count > 2000)
            {
                GetThumbnailMethodType = GetThumbnailMethod.GetThumbnailFromFile;
            }
            else
            {
                GetThumbnailMethodType = GetThumbnailMethod.GetThumbnailFromMemory;
            }

            lock (ThumbnailLock)
            {
                // Paths left over from an earlier run are dropped here, and lookups may push new
                // paths to the front from now on.
                thumbnailFileName.Clear();

                foreach (string path in result)
                {
                    thumbnailFileName.Add(path);
                }
            }

            do
            {
                lock (ThumbnailLock)
                {
                    // An empty queue ends the run. The lock is released before any image work, so
                    // lookups can reorder the queue meanwhile.
                    if (thumbnailFileName.IsNullOrEmpty())
                    {
                        break;
                    }
                    if (thumbnailFileName.Count <= 0)
                    {
                        break;
                    }
                    // Peeks instead of dequeuing, so the path stays queued until it has been
                    // processed. If a lookup pushes another path in front, that one is taken on
                    // the next pass.
                    fileName = thumbnailFileName.FirstOrDefault();
                }
                // Tested after the peek, so a stopped run leaves this path in the queue.
                if (StopGetThumbnail)
                {
                    break;
                }

                if (!fileName.IsNullOrEmpty())
                {
                    Stream thumbnailStream = null;
                    try
                    {
                        if (!firstLaunch)
                        {
                            if (GetThumbnailMethodType == GetThumbnailMethod.GetThumbnailFromFile)
                            {
                                if (imageThumbnailProvider != null)
                                {
                                    thumbnailStream = imageThumbnailProvider.GetThumbnailStream(fileName);
                                }
                            }
                            else
                            {
                                if (thumbnailStreamDictionary != null)
                                {
                                    lock (thumbnailStreamLock) thumbnailStreamDictionary.TryGetValue(fileName, out thumbnailStream);
                                }
                            }
                        }

                        // Created at size 640 when nothing is stored, and kept only if
                        // CreateThumbnail returns a Stream.
                        if (thumbnailStream == null)
                        {
                            thumbnailStream = ThumbnailImageManager.CreateThumbnail(fileName, 640, false) as Stream;
                            if (thumbnailStream != null)
                            {
                                if (GetThumbnailMethodType == GetThumbnailMethod.GetThumbnailFromFile)
                                {
                                    if (imageThumbnailProvider != null)
                                    {
                                        imageThumbnailProvider.AddThumbnailStream(fileName, thumbnailStream);
                                    }
                                }
                                else
                                {
                                    // A duplicate key throws here. The catch below traces it, and
                                    // the path is still removed from the queue.
                                    lock (thumbnailStreamLock) thumbnailStreamDictionary.Add(fileName, thumbnailStream);
                                }
                                if (ThumbnailExtracted != null)
                                {
                                    ThumbnailExtracted(null, new ThumbnailExtractedEventArgs(fileName));
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        MHStackTrace.Instance.Trace(e);
                    }
                }

                lock (ThumbnailLock)
                {
                    // Removed by value rather than by index, because lookups may have inserted
                    // paths ahead of it while the lock was released.
                    thumbnailFileName.Remove(fileName);
                }
            } while (!StopGetThumbnail);

            realThumbnailEvent.Set();
            return true;
        }

        /// <summary>
        /// Returns the cached image, or builds one from the current store and caches it. On a miss
        /// it moves the path to the front of the build queue and returns the smaller preview from
        /// ExifThumbnailCache if there is one. Otherwise it queues an Exif preview and returns
        /// null, so callers get null until ThumbnailExtracted fires for that path.
        /// </summary>
        public static ImageSource GetThumbnailAsyc(string fileID)
        {
            ImageSource imageSource = null;
            Stream thumbnailStream = null;

            imageSource = ImageThumbnailCache.TryGetThumbnail(fileID);

            if (imageSource == null)
            {
                if (GetThumbnailMethodType == GetThumbnailMethod.GetThumbnailFromFile)
                {
                    if (imageThumbnailProvider != null)
                    {
                        thumbnailStream = imageThumbnailProvider.GetThumbnailStream(fileID);
                    }
                }
                else
                {
                    if (thumbnailStreamDictionary != null)
                    {
                        lock (thumbnailStreamLock) thumbnailStreamDictionary.TryGetValue(fileID, out thumbnailStream);
                    }
                }

                if (thumbnailStream == null)
                {
                    lock (ThumbnailLock)
                    {
                        try
                        {
                            // Removing and then inserting keeps one entry per path and moves it to
                            // the head. Example: the queue [a, b, c] with a lookup for c becomes
                            // [c, a, b].
                            if (thumbnailFileName.FindIndex((item => { return item == fileID; })) >= 0)
                            {
                                thumbnailFileName.Remove(fileID);
                            }
                            thumbnailFileName.Insert(0, fileID);
                        }
                        catch (Exception)
                        {

                        }
                    }

                    imageSource = ExifThumbnailCache.TryGetThumbnail(fileID);

                    if (imageSource == null)
                    {
                        GetExifThumbnail(fileID);
                    }
                }
                else
                {
                    imageSource = ImageProvider.CreateImageSource(thumbnailStream);
                    ImageThumbnailCache.Add(fileID, imageSource);
                }
            }

            return imageSource;
        }

        private static ManualResetEventSlim exifThumbnailEvent;
        public static void CloseBuildExifThumbnailTask()
        {
            if (exifThumbnailEvent != null)
            {
                exifThumbnailEvent.Wait();
            }
        }

        /// <summary>
        /// Drains exifFileName head first in the same peek, work, remove pattern as the main loop.
        /// It uses size 320 with true as the last argument instead of 640 with false, and it fills
        /// ExifThumbnailCache rather than the stream stores.
        /// </summary>
        public static bool BuildExifThumbnailAsyc()
        {
            string fileName = string.Empty;
            if (exifThumbnailEvent == null) exifThumbnailEvent = new ManualResetEventSlim(false);
            exifThumbnailEvent.Reset();
            do
            {
                lock (ExifLock)
                {
                    if (exifFileName.IsNullOrEmpty())
                    {
                        break;
                    }
                    if (exifFileName.Count <= 0)
                    {
                        break;
                    }
                    fileName = exifFileName.FirstOrDefault();
                }

                if (StopGetThumbnail)
                {
                    break;
                }

                if (!fileName.IsNullOrEmpty())
                {
                    try
                    {
                        ImageData imageData = ThumbnailImageManager.CreateImageThumbnail(fileName, 320, true);
                        if (imageData != null)
                        {
                            ImageSource imageSource = ImageProvider.CreateImageSource(imageData);
                            // The image is cached before ThumbnailExtracted is raised, so a
                            // handler that calls GetThumbnailAsyc finds it.
                            ExifThumbnailCache.Add(fileName, imageSource);
                            if (ThumbnailExtracted != null)
                            {
                                ThumbnailExtracted(null, new ThumbnailExtractedEventArgs(fileName));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        MHStackTrace.Instance.Trace(e);
                    }
                }

                lock (ExifLock)
                {
                    exifFileName.Remove(fileName);
                }
            } while (!StopGetThumbnail);

            exifThumbnailEvent.Set();
            return true;
        }

        public static void GetExifThumbnail(string fileID)
        {
            lock (ExifLock)
            {
                try
                {
                    if (exifFileName.FindIndex((item => { return item == fileID; })) >= 0)
                    {
                        exifFileName.Remove(fileID);
                    }
                    exifFileName.Insert(0, fileID);

                    // Each call posts another run to the dispatcher. A run that starts after the
                    // queue has already been drained exits at once on the empty check.
                    Locator.ExifDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        BuildExifThumbnailAsyc();
                    }));
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Returns the raw stored stream and never reads or fills the image caches or the Exif
        /// queue; a miss only moves the path to the front of the build queue. In memory mode the
        /// dictionary must already exist.
        /// </summary>
        public static Stream GetThumbnailStreamAsyc(string fileID)
        {
            Stream thumbnailStream = null;

            if (GetThumbnailMethodType == GetThumbnailMethod.GetThumbnailFromFile)
            {
                if (imageThumbnailProvider != null)
                {
                    thumbnailStream = imageThumbnailProvider.GetThumbnailStream(fileID);
                }
            }
            else
            {
                lock (thumbnailStreamLock) thumbnailStreamDictionary.TryGetValue(fileID, out thumbnailStream);
            }

            if (thumbnailStream == null)
            {
                lock (ThumbnailLock)
                {
                    try
                    {
                        if (thumbnailFileName.FindIndex((item => { return item == fileID; })) >= 0)
                        {
                            thumbnailFileName.Remove(fileID);
                        }
                        thumbnailFileName.Insert(0, fileID);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            return thumbnailStream;
        }

        public static ImageSource GetThumbnail(string fileID)
        {
            ImageSource imageSource = null;
            Stream thumbnailStream = null;

            imageSource = ImageThumbnailCache.TryGetThumbnail(fileID);

            if (imageSource == null)
            {
                if (GetThumbnailMethodType == GetThumbnailMethod.GetThumbnailFromFile)
                {
                    if (imageThumbnailProvider != null)
                    {
                        thumbnailStream = imageThumbnailProvider.GetThumbnailStream(fileID);
                    }
                }
                else
                {
                    lock (thumbnailStreamLock) thumbnailStreamDictionary.TryGetValue(fileID, out thumbnailStream);
                }

                if (thumbnailStream != null)
                {
                    imageSource = ImageProvider.CreateImageSource(thumbnailStream);
                    ImageThumbnailCache.Add(fileID, imageSource);
                }
            }

            return imageSource;
        }

        /// <summary>
        /// Reads only the store chosen by GetThumbnailMethodType and never queues anything.
        /// </summary>
        public static Stream GetThumbnailStream(string fileID)
        {
            Stream stream = null;
            if (GetThumbnailMethodType == GetThumbnailMethod.GetThumbnailFromFile)
            {
                if (imageThumbnailProvider != null)
                {
                    stream = imageThumbnailProvider.GetThumbnailStream(fileID);
                }
            }
            else
            {
                lock (thumbnailStreamLock) thumbnailStreamDictionary.TryGetValue(fileID, out stream);
            }
            return stream;
        }

        /// <summary>
        /// True for null or for a sequence with no elements, and also works on strings, which are
        /// sequences of characters.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> query)
        {
            return (((query == null) || (!query.Any())));
        }

        private static string GetDriveLetter(string path)
        {
            return (!String.IsNullOrEmpty(path) ?
                path.Substring(0, 1).ToUpper(System.Globalization.CultureInfo.InvariantCulture) :
                " ");
        }

        /// <summary>
        /// Creates the subfolder under the user temp path if it is absent and returns its full
        /// path.
        /// </summary>
        public static string GetThumbnailTempFolder(string subfolder)
        {
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), subfolder);
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            return path;
        }

        public static void DeleteThumbnailTempFolder()
        {
            string thumbnailCacheDrive = "";
            if (thumbnailCacheDrive.IsNullOrEmpty() || !Directory.Exists(thumbnailCacheDrive))
            {
                thumbnailCacheDrive = System.IO.Path.GetTempPath();
            }
            if (!thumbnailCacheDrive.IsNullOrEmpty())
            {
                try
                {
                    // Trailing backslashes are trimmed so that the join below always puts exactly
                    // one separator before the folder name.
                    thumbnailCacheDrive = thumbnailCacheDrive.TrimEnd('\\');
                    string folder = thumbnailCacheDrive + "\\" + "ObvoRio";
                    if (System.IO.Directory.Exists(folder))
                    {
                        CleanUp(new System.IO.DirectoryInfo(folder));
                    }
                }
                catch (Exception e)
                {
                    MHStackTrace.Instance.Trace(e);
                }
            }
        }

        /// <summary>
        /// Works depth first: it deletes this folder's files, recurses into each subfolder, then
        /// deletes the folder itself. A file that cannot be deleted is traced and skipped, which
        /// leaves the folder non-empty, so the folder's own Delete also fails and is traced.
        /// Exceptions from GetFiles or GetDirectories reach the caller.
        /// </summary>
        private static void CleanUp( System.IO.DirectoryInfo directoryInfo)
        {
            if (directoryInfo == null)
            {
                return;
            }

            foreach (FileInfo fileInfo in directoryInfo.GetFiles())
            {
                try
                {
                    fileInfo.Delete();
                }
                catch (Exception e)
                {
                    MHStackTrace.Instance.Trace(e);
                }
            }

            foreach (DirectoryInfo info in directoryInfo.GetDirectories())
            {
                CleanUp(info);
            }

            try
            {
                directoryInfo.Delete();
            }
            catch (Exception e)
            {
                MHStackTrace.Instance.Trace(e);
            }
        }
    }
}

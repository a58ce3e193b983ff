using System;
using System.Threading;

namespace Ellemex.DVDPlayerManager
{
    /// <summary>
    /// A flag shared by all running instances of the program on this machine: set when one of them
    /// has changed the thumbnail catalog, so the others read it again.
    /// </summary>
    public sealed class DataSharedHelper : IDisposable
    {
        private const string ThumbnailChangedName = "ObvoRio-ThumbnailChanged-nmlksdoiujt";

        private static readonly object instanceLock = new object();
        private static DataSharedHelper instance;

        private EventWaitHandle thumbnailChanged;

        private DataSharedHelper()
        {
            try
            {
                thumbnailChanged = new EventWaitHandle(false, EventResetMode.ManualReset, ThumbnailChangedName);
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is WaitHandleCannotBeOpenedException || ex is NotSupportedException)
            {
                // Without the shared flag the change is seen by this process only.
                thumbnailChanged = new EventWaitHandle(false, EventResetMode.ManualReset);
            }
        }

        public static DataSharedHelper Instance
        {
            get
            {
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        instance = new DataSharedHelper();
                    }
                    return instance;
                }
            }
        }

        public bool IsThumbnailChanged
        {
            get { return thumbnailChanged.WaitOne(0); }
        }

        public void OnThumbnailChanged(bool changed)
        {
            if (changed)
            {
                thumbnailChanged.Set();
            }
            else
            {
                thumbnailChanged.Reset();
            }
        }

        /// <summary>
        /// Releases this process's handle of the flag; the next use of <see cref="Instance"/>
        /// opens it again.
        /// </summary>
        public static void Close()
        {
            lock (instanceLock)
            {
                if (instance != null)
                {
                    instance.Dispose();
                    instance = null;
                }
            }
        }

        public void Dispose()
        {
            if (thumbnailChanged != null)
            {
                thumbnailChanged.Dispose();
                thumbnailChanged = null;
            }
        }
    }
}

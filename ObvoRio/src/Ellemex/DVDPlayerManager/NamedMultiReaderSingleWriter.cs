/*
 * Implements a reader-writer lock on a named semaphore and a named mutex, so every instance
 * created with the same name, in this process or another, shares one lock. A reader holds the
 * mutex only long enough to take one of 100 semaphore slots. A writer keeps the mutex, which stops
 * new readers, and polls until the slots held by others come back. A per-process bag of reader
 * threads lets a thread that already reads become the writer.
 */
using System;
using System.Threading;

namespace Ellemex.DVDPlayerManager
{
    public class NamedMultiReaderSingleWriter : IDisposable
    {
        #region Consts
        /// <summary>
        /// Semaphore size: at most 100 slots are held at once across all processes, and
        /// EnterWriter's probe counts as one of them.
        /// </summary>
        public const int MaxNumberReaders = 100;

        const int MAX_PATH = 260;
        const string readersKey = "readersCounter-nmlksdoiujt";
        const string writersKey = "writerLock-nmlksdoiujt";
        #endregion Consts

        public NamedMultiReaderSingleWriter(string name, bool shallIgnoreAbandonedMutexException)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            this.name = Ellemex.Framework.Toolkit.IO.FileHelper.NormalizePath(name);
            this.shallIgnoreAbandonedMutexException = shallIgnoreAbandonedMutexException;

            // Room is kept for the longer suffix plus one, which is 27 characters. Names are cut
            // to 233 characters, so the semaphore name stays within 259.
            int lastIdentifierLen = Math.Max(readersKey.Length, writersKey.Length) + 1;
            if (this.name.Length > MAX_PATH - lastIdentifierLen)
                this.name = this.name.Substring(0, MAX_PATH - lastIdentifierLen);
            // Backslash separates namespaces in kernel object names, so it is replaced. This
            // happens after the cut, so the length is unchanged.
            this.name = this.name.Replace('\\', '-');

            // Starts full, so 100 free slots means no readers. If named objects with these names
            // already exist, the existing ones are opened.
            readersCounter = new Semaphore(MaxNumberReaders, MaxNumberReaders, this.name + readersKey);
            writerLock = new Mutex(false, GetMutexName(this.name));
        }

        #region Resource Management
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A null name means already disposed. Dispose(true) clears it, so a second Dispose does
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (name == null)
                return;

            if (isDisposing)
            {
                name = null;
            }
            if (readersCounter != null)
            {
                readersCounter.Dispose();
                readersCounter = null;
            }
            if (writerLock != null)
            {
                writerLock.Dispose();
                writerLock = null;
            }
        }
        #endregion Resource Management

        /// <summary>
        /// The mutex is held only to wait behind any writer, then released once a slot is taken and
        /// the thread recorded. With shallIgnoreAbandonedMutexException set, a mutex left by a dead
        /// owner is taken over instead of throwing.
        /// </summary>
        public void EnterReader()
        {
            try
            {
                writerLock.WaitOne();
            }
            catch (AbandonedMutexException)
            {
                if (!shallIgnoreAbandonedMutexException)
                    throw;
            }
            readersCounter.WaitOne();
            lock (readerThreadsLocker)
            {
                readerThreads.Add(Thread.CurrentThread);
            }
            writerLock.ReleaseMutex();
        }

        public int LeaveReader()
        {
            lock (readerThreadsLocker)
            {
                if (readerThreads.HowMany(Thread.CurrentThread) > 0)
                {
                    readerThreads.Remove(Thread.CurrentThread);
                }
            }
            return readersCounter.Release();
        }

        /// <summary>
        /// Keeps the mutex for the whole write, so new readers block, and polls every 2 ms. The
        /// mutex is reentrant, so the writer thread may enter again, and WritersCount counts these
        /// nested entries.
        /// </summary>
        public void EnterWriter()
        {
            try
            {
                writerLock.WaitOne();
            }
            catch (AbandonedMutexException)
            {
                if (!shallIgnoreAbandonedMutexException)
                    throw;
            }
            for (; ;)
            {
                readersCounter.WaitOne();
                // Release returns the count before releasing, which still includes the probe. With
                // no readers the count falls from 100 to 99, so readers is 1.
                int readers = MaxNumberReaders - readersCounter.Release();
                if (readers == 1)
                {
                    ++WritersCount;
                    if ((object)writerThread != Thread.CurrentThread)
                    {
                        writerThread = Thread.CurrentThread;
                    }
                    break;
                }

                lock (readerThreadsLocker)
                {
                    // Upgrade case: every reader recorded in this process is this thread, and its
                    // entries cover all other slots. Example: with this thread holding 2 reads,
                    // the probe leaves 97, readers is 3, and 2 equals 3 - 1. A reader in another
                    // process holds a slot the bag does not see, so the writer keeps waiting.
                    if (readerThreads.NumberOfDifferentEntries == 1 && readerThreads.HowMany(Thread.CurrentThread) == (readers-1))
                    {
                        ++WritersCount;
                        if ((object)writerThread != Thread.CurrentThread)
                        {
                            writerThread = Thread.CurrentThread;
                        }
                        break;
                    }
                }
                Thread.Sleep(2);
            }
        }

        /// <summary>
        /// Must run on the thread that entered. Each call releases one level of the mutex.
        /// </summary>
        public void LeaveWriter()
        {
            var i = WritersCount - 1;
            WritersCount = i;
            if (i == 0)
                writerThread = null;
            writerLock.ReleaseMutex();
        }

        public bool IsCurrentThreadWriter
        {
            get
            {
                bool isWriter;
                try
                {
                    // Succeeds at once when the mutex is free or already owned by this thread. A
                    // null writerThread marks the free case, and the extra hold is released before
                    // returning.
                    isWriter = writerLock.WaitOne(0);
                }
                catch (AbandonedMutexException)
                {
                    if (!shallIgnoreAbandonedMutexException)
                        throw;
                    isWriter = true;
                }
                if (isWriter)
                {
                    if (writerThread == null)
                        isWriter = false;
                    writerLock.ReleaseMutex();
                }
                return isWriter;
            }
        }

        public bool IsCurrentThreadReader
        {
            get
            {
                lock (readerThreadsLocker)
                {
                    return readerThreads.HowMany(Thread.CurrentThread) > 0;
                }
            }
        }

        internal static string GetMutexName(string name)
        {
            return name + writersKey;
        }

        /// <summary>
        /// Counts reader entries from this process only; readers elsewhere hold slots without
        /// appearing here.
        /// </summary>
        internal int ReadersCount
        {
            get
            {
                return readerThreads.Count;
            }
        }
        internal int WritersCount
        {
            get;
            private set;
        }
        internal int DifferentReadersCount
        {
            get
            {
                return readerThreads.NumberOfDifferentEntries;
            }
        }

        string name;
        Semaphore readersCounter;
        Mutex writerLock;
        Thread writerThread;
        object readerThreadsLocker = new object();
        Bag<Thread> readerThreads = new Bag<Thread>();
        bool shallIgnoreAbandonedMutexException;
    }
}

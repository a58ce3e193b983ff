/*
 * Stores thumbnail images for file paths in two shared files in a temp folder. A data file holds
 * the image bytes. A catalog file holds fixed 84-byte records giving each id's data position, slot
 * capacity, bytes used and a free flag. ImageThumbnailProvider hashes each path into a catalog id,
 * creates the Catalog on first use, and sets a changed flag through DataSharedHelper after each
 * edit, which lets UpdateThumbnailCatalog drop the in-memory copy so the files are read again.
 * Catalog keeps live records in a dictionary and freed slots in a list, reusing a freed slot that
 * is big enough and otherwise appending. Edits run under a named writer lock and reads under its
 * reader lock, while DeferFlush holds back flushing until the returned object is disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using EvdaZa.Helper;

namespace Ellemex.DVDPlayerManager
{
    public class ImageThumbnailProvider : IDisposable
    {
        /// <summary>
        /// Guards creation and disposal of the catalog. Dispose sets it to null, after which the
        /// getter no longer creates a catalog.
        /// </summary>
        private NamedMultiReaderSingleWriter rwlock;
        /// <summary>
        /// Created on first use by ThumbnailCatalog and set back to null by UpdateThumbnailCatalog
        /// and Dispose.
        /// </summary>
        private Catalog _thumbnailCatalog;

        public ImageThumbnailProvider()
        {
            // With false, an abandoned writer mutex raises AbandonedMutexException here, unlike
            // the catalog's own lock, which passes true.
            rwlock = new NamedMultiReaderSingleWriter("ImageThumbnailProvider", false);
        }

        /// <summary>
        /// Dispose(bool) never examines its flag, so finalization takes the same path as an
        /// explicit Dispose.
        /// </summary>
        ~ImageThumbnailProvider()
        {
            Dispose(false);
        }

        private Catalog ThumbnailCatalog
        {
            get
            {
                NamedMultiReaderSingleWriter lk;
                // Double-checked creation: the unlocked test skips locking once a catalog exists,
                // and the second test under the write lock keeps two threads from both building
                // one. Once Dispose has cleared rwlock, no catalog is made and null comes back.
                if (_thumbnailCatalog == null && (lk = rwlock) != null)
                {
                    using (new AutoWriteLock(lk))
                    {
                        if (_thumbnailCatalog == null)
                        {
                            _thumbnailCatalog = new Catalog();
                        }
                    }
                }
                return _thumbnailCatalog;
            }
        }

        /// <summary>
        /// When the shared changed flag is set, drops the cached catalog so the next access reopens
        /// the files and reads every record again, then clears the flag.
        /// </summary>
        public void UpdateThumbnailCatalog()
        {
            if (DataSharedHelper.Instance.IsThumbnailChanged)
            {
                _thumbnailCatalog = null;
                DataSharedHelper.Instance.OnThumbnailChanged(false);
            }
        }

        /// <summary>
        /// Wraps the stored bytes in a new MemoryStream. Returns null when no catalog could be
        /// made, the id is unknown, or the entry holds no bytes.
        /// </summary>
        public Stream GetThumbnailStream(string fileID)
        {
            var c = ThumbnailCatalog;

            if (c == null)
                return null;

            var buffer = c.GetBuffer(CatalogId(fileID));
            if (buffer == null) return null;

            return new MemoryStream(buffer);
        }



        /// <summary>
        /// Stores the stream's bytes under the hashed id, replacing any earlier thumbnail. Returns
        /// false only when the catalog rejects the write. A null stream or a missing catalog skips
        /// the write, yet still returns true and sets the changed flag.
        /// </summary>
        public bool AddThumbnailStream(string fileID, Stream thumbnailStream)
        {
            if (thumbnailStream != null)
            {
                var c = ThumbnailCatalog;
                if (c != null)
                {
                    if (!c.UpdateStream(CatalogId(fileID), thumbnailStream))
                        return false;
                }
            }
            DataSharedHelper.Instance.OnThumbnailChanged(true);

            return true;
        }

        /// <summary>
        /// Throws on a null id before hashing. Sets the changed flag even when no entry existed for
        /// the id.
        /// </summary>
        public void DeleteThumbnailStream(string fileID)
        {
            if (fileID == null)
                throw new ArgumentNullException("fileID");

            var c = ThumbnailCatalog;
            if (c == null)
                return;

            c.DeleteStream(CatalogId(fileID));
            DataSharedHelper.Instance.OnThumbnailChanged(true);
        }

        // The catalog keeps ids of 32 characters (IdLen bytes), callers pass file paths: a path is kept
        // as the hex of the first 16 bytes of its SHA-256.
        private static string CatalogId(string fileID)
        {
            // BitConverter.ToString writes upper-case digit pairs joined by dashes. Once the
            // dashes are removed, the 32 digits fill exactly the 64 id bytes of a record in
            // UTF-16.
            using (var sha = System.Security.Cryptography.SHA256.Create())
                return BitConverter.ToString(sha.ComputeHash(Encoding.Unicode.GetBytes(fileID)), 0, 16).Replace("-", "");
        }

        // Causes the catalog to suspend its normal flush to disk operation, until
        // Dispose is called on the returned IDisposable.
        public IDisposable DeferFlush()
        {
            // UpdateEntry skips flushing while the catalog's defer counter is above zero. Each
            // call here raises the counter by one, and disposing the returned object flushes both
            // files and lowers it by one.
            var c = ThumbnailCatalog;
            if (c != null)
                c.EnterDeferFlush();
            // The helper looks up the catalog again when disposed instead of keeping the one used
            // here.
            return new DeferRefreshHelper(DeferFlushInternal);
        }

        /// <summary>
        /// Runs the given action each time Dispose is called. It has no finalizer, so a helper that
        /// is never disposed never runs the action.
        /// </summary>
        class DeferRefreshHelper : IDisposable
        {
            Action action;
            public DeferRefreshHelper(Action deferAction)
            {
                action = deferAction;
            }

            public void Dispose()
            {
                action();
                GC.SuppressFinalize(this);
            }
        }
        /// <summary>
        /// ThumbnailCatalog creates a catalog if none exists, so this returns early only when no
        /// catalog can be obtained.
        /// </summary>
        private void DeferFlushInternal()
        {
            var c = ThumbnailCatalog;
            if (c == null)
                return;
            c.LeaveDeferFlush();
        }

        /// <summary>
        /// Holds one reader slot from construction until Dispose, for use in a using block.
        /// </summary>
        class AutoReadLock : IDisposable
        {
            private NamedMultiReaderSingleWriter rwlock;

            public AutoReadLock(NamedMultiReaderSingleWriter lk)
            {
                // If the lock was already disposed, rwlock stays null. Dispose then releases
                // nothing, and the guarded code runs without the lock.
                try
                {
                    lk.EnterReader();
                    rwlock = lk;
                }
                catch (ObjectDisposedException)
                {
                    // hard exit.
                    // no logging because we are inside dispose.
                }
            }
            /// <summary>
            /// Dispose(false) releases nothing, so the slot is given back only by an explicit
            /// Dispose.
            /// </summary>
            ~AutoReadLock()
            {
                Dispose(false);
            }

            #region IDisposable Members
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            #endregion

            private void Dispose(bool disposing)
            {
                if (disposing && rwlock != null)
                {
                    rwlock.LeaveReader();
                }
            }
        }

        /// <summary>
        /// Write-side twin of AutoReadLock. Because a mutex belongs to the thread that took it,
        /// Dispose must run on the constructing thread.
        /// </summary>
        class AutoWriteLock : IDisposable
        {
            private NamedMultiReaderSingleWriter rwlock;

            public AutoWriteLock(NamedMultiReaderSingleWriter lk)
            {
                try
                {
                    lk.EnterWriter();
                    rwlock = lk;
                }
                catch (ObjectDisposedException)
                {
                    // hard exit.
                    // no logging because we are inside dispose.
                }
            }
            ~AutoWriteLock()
            {
                Dispose(false);
            }

            #region IDisposable Members
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            #endregion

            private void Dispose(bool disposing)
            {
                if (disposing && rwlock != null)
                {
                    rwlock.LeaveWriter();
                }
            }
        }

        /// <summary>
        /// Clears rwlock before waiting for the write lock, so the ThumbnailCatalog getter creates
        /// nothing while disposal runs. It then disposes the catalog under the write lock and
        /// finally disposes the lock itself. A second call finds rwlock null and only calls
        /// DataSharedHelper.Close again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            DataSharedHelper.Close();

            var lk = rwlock;
            rwlock = null;
            if (lk != null)
            {
                using (new AutoWriteLock(lk))
                {
                    if (_thumbnailCatalog != null)
                    {
                        _thumbnailCatalog.Dispose();
                        _thumbnailCatalog = null;
                    }
                }
                lk.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Maps catalog ids to slots in the data file and keeps one record per slot in the catalog
        /// file. Both files are opened with FileShare.ReadWrite, and every Catalog uses the same
        /// lock name, so all instances share one lock.
        /// </summary>
        class Catalog : IDisposable
        {
            Stream stream;
            Stream catalogStream;
            /// <summary>
            /// Byte length of a record's id field, which holds 32 UTF-16 characters.
            /// </summary>
            const int IdLen = 64;
            /// <summary>
            /// Record layout: id (64), data position (8), slot length (4), bytes used (4), free
            /// flag (4), 84 bytes in all. Record n starts at n * 84, and its free flag sits at n *
            /// 84 + 80, e.g. 332 for record 3.
            /// </summary>
            const int CatalogEntryLen = (IdLen + 8 + 4 + 4 + 4);
            Dictionary<string, CatalogEntry> catalog = new Dictionary<string, CatalogEntry>();
            /// <summary>
            /// Freed slots, which keep their Position and Length so UpdateStream can reuse them for
            /// any thumbnail that fits.
            /// </summary>
            List<CatalogEntry> abandonedCatalog = new List<CatalogEntry>();
            NamedMultiReaderSingleWriter rwlock;
            /// <summary>
            /// Number of open deferrals, changed only through Interlocked. UpdateEntry flushes only
            /// while it is zero.
            /// </summary>
            long deferFlush;

            public Catalog()
            {

                // True: a writer mutex left abandoned is taken over without an exception.
                rwlock = new NamedMultiReaderSingleWriter("ObvoRio", true);

                // If opening the files fails, the error is traced and stream or catalogStream
                // stays null. The methods that use a file check for null and then return false or
                // null.
                try
                {
                    string folderName = DVDPlayerHelper.GetThumbnailTempFolder("ObvoRio");
                    string catalogFileName = folderName + @"\image.catalog";
                    string catalogDataFileName = folderName + @"\image.thum";

                    stream = new FileStream(catalogDataFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                    catalogStream = new FileStream(catalogFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);

                    // A read lock is enough here because records are only read.
                    using (new AutoReadLock(rwlock))
                        ReadCatalogFile();
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }


            }

            ~Catalog()
            {
                Dispose(false);
            }

            /// <summary>
            /// Length is the slot's capacity in the data file, and Usage is the number of bytes
            /// stored in it. Index is the record number in the catalog file.
            /// </summary>
            class CatalogEntry
            {
                public int Index { get; set; }
                public string Id { get; set; }
                public long Position { get; set; }
                public int Length { get; set; }
                public int Usage { get; set; }
            }

            /// <summary>
            /// Reads records from the start and stops once fewer than 84 bytes remain, so a
            /// trailing partial record is ignored. Index counts every record read, freed or not, so
            /// each entry knows its record position. Freed records go to the reuse list with Usage
            /// 0, and a later live record whose id was already seen is skipped. Returns false when
            /// there is no catalog stream or reading throws.
            /// </summary>
            bool ReadCatalogFile()
            {
                Stream cstream = catalogStream;
                if (cstream != null)
                {
                    try
                    {
                        cstream.Seek(0, SeekOrigin.Begin);
                        long bytesLeft = cstream.Length;
                        byte[] temp = new byte[CatalogEntryLen];
                        int index = 0;

                        while (bytesLeft > 0)
                        {
                            if (cstream.Read(temp, 0, CatalogEntryLen) < CatalogEntryLen)
                                break;

                            string fileID = System.Text.Encoding.Unicode.GetString(temp, 0, IdLen);
                            long offset = BitConverter.ToInt64(temp, IdLen);
                            int length = BitConverter.ToInt32(temp, IdLen + 8);
                            int usage = BitConverter.ToInt32(temp, IdLen + 8 + 4);
                            // Any nonzero value in the last field marks the slot free.
                            bool freeitem = BitConverter.ToInt32(temp, IdLen + 8 + 4 + 4) != 0;
                            bytesLeft -= CatalogEntryLen;
                            var entry = new CatalogEntry
                            {
                                Index = index,
                                Id = fileID,
                                Position = offset,
                                Length = length,
                                Usage = freeitem ? 0 : usage
                            };
                            if (freeitem)
                                abandonedCatalog.Add(entry);
                            else if (!catalog.ContainsKey(entry.Id))
                                catalog.Add(entry.Id, entry);
                            ++index;
                        }
                        return true;
                    }
                    catch (Exception ex)
                    {
                        MHStackTrace.Instance.Trace(ex);
                    }
                }
                return false;
            }

            public void EnterDeferFlush()
            {
                System.Threading.Interlocked.Increment(ref deferFlush);
            }

            /// <summary>
            /// Flushes both files even while other deferrals are still open. The counter is lowered
            /// in finally, so a failed flush still ends this deferral.
            /// </summary>
            public void LeaveDeferFlush()
            {
                try
                {
                    var s = stream;
                    var c = catalogStream;
                    if (s != null && c != null)
                    {
                        s.Flush();
                        c.Flush();
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
                finally
                {
                    System.Threading.Interlocked.Decrement(ref deferFlush);
                }
            }

            /// <summary>
            /// An existing slot is rewritten in place when its Length holds the new bytes.
            /// Otherwise the old slot is freed and the first freed slot that is long enough is
            /// reused, and failing that a new slot is appended to the data file. Example: a slot of
            /// Length 5000 holding 3000 bytes takes a 4500-byte update in place, while a 6000-byte
            /// update frees it. inputStream must be able to report its Length.
            /// </summary>
            public bool UpdateStream(string fileID, Stream inputStream)
            {
                if (inputStream == null)
                    throw new ArgumentNullException("inputStream");
                var s = stream;
                if (s == null)
                    return false;
                var c = catalogStream;
                if (c == null)
                    return false;

                CatalogEntry entry;
                byte[] bOut, bClear;

                using (new AutoWriteLock(rwlock))
                {
                    entry = null;
                    if (catalog.TryGetValue(fileID, out entry) == false || entry.Length < inputStream.Length)
                    {
                        if (entry != null)
                        {
                            try
                            {
                                // Checks whether the old record lies fully inside the file. If it
                                // does not, the file is cut back to the record's start and the
                                // whole record is written with the free flag set. Otherwise only
                                // the flag at offset 80 is set to 1.
                                if (catalogStream.Length < ((entry.Index + 1) * CatalogEntryLen))
                                {
                                    catalogStream.SetLength(entry.Index * CatalogEntryLen);
                                    catalogStream.Seek(entry.Index * CatalogEntryLen, SeekOrigin.Begin);
                                    bOut = Encoding.Unicode.GetBytes(entry.Id)
                                                .Concat(BitConverter.GetBytes(entry.Position))
                                                .Concat(BitConverter.GetBytes(entry.Length))
                                                .Concat(BitConverter.GetBytes(entry.Usage))
                                                .Concat(BitConverter.GetBytes(1))
                                                .ToArray();
                                    catalogStream.Write(bOut, 0, bOut.Length);
                                }
                                else
                                {
                                    catalogStream.Seek(entry.Index * CatalogEntryLen + IdLen + (4 + 4 + 8), SeekOrigin.Begin);
                                    bClear = BitConverter.GetBytes(1);
                                    catalogStream.Write(bClear, 0, bClear.Length);
                                }
                            }
                            catch (Exception ex)
                            {
                                MHStackTrace.Instance.Trace(ex);
                                return false;
                            }
                            // The freed entry keeps its Position and Length so the space can be
                            // reused, and its Id no longer names a thumbnail.
                            catalog.Remove(fileID);
                            entry.Id = Guid.Empty.ToString();
                            abandonedCatalog.Add(entry);
                        }

                        // First fit: the list is scanned in order and the first slot long enough
                        // is taken, even if a closer fit comes later. Example: with freed slots of
                        // 2000 and 8000 bytes, a 1500-byte thumbnail takes the 2000-byte slot.
                        var laEntry = abandonedCatalog.FirstOrDefault((item) => (item.Length >= inputStream.Length));
                        if (laEntry != null)
                        {
                            entry = laEntry;
                            entry.Id = fileID;
                            // On failure the slot stays in the freed list, so its Id and Usage are
                            // put back to the freed state.
                            if (UpdateEntry(entry, inputStream) == false)
                            {
                                entry.Id = Guid.Empty.ToString();
                                entry.Usage = 0;
                                return false;
                            }

                            abandonedCatalog.Remove(entry);
                            catalog.Add(fileID, entry);
                        }
                        else
                        {
                            // New slot at the current end of the data file, sized exactly to the
                            // input. Its Index is the number of entries in both lists, used as the
                            // next record number.
                            entry = new CatalogEntry
                            {
                                Index = abandonedCatalog.Count() + catalog.Count(),
                                Id = fileID,
                                Position = s.Length,
                                Length = (int)inputStream.Length
                            };
                            if (UpdateEntry(entry, inputStream) == false)
                            {
                                return false;
                            }

                            catalog.Add(fileID, entry);
                        }
                    }
                    else
                    {
                        // The slot fits the new bytes, so it is rewritten in place, and Usage is
                        // restored if the write fails.
                        int oldUsage = entry.Usage;
                        if (UpdateEntry(entry, inputStream) == false)
                        {
                            entry.Usage = oldUsage;
                            return false;
                        }
                    }
                    return true;
                }
            }

            /// <summary>
            /// Writes the bytes at entry.Position in the data file, then writes the entry's full
            /// record at entry.Index with the free flag cleared. If the catalog file ends before
            /// the record's start, it is first extended so the record lands at its computed offset.
            /// Exceptions are traced and reported as false. It is called only under UpdateStream's
            /// write lock.
            /// </summary>
            private bool UpdateEntry(CatalogEntry entry, Stream inputStream)
            {
                try
                {
                    // Usage is set before the record is built so the record carries the new byte
                    // count.
                    entry.Usage = (int)inputStream.Length;
                    byte[] temp = Encoding.Unicode.GetBytes(entry.Id)
                                    .Concat(BitConverter.GetBytes(entry.Position))
                                    .Concat(BitConverter.GetBytes(entry.Length))
                                    .Concat(BitConverter.GetBytes(entry.Usage))
                                    .Concat(BitConverter.GetBytes(0))
                                    .ToArray();
                    byte[] bytes = new byte[inputStream.Length];
                    inputStream.Read(bytes, 0, bytes.Length);
                    stream.Seek(entry.Position, SeekOrigin.Begin);
                    stream.Write(bytes, 0, bytes.Length);

                    if (catalogStream.Length < entry.Index * CatalogEntryLen)
                        catalogStream.SetLength(entry.Index * CatalogEntryLen);

                    catalogStream.Seek(entry.Index * CatalogEntryLen, SeekOrigin.Begin);
                    catalogStream.Write(temp, 0, temp.Length);

                    // Skipped while a deferral is open; LeaveDeferFlush flushes later.
                    if (deferFlush == 0)
                    {
                        stream.Flush();
                        catalogStream.Flush();
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
                return false;
            }

            /// <summary>
            /// Sets the record's free flag and moves the entry to the freed list with Usage 0. The
            /// bytes stay in the data file, and the slot keeps its Position and Length for reuse.
            /// Returns false when the id is unknown or the write fails.
            /// </summary>
            public bool DeleteStream(string fileID)
            {
                if (catalogStream == null)
                    return false;

                CatalogEntry entry;
                byte[] temp;

                using (new AutoWriteLock(rwlock))
                {
                    entry = null;
                    if (catalog.TryGetValue(fileID, out entry))
                    {
                        try
                        {
                            catalogStream.Seek(entry.Index * CatalogEntryLen + (IdLen + 4 + 4 + 8), SeekOrigin.Begin);
                            temp = BitConverter.GetBytes(1);
                            catalogStream.Write(temp, 0, temp.Length);
                        }
                        catch (Exception ex)
                        {
                            MHStackTrace.Instance.Trace(ex);
                            return false;
                        }
                        catalog.Remove(fileID);
                        entry.Id = Guid.Empty.ToString();
                        entry.Usage = 0;
                        abandonedCatalog.Add(entry);
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Returns a new array with the Usage bytes read from the entry's Position. Returns
            /// null for an unknown id, an empty entry, a missing data file or a read error.
            /// </summary>
            public byte[] GetBuffer(string fileID)
            {
                var s = stream;
                if (s == null)
                    return null;

                using (new AutoReadLock(rwlock))
                {
                    CatalogEntry entry = null;
                    if (catalog.TryGetValue(fileID, out entry) == false)
                        return null;
                    if (entry.Usage <= 0)
                        return null;

                    try
                    {
                        // Readers share the read lock, so each seek and read of the one stream is kept together.
                        lock (s)
                        {
                            s.Seek(entry.Position, SeekOrigin.Begin);
                            byte[] temp = new byte[entry.Usage];
                            s.Read(temp, 0, entry.Usage);
                            return temp;
                        }
                    }
                    catch (Exception ex)
                    {
                        MHStackTrace.Instance.Trace(ex);
                        return null;
                    }
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            // Follows the pattern specified in http://msdn.microsoft.com/en-us/library/fs2xkftw(VS.80).aspx#Y0581
            protected virtual void Dispose(bool disposing)
            {
                // Only an explicit Dispose closes the files and the lock; the finalizer's call
                // does nothing.
                if (disposing)
                {

                    // rwlock is cleared first, so a second Dispose skips everything. The streams
                    // are nulled in finally so later calls see no files.
                    var lk = rwlock;
                    rwlock = null;
                    if (lk != null)
                    {
                        using (new AutoWriteLock(lk))
                            try
                            {
                                if (stream != null)
                                    stream.Dispose();
                                if (catalogStream != null)
                                    catalogStream.Dispose();
                            }
                            catch (Exception ex)
                            {
                                MHStackTrace.Instance.Trace(ex);
                            }
                            finally
                            {
                                stream = null;
                                catalogStream = null;
                            }
                        lk.Dispose();
                    }
                }
            }
        }
    }
}

using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace EvdaZa.Helper
{
    /// <summary>
    /// Presents a System.IO.Stream as a COM IStream. Disposing closes the stream unless
    /// DetachOriginal took it back. The optional progress callback is asked before every read and
    /// write; when it returns false the transfer is aborted (E_ABORT).
    /// </summary>
    public class StreamAdapter : IStream, IDisposable
    {
        private const int STGTY_STREAM = 2;
        private const int E_ABORT = unchecked((int)0x80004004);

        private readonly Func<bool> progressCallback;

        public StreamAdapter(Stream stream)
            : this(stream, null)
        {
        }

        public StreamAdapter(Stream stream, Func<bool> progressCallback)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            this.OriginalStream = stream;
            this.progressCallback = progressCallback;
        }

        public Stream OriginalStream { get; private set; }

        /// <summary>
        /// Hands the stream back to the caller; the adapter no longer closes it.
        /// </summary>
        public Stream DetachOriginal()
        {
            Stream stream = this.OriginalStream;
            this.OriginalStream = null;
            return stream;
        }

        public void Dispose()
        {
            if (this.OriginalStream != null)
            {
                this.OriginalStream.Dispose();
                this.OriginalStream = null;
            }
        }

        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            this.ReportProgress();
            int read = this.Original.Read(pv, 0, cb);
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbRead, read);
            }
        }

        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            this.ReportProgress();
            this.Original.Write(pv, 0, cb);
            if (pcbWritten != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbWritten, cb);
            }
        }

        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            long position = this.Original.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero)
            {
                Marshal.WriteInt64(plibNewPosition, position);
            }
        }

        public void SetSize(long libNewSize)
        {
            this.Original.SetLength(libNewSize);
        }

        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            byte[] buffer = new byte[81920];
            long total = 0;
            while (total < cb)
            {
                this.ReportProgress();
                int read = this.Original.Read(buffer, 0, (int)Math.Min(buffer.Length, cb - total));
                if (read == 0)
                {
                    break;
                }
                pstm.Write(buffer, read, IntPtr.Zero);
                total += read;
            }
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt64(pcbRead, total);
            }
            if (pcbWritten != IntPtr.Zero)
            {
                Marshal.WriteInt64(pcbWritten, total);
            }
        }

        public void Commit(int grfCommitFlags)
        {
            this.Original.Flush();
        }

        public void Revert()
        {
            throw new NotSupportedException();
        }

        public void LockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotSupportedException();
        }

        public void UnlockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotSupportedException();
        }

        public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag)
        {
            pstatstg = new System.Runtime.InteropServices.ComTypes.STATSTG { type = STGTY_STREAM, cbSize = this.Original.Length };
        }

        public void Clone(out IStream ppstm)
        {
            throw new NotSupportedException();
        }

        private Stream Original
        {
            get
            {
                if (this.OriginalStream == null)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                return this.OriginalStream;
            }
        }

        private void ReportProgress()
        {
            if (this.progressCallback != null && !this.progressCallback())
            {
                throw new COMException("Aborted by the progress callback.", E_ABORT);
            }
        }
    }
}

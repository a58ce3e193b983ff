/*
 * Sends and receives strings over a stream as length-prefixed UTF-16 messages: a two-byte
 * big-endian byte count followed by that many bytes. WriteString frames and flushes one message,
 * and each ReadString consumes one such frame. Both trace exceptions and return an empty result
 * instead of throwing.
 */
using EvdaZa.Helper;
using System;
using System.IO;
using System.Text;

namespace ObvoRio.Helper
{
    public class StreamString
    {
        public const string pipeName = "4fafc8f3-1701-4edc-be7b-7af0f942b248";

        private Stream ioStream;
        private UnicodeEncoding streamEncoding;

        public StreamString(Stream ioStream)
        {
            this.ioStream = ioStream;
            streamEncoding = new UnicodeEncoding();
        }

        public string ReadString()
        {
            try
            {
                int len = 0;
                // ReadByte returns -1 at the end of the stream, which gives -1*256 + -1 = -257. A
                // closed stream therefore yields an empty string, the same as a zero-length
                // message.
                len = ioStream.ReadByte() * 256;
                len += ioStream.ReadByte();
                if (len > 0)
                {
                    var inBuffer = new byte[len];
                    int read = 0;
                    // Read may return fewer bytes than requested, so the loop collects the whole
                    // frame. A stream that ends early decodes only the bytes that arrived.
                    while (read < len)
                    {
                        int n = ioStream.Read(inBuffer, read, len - read);
                        if (n <= 0)
                        {
                            break;
                        }
                        read += n;
                    }
                    return streamEncoding.GetString(inBuffer, 0, read);
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
                return "";
            }
        }

        public int WriteString(string outString)
        {
            try
            {
                byte[] outBuffer = streamEncoding.GetBytes(outString);
                int len = outBuffer.Length;
                // The header can hold at most 65535, so longer text is cut to 65534 bytes (32767
                // chars). One more char is dropped when the last kept char is a high surrogate.
                // For example, 40000 chars make 80000 bytes, which are cut to 65534 and sent with
                // header bytes 255 and 254.
                if (len > UInt16.MaxValue)
                {
                    len = (int)UInt16.MaxValue - 1;
                    if (char.IsHighSurrogate(outString[len / 2 - 1]))
                    {
                        len -= 2;
                    }
                }
                ioStream.WriteByte((byte)(len / 256));
                ioStream.WriteByte((byte)(len & 255));
                ioStream.Write(outBuffer, 0, len);
                ioStream.Flush();
                // The count includes the two header bytes; a return of 0 means the write failed.
                return len + 2;
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
                return 0;
            }
        }
    }
}

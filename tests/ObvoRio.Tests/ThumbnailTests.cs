/*
 * Checks image thumbnails and their on-disk cache. A JPEG carrying an EXIF turn is shrunk and
 * turned. The ImageThumbnailProvider catalog is written by one instance and read by the next, then
 * read by two threads at once. NamedMultiReaderSingleWriter is shown to let a thread that holds
 * reads take the write lock. Every image and cache id is a fresh GUID path in the temp folder, so
 * no run reuses another's ids.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using Ellemex.DVDPlayerManager;
using Ellemex.MediaLibrary;
using Xunit;

namespace ObvoRio.Tests
{
    public class ThumbnailTests
    {
        [Fact]
        public void ThumbnailFitsTheFrameAndIsTurnedAsExifSays()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
            try
            {
                // 400 x 200, left half red, right half blue, stored turned: orientation 6 (turn 90° clockwise to show).
                using (var bitmap = new Bitmap(400, 200))
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    // Red fills x 0–199 and blue x 200–399, so after a clockwise quarter turn red
                    // becomes the top half and blue the bottom half of the shown image.
                    graphics.FillRectangle(Brushes.Red, 0, 0, 200, 200);
                    graphics.FillRectangle(Brushes.Blue, 200, 0, 200, 200);
                    bitmap.Save(path, ImageFormat.Jpeg);
                }
                using (var file = (TagLib.Image.File)TagLib.File.Create(path))
                {
                    // The true argument makes TagLib create the TIFF IFD tag when the new JPEG has
                    // none, so ImageTag can take an orientation.
                    file.GetTag(TagLib.TagTypes.TiffIFD, true);
                    file.ImageTag.Orientation = TagLib.Image.ImageOrientation.RightTop;
                    file.Save();
                }

                // As the thumbnail build run asks for it: a JPEG stream.
                var stream = ThumbnailImageManager.CreateThumbnail(path, 100, false) as Stream;

                // The as-cast yields null if CreateThumbnail returns anything but a stream, so a
                // wrong type fails this assert instead of throwing a cast exception.
                Assert.NotNull(stream);
                using (var thumbnail = new Bitmap(stream))
                {
                    // Turned, 400 x 200 becomes 200 x 400; fitting the long side to 100 scales by
                    // 0.25, giving 50 x 100.
                    Assert.Equal(50, thumbnail.Width);
                    Assert.Equal(100, thumbnail.Height);
                    // The loose thresholds leave room for JPEG colour bleed; (25, 10) lies in the
                    // red top half and (25, 90) in the blue bottom half.
                    Assert.True(thumbnail.GetPixel(25, 10).R > 200 && thumbnail.GetPixel(25, 10).B < 80);
                    Assert.True(thumbnail.GetPixel(25, 90).B > 200 && thumbnail.GetPixel(25, 90).R < 80);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void CatalogIsWrittenAndReadBackByTheNextProvider()
        {
            // Keyed as DVDPlayerHelper keys it: by the image's full path, longer than the 32 characters of an id slot.
            string id = Path.Combine(Path.GetTempPath(), "ObvoRio pictures", Guid.NewGuid().ToString("N") + ".jpg");
            byte[] data = { 1, 2, 3, 4, 5, 6, 7 };

            // The first provider is disposed before the second is created, so the read below goes
            // through a new instance.
            using (var provider = new ImageThumbnailProvider())
            {
                Assert.True(provider.AddThumbnailStream(id, new MemoryStream(data)));
            }

            using (var provider = new ImageThumbnailProvider())
            {
                var stream = provider.GetThumbnailStream(id);

                Assert.NotNull(stream);
                // The cast assumes the returned stream is a MemoryStream; ToArray then compares
                // all seven bytes.
                Assert.Equal(data, ((MemoryStream)stream).ToArray());
            }
        }

        [Fact]
        public void TwoThreadsReadingAtOnceEachGetTheirOwnThumbnail()
        {
            string first = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
            string second = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
            // Each thumbnail is 8192 bytes of one value (1 or 2), so a mix-up or partial read
            // between the threads shows as a mismatch.
            byte[] firstData = new byte[8192], secondData = new byte[8192];
            for (int i = 0; i < firstData.Length; i++)
            {
                firstData[i] = 1;
                secondData[i] = 2;
            }

            using (var provider = new ImageThumbnailProvider())
            {
                Assert.True(provider.AddThumbnailStream(first, new MemoryStream(firstData)));
                Assert.True(provider.AddThumbnailStream(second, new MemoryStream(secondData)));

                // Both take the shared read lock, as two thumbnail requests of the running program do.
                int wrong = 0;
                // reader builds one thread body per id; each body does 2000 reads and counts a
                // missing or wrong stream.
                Func<string, byte[], ThreadStart> reader = (id, data) => () =>
                {
                    for (int i = 0; i < 2000; i++)
                    {
                        var stream = provider.GetThumbnailStream(id) as MemoryStream;
                        // wrong is shared by both threads, hence Interlocked.Increment instead of
                        // ++.
                        if (stream == null || !System.Linq.Enumerable.SequenceEqual(stream.ToArray(), data))
                            Interlocked.Increment(ref wrong);
                    }
                };
                var threads = new[] { new Thread(reader(first, firstData)), new Thread(reader(second, secondData)) };
                foreach (var thread in threads)
                    thread.Start();
                // Joining both threads before the assert makes the count final.
                foreach (var thread in threads)
                    thread.Join();

                Assert.Equal(0, wrong);
            }
        }

        [Fact]
        public void ThreadHoldingReadLocksCanTakeTheWriteLock()
        {
            // The GUID in the name keeps this lock from being shared with any other test run.
            using (var rwlock = new NamedMultiReaderSingleWriter("ThumbnailTests-" + Guid.NewGuid().ToString("N"), false))
            {
                rwlock.EnterReader();
                rwlock.EnterReader();

                // Its own two reads are counted in the bag as one thread entered twice, so they don't block it.
                rwlock.EnterWriter();
                Assert.True(rwlock.IsCurrentThreadWriter);
                rwlock.LeaveWriter();

                // The thread's read count goes from 2 to 1 here, so it stays a reader until the
                // second LeaveReader.
                rwlock.LeaveReader();
                Assert.True(rwlock.IsCurrentThreadReader);
                rwlock.LeaveReader();
                Assert.False(rwlock.IsCurrentThreadReader);
            }
        }
    }
}

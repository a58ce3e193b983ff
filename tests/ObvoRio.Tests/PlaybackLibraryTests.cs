/*
 * Tests the DVD and Video CD players of PlaybackLibrary against a disc folder built in the
 * temporary directory: small IFO files, plus VOB files sized to a set number of seconds at the DVD
 * data rate. OpenDvd sets up and starts a DVDPlayback and records every PlaybackEvent code in
 * events, so tests can check the order of events. The tests cover titles and chapters, seeking,
 * audio and subtitle choice, bookmarks, eject, speed, menus, and the helpers that sort titles and
 * rendering modes and map signals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using EvdaZa.Helper;
using PlaybackLibrary;
using Xunit;

namespace ObvoRio.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so the constructor builds a fresh disc folder
    /// and Dispose deletes it after every test.
    /// </summary>
    public class PlaybackLibraryTests : IDisposable
    {
        /// <summary>
        /// 10,080,000 bits per second divided by 8 gives 1,260,000 bytes per second; each VOB's
        /// size is seconds times this, which matches the ten-minute Duration checked below.
        /// </summary>
        private const long DvdBytesPerSecond = 10080000 / 8;
        /// <summary>
        /// The GUID in the name keeps the folders of separate test instances apart.
        /// </summary>
        private readonly string disc = Path.Combine(Path.GetTempPath(), "disc-" + Guid.NewGuid().ToString("N"));
        private readonly List<PlaybackEventCode> events = new List<PlaybackEventCode>();

        public PlaybackLibraryTests()
        {
            // Title 1: title set 1, three chapters, AC3 6ch "en" and MPEG 2ch "fr" audio, "de" subtitles;
            // title 2: title set 2. Ten minutes and one minute of content.
            string videoTs = Directory.CreateDirectory(Path.Combine(disc, "VIDEO_TS")).FullName;
            // The bytes set at fixed offsets below give the disc the layout described above; the
            // assertions depend on them, so change them only together.
            byte[] vmg = Ifo("DVDVIDEO-VMG", 4096);
            vmg[0xC7] = 1;
            vmg[2049] = 2;
            Array.Copy(new byte[] { 0, 1, 0, 3, 0, 0, 1, 1 }, 0, vmg, 2056, 8);
            Array.Copy(new byte[] { 0, 1, 0, 1, 0, 0, 2, 1 }, 0, vmg, 2068, 8);
            File.WriteAllBytes(Path.Combine(videoTs, "VIDEO_TS.IFO"), vmg);
            byte[] vts = Ifo("DVDVIDEO-VTS", 2048);
            vts[0x200] = 0x40;
            vts[0x203] = 2;
            Array.Copy(new byte[] { 0x04, 5, (byte)'e', (byte)'n' }, 0, vts, 0x204, 4);
            Array.Copy(new byte[] { 0x44, 1, (byte)'f', (byte)'r' }, 0, vts, 0x20C, 4);
            vts[0x255] = 1;
            Array.Copy(new byte[] { 0x01, 0, (byte)'d', (byte)'e' }, 0, vts, 0x256, 4);
            File.WriteAllBytes(Path.Combine(videoTs, "VTS_01_0.IFO"), vts);
            Sized(Path.Combine(videoTs, "VTS_01_1.VOB"), 600 * DvdBytesPerSecond);
            Sized(Path.Combine(videoTs, "VTS_02_1.VOB"), 60 * DvdBytesPerSecond);
        }

        public void Dispose()
        {
            Directory.Delete(disc, true);
        }

        /// <summary>
        /// Writes the ASCII magic at offset 0 of a zeroed buffer of the given size.
        /// </summary>
        private static byte[] Ifo(string magic, int size)
        {
            byte[] data = new byte[size];
            Encoding.ASCII.GetBytes(magic).CopyTo(data, 0);
            return data;
        }

        /// <summary>
        /// Creates or overwrites the file and gives it the length through SetLength, without
        /// writing any content.
        /// </summary>
        private static void Sized(string path, long length)
        {
            using (var stream = File.Create(path))
            {
                stream.SetLength(length);
            }
        }

        /// <summary>
        /// The handler is attached before Setup, so events from setup and start are recorded too;
        /// Setup is asserted to return Success before StartPlayback runs.
        /// </summary>
        private DVDPlayback OpenDvd()
        {
            var player = new DVDPlayback(RenderingTargetType.WinHandle);
            player.PlaybackEvent += (s, e) => events.Add(e.eventCode);
            Assert.Equal(PlaybackErrorCode.Success, player.Setup(IntPtr.Zero, new Uri(disc), MediaDiscType.DVDVideo, 0));
            player.StartPlayback();
            return player;
        }

        [Fact]
        public void OpensDvdFolderWithTitlesAndChapters()
        {
            using (var player = OpenDvd())
            {
                Assert.True(player.IsPlaying());
                // Starting raises exactly TitleChanged, ChapterStart and Play, in that order.
                Assert.Equal(new[] { PlaybackEventCode.TitleChanged, PlaybackEventCode.ChapterStart, PlaybackEventCode.Play }, events.ToArray());
                // Title and chapter indices start at 0: there are titles 0 and 1 and chapters 0 to
                // 2 of title 0, so title 2 and chapter 3 are out of range.
                Assert.True(player.CanSelectTitle(1));
                Assert.False(player.CanSelectTitle(2));
                Assert.True(player.CanSelectChapter(0, 2));
                Assert.False(player.CanSelectChapter(0, 3));
                // Duration is that of the current title: 600 seconds of VOB data give ten minutes.
                Assert.Equal(TimeSpan.FromMinutes(10), player.Duration);
                Assert.True(player.ValidateRegionCode());
                // All eight region codes are reported, and the region check passes.
                Assert.Equal(Enumerable.Range(1, 8), player.DiscRegionCodes);
            }
        }

        [Fact]
        public void NextAndPreviousChapter()
        {
            using (var player = OpenDvd())
            {
                Assert.False(player.CanPrevious());
                player.Next();
                Assert.Equal(1, player.CurrentChapterNumber);
                // The check expects the second chapter to start no earlier than 200 seconds, a
                // third of the 600-second title.
                Assert.True(player.Position >= TimeSpan.FromMinutes(200 / 60.0));
                player.Next();
                // From the last chapter Next is no longer possible, and Previous steps back to
                // chapter 1.
                Assert.False(player.CanNext());
                player.Previous();
                Assert.Equal(1, player.CurrentChapterNumber);
            }
        }

        [Fact]
        public void SeekMovesPositionAndChapter()
        {
            using (var player = OpenDvd())
            {
                events.Clear();
                player.Position = TimeSpan.FromSeconds(450);
                // 450 seconds lies in the third chapter, number 2, and the seek raises
                // ChapterStart; a position past the end is held below Duration.
                Assert.InRange(player.Position.TotalSeconds, 450, 451);
                Assert.Equal(2, player.CurrentChapterNumber);
                Assert.Contains(PlaybackEventCode.ChapterStart, events);
                player.Position = TimeSpan.FromHours(1);
                Assert.True(player.Position < player.Duration);
            }
        }

        [Fact]
        public void SelectsAudioAndSubtitle()
        {
            using (var player = OpenDvd())
            {
                // The title has two audio streams, so index 2 is out of range; a subtitle is off
                // until SelectSubtitle turns it on, and SetSubtitleState(false) turns it off
                // again.
                Assert.Equal(0, player.CurrentAudioIndex);
                Assert.True(player.SelectAudio(1));
                Assert.Equal(1, player.CurrentAudioIndex);
                Assert.False(player.CanSelectAudio(2));
                Assert.False(player.IsSubtitleActive);
                Assert.True(player.SelectSubtitle(0));
                Assert.True(player.IsSubtitleActive);
                player.SetSubtitleState(false);
                Assert.False(player.IsSubtitleActive);
                // Switching to title 1 moves to title set 2, which has no IFO file in the built
                // disc, so even audio index 0 is refused.
                player.ImplementSelectionChange(1, -1, -1);
                Assert.False(player.CanSelectAudio(0));
            }
        }

        [Fact]
        public void BookmarkResumesOnTheSameDiscOnly()
        {
            using (var player = OpenDvd())
            using (var stream = new MemoryStream())
            {
                player.Position = TimeSpan.FromSeconds(300);
                // The media id and the bookmark are taken at 300 seconds in title 0, in its second
                // chapter; moving to title 1 afterwards shows that unserializing really restores
                // title, chapter and position.
                string mediaId = player.BookmarkGetMediaID();
                player.BookmarkSerializeToStream(new StreamAdapter(stream));
                player.ImplementSelectionChange(1, 0, -1);
                Assert.Equal(1, player.CurrentTitleNumber);

                stream.Position = 0;
                player.BookmarkUnserializeFromStream(new StreamAdapter(stream));
                Assert.Equal(0, player.CurrentTitleNumber);
                Assert.Equal(1, player.CurrentChapterNumber);
                Assert.InRange(player.Position.TotalSeconds, 300, 301);

                // Adding VIDEO_TS.BUP changes the disc's files, so a newly opened player reports a
                // different media id and refuses the stored bookmark with an exception.
                File.WriteAllBytes(Path.Combine(disc, "VIDEO_TS", "VIDEO_TS.BUP"), new byte[1]);
                // The second player adds its events to the same list, which this test does not
                // check.
                using (var other = OpenDvd())
                {
                    Assert.NotEqual(mediaId, other.BookmarkGetMediaID());
                    stream.Position = 0;
                    Assert.ThrowsAny<Exception>(() => other.BookmarkUnserializeFromStream(new StreamAdapter(stream)));
                }
            }
        }

        [Fact]
        public void EjectStopsAndReportsCompletion()
        {
            using (var player = OpenDvd())
            {
                EjectCompletedEventArgs completed = null;
                player.EjectCompleted += (s, e) => completed = e;
                // EjectCompleted is raised before EjectDisc returns, so completed is already set
                // when it is checked.
                Assert.True(player.EjectDisc());
                Assert.True(completed.IsSuccessful);
                Assert.True(player.IsEjected);
                Assert.False(player.CanSeek());
                Assert.Contains(PlaybackEventCode.Stop, events);
            }
        }

        [Fact]
        public void RefusedSpeedReportsInvalidUserOperation()
        {
            using (var player = OpenDvd())
            {
                // Speed 4.0 is accepted while playing; after Stop a speed request fails and the
                // last recorded event is UserOperationInvalidated.
                Assert.True(player.SetSpeed(4.0, true));
                Assert.Equal(4.0, player.Speed);
                player.Stop();
                Assert.False(player.SetSpeed(2.0, true));
                Assert.Equal(PlaybackEventCode.UserOperationInvalidated, events.Last());
            }
        }

        [Fact]
        public void SlowRewindPlaysFromPause()
        {
            using (var player = OpenDvd())
            {
                player.Position = TimeSpan.FromSeconds(60);
                player.Pause();
                // A speed of -0.5 is accepted from pause, and the player is playing again at that
                // speed.
                Assert.True(player.SetSpeed(-0.5, true));
                Assert.Equal(-0.5, player.Speed);
                Assert.True(player.IsPlaying());
            }
        }

        [Fact]
        public void MenuAndResumeSignalTheUpdateOfMenuState()
        {
            // This test alone adds a one-byte VIDEO_TS.VOB before opening, for the title menu it
            // goes to.
            Sized(Path.Combine(disc, "VIDEO_TS", "VIDEO_TS.VOB"), 1);
            using (var player = OpenDvd())
            {
                events.Clear();
                player.GoToTitleMenu();
                Assert.True(player.IsMenuActive());
                Assert.True(player.CanResume);
                // Entering the menu and resuming each raise DomainChanged followed by
                // SignalUpdate, and CanResume holds only while the menu is shown.
                Assert.Equal(new[] { PlaybackEventCode.DomainChanged, PlaybackEventCode.SignalUpdate }, events.ToArray());

                events.Clear();
                Assert.True(player.Resume());
                Assert.False(player.IsMenuActive());
                Assert.False(player.CanResume);
                Assert.Equal(new[] { PlaybackEventCode.DomainChanged, PlaybackEventCode.SignalUpdate }, events.ToArray());
            }
        }

        [Fact]
        public void VideoCdTracksAreTitles()
        {
            string mpegav = Directory.CreateDirectory(Path.Combine(disc, "MPEGAV")).FullName;
            // Two tracks of 176,400 * 30 bytes each; each track is its own title, so Duration
            // covers only the current 30 seconds and Next moves to title 1, the last one.
            Sized(Path.Combine(mpegav, "AVSEQ01.DAT"), 176400 * 30);
            Sized(Path.Combine(mpegav, "AVSEQ02.DAT"), 176400 * 30);
            using (var player = new VCDPlayback(RenderingTargetType.WinHandle))
            {
                player.Setup(IntPtr.Zero, new Uri(disc), MediaDiscType.VCD, 0);
                player.StartPlayback();
                Assert.Equal(TimeSpan.FromSeconds(30), player.Duration);
                Assert.True(player.CanNext());
                player.Next();
                Assert.Equal(1, player.CurrentTitleNumber);
                Assert.False(player.CanNext());
            }
        }

        [Fact]
        public void TitlesSortByNameIgnoringCaseAndEqualWithTheSameChapters()
        {
            var titles = new[] { new TitleInfo { TitleName = "b" }, new TitleInfo { TitleName = "A" } };
            // Sort orders by TitleName without regard to case, so "A" comes before "b", and ==
            // ignores case as well.
            Array.Sort(titles);
            Assert.Equal("A", titles[0].TitleName);
            Assert.True(new TitleInfo { TitleName = "title" } == new TitleInfo { TitleName = "TITLE" });

            // DiscPlayer.Titles keeps the old titles only when they equal the new ones.
            var one = new TitleInfo { TitleName = "Title 1" };
            var other = new TitleInfo { TitleName = "Title 1" };
            one.ReplaceChapters(new List<string> { "Chapter 1" });
            other.ReplaceChapters(new List<string> { "Chapter 1", "Chapter 2" });
            // Titles with the same name but different chapter lists differ; once the chapters
            // match, a HashSet finds one through the other, so equal titles also give equal hash
            // codes.
            Assert.False(one.Equals(other));
            other.ReplaceChapters(new List<string> { "Chapter 1" });
            Assert.True(new HashSet<TitleInfo> { one }.Contains(other));
        }

        [Fact]
        public void SignalsMapToEventCodes()
        {
            Assert.Equal(PlaybackEventCode.ChapterStart, "NMPC.Signal.ChapterStart..{F87781F7-F15E-4a77-9586-AF39652FC424}".ToPlaybackEventCode());
            // A string with no known signal gives Unknown instead of throwing.
            Assert.Equal(PlaybackEventCode.Unknown, "NMPC.Signal.Nothing".ToPlaybackEventCode());
        }

        [Fact]
        public void StretchModesSortFirst()
        {
            // The two stretch modes move to the front, Stretch before StretchAuto, and other modes
            // follow.
            var sorted = PlaybackBuilder.SortRenderingModes(new[] { "Other", "NMPC.RenderingMode.StretchAuto..{CAF8B9D2-CED1-4889-83E0-F5E9F608D171}", "NMPC.RenderingMode.Stretch..{B571BEB6-EABD-49AD-B6FB-37236A312E1E}" }).ToList();
            Assert.Equal(new[] { "NMPC.RenderingMode.Stretch..{B571BEB6-EABD-49AD-B6FB-37236A312E1E}", "NMPC.RenderingMode.StretchAuto..{CAF8B9D2-CED1-4889-83E0-F5E9F608D171}", "Other" }, sorted);
        }
    }
}

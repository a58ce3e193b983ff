// Stand-in for NeMF, the file playback engine (a COM type library) that ObvoRio/src/Playback/HDRPlaybackThread.cs
// drives for every video file. No picture or sound: a state machine (Opened, Started, Paused, Stopped, Ended) reached
// at once, a position clock scaled by the rate, seek clamped to the duration and Ended raised when the clock reaches
// it. Duration and audio streams are read from the file with TagLibSharp; a file it cannot read lasts its length at
// 1 Mbit/s (125,000 bytes a second). Events reach the INeMFEvent object in order on a pool thread, as an engine's
// worker thread would raise them.
namespace NeMF
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Threading.Tasks;

    public enum PlayerState
    {
        InvalidState,
        OpenPending,
        Opened,
        Started,
        Paused,
        Stopped,
        Ended,
    }

    public enum DecodingMode
    {
        DecodingMode_SW,
        DecodingMode_HW_CHROMA,
        DecodingMode_HW_LUMA,
    }

    public enum NeMFMediaInfoKey
    {
        NeMF_FileDuration,
        NeMF_AudioStreamNum,
        NeMF_Audio_Name,
        NeMF_Audio_FrameSize,
        NeMF_Audio_CodecType,
    }

    public enum NeMFErrorCode
    {
        NeMF_HWA_NotSupported_MPEG2 = 1,
        NeMF_HWA_NotSupported_HEVC,
        NeMF_HWA_NotSupported_VP9,
        NeMF_HWA_NotSupported_AV1,
    }

    public struct HDRMetaData
    {
    }

    [Guid("6C0F3E0B-3C21-4F7B-9E55-2A7C1D0B8E01")]
    public interface INeMFEvent
    {
        void OnErrorOccured(int hr, NeMFErrorCode errorCode, string msg);

        void OnPlaybackStateChanged([ComAliasName("NeMF.PlayerState")] PlayerState newState);
    }

    [Guid("6C0F3E0B-3C21-4F7B-9E55-2A7C1D0B8E02")]
    public interface NeMFEvent : INeMFEvent
    {
    }

    [Guid("6C0F3E0B-3C21-4F7B-9E55-2A7C1D0B8E03")]
    public interface INeMFPlayer
    {
        int HWASupportCheck(uint width, uint height, uint frameRateNumerator, uint frameRateDenominator);
        void SetEventObject(INeMFEvent eventObject);
        void OpenURL(string url);
        void SetHDRMetaData(ref HDRMetaData metaData);
        void BindWindow(int hwnd, DecodingMode mode);
        PlayerState GetState();
        void Play();
        void Pause();
        void Stop();
        void Shutdown();
        void SetRate(float rate);
        int IsRateSupported(float rate);
        void Seek(ulong position);
        ulong GetCurrentPosition();
        void Resize(uint width, uint height);
        void SetVolume(float volume);
        void SelectAudioStream(uint index);
        bool IsMatroska(string path);
        bool AddSubtitle(string path);
        ulong GetSubtitleTrackNum();
        string GetSubtitleNameByIndex(ulong index);
        int GetSubtitleTrack();
        void SetSubtitleTrack(int index);
        void SetSubtitleDelay(int delay);
    }

    [Guid("6C0F3E0B-3C21-4F7B-9E55-2A7C1D0B8E04")]
    public interface INeMFSource
    {
        void OpenURL(string url);
        object GetFileInfo(NeMFMediaInfoKey key);
        object GetAudioStreamInfo(uint index, NeMFMediaInfoKey key);
        void Shutdown();
    }

    /// <summary>What the engine knows of a media file.</summary>
    internal sealed class MediaFileInfo
    {
        /// <summary>Bytes a second assumed for a file whose duration TagLib cannot read (1 Mbit/s).</summary>
        private const long BytesPerSecond = 125000;

        private static readonly string[] SubtitleExtensions = { ".srt", ".sub", ".ass", ".ssa", ".vtt", ".smi", ".ttml", ".idx" };

        internal const int InvalidRequest = unchecked((int)0xC00D36B2);

        public long Length { get; private set; }

        public TimeSpan Duration { get; private set; }

        public IList<TagLib.ICodec> AudioStreams { get; private set; } = new List<TagLib.ICodec>();

        public int TextStreamCount { get; private set; }

        /// <summary>Reads a file; throws as opening it throws (not found, access denied, locked).</summary>
        public static MediaFileInfo Read(string path)
        {
            var info = new MediaFileInfo();
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                info.Length = stream.Length;
            }

            try
            {
                using (var file = TagLib.File.Create(path))
                {
                    var properties = file.Properties;
                    if (properties != null)
                    {
                        info.Duration = properties.Duration;
                        var codecs = properties.Codecs.Where(codec => codec != null).ToList();
                        info.AudioStreams = codecs.Where(codec => (codec.MediaTypes & TagLib.MediaTypes.Audio) != 0).ToList();
                        info.TextStreamCount = codecs.Count(codec => (codec.MediaTypes & TagLib.MediaTypes.Text) != 0);
                    }
                }
            }
            catch (Exception)
            {
                // TagLib does not read this file: the duration comes from its length below.
            }

            if (info.Duration <= TimeSpan.Zero)
            {
                info.Duration = TimeSpan.FromTicks(info.Length * TimeSpan.TicksPerSecond / BytesPerSecond);
            }

            return info;
        }

        public static bool IsMatroska(string path)
        {
            var header = new byte[4];
            try
            {
                using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    if (stream.Read(header, 0, 4) != 4)
                    {
                        return false;
                    }
                }
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }

            // EBML magic number that starts every Matroska/WebM file.
            return header[0] == 0x1A && header[1] == 0x45 && header[2] == 0xDF && header[3] == 0xA3;
        }

        public static bool IsSubtitleFile(string path)
        {
            return SubtitleExtensions.Contains(Path.GetExtension(path), StringComparer.OrdinalIgnoreCase);
        }
    }

    public class NeMFPlayerClass : INeMFPlayer
    {
        private readonly object sync = new object();
        private readonly Stopwatch clock = new Stopwatch();
        private readonly Timer endTimer;
        private readonly List<string> subtitleNames = new List<string>();

        private Task eventQueue = Task.FromResult(0);
        private INeMFEvent eventObject;
        private PlayerState state = PlayerState.InvalidState;
        private MediaFileInfo media;
        private long basePosition;
        private double rate = 1.0;
        private int subtitleTrack = -1;

        public NeMFPlayerClass()
        {
            this.endTimer = new Timer(unused => this.OnClock(), null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>No hardware decoder here: never supported.</summary>
        public int HWASupportCheck(uint width, uint height, uint frameRateNumerator, uint frameRateDenominator)
        {
            return 0;
        }

        public void SetEventObject(INeMFEvent eventObject)
        {
            lock (this.sync)
            {
                this.eventObject = eventObject;
            }
        }

        public void OpenURL(string url)
        {
            var info = MediaFileInfo.Read(url);
            lock (this.sync)
            {
                this.Close();
                if (info.Length == 0)
                {
                    this.Raise(handler => handler.OnErrorOccured(unchecked((int)0x80004005), default(NeMFErrorCode), "The file holds no media data: " + url));
                    return;
                }

                this.media = info;
                this.SetState(PlayerState.Opened);
            }
        }

        // No picture and no sound: HDR data, the window, its size, the volume and the subtitle delay change nothing here.
        public void SetHDRMetaData(ref HDRMetaData metaData)
        {
        }

        public void BindWindow(int hwnd, DecodingMode mode)
        {
        }

        public PlayerState GetState()
        {
            lock (this.sync)
            {
                return this.state;
            }
        }

        public void Play()
        {
            lock (this.sync)
            {
                this.CheckOpen();
                if (this.state == PlayerState.Started)
                {
                    return;
                }

                if (this.basePosition >= this.media.Duration.Ticks)
                {
                    this.basePosition = 0;
                }

                this.clock.Restart();
                this.SetState(PlayerState.Started);
                this.ArmEndTimer();
            }
        }

        public void Pause()
        {
            lock (this.sync)
            {
                this.CheckOpen();
                if (this.state != PlayerState.Paused)
                {
                    this.Freeze();
                    this.SetState(PlayerState.Paused);
                }
            }
        }

        public void Stop()
        {
            lock (this.sync)
            {
                this.CheckOpen();
                if (this.state == PlayerState.Stopped)
                {
                    return;
                }

                this.Freeze();
                this.basePosition = 0;
                this.SetState(PlayerState.Stopped);
            }
        }

        public void Shutdown()
        {
            lock (this.sync)
            {
                this.Close();
            }
        }

        public void SetRate(float rate)
        {
            if (this.IsRateSupported(rate) == 0)
            {
                throw new ArgumentOutOfRangeException("rate", rate, "Only forward rates are supported.");
            }

            lock (this.sync)
            {
                this.basePosition = this.CurrentPosition();
                if (this.clock.IsRunning)
                {
                    this.clock.Restart();
                }

                this.rate = rate;
                this.ArmEndTimer();
            }
        }

        public int IsRateSupported(float rate)
        {
            return rate > 0 ? 1 : 0;
        }

        public void Seek(ulong position)
        {
            lock (this.sync)
            {
                this.CheckOpen();
                this.basePosition = (long)Math.Min(position, (ulong)this.media.Duration.Ticks);
                if (this.clock.IsRunning)
                {
                    this.clock.Restart();
                }

                this.ArmEndTimer();
            }
        }

        public ulong GetCurrentPosition()
        {
            lock (this.sync)
            {
                return (ulong)this.CurrentPosition();
            }
        }

        public void Resize(uint width, uint height)
        {
        }

        public void SetVolume(float volume)
        {
        }

        public void SelectAudioStream(uint index)
        {
            lock (this.sync)
            {
                this.CheckOpen();
                if (index >= this.media.AudioStreams.Count)
                {
                    throw new ArgumentOutOfRangeException("index", index, "No such audio stream.");
                }
            }
        }

        public bool IsMatroska(string path)
        {
            return MediaFileInfo.IsMatroska(path);
        }

        /// <summary>
        /// Adds the subtitle tracks of a file: each subtitle stream of a Matroska file (no name read), or a subtitle
        /// file itself, named by its path.
        /// </summary>
        public bool AddSubtitle(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }

            lock (this.sync)
            {
                if (MediaFileInfo.IsMatroska(path))
                {
                    int count = MediaFileInfo.Read(path).TextStreamCount;
                    this.subtitleNames.AddRange(Enumerable.Repeat(string.Empty, count));
                    return count > 0;
                }

                if (MediaFileInfo.IsSubtitleFile(path) && new FileInfo(path).Length > 0)
                {
                    this.subtitleNames.Add(path);
                    return true;
                }

                return false;
            }
        }

        public ulong GetSubtitleTrackNum()
        {
            lock (this.sync)
            {
                return (ulong)this.subtitleNames.Count;
            }
        }

        public string GetSubtitleNameByIndex(ulong index)
        {
            lock (this.sync)
            {
                if (index >= (ulong)this.subtitleNames.Count)
                {
                    throw new ArgumentOutOfRangeException("index", index, "No such subtitle track.");
                }

                return this.subtitleNames[(int)index];
            }
        }

        public int GetSubtitleTrack()
        {
            lock (this.sync)
            {
                return this.subtitleTrack;
            }
        }

        /// <summary>Selects a subtitle track; -1 turns subtitles off.</summary>
        public void SetSubtitleTrack(int index)
        {
            lock (this.sync)
            {
                if (index < -1 || index >= this.subtitleNames.Count)
                {
                    throw new ArgumentOutOfRangeException("index", index, "No such subtitle track.");
                }

                this.subtitleTrack = index;
            }
        }

        public void SetSubtitleDelay(int delay)
        {
        }

        private void CheckOpen()
        {
            if (this.media == null || this.state == PlayerState.InvalidState || this.state == PlayerState.OpenPending)
            {
                throw new COMException("No media is open.", MediaFileInfo.InvalidRequest);
            }
        }

        private void Close()
        {
            this.endTimer.Change(Timeout.Infinite, Timeout.Infinite);
            this.clock.Reset();
            this.media = null;
            this.basePosition = 0;
            this.rate = 1.0;
            this.subtitleNames.Clear();
            this.subtitleTrack = -1;
            this.state = PlayerState.InvalidState;
        }

        private long CurrentPosition()
        {
            if (this.media == null)
            {
                return 0;
            }

            long position = this.basePosition + (long)(this.clock.Elapsed.Ticks * this.rate);
            return Math.Min(position, this.media.Duration.Ticks);
        }

        private void Freeze()
        {
            this.basePosition = this.CurrentPosition();
            this.clock.Reset();
            this.endTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        private void ArmEndTimer()
        {
            if (this.state != PlayerState.Started)
            {
                return;
            }

            double remaining = (this.media.Duration.Ticks - this.CurrentPosition()) / this.rate / TimeSpan.TicksPerMillisecond;
            this.endTimer.Change((long)Math.Ceiling(Math.Max(0, remaining)), Timeout.Infinite);
        }

        private void OnClock()
        {
            lock (this.sync)
            {
                if (this.state != PlayerState.Started)
                {
                    return;
                }

                if (this.CurrentPosition() < this.media.Duration.Ticks)
                {
                    this.ArmEndTimer();
                    return;
                }

                this.Freeze();
                this.SetState(PlayerState.Ended);
            }
        }

        private void SetState(PlayerState newState)
        {
            this.state = newState;
            this.Raise(handler => handler.OnPlaybackStateChanged(newState));
        }

        /// <summary>Queues an event for the event object, after the ones raised before.</summary>
        private void Raise(Action<INeMFEvent> raise)
        {
            var handler = this.eventObject;
            if (handler != null)
            {
                this.eventQueue = this.eventQueue.ContinueWith(previous => raise(handler), TaskScheduler.Default);
            }
        }
    }

    public class NeMFSourceClass : INeMFSource
    {
        private MediaFileInfo media;

        public void OpenURL(string url)
        {
            this.media = MediaFileInfo.Read(url);
        }

        /// <summary>NeMF_FileDuration: 100 ns ticks; NeMF_AudioStreamNum: count of audio streams.</summary>
        public object GetFileInfo(NeMFMediaInfoKey key)
        {
            var info = this.Media();
            switch (key)
            {
                case NeMFMediaInfoKey.NeMF_FileDuration:
                    return (ulong)info.Duration.Ticks;
                case NeMFMediaInfoKey.NeMF_AudioStreamNum:
                    return (uint)info.AudioStreams.Count;
                default:
                    throw new ArgumentException("Not a file key: " + key, "key");
            }
        }

        /// <summary>
        /// NeMF_Audio_Name and NeMF_Audio_FrameSize: the codec's description (which names HD formats);
        /// NeMF_Audio_CodecType: the WAVE format tag where the file has one, else 0.
        /// </summary>
        public object GetAudioStreamInfo(uint index, NeMFMediaInfoKey key)
        {
            var info = this.Media();
            if (index >= info.AudioStreams.Count)
            {
                throw new ArgumentOutOfRangeException("index", index, "No such audio stream.");
            }

            var codec = info.AudioStreams[(int)index];
            switch (key)
            {
                case NeMFMediaInfoKey.NeMF_Audio_Name:
                case NeMFMediaInfoKey.NeMF_Audio_FrameSize:
                    return codec.Description ?? string.Empty;
                case NeMFMediaInfoKey.NeMF_Audio_CodecType:
                    return codec is TagLib.Riff.WaveFormatEx ? (uint)((TagLib.Riff.WaveFormatEx)codec).FormatTag : 0u;
                default:
                    throw new ArgumentException("Not an audio stream key: " + key, "key");
            }
        }

        public void Shutdown()
        {
            this.media = null;
        }

        private MediaFileInfo Media()
        {
            if (this.media == null)
            {
                throw new COMException("No media is open.", MediaFileInfo.InvalidRequest);
            }

            return this.media;
        }
    }
}

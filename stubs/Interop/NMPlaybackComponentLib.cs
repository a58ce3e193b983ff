/*
 * Stand-in for the disc playback engine (COM type library NMPlaybackComponentLib), which is not
 * available. Only the types and members that part 004 (and the disc side of 003) call; every
 * interface keeps a [Guid], since the callers look interfaces up by it. It decodes no video: it
 * reads the opened disc folder (VIDEO_TS: titles, chapters, angles, audio and subpicture streams
 * from the IFO files, or one title per VTS set and one chapter per VOB part when they hold no IFO
 * data; VCD/SVCD: one track per MPEGAV/MPEG2 file) and keeps the playback state: a clock gives the
 * position while playing, scaled by the speed; title, chapter, stream, angle and menu selections,
 * volume, mute and settings are kept; on each change the NMPC.Signal strings are pushed to the
 * event queue the client set up; bookmarks (media id, title, chapter, position) are written to and
 * read from the stream given; the media id is a hash of the disc's file names and sizes.
 */
namespace NMPlaybackComponentLib
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Security.Cryptography;
    using System.Text;
    using NMCoFoundationLib;

    #region Enums and structs

    public enum NMPC_DISC_TYPE
    {
        NMPC_DISCTYPE_DVDVIDEO,
        NMPC_DISCTYPE_DVDAUDIO,
        NMPC_DISCTYPE_VCD,
        NMPC_DISCTYPE_SVCD,
        NMPC_DISCTYPE_BDAV,
    }

    public enum NMPC_ELEMENTINFO_VALUE_TYPE
    {
        NMPC_ELEMENTINFO_VALUE_ISO639_CODE,
        NMPC_ELEMENTINFO_VALUE_DESCRIPTION,
        NMPC_ELEMENTINFO_VALUE_CHANNEL_COUNT,
        NMPC_ELEMENTINFO_VALUE_CODE_EXTENSION,
    }

    public enum NMPC_VIDEOSTREAMINFO_STREAMTYPE
    {
        NMPC_VIDEO_STREAMTYPE_UNKNOWN = 0,
        NMPC_VIDEO_STREAMTYPE_MPEG1 = 2,
        NMPC_VIDEO_STREAMTYPE_MPEG2 = 3,
        NMPC_VIDEO_STREAMTYPE_VC1 = 10,
    }

    public enum NMPC_AUDIOSTREAMINFO_STREAMTYPE
    {
        NMPC_AUDIO_STREAMTYPE_UNKNOWN = 0,
        NMPC_AUDIO_STREAMTYPE_MPEG = 1,
        NMPC_AUDIO_STREAMTYPE_AC3 = 2,
        NMPC_AUDIO_STREAMTYPE_LPCM = 9,
        NMPC_AUDIO_STREAMTYPE_MPEG2 = 13,
        NMPC_AUDIO_STREAMTYPE_DTS = 19,
    }

    public enum NMPC_NAVIGATION_DIRECTION
    {
        NMPC_NAVIGATION_UP,
        NMPC_NAVIGATION_DOWN,
        NMPC_NAVIGATION_LEFT,
        NMPC_NAVIGATION_RIGHT,
    }

    public struct tagSIZE
    {
        public int cx;
        public int cy;
    }

    #endregion

    #region Interfaces

    [Guid("5EAF00C5-5E83-4015-8597-CC235D0DECF5")]
    public interface INMPCMediaSource
    {
    }

    [Guid("9C8E510F-D335-4D3C-8CDE-C94BC5076A9F")]
    public interface INMPCGenericDiscSource
    {
        void SetDiscType(NMPC_DISC_TYPE discType);

        void SetDiscUri(string uri);
    }

    [Guid("031DF333-5F17-4B03-9C3A-5E3A3A6E749E")]
    public interface INMPCMediaTarget
    {
    }

    [Guid("E5AAE72B-5ACE-4BEF-80EC-C6FEF19EEE76")]
    public interface INMPCMediaSourceFactory
    {
        INMPCMediaSource CreateGenericMediaSource();
    }

    [Guid("E5AAE72B-5ACE-4BEF-80EC-C6FEF19EEE76")]
    public interface NMPCMediaSourceFactory : INMPCMediaSourceFactory
    {
    }

    [Guid("4A21E600-8062-4473-B60E-AE130C2C5E88")]
    public interface INMPCSetupEventQueue
    {
        void SetupEventQueue(INMCFEventQueue eventQueue, object userData);
    }

    [Guid("BDCECDC4-CF5F-4EA1-B54B-DA9C94A9B1EC")]
    public interface INMPCRTPlayback
    {
        void Play();

        void Pause();

        void Stop();

        bool IsPlaying();

        bool IsPaused();

        bool IsStopped();

        bool CanPlay();

        bool CanPause();

        bool CanStop();
    }

    [Guid("A1DDB3BA-1A4F-4044-9A47-113EF8F0F594")]
    public interface INMPCRTPlaybackSpeed
    {
        double GetCurrentPlaybackSpeed();

        bool CanSetPlaybackSpeed(double speed);

        void SetPlaybackSpeed(double speed);

        double GetNearestPossiblePlaybackSpeed(double speed);

        void GetPlaybackSpeedRanges(out double negativeLowerLimit, out double negativeUpperLimit, out double positiveLowerLimit, out double positiveUpperLimit);
    }

    [Guid("24AE01D7-41AF-4ED8-9F55-F2FA42BE03DE")]
    public interface INMPCRTSeeking
    {
        long GetCurrentPosition();

        long GetDuration();

        bool CanSeek();

        void GetSeekRange(out long start, out long stop);

        void Seek(long position);
    }

    [Guid("D41E1874-B75E-46B9-AB32-443D17CB5772")]
    public interface INMPCRTElementSelectionProvider
    {
        INMPCRTElementSelection GetElementSelection(string elementType);
    }

    [Guid("45D459F0-0DEB-4FC3-A86E-554C02DD2D10")]
    public interface INMPCRTElementSelection
    {
        int GetElementCount();

        int GetCurrentElement();

        string GetElementDescription(int index);

        INMPCRTElementSelection GetElementSelection(int index);

        INMPCRTElementInfo GetElementInfo(int index);

        bool CanSelectElement(int index);

        void SelectElement(int index);

        bool CanSelectNextElement();

        bool CanSelectPrevElement();

        void SelectNextElement();

        void SelectPrevElement();

        bool GetElementState(int index);

        void SetElementState(int index, bool isOn);
    }

    [Guid("5DAAE32A-B89D-4FF1-88E5-620ACFCC0F66")]
    public interface INMPCRTElementInfo
    {
        object GetValue(NMPC_ELEMENTINFO_VALUE_TYPE valueType);
    }

    [Guid("DA7F455A-18DD-4410-9769-1C246BEF9EB2")]
    public interface INMPCRTSubpictureState
    {
        bool IsSubpictureOn();

        void SetSubpictureOn(bool isOn);
    }

    [Guid("20188677-AB20-4186-B5A4-E18EABD197DA")]
    public interface INMPCRTRegionCode
    {
        int GetDriveRegionCodesCount();

        int GetDriveRegionCode(int index);

        int GetDiscRegionCodesCount();

        int GetDiscRegionCode(int index);

        void GetDriveRegionCounter(out int counter);

        bool IsRegionCodeCompatible();

        void ChangeDriveRegionCode(int oldRegionCode, int newRegionCode);
    }

    [Guid("E26FA33E-51F2-4812-BA28-F92C7A5510A8")]
    public interface INMPCRTBookmark
    {
        void BookmarkSerializeToStream(IStream stream);

        void BookmarkUnserializeFromStream(IStream stream);

        string BookmarkGetMediaID();
    }

    [Guid("A1BC75CA-1DD4-498E-ADEF-422A44F0BA04")]
    public interface INMPCRTMenuSelection
    {
        bool IsInMenu();
    }

    [Guid("9C79CAC4-9BC8-4EC5-BF96-13098298509A")]
    public interface INMPCRTMenuSelection2
    {
        bool IsInMenu();

        bool CanResume();

        void Resume();

        bool CanSelectMenu(string menuId);

        void SelectMenu(string menuId);

        INMCFConstStringList GetMenuList();
    }

    [Guid("D4A545B8-44E6-417E-B992-B029434ECD40")]
    public interface INMPCRTNavigation
    {
        int NavigationGetButtonsCount();

        void NavigationSelectButtonAtPosition(int x, int y);

        void NavigationActivateButtonAtPosition(int x, int y);

        void NavigationSelectButtonInDirection(NMPC_NAVIGATION_DIRECTION direction);

        void NavigationActivateSelectedButton();

        void StillOff();
    }

    [Guid("0238AA4D-B140-494F-B809-22592A57B76E")]
    public interface INMPCRTRenderingModeControl
    {
        int GetRenderingModeCount();

        string GetRenderingModeByIndex(int index);

        void SetCurrentRenderingMode(string mode, object parameter);

        void GetCurrentRenderingMode(out string mode, out object parameter);
    }

    [Guid("4CF3B2A8-072D-46B8-9D50-8EA9A27A479D")]
    public interface INMPCRTVideoWindow
    {
        void SetDisplayArea(int x, int y, int width, int height);

        void SetWindowHandle(IntPtr windowHandle);
    }

    [Guid("85911B37-1634-446E-B7A7-A66750EDB4EC")]
    public interface INMPCRTD3D9SurfaceRendering
    {
        void SetReferenceResolution(tagSIZE resolution);
    }

    [Guid("3F9D9157-1152-4884-B8E1-3C52F44880CE")]
    public interface INMPCRTDisplayControl
    {
        void DisplayChanged();

        void RepaintWindow();

        void MoveWindow();

        void ResizeWindow();
    }

    [Guid("8B8E5F31-8429-4932-B860-5999B6A9EA8B")]
    public interface INMPCRTVideoCodecInfo
    {
        INMPCRTVideoStreamInfo GetVideoStreamInfo();
    }

    [Guid("FD3DFA5C-2018-413E-A7EA-8BD577A8E9E7")]
    public interface INMPCRTVideoStreamInfo
    {
        NMPC_VIDEOSTREAMINFO_STREAMTYPE GetStreamType();

        tagSIZE GetNativeResolution();

        double GetStreamFrameRate();

        double GetPlaybackFrameRate();

        bool GetDXVA();
    }

    [Guid("91D25AAB-C616-4408-849B-C1AA7F6504C2")]
    public interface INMPCRTAudioCodecAvailabilityInfo
    {
        void GetLastCheckedAudioStreamType(out NMPC_AUDIOSTREAMINFO_STREAMTYPE streamType, out bool exists);
    }

    [Guid("278EACBD-2F56-47C6-8C75-1FDB14160024")]
    public interface INMPCRTAudioCodecInfo
    {
        INMPCRTAudioStreamInfo GetSourceAudioStreamInfo();

        INMPCRTAudioStreamInfo GetOutputAudioStreamInfo();
    }

    [Guid("CBA629A7-870B-4037-8745-C89643CA960B")]
    public interface INMPCRTAudioStreamInfo
    {
        int GetBitRate();

        int GetChannelMask();

        NMPC_AUDIOSTREAMINFO_STREAMTYPE GetStreamType();
    }

    [Guid("6822E3DB-F903-4F4C-8DCE-1469784B1984")]
    public interface INMPCRTEject
    {
        bool CanEject();

        void Eject();
    }

    [Guid("4198C8E0-FAEF-43DC-AF38-6317877B9EBF")]
    public interface INMPCRTOSDAlphaBitmap
    {
        void SetOSDAlphaBitmap(IntPtr hdcBitmap, float destX, float destY, float destWidth, float destHeight, int srcX, int srcY, int srcWidth, int srcHeight, float alpha);

        void UpdateOSDAlphaBitmap(IntPtr hdcBitmap, float destX, float destY, float destWidth, float destHeight, int srcX, int srcY, int srcWidth, int srcHeight, float alpha);

        void ClearOSDAlphaBitmap();
    }

    [Guid("22B9D4B6-C902-4FD1-8A1A-97818DD9EE6D")]
    public interface INMPCSABasicAudio
    {
        bool Mute { get; set; }

        double Volume { get; set; }

        double Volume_Min { get; }

        double Volume_Max { get; }
    }

    [Guid("574DAF51-5211-4C64-90BA-8474A2A3664A")]
    public interface INMPCSABasicVideo
    {
        bool UseHardwareAcceleration { get; set; }
    }

    [Guid("98FA0A47-42A7-4A09-BC7B-5FD00E14D138")]
    public interface INMPCSADeinterlacing
    {
        string DeinterlacingMode { get; set; }
    }

    [Guid("0E8C965A-DD25-45D7-A690-98A8025AABF7")]
    public interface INMPCSADefaultDVDLanguages
    {
        int DefaultAudioLanguage { get; set; }

        int DefaultSubtitleLanguage { get; set; }

        int DefaultMenuLanguage { get; set; }
    }

    [Guid("EECAD79A-B831-4860-89D3-A1E5C53A9579")]
    public interface INMPCSAAudioRemix
    {
        string PreferredOutputHardware { get; set; }

        string DownmixMode { get; set; }

        string UpmixMode { get; set; }
    }

    [Guid("AB48A45D-3870-49EA-B51A-4D7AF340003A")]
    public interface INMPCSAAudioRemixSystemSettings
    {
        string SystemSpeakerConfig { get; }
    }

    [Guid("48EF88FB-DC67-4F6E-B6C9-FACDD3DB07B6")]
    public interface INMPCSAAudioDrc
    {
        string Mode { get; set; }

        int ScaleLow { get; set; }

        int ScaleHigh { get; set; }
    }

    [Guid("BEA54B65-9877-4A1D-BDCB-0F37AAF1DE19")]
    public interface INMPCSASmartResize
    {
        bool UseNonLinearStretching { get; set; }

        bool EnableSmartResizePlugin { get; set; }

        bool SmartResizeSplitScreen { get; set; }

        double EnhancedResizeSharpness { get; set; }
    }

    [Guid("0AD37EF0-B2BA-4162-BEDC-0AF7995C1481")]
    public interface INMPCSASmartColor
    {
        bool UseAutoEnhancement { get; set; }

        bool EnableSmartColorPlugin { get; set; }
    }

    [Guid("5AA2515E-8CDE-479B-AC71-2FB60CB8B54A")]
    public interface INMPCSASmartSharpen
    {
        double SmartSharpenStrength { get; set; }

        int SmartSharpenStrength_Min { get; }

        int SmartSharpenStrength_Max { get; }

        bool EnableSmartSharpenPlugin { get; set; }
    }

    [Guid("76E7A728-1987-422F-8A36-B843E0F305D5")]
    public interface INMPCSAForcedFramerate
    {
        string FramerateConversionMethod { get; set; }

        bool MatchFramerateToRefreshrate { get; set; }
    }

    #endregion

    #region Factories

    /// <summary>Rotation steps of the file pipeline (003's uncalled extension methods).</summary>
    public enum NMPCVideoRotation
    {
        NMPC_VIDEO_ROTATION_DEFAULT = 0,
        NMPC_VIDEO_ROTATION_90 = 90,
        NMPC_VIDEO_ROTATION_180 = 180,
        NMPC_VIDEO_ROTATION_270 = 270
    }

    /// <summary>Error callbacks of the streaming (DASH) source.</summary>
    public enum NMPC_EEErrorEvent
    {
        NMCallback_EE_OK = 0,
        NMCallback_DASH_MANIFEST_INVALID,
        NMCallback_DASH_MP4_DEMUX_NO_MEDIA,
        NMCallback_DASH_STREAM_ERR,
        NMCallback_DASH_UNKNOWN_ERR,
        NMCallback_DASH_NO_CONTENT_AT_URL
    }

    [Guid("0B6E1C52-6F3A-4F0E-9B61-3E2A4C1D7F01")]
    public interface INMPCRTFrameStep
    {
        void FrameStepGoForward();

        void FrameStepGoBackward();
    }

    [Guid("0B6E1C52-6F3A-4F0E-9B61-3E2A4C1D7F02")]
    public interface INMPCRTVideoRotation
    {
        void RotateVideo(NMPCVideoRotation rotation);

        NMPCVideoRotation GetVideoRotation();
    }

    [Guid("0B6E1C52-6F3A-4F0E-9B61-3E2A4C1D7F03")]
    public interface INMPCSAVideoRendererSelection
    {
        string SelectedRenderer { get; set; }
    }

    [Guid("0B6E1C52-6F3A-4F0E-9B61-3E2A4C1D7F04")]
    public interface INMPCSetupCallbackRegistry
    {
        int Register(object listener);
    }

    [Guid("0B6E1C52-6F3A-4F0E-9B61-3E2A4C1D7F05")]
    public interface INMPCGenericFileSource
    {
        void SetFileStream(System.Runtime.InteropServices.ComTypes.IStream stream);

        void SetFileUri(string path);
    }

    [ComVisible(true)]
    public class NMPCMediaSourceFactoryClass : NMPCMediaSourceFactory
    {
        public INMPCMediaSource CreateGenericMediaSource()
        {
            return new NMPCGenericDiscSourceClass();
        }
    }

    /// <summary>The source the client describes: disc type and folder.</summary>
    [ComVisible(true)]
    public class NMPCGenericDiscSourceClass : INMPCMediaSource, INMPCGenericDiscSource
    {
        internal NMPC_DISC_TYPE DiscType { get; private set; }

        internal string DiscUri { get; private set; }

        public void SetDiscType(NMPC_DISC_TYPE discType)
        {
            this.DiscType = discType;
        }

        public void SetDiscUri(string uri)
        {
            this.DiscUri = uri;
        }
    }

    [ComVisible(true)]
    public class NMPCMediaTargetFactoryClass
    {
        public INMPCMediaTarget CreateMediaTargetByWindowHandle(IntPtr windowHandle)
        {
            return new NMPCWindowTargetClass();
        }
    }

    /// <summary>The window to draw in; nothing is drawn, so the handle is not kept.</summary>
    [ComVisible(true)]
    public class NMPCWindowTargetClass : INMPCMediaTarget
    {
    }

    #endregion

    #region Disc layout

    /// <summary>What a disc folder holds: titles with chapters, streams and video attributes.</summary>
    internal sealed class DiscLayout
    {
        // DVD-Video is muxed at up to 10.08 Mbit/s; a CD sector of 2352 bytes is read 75 times a second.
        private const double DvdBytesPerSecond = 10080000 / 8.0;
        private const double CdBytesPerSecond = 2352 * 75;

        public readonly List<DiscTitle> Titles = new List<DiscTitle>();
        public NMPC_DISC_TYPE DiscType;
        public string MediaId;
        public readonly List<int> RegionCodes = new List<int>();
        public bool HasTitleMenu;
        public bool HasReturnMenu;

        public static DiscLayout Read(NMPC_DISC_TYPE discType, string path)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                throw new COMException("The disc folder does not exist: " + path, unchecked((int)0x80070003));
            }
            DiscLayout layout = new DiscLayout { DiscType = discType };
            var identity = new StringBuilder(discType.ToString());
            if (discType == NMPC_DISC_TYPE.NMPC_DISCTYPE_VCD || discType == NMPC_DISC_TYPE.NMPC_DISCTYPE_SVCD)
            {
                layout.ReadVideoCd(path, identity);
            }
            else
            {
                layout.ReadVideoTs(path, identity);
            }
            if (layout.Titles.Count == 0)
            {
                throw new COMException("No playable title in " + path, unchecked((int)0x80004005));
            }
            using (SHA1 sha = SHA1.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(identity.ToString()));
                layout.MediaId = string.Concat(hash.Select(b => b.ToString("X2", CultureInfo.InvariantCulture)));
            }
            return layout;
        }

        private static string Find(string directory, string name)
        {
            if (!Directory.Exists(directory))
            {
                return null;
            }
            return Directory.GetFiles(directory).FirstOrDefault(f => string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase));
        }

        private static string FindDirectory(string directory, string name)
        {
            if (string.Equals(Path.GetFileName(directory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)), name, StringComparison.OrdinalIgnoreCase))
            {
                return directory;
            }
            return Directory.GetDirectories(directory).FirstOrDefault(d => string.Equals(Path.GetFileName(d), name, StringComparison.OrdinalIgnoreCase));
        }

        private void ReadVideoCd(string path, StringBuilder identity)
        {
            bool svcd = this.DiscType == NMPC_DISC_TYPE.NMPC_DISCTYPE_SVCD;
            string folder = FindDirectory(path, svcd ? "MPEG2" : "MPEGAV") ?? FindDirectory(path, svcd ? "MPEGAV" : "MPEG2");
            if (folder == null)
            {
                return;
            }
            var tracks = Directory.GetFiles(folder)
                .Where(f => Path.GetFileName(f).StartsWith("AVSEQ", StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => Path.GetFileName(f), StringComparer.OrdinalIgnoreCase).ToList();
            string control = FindDirectory(path, svcd ? "SVCD" : "VCD");
            this.HasReturnMenu = control != null && (Find(control, "PSD.VCD") != null || Find(control, "PSD.SVD") != null);
            for (int i = 0; i < tracks.Count; i++)
            {
                long size = new FileInfo(tracks[i]).Length;
                identity.Append('|').Append(Path.GetFileName(tracks[i]).ToUpperInvariant()).Append(':').Append(size);
                DiscTitle title = new DiscTitle { Name = string.Format(CultureInfo.InvariantCulture, "Track {0}", i + 1) };
                title.Chapters.Add(TimeSpan.FromSeconds(size / CdBytesPerSecond).Ticks);
                title.Audio.Add(new DiscStream { Type = NMPC_AUDIOSTREAMINFO_STREAMTYPE.NMPC_AUDIO_STREAMTYPE_MPEG, Channels = 2, Language = "" });
                title.Video = VideoAttributes.FromSequenceHeader(tracks[i], svcd);
                this.Titles.Add(title);
            }
            this.RegionCodes.AddRange(Enumerable.Range(1, 8));
        }

        private void ReadVideoTs(string path, StringBuilder identity)
        {
            string folder = FindDirectory(path, "VIDEO_TS");
            if (folder == null)
            {
                return;
            }
            // The video title sets: VTS_nn_0.IFO holds the attributes, VTS_nn_1..9.VOB the content.
            var sets = new SortedDictionary<int, List<string>>();
            foreach (string file in Directory.GetFiles(folder))
            {
                string name = Path.GetFileName(file).ToUpperInvariant();
                identity.Append('|').Append(name).Append(':').Append(new FileInfo(file).Length);
                int vts, part;
                if (name.Length == 12 && name.StartsWith("VTS_") && name.EndsWith(".VOB")
                    && int.TryParse(name.Substring(4, 2), out vts) && int.TryParse(name.Substring(7, 1), out part) && part > 0)
                {
                    if (!sets.ContainsKey(vts))
                    {
                        sets[vts] = new List<string>();
                    }
                    sets[vts].Add(file);
                }
            }
            foreach (var set in sets.Values)
            {
                set.Sort(StringComparer.OrdinalIgnoreCase);
            }
            this.HasTitleMenu = Find(folder, "VIDEO_TS.VOB") != null;

            byte[] vmg = ReadIfo(Find(folder, "VIDEO_TS.IFO"), "DVDVIDEO-VMG");
            var entries = new List<int[]>();
            if (vmg != null)
            {
                // Region mask: a set bit means the disc does not play in that region.
                int mask = vmg.Length > 0x23 ? vmg[0x23] : 0;
                for (int region = 1; region <= 8; region++)
                {
                    if ((mask & (1 << (region - 1))) == 0)
                    {
                        this.RegionCodes.Add(region);
                    }
                }
                // Title search pointer table: per title its angles, chapters and title set.
                int table = BigEndian32(vmg, 0xC4) * 2048;
                int count = BigEndian16(vmg, table);
                for (int i = 0; i < count && table + 8 + 12 * i + 12 <= vmg.Length; i++)
                {
                    int entry = table + 8 + 12 * i;
                    entries.Add(new[] { vmg[entry + 1], BigEndian16(vmg, entry + 2), vmg[entry + 6] });
                }
            }
            else
            {
                this.RegionCodes.AddRange(Enumerable.Range(1, 8));
                // Without IFO data: one title per title set, one chapter per VOB part.
                foreach (var set in sets)
                {
                    entries.Add(new[] { 1, -set.Value.Count, set.Key });
                }
            }

            foreach (int[] entry in entries)
            {
                int vtsNumber = entry[2];
                List<string> parts;
                if (!sets.TryGetValue(vtsNumber, out parts))
                {
                    continue;
                }
                DiscTitle title = new DiscTitle
                {
                    Name = string.Format(CultureInfo.InvariantCulture, "Title {0}", this.Titles.Count + 1),
                    Angles = Math.Max(1, entry[0]),
                    HasRootMenu = Find(folder, string.Format(CultureInfo.InvariantCulture, "VTS_{0:00}_0.VOB", vtsNumber)) != null,
                };
                if (entry[1] < 0)
                {
                    foreach (string part in parts)
                    {
                        title.Chapters.Add(TimeSpan.FromSeconds(new FileInfo(part).Length / DvdBytesPerSecond).Ticks);
                    }
                }
                else
                {
                    // Titles sharing a set share its content; its chapters split the title evenly.
                    int sharing = entries.Count(e => e[2] == vtsNumber);
                    long total = TimeSpan.FromSeconds(parts.Sum(p => new FileInfo(p).Length) / DvdBytesPerSecond / sharing).Ticks;
                    int chapters = Math.Max(1, entry[1]);
                    for (int c = 0; c < chapters; c++)
                    {
                        title.Chapters.Add(total / chapters);
                    }
                }
                byte[] vts = ReadIfo(Find(folder, string.Format(CultureInfo.InvariantCulture, "VTS_{0:00}_0.IFO", vtsNumber)), "DVDVIDEO-VTS");
                if (vts != null)
                {
                    ReadStreams(vts, title);
                }
                title.Video = vts != null ? VideoAttributes.FromIfo(vts[0x200], vts[0x201]) : VideoAttributes.FromSequenceHeader(parts[0], true);
                this.Titles.Add(title);
            }
        }

        private static void ReadStreams(byte[] vts, DiscTitle title)
        {
            int audioCount = Math.Min(8, BigEndian16(vts, 0x202));
            for (int i = 0; i < audioCount; i++)
            {
                int a = 0x204 + 8 * i;
                if (a + 8 > vts.Length)
                {
                    break;
                }
                NMPC_AUDIOSTREAMINFO_STREAMTYPE type;
                switch (vts[a] >> 5)
                {
                    case 0: type = NMPC_AUDIOSTREAMINFO_STREAMTYPE.NMPC_AUDIO_STREAMTYPE_AC3; break;
                    case 2: type = NMPC_AUDIOSTREAMINFO_STREAMTYPE.NMPC_AUDIO_STREAMTYPE_MPEG; break;
                    case 3: type = NMPC_AUDIOSTREAMINFO_STREAMTYPE.NMPC_AUDIO_STREAMTYPE_MPEG2; break;
                    case 4: type = NMPC_AUDIOSTREAMINFO_STREAMTYPE.NMPC_AUDIO_STREAMTYPE_LPCM; break;
                    case 6: type = NMPC_AUDIOSTREAMINFO_STREAMTYPE.NMPC_AUDIO_STREAMTYPE_DTS; break;
                    default: type = NMPC_AUDIOSTREAMINFO_STREAMTYPE.NMPC_AUDIO_STREAMTYPE_UNKNOWN; break;
                }
                title.Audio.Add(new DiscStream
                {
                    Type = type,
                    Channels = (vts[a + 1] & 7) + 1,
                    Language = ((vts[a] >> 2) & 3) == 1 ? Encoding.ASCII.GetString(vts, a + 2, 2) : "",
                    Extension = vts[a + 5],
                });
            }
            int subpictureCount = Math.Min(32, BigEndian16(vts, 0x254));
            for (int i = 0; i < subpictureCount; i++)
            {
                int s = 0x256 + 6 * i;
                if (s + 6 > vts.Length)
                {
                    break;
                }
                title.Subpictures.Add(new DiscStream
                {
                    Language = (vts[s] & 3) == 1 ? Encoding.ASCII.GetString(vts, s + 2, 2) : "",
                    Extension = vts[s + 5],
                });
            }
        }

        private static byte[] ReadIfo(string file, string magic)
        {
            if (file == null)
            {
                return null;
            }
            byte[] data = File.ReadAllBytes(file);
            if (data.Length < 0x400 || Encoding.ASCII.GetString(data, 0, magic.Length) != magic)
            {
                return null;
            }
            return data;
        }

        private static int BigEndian16(byte[] data, int offset)
        {
            return offset >= 0 && offset + 2 <= data.Length ? (data[offset] << 8) | data[offset + 1] : 0;
        }

        private static int BigEndian32(byte[] data, int offset)
        {
            return offset >= 0 && offset + 4 <= data.Length ? (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3] : 0;
        }
    }

    internal sealed class DiscTitle
    {
        public string Name;
        public int Angles = 1;
        public bool HasRootMenu;
        public readonly List<long> Chapters = new List<long>();
        public readonly List<DiscStream> Audio = new List<DiscStream>();
        public readonly List<DiscStream> Subpictures = new List<DiscStream>();
        public VideoAttributes Video;

        public long Duration
        {
            get { return this.Chapters.Sum(); }
        }

        public long ChapterStart(int chapter)
        {
            return this.Chapters.Take(chapter).Sum();
        }

        public int ChapterAt(long position)
        {
            long start = 0;
            for (int i = 0; i < this.Chapters.Count; i++)
            {
                start += this.Chapters[i];
                if (position < start)
                {
                    return i;
                }
            }
            return this.Chapters.Count - 1;
        }
    }

    internal sealed class DiscStream
    {
        private static readonly string[] SubpictureExtensions =
        {
            "", "Normal", "Large", "Children", "", "Normal Captions", "Large Captions", "Children Captions",
            "", "Forced", "", "", "", "Director Comments", "Large Director Comments", "Director Comments for Children",
        };

        public NMPC_AUDIOSTREAMINFO_STREAMTYPE Type;
        public int Channels;
        public string Language;
        public int Extension;

        public string Format
        {
            get
            {
                switch (this.Type)
                {
                    case NMPC_AUDIOSTREAMINFO_STREAMTYPE.NMPC_AUDIO_STREAMTYPE_AC3:
                        return "NMPC.Audio.Format.AC3..{3CEA60F9-7153-4a73-AA63-493AAEC5DD3D}";
                    case NMPC_AUDIOSTREAMINFO_STREAMTYPE.NMPC_AUDIO_STREAMTYPE_MPEG:
                        return "NMPC.Audio.Format.MPEG1..{D65D4A6C-4F58-41ab-8962-C1E58428C93D}";
                    case NMPC_AUDIOSTREAMINFO_STREAMTYPE.NMPC_AUDIO_STREAMTYPE_MPEG2:
                        return "NMPC.Audio.Format.MPEG2..{A58ED8A2-3775-4c90-A249-39D9B75EBEE9}";
                    case NMPC_AUDIOSTREAMINFO_STREAMTYPE.NMPC_AUDIO_STREAMTYPE_LPCM:
                        return "NMPC.Audio.Format.LPCM..{462500D0-A495-4985-9ABA-980EF0C56B14}";
                    case NMPC_AUDIOSTREAMINFO_STREAMTYPE.NMPC_AUDIO_STREAMTYPE_DTS:
                        return "NMPC.Audio.Format.DTS..{8B9531C3-2EC0-40D3-A365-C9D18EA8F301}";
                    default:
                        return "NMPC.Audio.Format.Unknown..{CA8A70CB-C5A5-4e20-82F9-AC853D671EDA}";
                }
            }
        }

        public string SubpictureExtension
        {
            get { return this.Extension >= 0 && this.Extension < SubpictureExtensions.Length ? SubpictureExtensions[this.Extension] : ""; }
        }
    }

    internal sealed class VideoAttributes
    {
        private static readonly double[] FrameRates = { 0, 24000 / 1001.0, 24, 25, 30000 / 1001.0, 30, 50, 60000 / 1001.0, 60 };

        public NMPC_VIDEOSTREAMINFO_STREAMTYPE Type;
        public int Width;
        public int Height;
        public double FrameRate;

        /// <summary>From the title set's video attribute bytes (coding, TV system, resolution).</summary>
        public static VideoAttributes FromIfo(byte first, byte second)
        {
            bool pal = ((first >> 4) & 3) == 1;
            int height = pal ? 576 : 480;
            int[] widths = { 720, 704, 352, 352 };
            int resolution = (second >> 3) & 3;
            return new VideoAttributes
            {
                Type = (first >> 6) == 0 ? NMPC_VIDEOSTREAMINFO_STREAMTYPE.NMPC_VIDEO_STREAMTYPE_MPEG1 : NMPC_VIDEOSTREAMINFO_STREAMTYPE.NMPC_VIDEO_STREAMTYPE_MPEG2,
                Width = widths[resolution],
                Height = resolution == 3 ? height / 2 : height,
                FrameRate = pal ? 25 : 30000 / 1001.0,
            };
        }

        /// <summary>From the first MPEG sequence header (00 00 01 B3) in the file's first 64 KB.</summary>
        public static VideoAttributes FromSequenceHeader(string file, bool mpeg2)
        {
            var attributes = new VideoAttributes { Type = mpeg2 ? NMPC_VIDEOSTREAMINFO_STREAMTYPE.NMPC_VIDEO_STREAMTYPE_MPEG2 : NMPC_VIDEOSTREAMINFO_STREAMTYPE.NMPC_VIDEO_STREAMTYPE_MPEG1 };
            byte[] data = new byte[65536];
            int length;
            using (FileStream stream = File.OpenRead(file))
            {
                length = stream.Read(data, 0, data.Length);
            }
            for (int i = 0; i + 8 <= length; i++)
            {
                if (data[i] == 0 && data[i + 1] == 0 && data[i + 2] == 1 && data[i + 3] == 0xB3)
                {
                    attributes.Width = (data[i + 4] << 4) | (data[i + 5] >> 4);
                    attributes.Height = ((data[i + 5] & 0xF) << 8) | data[i + 6];
                    int rate = data[i + 7] & 0xF;
                    attributes.FrameRate = rate < FrameRates.Length ? FrameRates[rate] : 0;
                    break;
                }
            }
            return attributes;
        }
    }

    #endregion

    /// <summary>
    /// The engine: one object answers every runtime, settings and setup interface.
    /// </summary>
    [ComVisible(true)]
    public class NMPCAdvancedMediaPlaybackClass :
        INMPCSetupEventQueue, INMPCRTPlayback, INMPCRTPlaybackSpeed, INMPCRTSeeking, INMPCRTElementSelectionProvider,
        INMPCRTSubpictureState, INMPCRTRegionCode, INMPCRTBookmark, INMPCRTMenuSelection, INMPCRTMenuSelection2,
        INMPCRTNavigation, INMPCRTRenderingModeControl, INMPCRTVideoWindow, INMPCRTD3D9SurfaceRendering, INMPCRTDisplayControl,
        INMPCRTVideoCodecInfo, INMPCRTAudioCodecAvailabilityInfo, INMPCRTAudioCodecInfo, INMPCRTEject, INMPCRTOSDAlphaBitmap,
        INMPCSABasicAudio, INMPCSABasicVideo, INMPCSADeinterlacing, INMPCSADefaultDVDLanguages, INMPCSAAudioRemix,
        INMPCSAAudioRemixSystemSettings, INMPCSAAudioDrc, INMPCSASmartResize, INMPCSASmartColor, INMPCSASmartSharpen, INMPCSAForcedFramerate
    {
        #region Signals and keys
        private const string SignalComplete = "NMPC.Signal.Complete..{CBE3E365-61C5-45d0-A224-240D357C5136}";
        private const string SignalStop = "NMPC.Signal.Playback.Stop..{968ECE70-8982-4a08-97A3-959C32654F0A}";
        private const string SignalPause = "NMPC.Signal.Playback.Pause..{563F8DB4-3873-4af1-9C2E-C26E358B65E4}";
        private const string SignalPlay = "NMPC.Signal.Playback.Play..{8B571065-6334-4c1d-82AF-46F1C5588053}";
        private const string SignalVideoSizeChanged = "NMPC.Signal.Playback.Video.SizeChanged..{F857397C-09FF-4b21-A168-2DE0E8B7703A}";
        private const string SignalSpeedChanged = "NMPC.Signal.Playback.SpeedChanged..{9EFA2512-5EB4-47bc-A0E6-0E73646B8256}";
        private const string SignalTitleChanged = "NMPC.Signal.TitleChanged..{D6DE2D81-9A35-4575-B157-E60B389858BE}";
        private const string SignalChapterStart = "NMPC.Signal.ChapterStart..{F87781F7-F15E-4a77-9586-AF39652FC424}";
        private const string SignalDomainChanged = "NMPC.Signal.DomainChanged..{712E8759-B303-4ce3-A9D6-7E3E09559FA5}";
        private const string SignalAnglesChanged = "NMPC.Signal.Update.Available.Angles..{217D8239-528E-4f5d-9C42-1CBC0EC3DE02}";
        private const string SignalAudioStreamsChanged = "NMPC.Signal.Update.Available.AudioStreams..{3EF4D51C-35CC-4727-B3C6-1127C6441C5B}";
        private const string SignalUpdate = "NMPC.Signal.Update..{4AE69135-1451-4073-8810-B5BD446A7F7F}";
        /// <summary>A user operation the disc or the current state does not allow; the parameter is the operation.</summary>
        private const string SignalUserOperationProhibited = "NMPC.Signal.UserOperation.Prohibited..{E515A87C-945A-4801-994C-508968B7836A}";

        private const string ElementTitles = "NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}";
        private const string ElementVideoTracks = "NMPC.ElementSelection.VideoTracks..{7F4E46FC-540D-4962-BAAA-A1CF4A24AE12}";
        private const string ElementAudioPrimary = "NMPC.ElementSelection.AudioPrimary..{913C1397-C6FE-4C72-906B-75D4D706D646}";
        private const string ElementSubpicturePrimary = "NMPC.ElementSelection.SubpicturePrimary..{69AB40C7-FC13-488C-8121-A12FB96AE845}";
        private const string ElementAngles = "NMPC.ElementSelection.Angles..{0022D56F-34AC-4ECA-B49E-DD593FA143F7}";

        private const string MenuRoot = "NMPC.Menu.Root..{503EF12F-E217-473d-B539-826753F21355}";
        private const string MenuTitle = "NMPC.Menu.Title..{3BDAB908-FE51-418b-BBAE-4DBB0C3372B4}";
        private const string MenuReturn = "NMPC.Menu.Return..{C8E31A06-7833-43db-819C-6715E26585C2}";

        // The user operations reported with SignalUserOperationProhibited.
        private const int OperationTimeSearch = 2, OperationStop = 5, OperationPause = 6, OperationForward = 8, OperationBackward = 9, OperationResume = 10;

        private const string OutputTwoChannel = "NMPC.Settings.Value.Preferred.Output.Hardware.Two.Channel..{48DC5550-04C7-4639-B4B5-C692C93B3676";
        private const string OutputSixChannel = "NMPC.Settings.Value.Preferred.Output.Hardware.Six.Channel..{CB23104F-B945-4bbc-81CF-609D96971D70}";
        private const string OutputEightChannel = "NMPC.Settings.Value.Preferred.Output.Hardware.Eight.Channel..{983C47AA-5A67-4b61-835F-5DE01B8D178E}";
        private const string OutputDefault = "NMPC.Settings.Value.Preferred.Output.Hardware.Default..{CCFED861-AA06-49e0-A084-BDFCCC1B384D}";

        private static readonly string[] RenderingModes =
        {
            "NMPC.RenderingMode.Stretch..{B571BEB6-EABD-49AD-B6FB-37236A312E1E}",
            "NMPC.RenderingMode.StretchAuto..{CAF8B9D2-CED1-4889-83E0-F5E9F608D171}",
            "NMPC.RenderingMode.StretchFreeAr..{41BE1B72-984D-4082-96F8-B9E5FA0D336A}",
            "NMPC.RenderingMode.StretchNonlinear..{DC9A548B-DBF6-4303-9E63-722951A2DEE2}",
            "NMPC.RenderingMode.Free..{D43F5B11-8F6F-4bd5-B67F-947594732211}",
            "NMPC.RenderingMode.SourceSize..{9687460E-5820-41DB-9251-28205B47D191}",
            "NMPC.RenderingMode.SourceSizeFlexible..{484970C7-9736-49B6-95CC-AEEC093D9164}",
            "NMPC.RenderingMode.SourceSizeFlexibleFreeAr..{4BDD8DFD-EA33-4320-B3CA-A7045093F887}",
        };
        #endregion

        // One drive per process: its region and the changes left survive a new engine object.
        private static int driveRegion;
        private static int driveRegionCounter = 5;

        private readonly List<KeyValuePair<string, object>> pendingSignals = new List<KeyValuePair<string, object>>();
        private bool delivering;
        private INMCFEventQueue eventQueue;

        private DiscLayout disc;
        private enum PlayState { Stopped, Playing, Paused }
        private PlayState state;
        private bool ejected;
        private int title;
        private int chapter;
        private long position;
        private long clockMark;
        private double speed = 1.0;
        private int audio;
        private int subpicture;
        private bool subpictureOn;
        private int angle;
        private string menu;
        private string renderingMode = RenderingModes[0];
        private object renderingParameter;

        #region Root

        public bool IsInterfaceSupported(Guid interfaceId)
        {
            return this.GetType().GetInterfaces().Any(i => i.GUID == interfaceId);
        }

        public object RequestRuntimeControlInterface(Guid interfaceId)
        {
            return this.Request(interfaceId, "INMPCRT");
        }

        public object RequestSettingsInterface(Guid interfaceId)
        {
            return this.Request(interfaceId, "INMPCSA");
        }

        public object RequestSetupInterface(Guid interfaceId)
        {
            return this.Request(interfaceId, "INMPCSetup");
        }

        private object Request(Guid interfaceId, string prefix)
        {
            if (this.GetType().GetInterfaces().Any(i => i.GUID == interfaceId && i.Name.StartsWith(prefix, StringComparison.Ordinal)))
            {
                return this;
            }
            throw new COMException("Interface not supported", unchecked((int)0x80004002));
        }

        /// <summary>Opens the source; playback begins with Play.</summary>
        public void SetupPlayback(INMPCMediaSource source, INMPCMediaTarget target)
        {
            NMPCGenericDiscSourceClass discSource = source as NMPCGenericDiscSourceClass;
            if (discSource == null)
            {
                throw new COMException("Unsupported media source", unchecked((int)0x80070057));
            }
            this.disc = DiscLayout.Read(discSource.DiscType, discSource.DiscUri);
            this.state = PlayState.Stopped;
            this.ejected = false;
            this.SelectTitle(0, false);
        }

        public void TerminatePlayback()
        {
            this.disc = null;
            this.state = PlayState.Stopped;
            this.eventQueue = null;
        }

        private bool IsOpen
        {
            get { return this.disc != null && !this.ejected; }
        }

        private DiscTitle CurrentTitle
        {
            get { return this.IsOpen ? this.disc.Titles[this.title] : null; }
        }

        #endregion

        #region Events and clock

        public void SetupEventQueue(INMCFEventQueue eventQueue, object userData)
        {
            this.eventQueue = eventQueue;
        }

        /// <summary>
        /// Signals raised while a handler runs are queued and delivered after it returns, so the
        /// client never sees them nested.
        /// </summary>
        private void Signal(string signal, object parameter = null)
        {
            this.pendingSignals.Add(new KeyValuePair<string, object>(signal, parameter));
            if (this.delivering)
            {
                return;
            }
            this.delivering = true;
            try
            {
                while (this.pendingSignals.Count > 0)
                {
                    var next = this.pendingSignals[0];
                    this.pendingSignals.RemoveAt(0);
                    INMCFEventQueue queue = this.eventQueue;
                    if (queue != null)
                    {
                        queue.PushEvent(next.Key, next.Value);
                    }
                }
            }
            finally
            {
                this.delivering = false;
            }
        }

        private void Prohibited(int operation)
        {
            this.Signal(SignalUserOperationProhibited, operation);
        }

        private static long Now()
        {
            return (long)(Stopwatch.GetTimestamp() * (10000000.0 / Stopwatch.Frequency));
        }

        /// <summary>Moves the position on by the time passed, scaled by speed; crosses chapter and title ends.</summary>
        private void Advance()
        {
            long now = Now();
            long elapsed = now - this.clockMark;
            this.clockMark = now;
            if (!this.IsOpen || this.state != PlayState.Playing || this.menu != null)
            {
                return;
            }
            DiscTitle current = this.CurrentTitle;
            this.position += (long)(elapsed * this.speed);
            if (this.position < 0)
            {
                this.position = 0;
                this.speed = 1.0;
                this.Signal(SignalSpeedChanged);
            }
            else if (this.position >= current.Duration)
            {
                if (this.title + 1 < this.disc.Titles.Count)
                {
                    this.SelectTitle(this.title + 1, true);
                }
                else
                {
                    this.state = PlayState.Stopped;
                    this.position = 0;
                    this.speed = 1.0;
                    this.Signal(SignalComplete);
                }
                return;
            }
            int at = current.ChapterAt(this.position);
            if (at != this.chapter)
            {
                this.chapter = at;
                this.Signal(SignalChapterStart);
            }
        }

        private void SelectTitle(int index, bool signal)
        {
            int oldAngles = this.IsOpen && this.title < this.disc.Titles.Count ? this.disc.Titles[this.title].Angles : 1;
            this.title = index;
            this.chapter = 0;
            this.position = 0;
            this.clockMark = Now();
            this.angle = 0;
            this.subpicture = 0;
            this.audio = this.PreferredAudio();
            if (signal)
            {
                this.Signal(SignalTitleChanged);
                this.Signal(SignalAudioStreamsChanged);
                if (this.CurrentTitle.Angles != oldAngles)
                {
                    this.Signal(SignalAnglesChanged);
                }
                this.Signal(SignalChapterStart);
            }
        }

        /// <summary>The first audio stream in the default audio language, else the first one.</summary>
        private int PreferredAudio()
        {
            DiscTitle current = this.CurrentTitle;
            if (current == null || current.Audio.Count == 0)
            {
                return -1;
            }
            string language = LanguageOf(this.DefaultAudioLanguage);
            int index = current.Audio.FindIndex(a => string.Equals(a.Language, language, StringComparison.OrdinalIgnoreCase));
            return index >= 0 ? index : 0;
        }

        private static string LanguageOf(int lcid)
        {
            try
            {
                return new CultureInfo(lcid).TwoLetterISOLanguageName;
            }
            catch (ArgumentException)
            {
                return "";
            }
        }

        #endregion

        #region Playback and speed

        public void Play()
        {
            if (!this.IsOpen)
            {
                this.Prohibited(OperationResume);
                return;
            }
            this.Advance();
            PlayState old = this.state;
            this.state = PlayState.Playing;
            this.clockMark = Now();
            if (this.speed != 1.0)
            {
                this.speed = 1.0;
                this.Signal(SignalSpeedChanged);
            }
            if (old == PlayState.Stopped)
            {
                this.Signal(SignalTitleChanged);
                this.Signal(SignalChapterStart);
            }
            this.Signal(SignalPlay);
        }

        public void Pause()
        {
            if (!this.CanPause())
            {
                this.Prohibited(OperationPause);
                return;
            }
            this.Advance();
            this.state = PlayState.Paused;
            this.Signal(SignalPause);
        }

        public void Stop()
        {
            if (!this.CanStop())
            {
                this.Prohibited(OperationStop);
                return;
            }
            this.state = PlayState.Stopped;
            this.menu = null;
            this.position = 0;
            this.chapter = 0;
            this.speed = 1.0;
            this.Signal(SignalStop);
        }

        public bool IsPlaying()
        {
            return this.IsOpen && this.state == PlayState.Playing;
        }

        public bool IsPaused()
        {
            return this.IsOpen && this.state == PlayState.Paused;
        }

        public bool IsStopped()
        {
            return !this.IsOpen || this.state == PlayState.Stopped;
        }

        public bool CanPlay()
        {
            return this.IsOpen && this.state != PlayState.Playing;
        }

        public bool CanPause()
        {
            return this.IsOpen && this.state == PlayState.Playing;
        }

        public bool CanStop()
        {
            return this.IsOpen && this.state != PlayState.Stopped;
        }

        public double GetCurrentPlaybackSpeed()
        {
            this.Advance();
            return this.speed;
        }

        public void GetPlaybackSpeedRanges(out double negativeLowerLimit, out double negativeUpperLimit, out double positiveLowerLimit, out double positiveUpperLimit)
        {
            negativeLowerLimit = -32;
            negativeUpperLimit = -0.25;
            positiveLowerLimit = 0.25;
            positiveUpperLimit = 32;
        }

        public double GetNearestPossiblePlaybackSpeed(double speed)
        {
            double nl, nu, pl, pu;
            this.GetPlaybackSpeedRanges(out nl, out nu, out pl, out pu);
            return speed < 0 ? Math.Max(nl, Math.Min(nu, speed)) : Math.Max(pl, Math.Min(pu, speed));
        }

        public bool CanSetPlaybackSpeed(double speed)
        {
            return this.IsOpen && this.state != PlayState.Stopped && this.menu == null
                && speed != 0 && this.GetNearestPossiblePlaybackSpeed(speed) == speed;
        }

        /// <summary>A new speed resumes playing from pause.</summary>
        public void SetPlaybackSpeed(double speed)
        {
            if (!this.CanSetPlaybackSpeed(speed))
            {
                this.Prohibited(speed < 0 ? OperationBackward : OperationForward);
                return;
            }
            this.Advance();
            bool wasPaused = this.state == PlayState.Paused;
            this.state = PlayState.Playing;
            this.clockMark = Now();
            if (this.speed != speed)
            {
                this.speed = speed;
                this.Signal(SignalSpeedChanged);
            }
            if (wasPaused)
            {
                this.Signal(SignalPlay);
            }
        }

        #endregion

        #region Seeking

        public long GetCurrentPosition()
        {
            this.Advance();
            return this.IsOpen ? this.position : 0;
        }

        public long GetDuration()
        {
            return this.IsOpen ? this.CurrentTitle.Duration : 0;
        }

        public bool CanSeek()
        {
            return this.IsOpen && this.state != PlayState.Stopped && this.menu == null;
        }

        public void GetSeekRange(out long start, out long stop)
        {
            start = 0;
            stop = this.IsOpen ? Math.Max(0, this.CurrentTitle.Duration - 1) : 0;
        }

        public void Seek(long position)
        {
            if (!this.CanSeek())
            {
                this.Prohibited(OperationTimeSearch);
                return;
            }
            this.Advance();
            long start, stop;
            this.GetSeekRange(out start, out stop);
            this.position = Math.Max(start, Math.Min(stop, position));
            int at = this.CurrentTitle.ChapterAt(this.position);
            if (at != this.chapter)
            {
                this.chapter = at;
                this.Signal(SignalChapterStart);
            }
            this.Signal(SignalUpdate);
        }

        #endregion

        #region Element selection

        public INMPCRTElementSelection GetElementSelection(string elementType)
        {
            switch (elementType)
            {
                case ElementTitles:
                case ElementVideoTracks:
                    return new Selection(this, SelectionKind.Titles, -1);
                case ElementAudioPrimary:
                    return new Selection(this, SelectionKind.Audio, -1);
                case ElementSubpicturePrimary:
                    return new Selection(this, SelectionKind.Subpicture, -1);
                case ElementAngles:
                    return new Selection(this, SelectionKind.Angles, -1);
                default:
                    throw new COMException("Unknown element selection: " + elementType, unchecked((int)0x80070057));
            }
        }

        private enum SelectionKind { Titles, Chapters, Audio, Subpicture, Angles }

        /// <summary>A live view on one list of the engine: titles, a title's chapters, streams or angles.</summary>
        [ComVisible(true)]
        private sealed class Selection : INMPCRTElementSelection
        {
            private readonly NMPCAdvancedMediaPlaybackClass engine;
            private readonly SelectionKind kind;
            private readonly int titleIndex;

            public Selection(NMPCAdvancedMediaPlaybackClass engine, SelectionKind kind, int titleIndex)
            {
                this.engine = engine;
                this.kind = kind;
                this.titleIndex = titleIndex;
            }

            public int GetElementCount()
            {
                if (!this.engine.IsOpen)
                {
                    return 0;
                }
                DiscTitle current = this.engine.CurrentTitle;
                switch (this.kind)
                {
                    case SelectionKind.Titles: return this.engine.disc.Titles.Count;
                    case SelectionKind.Chapters: return this.titleIndex >= 0 && this.titleIndex < this.engine.disc.Titles.Count ? this.engine.disc.Titles[this.titleIndex].Chapters.Count : 0;
                    case SelectionKind.Audio: return current.Audio.Count;
                    case SelectionKind.Subpicture: return current.Subpictures.Count;
                    default: return current.Angles;
                }
            }

            public int GetCurrentElement()
            {
                if (!this.engine.IsOpen)
                {
                    return -1;
                }
                this.engine.Advance();
                switch (this.kind)
                {
                    case SelectionKind.Titles: return this.engine.title;
                    case SelectionKind.Chapters: return this.titleIndex == this.engine.title ? this.engine.chapter : -1;
                    case SelectionKind.Audio: return this.engine.audio;
                    case SelectionKind.Subpicture: return this.GetElementCount() > 0 ? this.engine.subpicture : -1;
                    default: return this.engine.angle;
                }
            }

            public string GetElementDescription(int index)
            {
                this.CheckIndex(index);
                switch (this.kind)
                {
                    case SelectionKind.Titles: return this.engine.disc.Titles[index].Name;
                    case SelectionKind.Chapters: return string.Format(CultureInfo.InvariantCulture, "Chapter {0}", index + 1);
                    case SelectionKind.Audio: return this.engine.CurrentTitle.Audio[index].Format;
                    case SelectionKind.Subpicture: return this.engine.CurrentTitle.Subpictures[index].Language;
                    default: return string.Format(CultureInfo.InvariantCulture, "Angle {0}", index + 1);
                }
            }

            public INMPCRTElementSelection GetElementSelection(int index)
            {
                if (this.kind != SelectionKind.Titles)
                {
                    throw new COMException("No nested selection", unchecked((int)0x80004001));
                }
                return new Selection(this.engine, SelectionKind.Chapters, index);
            }

            public INMPCRTElementInfo GetElementInfo(int index)
            {
                this.CheckIndex(index);
                if (this.kind == SelectionKind.Audio)
                {
                    return new ElementInfo(this.engine.CurrentTitle.Audio[index], true);
                }
                if (this.kind == SelectionKind.Subpicture)
                {
                    return new ElementInfo(this.engine.CurrentTitle.Subpictures[index], false);
                }
                throw new COMException("No element info", unchecked((int)0x80004001));
            }

            public bool CanSelectElement(int index)
            {
                return this.engine.IsOpen && this.engine.menu == null && index >= 0 && index < this.GetElementCount();
            }

            public void SelectElement(int index)
            {
                if (!this.CanSelectElement(index))
                {
                    throw new COMException("Element cannot be selected", unchecked((int)0x80070057));
                }
                NMPCAdvancedMediaPlaybackClass e = this.engine;
                e.Advance();
                switch (this.kind)
                {
                    case SelectionKind.Titles:
                        e.SelectTitle(index, true);
                        break;
                    case SelectionKind.Chapters:
                        if (this.titleIndex != e.title)
                        {
                            e.SelectTitle(this.titleIndex, true);
                        }
                        e.chapter = index;
                        e.position = e.CurrentTitle.ChapterStart(index);
                        e.clockMark = Now();
                        e.Signal(SignalChapterStart);
                        break;
                    case SelectionKind.Audio:
                        e.audio = index;
                        e.Signal(SignalUpdate);
                        break;
                    case SelectionKind.Subpicture:
                        e.subpicture = index;
                        e.subpictureOn = true;
                        e.Signal(SignalUpdate);
                        break;
                    default:
                        e.angle = index;
                        e.Signal(SignalUpdate);
                        break;
                }
            }

            /// <summary>An element is on while it is the current one; only the subpicture can be switched off.</summary>
            public bool GetElementState(int index)
            {
                return index == this.GetCurrentElement() && (this.kind != SelectionKind.Subpicture || this.engine.subpictureOn);
            }

            public void SetElementState(int index, bool isOn)
            {
                if (isOn)
                {
                    this.SelectElement(index);
                }
                else if (this.kind == SelectionKind.Subpicture && index == this.GetCurrentElement())
                {
                    this.engine.SetSubpictureOn(false);
                }
            }

            public bool CanSelectNextElement()
            {
                int current = this.GetCurrentElement();
                return current >= 0 && this.CanSelectElement(current + 1);
            }

            public bool CanSelectPrevElement()
            {
                int current = this.GetCurrentElement();
                return current >= 0 && this.CanSelectElement(current - 1);
            }

            public void SelectNextElement()
            {
                this.SelectElement(this.GetCurrentElement() + 1);
            }

            public void SelectPrevElement()
            {
                this.SelectElement(this.GetCurrentElement() - 1);
            }

            private void CheckIndex(int index)
            {
                if (index < 0 || index >= this.GetElementCount())
                {
                    throw new COMException("Index out of range", unchecked((int)0x80070057));
                }
            }
        }

        [ComVisible(true)]
        private sealed class ElementInfo : INMPCRTElementInfo
        {
            private readonly DiscStream stream;
            private readonly bool isAudio;

            public ElementInfo(DiscStream stream, bool isAudio)
            {
                this.stream = stream;
                this.isAudio = isAudio;
            }

            public object GetValue(NMPC_ELEMENTINFO_VALUE_TYPE valueType)
            {
                switch (valueType)
                {
                    case NMPC_ELEMENTINFO_VALUE_TYPE.NMPC_ELEMENTINFO_VALUE_ISO639_CODE:
                        return this.stream.Language;
                    case NMPC_ELEMENTINFO_VALUE_TYPE.NMPC_ELEMENTINFO_VALUE_DESCRIPTION:
                        return this.isAudio ? this.stream.Format : this.stream.SubpictureExtension;
                    case NMPC_ELEMENTINFO_VALUE_TYPE.NMPC_ELEMENTINFO_VALUE_CHANNEL_COUNT:
                        return this.isAudio ? (object)this.stream.Channels : null;
                    default:
                        return this.isAudio ? "" : this.stream.SubpictureExtension;
                }
            }
        }

        public bool IsSubpictureOn()
        {
            return this.IsOpen && this.subpictureOn && this.CurrentTitle.Subpictures.Count > 0;
        }

        public void SetSubpictureOn(bool isOn)
        {
            if (this.IsOpen && this.CurrentTitle.Subpictures.Count > 0 && this.subpictureOn != isOn)
            {
                this.subpictureOn = isOn;
                this.Signal(SignalUpdate);
            }
        }

        #endregion

        #region Region codes

        public int GetDriveRegionCodesCount()
        {
            return driveRegion > 0 ? 1 : 0;
        }

        public int GetDriveRegionCode(int index)
        {
            if (index != 0 || driveRegion == 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return driveRegion;
        }

        public int GetDiscRegionCodesCount()
        {
            return this.IsOpen ? this.disc.RegionCodes.Count : 0;
        }

        public int GetDiscRegionCode(int index)
        {
            return this.disc.RegionCodes[index];
        }

        public void GetDriveRegionCounter(out int counter)
        {
            counter = driveRegionCounter;
        }

        public bool IsRegionCodeCompatible()
        {
            return this.IsOpen && (driveRegion == 0 || this.disc.RegionCodes.Contains(driveRegion));
        }

        /// <summary>Only this process's drive record changes: no drive hardware is reached.</summary>
        public void ChangeDriveRegionCode(int oldRegionCode, int newRegionCode)
        {
            if (oldRegionCode != driveRegion || newRegionCode < 1 || newRegionCode > 8 || driveRegionCounter <= 0)
            {
                throw new COMException("The drive region cannot be changed", unchecked((int)0x80070057));
            }
            driveRegion = newRegionCode;
            driveRegionCounter--;
        }

        #endregion

        #region Bookmarks

        private const string BookmarkMagic = "NMPCBM1";

        public string BookmarkGetMediaID()
        {
            return this.IsOpen ? this.disc.MediaId : "";
        }

        public void BookmarkSerializeToStream(IStream stream)
        {
            if (!this.IsOpen)
            {
                throw new COMException("No disc open", unchecked((int)0x8000FFFF));
            }
            this.Advance();
            using (var buffer = new MemoryStream())
            using (var writer = new BinaryWriter(buffer))
            {
                writer.Write(BookmarkMagic);
                writer.Write(this.disc.MediaId);
                writer.Write(this.title);
                writer.Write(this.chapter);
                writer.Write(this.position);
                writer.Flush();
                byte[] data = buffer.ToArray();
                stream.Write(BitConverter.GetBytes(data.Length), 4, IntPtr.Zero);
                stream.Write(data, data.Length, IntPtr.Zero);
            }
        }

        /// <summary>Goes to the bookmarked title, chapter and position; a bookmark of another disc is refused.</summary>
        public void BookmarkUnserializeFromStream(IStream stream)
        {
            if (!this.IsOpen)
            {
                throw new COMException("No disc open", unchecked((int)0x8000FFFF));
            }
            int length = BitConverter.ToInt32(ReadExactly(stream, 4), 0);
            using (var reader = new BinaryReader(new MemoryStream(ReadExactly(stream, length))))
            {
                if (reader.ReadString() != BookmarkMagic || reader.ReadString() != this.disc.MediaId)
                {
                    throw new COMException("The bookmark belongs to another disc", unchecked((int)0x80070057));
                }
                int markedTitle = reader.ReadInt32();
                int markedChapter = reader.ReadInt32();
                long markedPosition = reader.ReadInt64();
                if (markedTitle < 0 || markedTitle >= this.disc.Titles.Count)
                {
                    throw new COMException("The bookmark does not fit this disc", unchecked((int)0x80070057));
                }
                this.menu = null;
                if (markedTitle != this.title)
                {
                    this.SelectTitle(markedTitle, true);
                }
                DiscTitle current = this.CurrentTitle;
                this.position = Math.Max(0, Math.Min(current.Duration - 1, markedPosition));
                this.chapter = current.ChapterAt(this.position);
                this.clockMark = Now();
                if (this.chapter != markedChapter || markedTitle == this.title)
                {
                    this.Signal(SignalChapterStart);
                }
            }
        }

        private static byte[] ReadExactly(IStream stream, int count)
        {
            if (count < 0 || count > 1 << 20)
            {
                throw new COMException("Invalid bookmark", unchecked((int)0x80070057));
            }
            byte[] data = new byte[count];
            IntPtr read = Marshal.AllocHGlobal(4);
            try
            {
                int total = 0;
                while (total < count)
                {
                    byte[] chunk = new byte[count - total];
                    Marshal.WriteInt32(read, 0);
                    stream.Read(chunk, chunk.Length, read);
                    int got = Marshal.ReadInt32(read);
                    if (got <= 0)
                    {
                        throw new COMException("Invalid bookmark", unchecked((int)0x80070057));
                    }
                    Array.Copy(chunk, 0, data, total, got);
                    total += got;
                }
            }
            finally
            {
                Marshal.FreeHGlobal(read);
            }
            return data;
        }

        #endregion

        #region Menus and navigation

        private int? resumeTitle;
        private long resumePosition;

        public bool IsInMenu()
        {
            return this.IsOpen && this.menu != null;
        }

        public bool CanResume()
        {
            return this.IsInMenu() && this.resumeTitle.HasValue;
        }

        public void Resume()
        {
            if (!this.CanResume())
            {
                this.Prohibited(OperationResume);
                return;
            }
            this.menu = null;
            if (this.resumeTitle.Value != this.title)
            {
                this.SelectTitle(this.resumeTitle.Value, true);
            }
            this.position = this.resumePosition;
            this.chapter = this.CurrentTitle.ChapterAt(this.position);
            this.clockMark = Now();
            this.resumeTitle = null;
            this.Signal(SignalDomainChanged);
            this.Signal(SignalUpdate);
        }

        private IEnumerable<string> Menus()
        {
            if (!this.IsOpen)
            {
                yield break;
            }
            if (this.CurrentTitle.HasRootMenu)
            {
                yield return MenuRoot;
            }
            if (this.disc.HasTitleMenu)
            {
                yield return MenuTitle;
            }
            if (this.disc.HasReturnMenu)
            {
                yield return MenuReturn;
            }
        }

        public bool CanSelectMenu(string menuId)
        {
            return this.Menus().Contains(menuId, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>The menu domain holds the clock; Resume goes back to where the title was left.</summary>
        public void SelectMenu(string menuId)
        {
            if (!this.CanSelectMenu(menuId))
            {
                this.Prohibited(OperationResume);
                return;
            }
            this.Advance();
            if (this.menu == null && this.state != PlayState.Stopped)
            {
                this.resumeTitle = this.title;
                this.resumePosition = this.position;
            }
            this.menu = menuId;
            if (this.state != PlayState.Playing)
            {
                this.state = PlayState.Playing;
                this.Signal(SignalPlay);
            }
            this.Signal(SignalDomainChanged);
            this.Signal(SignalUpdate);
        }

        public INMCFConstStringList GetMenuList()
        {
            return new NMCFConstStringListClass(this.Menus());
        }

        // Menu buttons are drawn in the menu's subpicture stream, which is not decoded: a menu has no buttons here.
        public int NavigationGetButtonsCount()
        {
            return 0;
        }

        public void NavigationSelectButtonAtPosition(int x, int y)
        {
        }

        public void NavigationActivateButtonAtPosition(int x, int y)
        {
        }

        public void NavigationSelectButtonInDirection(NMPC_NAVIGATION_DIRECTION direction)
        {
        }

        public void NavigationActivateSelectedButton()
        {
        }

        /// <summary>Ends a still picture: the clock runs again.</summary>
        public void StillOff()
        {
            if (this.IsOpen && this.state == PlayState.Paused)
            {
                this.state = PlayState.Playing;
                this.clockMark = Now();
                this.Signal(SignalPlay);
            }
        }

        #endregion

        #region Rendering and display

        // Nothing is drawn: the window, display area, reference resolution and OSD bitmap are not kept.
        public int GetRenderingModeCount()
        {
            return RenderingModes.Length;
        }

        public string GetRenderingModeByIndex(int index)
        {
            return RenderingModes[index];
        }

        public void SetCurrentRenderingMode(string mode, object parameter)
        {
            if (!RenderingModes.Contains(mode))
            {
                throw new COMException("Unknown rendering mode", unchecked((int)0x80070057));
            }
            this.renderingMode = mode;
            this.renderingParameter = parameter;
        }

        public void GetCurrentRenderingMode(out string mode, out object parameter)
        {
            mode = this.renderingMode;
            parameter = this.renderingParameter;
        }

        public void SetDisplayArea(int x, int y, int width, int height)
        {
        }

        public void SetWindowHandle(IntPtr windowHandle)
        {
        }

        public void SetReferenceResolution(tagSIZE resolution)
        {
        }

        public void DisplayChanged()
        {
        }

        public void RepaintWindow()
        {
        }

        public void MoveWindow()
        {
        }

        public void ResizeWindow()
        {
        }

        public void SetOSDAlphaBitmap(IntPtr hdcBitmap, float destX, float destY, float destWidth, float destHeight, int srcX, int srcY, int srcWidth, int srcHeight, float alpha)
        {
        }

        public void UpdateOSDAlphaBitmap(IntPtr hdcBitmap, float destX, float destY, float destWidth, float destHeight, int srcX, int srcY, int srcWidth, int srcHeight, float alpha)
        {
        }

        public void ClearOSDAlphaBitmap()
        {
        }

        #endregion

        #region Codec information

        public INMPCRTVideoStreamInfo GetVideoStreamInfo()
        {
            if (!this.IsOpen)
            {
                throw new COMException("No disc open", unchecked((int)0x8000FFFF));
            }
            return new VideoStreamInfo(this.CurrentTitle.Video, this.speed);
        }

        [ComVisible(true)]
        private sealed class VideoStreamInfo : INMPCRTVideoStreamInfo
        {
            private readonly VideoAttributes video;
            private readonly double speed;

            public VideoStreamInfo(VideoAttributes video, double speed)
            {
                this.video = video;
                this.speed = speed;
            }

            public NMPC_VIDEOSTREAMINFO_STREAMTYPE GetStreamType()
            {
                return this.video.Type;
            }

            public tagSIZE GetNativeResolution()
            {
                return new tagSIZE { cx = this.video.Width, cy = this.video.Height };
            }

            public double GetStreamFrameRate()
            {
                return this.video.FrameRate;
            }

            public double GetPlaybackFrameRate()
            {
                return this.video.FrameRate * Math.Abs(this.speed);
            }

            /// <summary>No hardware decoding: the stand-in decodes nothing.</summary>
            public bool GetDXVA()
            {
                return false;
            }
        }

        public void GetLastCheckedAudioStreamType(out NMPC_AUDIOSTREAMINFO_STREAMTYPE streamType, out bool exists)
        {
            exists = this.IsOpen && this.audio >= 0 && this.audio < this.CurrentTitle.Audio.Count;
            streamType = exists ? this.CurrentTitle.Audio[this.audio].Type : NMPC_AUDIOSTREAMINFO_STREAMTYPE.NMPC_AUDIO_STREAMTYPE_UNKNOWN;
        }

        public INMPCRTAudioStreamInfo GetSourceAudioStreamInfo()
        {
            DiscStream stream = this.CurrentAudio();
            return new AudioStreamInfo(stream.Type, stream.Channels, stream.Type == NMPC_AUDIOSTREAMINFO_STREAMTYPE.NMPC_AUDIO_STREAMTYPE_LPCM ? 48000 * 16 * stream.Channels : 0);
        }

        /// <summary>The decoded output: PCM with as many channels as the source, limited by the preferred hardware.</summary>
        public INMPCRTAudioStreamInfo GetOutputAudioStreamInfo()
        {
            DiscStream stream = this.CurrentAudio();
            int channels = stream.Channels;
            if (this.PreferredOutputHardware == OutputTwoChannel)
            {
                channels = 2;
            }
            else if (this.PreferredOutputHardware == OutputSixChannel)
            {
                channels = Math.Min(channels, 6);
            }
            else if (this.PreferredOutputHardware == OutputEightChannel)
            {
                channels = Math.Min(channels, 8);
            }
            return new AudioStreamInfo(NMPC_AUDIOSTREAMINFO_STREAMTYPE.NMPC_AUDIO_STREAMTYPE_LPCM, channels, 48000 * 16 * channels);
        }

        private DiscStream CurrentAudio()
        {
            bool exists;
            NMPC_AUDIOSTREAMINFO_STREAMTYPE type;
            this.GetLastCheckedAudioStreamType(out type, out exists);
            if (!exists)
            {
                throw new COMException("No audio stream", unchecked((int)0x8000FFFF));
            }
            return this.CurrentTitle.Audio[this.audio];
        }

        [ComVisible(true)]
        private sealed class AudioStreamInfo : INMPCRTAudioStreamInfo
        {
            private readonly NMPC_AUDIOSTREAMINFO_STREAMTYPE type;
            private readonly int channels;
            private readonly int bitRate;

            public AudioStreamInfo(NMPC_AUDIOSTREAMINFO_STREAMTYPE type, int channels, int bitRate)
            {
                this.type = type;
                this.channels = channels;
                this.bitRate = bitRate;
            }

            public int GetBitRate()
            {
                return this.bitRate;
            }

            public int GetChannelMask()
            {
                return (1 << this.channels) - 1;
            }

            public NMPC_AUDIOSTREAMINFO_STREAMTYPE GetStreamType()
            {
                return this.type;
            }
        }

        #endregion

        #region Eject

        public bool CanEject()
        {
            return this.IsOpen;
        }

        /// <summary>Stops and closes the disc; a folder has no tray to open.</summary>
        public void Eject()
        {
            if (!this.CanEject())
            {
                throw new COMException("No disc to eject", unchecked((int)0x8000FFFF));
            }
            if (this.state != PlayState.Stopped)
            {
                this.Stop();
            }
            this.ejected = true;
        }

        #endregion

        #region Settings

        private double volume = 1.0;
        private bool mute;

        public bool Mute
        {
            get { return this.mute; }
            set
            {
                if (this.mute != value)
                {
                    this.mute = value;
                    this.Signal(SignalUpdate);
                }
            }
        }

        public double Volume
        {
            get { return this.volume; }
            set
            {
                if (value < this.Volume_Min || value > this.Volume_Max)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                if (this.volume != value)
                {
                    this.volume = value;
                    this.Signal(SignalUpdate);
                }
            }
        }

        public double Volume_Min
        {
            get { return 0.0; }
        }

        public double Volume_Max
        {
            get { return 1.0; }
        }

        public bool UseHardwareAcceleration { get; set; }

        public string DeinterlacingMode { get; set; }

        public int DefaultAudioLanguage { get; set; } = 1033;

        public int DefaultSubtitleLanguage { get; set; } = 1033;

        public int DefaultMenuLanguage { get; set; } = 1033;

        public string PreferredOutputHardware { get; set; } = OutputDefault;

        public string DownmixMode { get; set; }

        public string UpmixMode { get; set; }

        /// <summary>The speakers of this machine: none are known, so the default output.</summary>
        public string SystemSpeakerConfig
        {
            get { return OutputDefault; }
        }

        string INMPCSAAudioDrc.Mode { get; set; }

        public int ScaleLow { get; set; }

        public int ScaleHigh { get; set; }

        public bool UseNonLinearStretching { get; set; }

        public bool EnableSmartResizePlugin { get; set; }

        public bool SmartResizeSplitScreen { get; set; }

        public double EnhancedResizeSharpness { get; set; }

        public bool UseAutoEnhancement { get; set; }

        public bool EnableSmartColorPlugin { get; set; }

        private double sharpenStrength;

        public double SmartSharpenStrength
        {
            get { return this.sharpenStrength; }
            set { this.sharpenStrength = Math.Max(this.SmartSharpenStrength_Min, Math.Min(this.SmartSharpenStrength_Max, value)); }
        }

        public int SmartSharpenStrength_Min
        {
            get { return 0; }
        }

        public int SmartSharpenStrength_Max
        {
            get { return 100; }
        }

        public bool EnableSmartSharpenPlugin { get; set; }

        public string FramerateConversionMethod { get; set; }

        public bool MatchFramerateToRefreshrate { get; set; }

        #endregion
    }
}

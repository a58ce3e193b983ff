/*
 * Turns playback-library and culture data into text and categories for the disc views. Language
 * ids become display names through CultureInfo, and lists of names are made unique by numbering
 * repeats. A disc's application type is mapped onto MediaDiscType, which the Is… predicates then
 * group into families. Audio output modes are mapped from the UI's enum to the playback library's,
 * and stream codings become localized or enum names. The only state is the audio coding table,
 * which is built lazily on first use and then kept in a static field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using ObvoRio.ViewModels;
using EvdaZa.Helper;
using PlaybackLibrary;
using AudioOutputMode = ObvoRio.Helper.AudioOutputMode;

namespace ObvoRio.Helper
{
    public static class DiscViewModelHelper
    {
        /// <summary>
        ///  the key is an audio coding type, the value is the displaying name on UI.
        /// </summary>       
        static List<LanguageFormat> audioStreamCodingList;

        #region  External Data Getting API

        /// <summary>
        /// Accepts culture names such as "en-US" or "fr". An unknown name makes the CultureInfo
        /// constructor throw, and the exception is traced and turned into an empty string, the same
        /// result as for null or empty input.
        /// </summary>
        public static string GetLanguageName(string langId)
        {
            if (!string.IsNullOrEmpty(langId))
            {
                try
                {
                    return new System.Globalization.CultureInfo(langId).DisplayName;
                }
                catch (Exception exception)
                {
                    MHStackTrace.Instance.Trace(exception);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// return a displaying name of the language, using the TreeLetterISOLanguageName to match
        /// null for empth value or not found
        /// </summary>
        public static string GetDisplayNameByThreeLetterLanguageName(string languageId)
        {
            // Walks all cultures, neutral and specific, and takes the first whose three-letter
            // code matches. Since several cultures can share one code, which display name comes
            // back depends on the enumeration order of GetCultures.
            CultureInfo re = CultureInfo.GetCultures(CultureTypes.AllCultures).FirstOrDefault((item) => { return item.ThreeLetterISOLanguageName == languageId; });

            if (re != null)
            {
                return re.DisplayName;
            }

            return null;
        }

        /// <summary>
        /// process the elelment int IList<string> to get displaying name.
        /// The language fit the same display name such as "Unknown", it add a number as the string's suffix
        /// Ex : Unknown, Unknown, Unknown,  after processing which will convert to  "Unknown 1, Unknown 2, Unknown 3"
        /// </summary>
        /// <param name="list">the list that element's type is string</param>
        /// <param name="selector">Get the real element from T</param>
        public static IList<string> GetDisplayLanguageNameList<T>(this IList<T> list, Func<T, string> selector)
        {
            // The selector's result becomes a dictionary key, so it has to be non-null as well.
            if (list == null) { throw new ArgumentNullException("list"); }
            if (selector == null) { throw new ArgumentNullException("selector"); }

            int count = list.Count();
            // Maps each display name to the output positions already holding it, so the first
            // occurrence can be renamed once a second one turns up.
            var dict = new Dictionary<string, List<int>>();

            List<string> outList = new List<string>();

            // For ["English","French","English","English"] the loop yields ["English
            // 1","French","English 2","English 3"]. A name seen once keeps no number, and the
            // output keeps the input's length and order.
            for (int i = 0; i < count; i++)
            {
                var item = selector.Invoke(list[i]);
                List<int> indices;

                if (!dict.TryGetValue(item, out indices))
                {
                    indices = new List<int>();
                    dict[item] = indices;
                }

                var indicesCount = indices.Count();

                if (indicesCount > 0)
                {
                    // Only when the second occurrence arrives is the first one, written earlier
                    // without a suffix, rewritten with " 1". Later repeats leave earlier entries
                    // untouched.
                    if (indicesCount == 1)
                    {
                        outList[indices[0]] = item + " " + 1;
                    }

                    // The new entry takes the next number, so the third repeat becomes name + "
                    // 3".
                    item += " " + (indicesCount + 1);
                }

                outList.Add(item);
                indices.Add(i);
            }

            return outList;
        }

        #endregion

        /// <summary>
        /// A null item maps to UNKNOWN instead of throwing; otherwise the disc's
        /// DiscInfo.ApplicationType decides.
        /// </summary>
        public static MediaDiscType AppTypesToDiscType(DiscMediaItem discItem)
        {
            if (discItem == null)
            {
                return MediaDiscType.UNKNOWN;
            }
            return ConvertToDiscType(discItem.DiscInfo.ApplicationType);
        }

        /// <summary>
        /// Same mapping as the DiscMediaItem overload, reading the view model's DiscInfo.
        /// </summary>
        public static MediaDiscType AppTypesToDiscType(DiscItemViewModel discItemContext)
        {
            if (discItemContext == null)
            {
                return MediaDiscType.UNKNOWN;
            }
            return ConvertToDiscType(discItemContext.DiscInfo.ApplicationType);
        }

        /// <summary>
        /// The three CD application types all collapse into CDDA, and any ApplicationType value not
        /// listed here becomes UNKNOWN.
        /// </summary>
        private static MediaDiscType ConvertToDiscType(ApplicationType type)
        {
            switch (type)
            {
                case ApplicationType.AVCHD:
                    return MediaDiscType.AVCHD;
                case ApplicationType.AVCREC:
                    return MediaDiscType.AVCREC;
                case ApplicationType.CD_DA:
                case ApplicationType.CD_MixedMode:
                case ApplicationType.CD_Extra:
                    return MediaDiscType.CDDA;
                case ApplicationType.VCD:
                    return MediaDiscType.VCD;
                case ApplicationType.SVCD:
                    return MediaDiscType.SVCD;
                case ApplicationType.SACD:
                    return MediaDiscType.SACD;
                case ApplicationType.BDAV:
                    return MediaDiscType.BDAV;
                case ApplicationType.BDROM:
                    return MediaDiscType.BDROM;
                case ApplicationType.DVD_Video:
                    return MediaDiscType.DVDVIDEO;
                case ApplicationType.DVD_Audio:
                    return MediaDiscType.DVDAUDIO;
                case ApplicationType.DVD_Dash_VR:
                    return MediaDiscType.DVDMINUSVR;
                case ApplicationType.DVD_Plus_VR:
                    return MediaDiscType.DVDPLUSVR;
                default:
                    return MediaDiscType.UNKNOWN;
            }
        }

        public static bool IsVideoCompactDisc(MediaDiscType discType)
        {
            return discType == MediaDiscType.VCD || discType == MediaDiscType.SVCD;
        }

        public static bool IsDVDDisc(MediaDiscType discType)
        {
            return discType == MediaDiscType.DVDVIDEO || discType == MediaDiscType.DVDAUDIO
                || discType == MediaDiscType.DVDMINUSVR || discType == MediaDiscType.DVDPLUSVR;
        }

        /// <summary>
        /// AVCREC is grouped with AVCHD in this family.
        /// </summary>
        public static bool IsAVCHDDisc(MediaDiscType discType)
        {
            return discType == MediaDiscType.AVCREC || discType == MediaDiscType.AVCHD;
        }

        public static bool IsBDDisc(MediaDiscType discType)
        {
            return discType == MediaDiscType.BDAV || discType == MediaDiscType.BDROM;
        }

        /// <summary>
        /// Narrower than IsBDDisc or IsAVCHDDisc, because only BDROM and AVCHD count. BDAV and
        /// AVCREC discs return false, as does a null item, which maps to UNKNOWN.
        /// </summary>
        public static bool IsBDOrAVCHDVideo(DiscMediaItem item)
        {
            MediaDiscType discType = AppTypesToDiscType(item);
            return discType == MediaDiscType.BDROM || discType == MediaDiscType.AVCHD;
        }

        public static bool IsBDRom(MediaDiscType discType)
        {
            return discType == MediaDiscType.BDROM;
        }

        /// <summary>
        /// Returns a fixed true; it makes no per-system decision.
        /// </summary>
        public static bool AllowsTransparency()
        {
            return true;
        }

        /// <summary>
        /// OptionAudioSetting 在 UI 层根据操作系统OS设置 以及实际连接的设备 对AudioOutputMode做了自己的定义，这个函数的作用将该定义转换为 PlayerLib标准的AudioOutputMode设置
        /// </summary>        
        public static PlaybackLibrary.AudioOutputMode OptionAudioSettingToDiscPlayerSetting(AudioOutputMode audioMode)
        {
            // Maps the UI's output choice one to one onto the playback library's enum. Any value
            // outside the five listed falls back to AUTO, the same result as following the Windows
            // settings.
            switch (audioMode)
            {
                case AudioOutputMode.UseWindowsAudioSettings:
                    return PlaybackLibrary.AudioOutputMode.AUTO;
                case AudioOutputMode.Stereo:
                    return PlaybackLibrary.AudioOutputMode.STEREO;
                case AudioOutputMode.Surround51:
                    return PlaybackLibrary.AudioOutputMode.SURROUND51;
                case AudioOutputMode.Surround71:
                    return PlaybackLibrary.AudioOutputMode.SURROUND71;
                case AudioOutputMode.SPDIF:
                    return PlaybackLibrary.AudioOutputMode.SPDIF;
                default:
                    return PlaybackLibrary.AudioOutputMode.AUTO;
            }
        }

        /// <summary>
        /// Pairs a coding identifier with its localized display text. As a struct, its default
        /// value has a null format, which the lookup below relies on when nothing matches.
        /// </summary>
        internal struct LanguageFormat
        {
            public string formatId; 
            public string format; 

            public LanguageFormat(string formatId, string format)
            {
                this.formatId = formatId;//audio codig   
                this.format = format; //display name             
            }
        }

        public static string GetAudioStreamCoding(string audioCoding, int channelCount)
        {
            // A null or empty coding yields an empty string without building the table.
            if (!string.IsNullOrEmpty(audioCoding))
            {
                // AC3 is handled before the table lookup because its text depends on the channel
                // count, and it has no table entry.
                if (audioCoding == "NMPC.Audio.Format.AC3..{3CEA60F9-7153-4a73-AA63-493AAEC5DD3D}")
                {
                    // Two channels have their own string, and 1 and 3 to 5 are inserted as the
                    // count. Six and eight are shown as 5.1 and 7.1, formatted with the current
                    // culture so the decimal separator follows it. Zero, seven and anything above
                    // eight get the plain AC3 text.
                    switch (channelCount)
                    {
                        case 2:
                            return Resources.Strings.IDS_DVD_AUDIOFORMAT_AC3_2_CH;

                        case 1:                        
                        case 3:   
                        case 4:            
                        case 5:
                            return String.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                Resources.Strings.IDS_DVD_AUDIOFORMAT_AC3_X_CH, channelCount);
                        case 6:
                            return String.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                Resources.Strings.IDS_DVD_AUDIOFORMAT_AC3_X_CH, 5.1);

                        case 8:
                            return String.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                Resources.Strings.IDS_DVD_AUDIOFORMAT_AC3_X_CH, 7.1);

                        default:
                            return Resources.Strings.IDS_DVD_AUDIOFORMAT_AC3;  
                    }  
                }               
                // The table is filled once and kept in the static field, so its display strings
                // are the resource values resolved at that first call.
                if (audioStreamCodingList == null)
                {
                    audioStreamCodingList = new List<LanguageFormat>();

                    audioStreamCodingList.Add(new LanguageFormat("NMPC.Audio.Format.HDA..{482B8CD0-34AD-4845-8661-9743EA3CC93A}",
                                        Resources.Strings.IDS_DVD_AUDIOFORMAT_HDAUDIO));    
                    audioStreamCodingList.Add(new LanguageFormat("NMPC.Audio.Format.LPCM..{462500D0-A495-4985-9ABA-980EF0C56B14}",   
                                        Resources.Strings.IDS_DVD_AUDIOFORMAT_LPCM));
                    audioStreamCodingList.Add(new LanguageFormat("NMPC.Audio.Format.MPEG1..{D65D4A6C-4F58-41ab-8962-C1E58428C93D}",  
                                        Resources.Strings.IDS_DVD_AUDIOFORMAT_MPEG1));
                    audioStreamCodingList.Add(new LanguageFormat("NMPC.Audio.Format.MPEG1.DRC..{0532FDBA-DAD0-45e3-B28C-5FBDAB9E3780}",       
                                        Resources.Strings.IDS_DVD_AUDIOFORMAT_MPEG1_DRC));
                    audioStreamCodingList.Add(new LanguageFormat("NMPC.Audio.Format.MPEG2..{A58ED8A2-3775-4c90-A249-39D9B75EBEE9}",                   
                                        Resources.Strings.IDS_DVD_AUDIOFORMAT_MPEG2));
                    audioStreamCodingList.Add(new LanguageFormat("NMPC.Audio.Format.MPEG2.DRC..{0D6712AE-2188-45f3-A256-1FBE7C37510F}",   
                                        Resources.Strings.IDS_DVD_AUDIOFORMAT_MPEG2_DRC));
                    // This coding and the final Unknown one share the same unknown-format text.
                    audioStreamCodingList.Add(new LanguageFormat("NMPC.Audio.Format.Other..{762B008F-CC9E-479f-8067-9456D73F7BF1}",                       
                                       Resources.Strings.IDS_DVD_AUDIOFORMAT_UNKNOWN));
                    audioStreamCodingList.Add(new LanguageFormat("NMPC.Audio.Format.SDDS..{D8978C56-C128-45b3-9A04-8AE86BB8C1D5}",                     
                                       Resources.Strings.IDS_DVD_AUDIOFORMAT_SDDS));
                    audioStreamCodingList.Add(new LanguageFormat("NMPC.Audio.Format.Unknown..{CA8A70CB-C5A5-4e20-82F9-AC853D671EDA}",                                                           
                                       Resources.Strings.IDS_DVD_AUDIOFORMAT_UNKNOWN));
              
                }      

               // For an unmatched coding FirstOrDefault returns a default LanguageFormat whose
               // format is null, and the ?? turns that into an empty string.
               return audioStreamCodingList.FirstOrDefault((item) => { return item.formatId == audioCoding; }).format??"";
            }

            return "";      
        }

        /// <summary>
        /// Returns the enum member's name as written in AudioCoding; a value with no defined member
        /// gives null from Enum.GetName.
        /// </summary>
        public static string GetName(this AudioCoding coding)
        {
            return Enum.GetName(typeof(AudioCoding), coding);
        }

        /// <summary>
        /// Same name lookup as for audio, over VideoCoding.
        /// </summary>
        public static string GetVideoStreamCoding(VideoCoding coding)
        {
            return Enum.GetName(typeof(VideoCoding), coding);
        }

        public static string GetVideoResolution(Size size)
        {
            // Width and height are doubles formatted with the current culture, so 1920 by 1080
            // gives "1920 X 1080".
            return String.Format(CultureInfo.CurrentCulture, "{0} X {1}", size.Width, size.Height);
        }

        /// <summary>
        /// for AVSync setting, determine if need seek time slider during pause when drag time slider
        /// </summary>        
        public static bool IsNeedSeekDuringDragTimeSlider()
        {
            // Fixed true, so callers always seek while the time slider is dragged during pause.
            return true;
        }
    }
}

/*
 * Holds player setting enums for DVD region codes, deinterlacing modes, video renderers, rendering
 * modes, video languages and video tuner modes. Many members carry a Platform attribute naming a
 * player setting value as a dotted name plus a braced GUID, some carry localizable label keys, and
 * the language enum pairs native names with culture codes. The Undefined members carry no
 * attribute at all.
 */
using EvdaZa.Helper;

 
namespace ObvoRio.Helper
{
    /// <summary>
    /// Region codes use explicit values 1 to 6 equal to their region number, with 0 for an unknown
    /// region.
    /// </summary>
    public enum RegionCodeId
    {
        RegionCodeUnknown = 0,
        RegionCode1 = 1,
        RegionCode2 = 2,
        RegionCode3 = 3,
        RegionCode4 = 4,
        RegionCode5 = 5,
        RegionCode6 = 6,
    }

    /// <summary>
    /// Disabled is 0, so a default-initialized value is Disabled; Bob to Adaptive follow as 1 to 4.
    /// </summary>
    public enum PlayerDeinterlacingMode
    {
        [Platform("NMPC.Settings.Value.Deinterlacing.Mode.Disabled..{1A6BB061-A299-4C72-8B8B-BF78FD58354F}")]
        Disabled = 0,

        [Platform("NMPC.Settings.Value.Deinterlacing.Mode.Bob..{A3C85D0C-5290-484A-B931-54152ACC7346}")]
        Bob,

        [Platform("NMPC.Settings.Value.Deinterlacing.Mode.Weave..{E85BDD78-E5ED-4351-967D-D791FEA1BC23}")]
        Weave,

        [Platform("NMPC.Settings.Value.Deinterlacing.Mode.Blend..{E123D33D-B136-41DE-A471-3BCD8E54A8CA}")]
        Blend,

        [Platform("NMPC.Settings.Value.Deinterlacing.Mode.Adaptive..{64ACEC0E-2C2A-4870-920B-1A973BC731BA}")]
        Adaptive
    }

    /// <summary>
    /// Values run from Default = 0 to Undefined = 8; several members share one Platform string, so
    /// a platform value read back cannot tell those members apart.
    /// </summary>
    public enum PlayerVideoRenderer
    {
        [Platform("NMPC.Settings.Value.Selected.Renderer.Default..{F19081A0-9AE0-482F-ADB3-D2243EE64A66}")]
        Default = 0,

        [Platform("NMPC.Settings.Value.Selected.Renderer.Enhanced.Video.Renderer..{84C50BA1-E121-4688-8F54-B0EDCF6893D0}")]
        EnhancedVideo,

        [Platform("NMPC.Settings.Value.Selected.Renderer.Video.Mixing.Renderer.7..{C4BD9401-FF75-4592-AEF4-2EC3818FF5EC}")]
        VMR7,

        /// <summary>
        /// VMR7MixingMode and VMR7NormalMode carry the same platform string as VMR7, so the mode
        /// difference is not in the attribute.
        /// </summary>
        [Platform("NMPC.Settings.Value.Selected.Renderer.Video.Mixing.Renderer.7..{C4BD9401-FF75-4592-AEF4-2EC3818FF5EC}")]
        VMR7MixingMode,

        [Platform("NMPC.Settings.Value.Selected.Renderer.Video.Mixing.Renderer.7..{C4BD9401-FF75-4592-AEF4-2EC3818FF5EC}")]
        VMR7NormalMode,

        [Platform("NMPC.Settings.Value.Selected.Renderer.Video.Mixing.Renderer.9..{5498CF23-2B1A-4399-A3EF-BA3DE0F112EE}")]
        VMR9,

        /// <summary>
        /// Likewise the two VMR9 modes repeat the VMR9 platform string.
        /// </summary>
        [Platform("NMPC.Settings.Value.Selected.Renderer.Video.Mixing.Renderer.9..{5498CF23-2B1A-4399-A3EF-BA3DE0F112EE}")]
        VMR9MixingMode,

        [Platform("NMPC.Settings.Value.Selected.Renderer.Video.Mixing.Renderer.9..{5498CF23-2B1A-4399-A3EF-BA3DE0F112EE}")]
        VMR9NormalMode,

        /// <summary>
        /// Undefined has no Platform attribute.
        /// </summary>
        Undefined
    }

    /// <summary>
    /// Matches DiscRenderingModeName by platform name and position, e.g. OriginalAspectRatio uses
    /// the Stretch setting and ZoomAndCut = 3 the StretchAuto one; Undefined = 8 follows.
    /// </summary>
    public enum PlayerRenderingMode
    {
        [LocalizableDescription("IDS_VIDEO_ASPECT_RATIO_ORIGINAL")]
        [Platform("NMPC.RenderingMode.Stretch..{B571BEB6-EABD-49AD-B6FB-37236A312E1E}")]
        OriginalAspectRatio,

        [LocalizableDescription("IDS_VIDEO_ASPECT_RATIO_NON_LINEAR_STRETCHING")]
        [Platform("NMPC.RenderingMode.StretchNonlinear..{DC9A548B-DBF6-4303-9E63-722951A2DEE2}")]
        NonlinearStretch,

        [LocalizableDescription("IDS_VIDEO_ASPECT_RATIO_STRETCH")]
        [Platform("NMPC.RenderingMode.StretchFreeAr..{41BE1B72-984D-4082-96F8-B9E5FA0D336A}")]
        LinearStretch,

        [LocalizableDescription("IDS_VIDEO_ASPECT_RATIO_ZOOM_PROPORTIONAL")]
        [Platform("NMPC.RenderingMode.StretchAuto..{CAF8B9D2-CED1-4889-83E0-F5E9F608D171}")]
        ZoomAndCut,

        /// <summary>
        /// From Free on, members carry only a Platform string and no localizable label key.
        /// </summary>
        [Platform("NMPC.RenderingMode.Free..{D43F5B11-8F6F-4bd5-B67F-947594732211}")]
        Free,

        [Platform("NMPC.RenderingMode.SourceSize..{9687460E-5820-41DB-9251-28205B47D191}")]
        SourceSize,

        [Platform("NMPC.RenderingMode.SourceSizeFlexible..{484970C7-9736-49B6-95CC-AEEC093D9164}")]
        SourceSizeFlexible,

        [Platform("NMPC.RenderingMode.SourceSizeFlexibleFreeAr..{4BDD8DFD-EA33-4320-B3CA-A7045093F887}")]
        SourceSizeFlexibleFreeAspectRatio,

        Undefined
    }

    /// <summary>
    /// Unlike Language, the Generic codes here are mostly bare language codes such as cs or en,
    /// with region or script only in es-CR, pt-BR, zh-Hans and zh-Hant; SpanishCostaRica takes 5,
    /// so Spanish is 6 here.
    /// </summary>
    public enum PlayerVideoLanguage
    {
        /// <summary>
        /// The attribute is written fully qualified because this file does not import
        /// System.ComponentModel.
        /// </summary>
        [System.ComponentModel.Description("Česky")]
        [Generic("cs")]
        Czech,

        [System.ComponentModel.Description("Dansk")]
        [Generic("da")]
        Danish,

        [System.ComponentModel.Description("Deutsch")]
        [Generic("de")]
        German,

        [System.ComponentModel.Description("Ελληνικά")]
        [Generic("el")]
        Greek,

        [System.ComponentModel.Description("English")]
        [Generic("en")]
        English,

        [System.ComponentModel.Description("Español(AL)")]
        [Generic("es-CR")]
        SpanishCostaRica,

        [System.ComponentModel.Description("Español")]
        [Generic("es")]
        Spanish,

        [System.ComponentModel.Description("Français")]
        [Generic("fr")]
        French,

        [System.ComponentModel.Description("Italiano")]
        [Generic("it")]
        Italian,

        [System.ComponentModel.Description("Magyar")]
        [Generic("hu")]
        Hungarian,

        [System.ComponentModel.Description("Norsk")]
        [Generic("nb")]
        Norwegian,

        [System.ComponentModel.Description("Nederlands")]
        [Generic("nl")]
        Dutch,

        [System.ComponentModel.Description("Polski")]
        [Generic("pl")]
        Polish,

        [System.ComponentModel.Description("Português")]
        [Generic("pt")]
        Portuguese,

        [System.ComponentModel.Description("Português(BR)")]
        [Generic("pt-BR")]
        PortugueseBR,

        [System.ComponentModel.Description("Русский")]
        [Generic ("ru")]
        Russian,
    
        /// <summary>
        /// Slovak and Slovenian have no counterpart in Language.
        /// </summary>
        [System.ComponentModel.Description("Slovensky")]
        [Generic("sk")]
        Slovak,

        [System.ComponentModel.Description("Slovensko")]
        [Generic("sl")]
        Slovenian,

        [System.ComponentModel.Description("Suomalainen")]
        [Generic("fi")]
        Finnish,

        [System.ComponentModel.Description("Svenska")]
        [Generic("sv")]
        Swedish,

        [System.ComponentModel.Description("Türkçe")]
        [Generic("tr")]
        Turkish,

        [System.ComponentModel.Description("日本語")]
        [Generic("ja")]
        Japanese,

        [System.ComponentModel.Description("한국어")]
        [Generic("ko")]
        Korean,

        [System.ComponentModel.Description("ภาษาไทย")]
        [Generic("th")]
        Thai,

        [System.ComponentModel.Description("中文(简体）")]
        [Generic("zh-Hans")]
        ChineseSimplified,
        
        [System.ComponentModel.Description("中文(繁體)")]
        [Generic("zh-Hant")]
        ChineseTraditional
    }

    /// <summary>
    /// Video tuner features with label keys only and no Platform string; values run HDUpscale = 0
    /// to AutoColor = 2.
    /// </summary>
    public enum VideoTunerMode
    {
        [LocalizableDescription("IDS_VIDEOTUNER_HD_UPSCALING")]
        HDUpscale,

        [LocalizableDescription("IDS_VIDEOTUNER_FRAMERATE_OPT")]
        FrameRateOpt,

        [LocalizableDescription("IDS_VIDEOTUNER_AUTO_COLOR")]
        AutoColor,
    }
}

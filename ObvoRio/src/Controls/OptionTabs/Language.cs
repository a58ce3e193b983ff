/*
 * Lists languages, pairing each member with its own name in that language through
 * DescriptionAttribute and with a region-specific culture name such as cs-CZ through the Generic
 * attribute from EvdaZa.Helper.
 */
using System.ComponentModel;
using EvdaZa.Helper;

namespace ObvoRio.Controls.OptionTabs
{
    /// <summary>
    /// Values are implicit, from Czech = 0 to ChineseTraditional = 22, so inserting a member in the
    /// middle shifts every later value; PlayerVideoLanguage has another order and more members, so
    /// a cast between the two enums mismatches members, e.g. Spanish is 5 here and 6 there.
    /// </summary>
    public enum Language
    {
        [Description("Česky")]
        [Generic("cs-CZ")]
        Czech,
          
        [Description("Dansk")] 
        [Generic("da-DK")]
        Danish,

        [Description("Deutsch")] 
        [Generic("de-DE")]
        German,

        [Description("Ελληνικά")]
        [Generic("el-GR")]
        Greek,

        [Description("English")] 
        [Generic("en-US")]
        English,

        [Description("Español")]
        [Generic("es-ES")]
        Spanish,

        [Description("Français")]
        [Generic("fr-FR")]
        French,

        [Description("Italiano")]
        [Generic("it-IT")]
        Italian,

        [Description("Magyar")]
        [Generic("hu-HU")]
        Hungarian,

        /// <summary>
        /// Norwegian uses the Bokmål culture name nb-NO.
        /// </summary>
        [Description("Norsk")]
        [Generic("nb-NO")]
        Norwegian,

        [Description("Nederlands")]
        [Generic("nl-NL")]
        Dutch,

        [Description("Polski")]
        [Generic("pl-PL")]
        Polish,

        [Description("Português")] 
        [Generic("pt-PT")]
        Portuguese,

        /// <summary>
        /// Portuguese and PortugueseBR differ only by region in their culture names, pt-PT and
        /// pt-BR.
        /// </summary>
        [Description("Português(BR)")]
        [Generic("pt-BR")]
        PortugueseBR,

        [Description("Русский")]
        [Generic("ru-RU")]
        Russian,

        [Description("Suomalainen")]
        [Generic("fi-FI")]
        Finnish,

        [Description("Svenska")]
        [Generic("sv-SE")]
        Swedish,

        [Description("Türkçe")]
        [Generic("tr-TR")]
        Turkish,

        [Description("日本語")]
        [Generic("ja-JP")]
        Japanese,

        [Description("한국어")]
        [Generic("ko-KR")]
        Korean,

        [Description("ภาษาไทย")]
        [Generic("th-TH")]
        Thai,

        /// <summary>
        /// The two Chinese members are split by region, zh-CN and zh-TW, whereas
        /// PlayerVideoLanguage splits them by script, zh-Hans and zh-Hant.
        /// </summary>
        [Description("中文(简体）")]
        [Generic("zh-CN")]
        ChineseSimplified,

        [Description("中文(繁體)")]
        [Generic("zh-TW")]
        ChineseTraditional
    }
}

/*
 * Stand-in for the maker's licence and advertising library (namespace Ellemex.License), which is not
 * available. Only the types and members that parts 003, 004 and 005 call. It always refuses: nothing is
 * licensed, every limitation is 0 (and shown as such), no application is startable, the product is not a trial that
 * can be bought, and an advertising session holds no events and shows nothing. Web links open nothing.
 */
namespace Ellemex.License
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Each adapter answers fixed values whatever ids, flags or arguments it gets. The one
    /// exception is the session adapter, which keeps the parent window it is given.
    /// </summary>
    public enum LicenseLimitationId
    {
        UnknownLimitation = -1,
        LIM_NONE = 0,
        ELLEMEX_LIMITATION_ID_ACCESS_UNAUTHORIZED_FEATURE,
        H263Limitation,
        H264Limitation,
        Mpeg1Limitation,
        Mpeg2Limitation,
        Mpeg4Limitation,
        Vc1Limitation,
        Vp6Limitation,
        PatentAC3AudioMultichannelDecoder,
        PatentAC3AudioStereoDecoder,
        PatentMPEG1AudioDecoder,
    }

    public enum GetLimitation_Flag
    {
        RETURN_LOCAL = 0,
        RETURN_GLOBAL,
        UPDATE_STATE,
        UPDATE_AND_KEEP_ADVERTISE,
        UPDATE_AND_NO_ADVERTISE,
        UPDATE_AND_CONSUME,
        ACTIVATABLEFOR,
        IS_HIDDEN,
        Limitation_Bool,
        Limitation_Int,
        Limitation_Exist,
    }

    public enum EllemexAdverSessionMode
    {
        ADS_SESSION_MODE_UNDEFINED = 0,
        ADS_SESSION_MODE_SILENT,
        ADS_SESSION_MODE_SILENT_2,
        SESSION_MODE_BOTH,
        NASM_SynchronisedShare,
    }

    public enum DisplayMessagesResult
    {
        MESSAGES_RESULT_OK = 0,
        MESSAGES_RESULT_REBOOTREQUIRED,
    }

    public enum EllemexProductId
    {
        PRD_MOBILE_ANDROID = 1,
        PRD_MOBILE_IOS,
        PRD_DOCBURN_WINDOWS,
        PRD_CLOUD,
    }

    public enum AdvertisingType
    {
        ADS_EVENT_TYPE_VIDEODEMO = 1,
        ADS_EVENT_TYPE_AUDIODEMO,
        ADS_EVENT_TYPE_OBLIGATORYAD,
        ADS_EVENT_TYPE_OPTIONALAD,
        ADS_EVENT_TYPE_DEMOEXPIRED,
    }

    public enum ProductId
    {
        PROD_UNDEFINED = 0,
        PROD_NDP365_TRY_TO_BUY,
    }

    public enum EnumBrandingId
    {
        Ellemex = 0,
    }

    public enum EnumSubBrandId
    {
        NONE = 0,
    }

    public enum EnumBrandColorId
    {
        Blue = 0,
    }

    public enum EllemexApplicationId
    {
        ELLEMEX_APPLICATION_ID_UNKNOWN = 0,
        NAI_DVD,
        DVDPlayer,
        NAI_Documentate,
        ELLEMEX_NEROSTART,
    }

    public enum EllemexApplicationVariant
    {
        UNDEFINED = 0,
    }

    public enum EnumEllemex365State
    {
        NONE = 0,
    }

    public enum WebLinkId
    {
    }

    public struct LimitationEvent
    {
        public LicenseLimitationId limId;
        public AdvertisingType adverType;
        public DateTime expDate;
        public int eventId;
    }

    public interface IApplicationLicense
    {
        int GetLimitation(LicenseLimitationId id, GetLimitation_Flag flag = GetLimitation_Flag.RETURN_LOCAL);
        bool IsLanguageAllowed(CultureInfo culture);
        bool GetBranding(out EnumBrandingId brandId, out EnumSubBrandId subBrandId, out string brandingName, out string application, out string fullName, out EnumBrandColorId colorId);
        int GetLimitationState(LicenseLimitationId id);
        int GetUsedLimitations(ref LicenseLimitationId[] limitations, bool reset);
        bool IsApplicationStartable(EllemexApplicationId id);
        void GetApplicationId(ref EllemexApplicationId id, ref EllemexApplicationVariant variant);
        bool IsLimitationVisible(LicenseLimitationId id);
        ProductId GetProductId();
        string GetProductName();
        EnumEllemex365State GetEllemex365State(IntPtr hwndParent, ref int remainingDays);
    }

    public interface IEllemexApplication
    {
        void CheckAndDisplayApplication(EllemexApplicationId id, IntPtr hwndParent, string arguments, string caption, WebLinkId webLink);
        void CheckAndDisplayApplication(EllemexApplicationId id, IntPtr hwndParent, string arguments, string caption, WebLinkId webLink, ref bool isAllowed);
    }

    public interface IAdvertisingSession : IDisposable
    {
        IntPtr ParentWindow { get; set; }
        LimitationEvent[] GetEventList();
        bool DisplayMessagesEx(ref DisplayMessagesResult result, string replacementForPlaceHolder);
        void DisplayMessages();
        void ResetSession();
        void RemoveEvent(int eventId);
        void SetAutoDisplayDelay(int delay);
    }

    public interface IWebLink
    {
        void OpenPage();
    }

    /// <summary>The licence as this stand-in knows it: nothing licensed, nothing startable.</summary>
    public sealed class CApplicationLicenseAdapter : IApplicationLicense
    {
        public int GetLimitation(LicenseLimitationId id, GetLimitation_Flag flag = GetLimitation_Flag.RETURN_LOCAL)
        {
            return 0;
        }

        public bool IsLanguageAllowed(CultureInfo culture)
        {
            return false;
        }

        public bool GetBranding(out EnumBrandingId brandId, out EnumSubBrandId subBrandId, out string brandingName, out string application, out string fullName, out EnumBrandColorId colorId)
        {
            brandId = EnumBrandingId.Ellemex;
            subBrandId = EnumSubBrandId.NONE;
            brandingName = string.Empty;
            application = string.Empty;
            fullName = string.Empty;
            colorId = EnumBrandColorId.Blue;
            return false;
        }

        public int GetLimitationState(LicenseLimitationId id)
        {
            return 0;
        }

        public int GetUsedLimitations(ref LicenseLimitationId[] limitations, bool reset)
        {
            return 0;
        }

        public bool IsApplicationStartable(EllemexApplicationId id)
        {
            return false;
        }

        public void GetApplicationId(ref EllemexApplicationId id, ref EllemexApplicationVariant variant)
        {
            id = EllemexApplicationId.ELLEMEX_APPLICATION_ID_UNKNOWN;
            variant = EllemexApplicationVariant.UNDEFINED;
        }

        public bool IsLimitationVisible(LicenseLimitationId id)
        {
            return true;
        }

        public ProductId GetProductId()
        {
            return ProductId.PROD_UNDEFINED;
        }

        public string GetProductName()
        {
            return string.Empty;
        }

        public EnumEllemex365State GetEllemex365State(IntPtr hwndParent, ref int remainingDays)
        {
            remainingDays = 0;
            return EnumEllemex365State.NONE;
        }
    }

    /// <summary>Offers no application: every check answers not allowed and displays nothing.</summary>
    public sealed class CEllemexApplicationAdapter : IEllemexApplication
    {
        public void CheckAndDisplayApplication(EllemexApplicationId id, IntPtr hwndParent, string arguments, string caption, WebLinkId webLink)
        {
        }

        public void CheckAndDisplayApplication(EllemexApplicationId id, IntPtr hwndParent, string arguments, string caption, WebLinkId webLink, ref bool isAllowed)
        {
            isAllowed = false;
        }
    }

    /// <summary>An advertising session that never holds an event and shows nothing.</summary>
    public sealed class CAdvertisingSessionAdapter : IAdvertisingSession
    {
        public CAdvertisingSessionAdapter(IntPtr hwndParent, string applicationName, EllemexAdverSessionMode mode)
        {
            this.ParentWindow = hwndParent;
        }

        public IntPtr ParentWindow { get; set; }

        public static CultureInfo GetLanguage()
        {
            return CultureInfo.CurrentUICulture;
        }

        public LimitationEvent[] GetEventList()
        {
            return new LimitationEvent[0];
        }

        public bool DisplayMessagesEx(ref DisplayMessagesResult result, string replacementForPlaceHolder)
        {
            return false;
        }

        public void DisplayMessages()
        {
        }

        public void ResetSession()
        {
        }

        public void RemoveEvent(int eventId)
        {
        }

        public void SetAutoDisplayDelay(int delay)
        {
        }

        public void Dispose()
        {
        }
    }

    /// <summary>A link to one of the maker's web pages; no network here, so it opens nothing.</summary>
    public sealed class CWebLinkAdapter : IWebLink
    {
        public CWebLinkAdapter(WebLinkId id, CultureInfo culture)
        {
        }

        public void OpenPage()
        {
        }
    }

    public static class Global
    {
        /// <summary>No licence library runs here, so no application initialised it.</summary>
        public static bool IsEllemexLicenseInitializedByEllemexApplication()
        {
            return false;
        }
    }
}

/*
 * Wraps a license object, an application object and one shared advertising session, all kept in
 * static fields that callers set. SetLicense must run before Init, so that Init can record which
 * limitation ids are activatable. With no license, most queries return fixed defaults: 0, false,
 * null or empty. Every limitation query calls the license's GetLimitation with some flag, and the
 * three-argument GetLimitation overload is the common path for value checks, lists and change
 * detection. Limitation messages are shown either through a temporary session bound to a separate
 * parent window or through the shared session, which ResetAdvertiseSession drives on the WPF
 * application dispatcher.
 */
using Ellemex.License;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Globalization;

namespace EvdaZa.Helper
{
    public static class LicenseHelper
    {
        /// <summary>
        /// Null until SetLicense is called; most members check it and fall back to a default value
        /// when it is null.
        /// </summary>
        static IApplicationLicense _license = null;
        private static IEllemexApplication _ellemexApplication = null;
        /// <summary>
        /// Filled by Init with the ids whose UPDATE_STATE query returned a positive value. It stays
        /// null if Init ran without a license, and the fallback in the three-argument GetLimitation
        /// is then skipped.
        /// </summary>
        private static Collection<LicenseLimitationId> _activableLimitations = null;
        /// <summary>
        /// Shared session that InitAdvSession creates for the process main window;
        /// ResetAdvertiseSession and CallDisplayMessagesEx use it.
        /// </summary>
        private static IAdvertisingSession _advSession = null;
        /// <summary>
        /// When true, ResetAdvertiseSession returns at once, so the shared session displays
        /// nothing.
        /// </summary>
        private static bool _skipMessage = false;

        public static void Init()
        {
            if (_license != null)
            {
                //store limitations that can be activated
                Collection<LicenseLimitationId> activableLimitations = new Collection<LicenseLimitationId>();
                // Probes every id from 0 to 595 by casting the loop index. The list is built in a
                // local and stored in the field only after the loop completes.
                for (int nIndex = 0; nIndex < 596; nIndex++)
                {
                    LicenseLimitationId id = (LicenseLimitationId)nIndex;
                    if (_license.GetLimitation(id, GetLimitation_Flag.UPDATE_STATE) > 0)
                    {
                        activableLimitations.Add(id);
                    }
                }

                _activableLimitations = activableLimitations;
            }
        }

        public static void SetLicense(IApplicationLicense license)
        {
            _license = license;
        }

        public static IApplicationLicense GetLicense()
        {
            return _license;
        }

        public static void SetSkipMessage(bool skipMessage)
        {
            _skipMessage = skipMessage;
        }

        public static void SetEllemexApplication(IEllemexApplication ellemexApplication)
        {
            _ellemexApplication = ellemexApplication;
        }

        public static IAdvertisingSession CreateAdvertisingSession(System.IntPtr hwndParent)
        {
            IntPtr hWnd = hwndParent;
            // A zero handle falls back to the process main window. If that is also zero, no
            // session is created and null is returned, so callers must handle null.
            if (hWnd == System.IntPtr.Zero)
            {
                hWnd = Process.GetCurrentProcess().MainWindowHandle;
            }

            if (hWnd == System.IntPtr.Zero)
            {
                return null;
            }

            IAdvertisingSession adv_session = new CAdvertisingSessionAdapter(hWnd, "Ellemex DVD Player", EllemexAdverSessionMode.SESSION_MODE_BOTH); 
            adv_session.SetAutoDisplayDelay(0);

            return adv_session;
        }

        public static void OpenWebLink(WebLinkId id)
        {
            IWebLink web_link = new CWebLinkAdapter(id, CultureInfo.CurrentCulture);
            if (web_link != null)
            {
                web_link.OpenPage();
            }
        }

        public static CultureInfo Language
        {
            get
            {
                // The session language is queried only when the license library reports it was
                // initialized by the application. An ArgumentException from that query, or a null
                // culture, falls through to the current culture.
                if (Ellemex.License.Global.IsEllemexLicenseInitializedByEllemexApplication())
                {
                    try
                    {
                        CultureInfo culture = CAdvertisingSessionAdapter.GetLanguage();
                        if (culture != null)
                        {
                            return culture;
                        }
                    }
                    catch (ArgumentException)
                    {

                    }
                }
                return CultureInfo.CurrentCulture;
            }
        }

        public static bool IsLanguageAllowed(string strLanguage)
        {
            if (_license != null)
            {
                try
                {
                    // A null name throws ArgumentNullException and an unknown name throws
                    // CultureNotFoundException. Both are logged through MHStackTrace and the
                    // method returns false, as it does when there is no license.
                    CultureInfo cultureInfo = new CultureInfo(strLanguage);
                    if (cultureInfo != null)
                    {
                        return _license.IsLanguageAllowed(cultureInfo);
                    }
                }
                catch (ArgumentNullException argNullEx)
                {
                    MHStackTrace.Instance.TraceMessage("System.ArgumentNullException from LicenseHelper.IsLanguageAllowed, exception:{0}", argNullEx.Message);
                }
                catch (CultureNotFoundException cnfEx)
                {
                    MHStackTrace.Instance.TraceMessage("System.Globalization.CultureNotFoundException from LicenseHelper.IsLanguageAllowed, exception:{0}, language:{1}", cnfEx.Message, strLanguage);
                }
            }
            return false;
        }
        public static bool GetBrands(out EnumBrandingId eBrandId, out EnumSubBrandId eSubBrandI, out string sBrandingName, out string sApplication, out string sFullName, out EnumBrandColorId eColorIndex)
        {
            if (_license != null)
            {
                // With a license, its result and out values pass straight through. Otherwise fixed
                // defaults are written to every out parameter, and false tells the caller that no
                // branding was read.
                return _license.GetBranding(out eBrandId, out eSubBrandI, out sBrandingName, out sApplication, out sFullName, out eColorIndex);
            }
            else
            {
                eBrandId = EnumBrandingId.Ellemex;
                eSubBrandI = EnumSubBrandId.NONE;
                sBrandingName = string.Empty;
                sApplication = string.Empty;
                sFullName = string.Empty;
                eColorIndex = EnumBrandColorId.Blue;
                return false;
            }
        }

        public static int GetLimitation(LicenseLimitationId id, int flag)
        {
            if (_license != null)
            {
                // The int is cast straight to GetLimitation_Flag, so callers pass enum values
                // converted to int, as GetLimitationValue does.
                GetLimitation_Flag converted_flag = (Ellemex.License.GetLimitation_Flag)flag;
                return _license.GetLimitation(id, converted_flag);
            }
            return 0;
        }
        public static bool GetLimitation(LicenseLimitationId id, GetLimitation_Flag limitationOptions)
        {
            if (_license == null)
            {
                return false;
            }
            // Any positive value counts as true; zero or a negative value gives false.
            return _license.GetLimitation(id, limitationOptions) > 0;
        }

        public static int GetLimitation(LicenseLimitationId id, bool requireGlobal, bool bShowAdvertise = false)
        {
            int limitation = 0;
            if (_license != null)
            {
                // With bShowAdvertise the query uses UPDATE_AND_KEEP_ADVERTISE; otherwise it uses
                // RETURN_GLOBAL.
                limitation = _license.GetLimitation(id, bShowAdvertise ? GetLimitation_Flag.UPDATE_AND_KEEP_ADVERTISE : GetLimitation_Flag.RETURN_GLOBAL);

                // A zero result is raised to 1 only when requireGlobal is set and Init recorded
                // the id as activatable. For example, an id that reads 0 but appears in Init's
                // list gives 1 from GetLimitationGlobalValue and 0 from GetLimitationValue(id,
                // false).
                if ((limitation == 0) && requireGlobal && (_activableLimitations != null) && _activableLimitations.Contains(id))
                {
                    limitation = 1;
                }
            }
            return limitation;
        }

        public static bool GetActivatableFor(LicenseLimitationId id)
        {
            return GetLimitation(id, GetLimitation_Flag.ACTIVATABLEFOR);
        }

        public static bool CallDisplayMessagesEx(ref DisplayMessagesResult mpResult, string sReplacementForPlaceHolder)
        {
            // Returns false, without calling anything, until InitAdvSession has created the shared
            // session.
            return _advSession != null && _advSession.DisplayMessagesEx(ref mpResult, sReplacementForPlaceHolder);
        }

        public static void ShowLimitationMessage(LicenseLimitationId id, System.IntPtr hwndParent)
        {
            // A handle that is neither zero nor the main window gets a temporary session bound to
            // that window, which is disposed after its messages are shown. Zero or the main window
            // use the shared session through ResetAdvertiseSession, and that path does nothing
            // until the shared session exists.
            if (hwndParent != System.IntPtr.Zero && hwndParent != Process.GetCurrentProcess().MainWindowHandle)
            {
                IAdvertisingSession adv_session = CreateAdvertisingSession(hwndParent);

                if (adv_session != null && _license != null)
                {
                    // The limitation query runs before DisplayMessages and ResetSession; the
                    // shared-session branch below keeps the same order.
                    _license.GetLimitation(id, GetLimitation_Flag.UPDATE_AND_KEEP_ADVERTISE);
                    adv_session.DisplayMessages();
                    adv_session.ResetSession();
                    ((IDisposable)adv_session).Dispose();
                }
            }
            else
            {
                if (_license != null && _advSession != null)
                {
                    _license.GetLimitation(id, GetLimitation_Flag.UPDATE_AND_KEEP_ADVERTISE);

                    ResetAdvertiseSession();
                }
            }
        }

        public static int ShowLimitationMessage2(LicenseLimitationId id, System.IntPtr parentWindowHandle)
        {
            if (_license != null)
            {
                ShowLimitationMessage(id, parentWindowHandle);
                // After the message, the value is read again with the plain RETURN_GLOBAL query.
                // Without a license this method returns 1, while the other value queries return 0.
                return GetLimitation(id, false, false);
            }
            
            return 1;
        }

        public static void ShowApplicationMessage(EllemexApplicationId id, System.IntPtr hwndParent)
        {
            IntPtr parentWindowHandle = hwndParent;
            // A zero handle is replaced by the main window before the application object runs its
            // check. Empty strings and the default WebLinkId fill the remaining arguments.
            if (parentWindowHandle == IntPtr.Zero)
            {
                parentWindowHandle = Process.GetCurrentProcess().MainWindowHandle;
            }

            if (_ellemexApplication != null)
            {
                _ellemexApplication.CheckAndDisplayApplication(id, parentWindowHandle, "", "", default(WebLinkId));
            }
        }

        public static void CheckAndShowApplicationMessage(EllemexApplicationId id, System.IntPtr hwndParent, ref bool isAllowed)
        {
            IntPtr parentWindowHandle = hwndParent;
            if (parentWindowHandle == IntPtr.Zero)
            {
                parentWindowHandle = Process.GetCurrentProcess().MainWindowHandle;
            }

            if (_ellemexApplication != null)
            {
                // isAllowed is passed by ref and is left unchanged when no application object has
                // been set.
                _ellemexApplication.CheckAndDisplayApplication(id, parentWindowHandle, "", "", default(WebLinkId), ref isAllowed);
            }
        }

        public static void InitAdvSession()
        {
            // Creates the session only once. If the main window handle is still zero,
            // CreateAdvertisingSession returns null and a later call tries again.
            if (_advSession == null)
            {
                _advSession = CreateAdvertisingSession(Process.GetCurrentProcess().MainWindowHandle);
            }
        }

        public static void ResetAdvertiseSession()
        {
            if (_skipMessage)
            {
                return;
            }
            
            // Session work runs on the WPF application dispatcher. When called from another
            // thread, the method calls itself through Dispatcher.Invoke, so the caller blocks
            // until the messages have been shown and the session reset.
            if (Dispatcher.CurrentDispatcher == Application.Current.Dispatcher)
            {
                if (_advSession == null)
                {
                    InitAdvSession();
                }

                if (_license != null && _advSession != null)
                {
                    _advSession.DisplayMessages();
                    _advSession.ResetSession();
                }
            }
            else
            {
                Application.Current.Dispatcher.Invoke((System.Action)(() =>
                {
                    ResetAdvertiseSession();
                }));
            }
        }

        public static int AdvertizeLimitation(LicenseLimitationId limID)
        {
            if (_license != null)
            {
                // Queries with RETURN_LOCAL, unlike the other value reads here, which use global
                // or update flags.
                return _license.GetLimitation(limID, GetLimitation_Flag.RETURN_LOCAL);
            }
            return 0;
        }

        public static int GetLimitationValue(LicenseLimitationId id)
        {
            // Reads with UPDATE_AND_NO_ADVERTISE, going through the int overload.
            return GetLimitation(id, (int)GetLimitation_Flag.UPDATE_AND_NO_ADVERTISE);
        }

        public static int GetLimitationValue(LicenseLimitationId id, bool showAdvertise)
        {
            return GetLimitation(id, false, showAdvertise);
        }

        public static int GetLimitationValue(LicenseLimitationId id, bool consume, bool showAdvertise)
        {
            // With consume the query uses UPDATE_AND_CONSUME. If the value is 0 and showAdvertise
            // is set, the message is shown through the shared session and the value is read a
            // second time with UPDATE_AND_NO_ADVERTISE.
            int limitation = GetLimitation(id, consume ? (int)GetLimitation_Flag.UPDATE_AND_CONSUME : (int)GetLimitation_Flag.UPDATE_AND_NO_ADVERTISE);

            if ((limitation == 0) && showAdvertise)
            {
                LicenseHelper.ShowLimitationMessage(id, IntPtr.Zero);
                limitation = GetLimitation(id, (int)GetLimitation_Flag.UPDATE_AND_NO_ADVERTISE);
            }

            return limitation;
        }
        public static int GetLimitationState(LicenseLimitationId limID)
        {
            if (_license != null)
            {
                return (int)_license.GetLimitationState(limID);
            }

            // Without a license, -10999 is returned in place of a state cast from the license.
            return -10999;
        }

        public static int GetLimitationGlobalValue(LicenseLimitationId id, bool showAdvertise = false)
        {
            return GetLimitation(id, true, showAdvertise);
        }

        public static void ResetUsedLimitations()
        {
            if (_license != null)
            {
                // Passes a one-element array with the second argument true; the other callers of
                // GetUsedLimitations pass false.
                LicenseLimitationId[] limitationList = new LicenseLimitationId[1];

                _license.GetUsedLimitations(ref limitationList, true);
            }
        }

        public static bool VerifyLimitations(LicenseLimitationId[] limitations)
        {
            // A null array counts as verified. Otherwise every id must read non-zero through the
            // plain global query, and the first zero ends the loop with false.
            if (limitations == null)
            {
                return true;
            }

            foreach (LicenseLimitationId limit in limitations)
            {
                if (GetLimitation(limit, false, false) == 0)
                {
                    return false;
                }
            }
            return true;
        }

        public static bool VerifyUsedLimitations()
        {
            if (_license == null)
            {
                return false;
            }

            LicenseLimitationId[] usedLimitationList = new LicenseLimitationId[1];
            // The first call uses a one-element array and returns the count of used ids; a count
            // below 1 means there is nothing to verify. The array is then resized to that count
            // and filled by a second call.
            Int32 usedLimitationCount = _license.GetUsedLimitations(ref usedLimitationList, false);
            if (usedLimitationCount < 1)
            {
                return true;
            }

            usedLimitationList = new LicenseLimitationId[usedLimitationCount];
            _license.GetUsedLimitations(ref usedLimitationList, false);

            foreach (LicenseLimitationId id in usedLimitationList)
            {
                if (GetLimitation(id, false, false) == 0)
                {
                    return false;
                }
            }
            return true;
        }

        public static IList<LicenseLimitationId> GetUsedLimitations()
        {
            if (_license == null)
            {
                return null;
            }

            LicenseLimitationId[] usedLimitationList = new LicenseLimitationId[1];
            // Same two-call pattern as VerifyUsedLimitations: get the count, then fill an array of
            // that size. A count below 1 gives null, not an empty list.
            Int32 usedLimitationCount = _license.GetUsedLimitations(ref usedLimitationList, false);
            if (usedLimitationCount < 1)
            {
                return null;
            }

            usedLimitationList = new LicenseLimitationId[usedLimitationCount];
            _license.GetUsedLimitations(ref usedLimitationList, false);

            return new List<LicenseLimitationId>(usedLimitationList);
        }

        public static IList<LicenseLimitationId> GetUsableLimitations()
        {
            List<LicenseLimitationId> used_limits = new List<LicenseLimitationId>();

            // Walks the defined members of the enum, not the 0 to 595 range that Init probes, and
            // keeps those whose global value is positive.
            Array limitMembers = Enum.GetValues(typeof(LicenseLimitationId));
            foreach (var it in limitMembers)
            {
                LicenseLimitationId member = (LicenseLimitationId)it;

                if (GetLimitation(member, false, false) > 0)
                {
                    used_limits.Add(member);
                }
            }

            return used_limits;
        }

        public static Dictionary<LicenseLimitationId, int> GetLimitationValues(Collection<LicenseLimitationId> limitations)
        {
            return GetLimitationValues(limitations, false);
        }

        public static Dictionary<LicenseLimitationId, int> GetLimitationValues(Collection<LicenseLimitationId> limitations, bool showAdvertise)
        {
            // Null or empty input returns null. With no license, an empty dictionary sized to the
            // input is returned.
            if (limitations == null || limitations.Count == 0)
            {
                return null;
            }
            Dictionary<LicenseLimitationId, int> limitationValues = new Dictionary<LicenseLimitationId, int>(limitations.Count);
            if (_license != null)
            {
                foreach (LicenseLimitationId id in limitations)
                {
                    // Indexer assignment means a duplicate id in the input simply overwrites its
                    // entry.
                    limitationValues[id] = GetLimitationValue(id, showAdvertise);
                }
            }
            return limitationValues;
        }

        public static bool CheckLicenseChanged(Dictionary<LicenseLimitationId, int> limitations)
        {
            if (limitations == null || limitations.Count == 0)
            {
                return false;
            }
            // Returns true at the first stored value that differs from the current global read.
            // This is the same query GetLimitationValues uses when showAdvertise is false, so a
            // map taken earlier compares like for like.
            foreach (KeyValuePair<LicenseLimitationId, int> kvp in limitations)
            {
                if (kvp.Value != GetLimitation(kvp.Key, false, false))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsApplicationAllowed(EllemexApplicationId applicationId)
        {
            return _license != null && _license.IsApplicationStartable(applicationId);
        }

        public static EllemexApplicationVariant GetApplicationVariant()
        {
            if (_license != null)
            {
                EllemexApplicationId applicationId = EllemexApplicationId.ELLEMEX_APPLICATION_ID_UNKNOWN;
                EllemexApplicationVariant nav = EllemexApplicationVariant.UNDEFINED;
                // Only the variant filled in by GetApplicationId is returned; the id out value is
                // not.
                _license.GetApplicationId(ref applicationId, ref nav);
                return nav;
            }

            return EllemexApplicationVariant.UNDEFINED;
        }

        public static bool IsLimitationVisible(LicenseLimitationId id)
        {
            // Without a license every limitation counts as visible, which is the opposite of the
            // default the value queries use.
            return _license == null || _license.IsLimitationVisible(id);
        }

        public static bool IsTrialVersion()
        {
            if (_license != null)
            {
                ProductId productId = _license.GetProductId();
                // Trial only when the product id equals PROD_NDP365_TRY_TO_BUY; any other product
                // id, or no license, gives false.
                if (productId == ProductId.PROD_NDP365_TRY_TO_BUY)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// show button
        /// true: limitation is disabled, but activatable
        /// false: do not show
        /// </summary>
        public static bool IsShowUpgradeIcon(LicenseLimitationId id)
        {
            // All four must hold: a license exists, the UPDATE_AND_NO_ADVERTISE value is zero, the
            // global value is non-zero (Init's activatable fallback can supply this), and the
            // IS_HIDDEN query returns zero.
            if (_license != null
                && LicenseHelper.GetLimitation(id, (int)GetLimitation_Flag.UPDATE_AND_NO_ADVERTISE) == 0
                && LicenseHelper.GetLimitationGlobalValue(id, false) != 0
                && _license.GetLimitation(id, GetLimitation_Flag.IS_HIDDEN) == 0)
            {
                return true;
            }
            return false;
        }

        public static bool RequireUpgrade()
        {
            if (_license == null)
            {
                return false;
            }
            // Uses the license's single-argument GetLimitation overload; any non-zero result means
            // an upgrade is required.
            return _license.GetLimitation(LicenseLimitationId.ELLEMEX_LIMITATION_ID_ACCESS_UNAUTHORIZED_FEATURE) != 0;
        }

        public static string GetProductName()
        {
            if (_license != null)
            {
                return _license.GetProductName();
            }
            return String.Empty;
        }

        /// <summary>
        /// Gets the status of ELLEMEX 365.
        /// </summary>
        /// <returns>status of ELLEMEX365</returns>
        public static EnumEllemex365State GetEllemex365State(IntPtr hwndParent, ref Int32 remainingdays)
        {
            if (_license != null)
            {
                // remainingdays is passed by ref and is left as the caller gave it when there is
                // no license.
                return _license.GetEllemex365State(hwndParent, ref remainingdays);
            }
            return EnumEllemex365State.NONE;
        }
    }
}

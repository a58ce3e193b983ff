/*
 * Reads two kinds of settings from the Windows registry. The first is a usage-statistics switch
 * under the local-machine hive, read through a generic typed reader. The second is the UI language
 * for the current user. For the language, a generation-specific shared key is tried first, then a
 * generation-less shared key, and finally the thread's current UI culture.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;
using System.Globalization;
using EvdaZa.Helper;

namespace ObvoRio.Helper
{
    public static class RegistryHelper
    {
        private static readonly string usageStatisticsPath = @"Software\Ellemex\Ellemex 10\Shared";
        private static readonly string UsageStatisticskey = "SendUsageStatistics";
        public static bool IsEnableUsageStatistics
        {
            get
            {
                int usageStatisticsFlag;
                // The flag is read from LocalMachine. A missing key or value, a value that is not
                // an int, or zero all mean disabled, and any positive value means enabled.
                if (ReadFromRegistry(Registry.LocalMachine, usageStatisticsPath, UsageStatisticskey, out usageStatisticsFlag))
                    return usageStatisticsFlag > 0;
                return false;
            }
        }

        /// <summary>
        /// Returns true only when the key exists and the stored value's runtime type is exactly T.
        /// A string value requested as int therefore gives false with value left at default(T).
        /// Exceptions, such as a denied open, are logged and also give false.
        /// </summary>
        private static bool ReadFromRegistry<T>(RegistryKey root, string path, string attr, out T value)
        {
            value = default(T);
            try
            {
                using (RegistryKey key = root.OpenSubKey(path))
                {
                    if (key != null)
                    {
                        object data = key.GetValue(attr);
                        if (data is T)
                        {
                            value = (T)data;
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
                return false;
            }
            return false;
        }

        /// <summary>
        /// The specific generation is tried first and generation 0 second. A null from either,
        /// whether from a missing key or a swallowed exception, moves on to the next source. The
        /// outer catch returns null.
        /// </summary>
        public static CultureInfo GetDefaultEllemexLanguage()
        {
            try
            {
                CultureInfo defaultInfo = null;
                defaultInfo = GetLanguageByGeneration(2020);
                if (defaultInfo == null)
                {
                    defaultInfo = GetLanguageByGeneration(0);
                    if (defaultInfo == null)
                    {
                        defaultInfo = CultureInfo.CurrentUICulture;
                    }
                }
                return defaultInfo;
            }
            catch (Exception ex)
            {
                Trace.TraceInformation(ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// A positive generationID is inserted twice into a versioned key path. Zero or a negative
        /// value uses the generation-less shared key.
        /// </summary>
        public static CultureInfo GetLanguageByGeneration(int generationID)
        {
            string refPath = "";
            if (generationID > 0)
            {
                refPath = "Software\\Ellemex\\Ellemex " + generationID + "\\Ellemex" + generationID + "Suite\\Shared";
            }
            else
            {
                refPath = "Software\\Ellemex\\Shared";
            }
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(refPath))
                {
                    if (key != null)
                    {
                        // If either value is missing, GetValue returns null and ToString throws.
                        // The catch below then logs it and the method returns null, so a partly
                        // filled key counts as absent.
                        string disableMUI = key.GetValue("DisableMUI").ToString();
                        string familyLanguage = key.GetValue("FamilyLanguage").ToString();
                        CultureInfo cultureInfo;
                        // DisableMUI "0" follows the current UI culture. Any other value builds
                        // the culture from FamilyLanguage, and an unknown culture name throws into
                        // the same catch, which gives null.
                        if (disableMUI == "0")
                        {
                            cultureInfo = CultureInfo.CurrentUICulture;
                        }
                        else
                        {
                            cultureInfo = new CultureInfo(familyLanguage);
                        }
                        return cultureInfo;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceInformation(ex.ToString());
            }
            return null;
        }
    }
}

/*
 * Declares Unicode P/Invoke entry points in LicenseWrap.dll; the compiler fills in License_Check's
 * -1 defaults at each call site, so callers can pass only the IDs they need.
 */
using System;
using System.Runtime.InteropServices;

namespace TorsaLia
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public class EllemexLicenseWrap
    {
        [DllImport("LicenseWrap.dll", CharSet = CharSet.Unicode)]
        internal extern static bool License_Check(Int32 appId = -1, Int32 limitationId = -1);


        [DllImport("LicenseWrap.dll", CharSet = CharSet.Unicode)]
        internal extern static bool License_CheckUpdate(Int32 appId, bool bForceUpdate);

        [DllImport("LicenseWrap.dll", CharSet = CharSet.Unicode)]
        internal extern static Int32 License_CheckBranding(Int32 appId);

    }
}

/*
 * Reports whether the Desktop Window Manager API exists on the system and, only in that case,
 * whether desktop composition is turned on. The result of the probe is cached after the first
 * check.
 */
using System;

namespace ObvoRio
{
    public static class DwmHelper
    {
        static bool? isDwmApiSupported = null;
        public static bool IsDwmApiSupported
        {
            get
            {
                if (isDwmApiSupported == null)
                {
                    // Set to false before probing, so a missing DLL or a missing export leaves a
                    // cached false.
                    isDwmApiSupported = false;
                    IntPtr hMod = NativeMethods.LoadLibrary("dwmapi.dll");
                    if (hMod != IntPtr.Zero)
                    {
                        IntPtr proc = NativeMethods.GetProcAddress(hMod, "DwmIsCompositionEnabled");
                        isDwmApiSupported = (proc != IntPtr.Zero);
                        NativeMethods.FreeLibrary(hMod);
                        hMod = IntPtr.Zero;
                    }
                }

                return isDwmApiSupported.Value;
            }
        }

        public static bool IsCompositionEnabled
        {
            get
            {
                // Keeps the DwmIsCompositionEnabled P/Invoke from running on systems where
                // dwmapi.dll or that export is absent, because it could not bind there.
                if (!IsDwmApiSupported)
                    return false;

                bool enabled = false;
                NativeMethods.DwmIsCompositionEnabled(out enabled);
                return enabled;
            }
        }
    }
}

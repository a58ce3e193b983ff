/*
 * Reads the screen's horizontal DPI once and uses it to convert between device-independent units
 * (1/96 inch) and physical pixels.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;

namespace ObvoRio
{
    public static class DpiHelpers
    {
        static int dpi = 0;
        static int normalDPI = 96;

        public static int DPI
        {
            get
            {
                // Zero means the DPI has not been read yet. The screen device context from GetDC
                // on a null window is released right after the read.
                if (dpi == 0)
                {
                    HandleRef hWndDC = new HandleRef(null, IntPtr.Zero);
                    HandleRef hDC = new HandleRef(null, NativeMethods.GetDC(hWndDC));
                    dpi = NativeMethods.GetDeviceCaps(hDC, 88/*LOGPIXELSX*/);
                    NativeMethods.ReleaseDC(hWndDC, hDC);
                }
                return dpi;
            }
        }

        public static int ConvertDIUToPixel(double diu)
        {
            // The result is truncated toward zero: at 144 DPI, 100.5 DIU gives 150.75, and 150
            // pixels is returned.
            return (int)(diu * DPI / 96);
        }

        public static double ConvertPixelToDIU(int pixels)
        {
            return (double)(pixels * 96) / DPI;
        }

        public static Point ConvertPixelToDIU(Point pixel)
        {
            // Each coordinate is cast to int before conversion, so fractional pixel positions are
            // dropped.
            return new Point(
                                DpiHelpers.ConvertPixelToDIU((int)pixel.X),
                                DpiHelpers.ConvertPixelToDIU((int)pixel.Y));
        }

        public static bool IsNormalDPI
        {
            get
            {
                return normalDPI == DPI;
            }
        }
    }
}

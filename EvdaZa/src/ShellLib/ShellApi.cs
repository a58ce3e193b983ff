using System;
using System.Runtime.InteropServices;

namespace EvdaZa.ShellLib
{
    internal static class ShellApi
    {
        [DllImport("shell32.dll")]
        public static extern Int32 SHGetMalloc(out IntPtr hObject);

        [DllImport("shell32.dll")]
        public static extern Int32 SHGetDesktopFolder(out IntPtr ppshf);
    }
}

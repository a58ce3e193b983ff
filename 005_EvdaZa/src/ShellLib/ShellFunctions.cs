using System;
using System.Runtime.InteropServices;

namespace EvdaZa.ShellLib
{
    internal static class ShellFunctions
    {
        public static IMalloc GetMalloc()
        {
            IntPtr ppMalloc;
            ShellApi.SHGetMalloc(out ppMalloc);

            return (IMalloc)Marshal.GetTypedObjectForIUnknown(ppMalloc, typeof(IMalloc));
        }

        public static IShellFolder GetDesktopFolder()
        {
            IntPtr ppshf;
            ShellApi.SHGetDesktopFolder(out ppshf);

            return (IShellFolder)Marshal.GetTypedObjectForIUnknown(ppshf, typeof(IShellFolder));
        }

    }
}

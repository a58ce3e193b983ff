/*
 * Obtains the shell's memory allocator and desktop folder as typed COM objects. Each method takes
 * the raw interface pointer from ShellApi and wraps it in a runtime-callable wrapper. It then
 * releases the raw pointer's reference, because the wrapper holds its own.
 */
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

            IMalloc malloc = (IMalloc)Marshal.GetTypedObjectForIUnknown(ppMalloc, typeof(IMalloc));
            Marshal.Release(ppMalloc);
            return malloc;
        }

        public static IShellFolder GetDesktopFolder()
        {
            IntPtr ppshf;
            ShellApi.SHGetDesktopFolder(out ppshf);

            IShellFolder shellFolder = (IShellFolder)Marshal.GetTypedObjectForIUnknown(ppshf, typeof(IShellFolder));
            Marshal.Release(ppshf);
            return shellFolder;
        }

    }
}

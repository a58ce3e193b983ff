/*
 * Ejects the medium of a drive through Win32: the drive's volume device is opened with CreateFile
 * and sent the storage eject control code with DeviceIoControl.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace ObvoRio.Helper
{
    /// <summary>
    /// Opens the tray of an optical drive.
    /// </summary>
    public static class EjectMedia
    {
        /// <summary>
        /// Win32 access, share, creation and control-code values for the two calls below.
        /// </summary>
        private const uint GENERIC_READ = 0x80000000;
        private const uint FILE_SHARE_READ = 0x1;
        private const uint FILE_SHARE_WRITE = 0x2;
        private const uint OPEN_EXISTING = 3;
        private const uint IOCTL_STORAGE_EJECT_MEDIA = 0x2D4808;

        /// <summary>
        /// SetLastError lets Eject read the failure code through Marshal.GetLastWin32Error; the
        /// SafeFileHandle closes the device handle when disposed.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern SafeFileHandle CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeviceIoControl(SafeFileHandle device, uint ioControlCode, IntPtr inBuffer, uint inBufferSize, IntPtr outBuffer, uint outBufferSize, out uint bytesReturned, IntPtr overlapped);

        /// <summary>
        /// Ejects the medium of the drive that holds <paramref name="path"/> (e.g. "D:\" or a
        /// folder on it). Returns false, and traces why, if the drive can't be opened or refuses.
        /// </summary>
        public static bool Eject(string path)
        {
            // An empty path also throws ArgumentNullException, not ArgumentException.
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }

            // Example: D:\Movies gives the root D:\, trimmed to D:, so the device opened is
            // \\.\D:; a relative path is first resolved against the current directory.
            string drive = Path.GetPathRoot(Path.GetFullPath(path)).TrimEnd('\\');
            using (SafeFileHandle handle = CreateFile(@"\\.\" + drive, GENERIC_READ, FILE_SHARE_READ | FILE_SHARE_WRITE, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero))
            {
                uint bytesReturned;
                // With an invalid handle the control call is skipped, so the traced error is the
                // one CreateFile left; otherwise it is DeviceIoControl's. The eject request needs
                // no input or output buffer.
                if (handle.IsInvalid ||
                    !DeviceIoControl(handle, IOCTL_STORAGE_EJECT_MEDIA, IntPtr.Zero, 0, IntPtr.Zero, 0, out bytesReturned, IntPtr.Zero))
                {
                    Trace.TraceWarning("Eject of " + drive + " failed: " + new Win32Exception(Marshal.GetLastWin32Error()).Message);
                    return false;
                }
            }

            return true;
        }
    }
}

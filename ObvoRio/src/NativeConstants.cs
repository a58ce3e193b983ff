/*
 * Win32 constants passed to NativeMethods.SystemParametersInfo.
 */
namespace ObvoRio
{
    internal static class NativeConstants
    {
        public const int SPI_GETSCREENSAVERRUNNING = 0x0072;
    }
}

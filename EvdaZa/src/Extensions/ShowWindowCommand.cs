/*
 * Window show commands matching the Win32 ShowWindow values; some names share a value, such as
 * Normal and ShowNormal.
 */
namespace EvdaZa.Extensions
{
    public enum ShowWindowCommand
    {
        Hide = 0,
        ShowNormal = 1,
        Normal = 1,
        ShowMinimized = 2,
        ShowMaximized = 3,
        Maximize = 3,
        ShowNoActivate = 4,
        Show = 5,
        Minimize = 6,
        ShowMinNoActive = 7,
        ShowNa = 8,
        Restore = 9,
        ShowDefault = 10,
        ForceMinimize = 11
    }
}

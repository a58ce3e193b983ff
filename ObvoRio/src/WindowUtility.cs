/*
 * Declares two enums for native Windows calls: GeoClass holds geographic location classes, and
 * SpecialFolder mirrors the shell's CSIDL folder identifiers.
 */
using System;
using System.Windows.Markup;
using System.Windows;

using HANDLE = System.IntPtr;

namespace ObvoRio
{
    public enum GeoClass
    {
        None = 0,
        Nation = 16,
        Region = 14,
    }

    public enum SpecialFolder
    {
        CSIDL_DESKTOP = 0,
        CSIDL_INTERNET = 1,
        CSIDL_PROGRAMS = 2,
        CSIDL_CONTROLS = 3,
        CSIDL_PRINTERS = 4,
        CSIDL_PERSONAL = 5,
        CSIDL_FAVORITES = 6,
        CSIDL_STARTUP = 7,
        CSIDL_RECENT = 8,
        CSIDL_SENDTO = 9,
        CSIDL_BITBUCKET = 10,
        CSIDL_STARTMENU = 11,
        /// <summary>
        /// Shares the value 5 with CSIDL_PERSONAL, so both names stand for the same value.
        /// Converting 5 back to a name may give either one.
        /// </summary>
        CSIDL_MYDOCUMENTS = 5,
        CSIDL_MYMUSIC = 13,
        CSIDL_MYVIDEO = 14,
        CSIDL_DESKTOPDIRECTORY = 16,
        CSIDL_DRIVES = 17,
        CSIDL_NETWORK = 18,
        CSIDL_NETHOOD = 19,
        CSIDL_FONTS = 20,
        CSIDL_TEMPLATES = 21,
        CSIDL_COMMON_STARTMENU = 22,
        CSIDL_COMMON_PROGRAMS = 23,
        CSIDL_COMMON_STARTUP = 24,
        CSIDL_COMMON_DESKTOPDIRECTORY = 25,
        CSIDL_APPDATA = 26,
        CSIDL_PRINTHOOD = 27,
        CSIDL_LOCAL_APPDATA = 28,
        /// <summary>
        /// Values are written as sums: 29 + 17 = 46, 36 + 17 = 53, 37 + 17 = 54 and 38 + 17 = 55.
        /// </summary>
        CSIDL_COMMON_DOCUMENTS = 29 + 17, // my documents,
        CSIDL_COMMON_MUSIC = 36 + 17, // "my music" folder
        CSIDL_COMMON_PICTURES = 37 + 17, // "my pictures" folder
        CSIDL_COMMON_VIDEO = 38 + 17, // "my videos" folder
    }
}

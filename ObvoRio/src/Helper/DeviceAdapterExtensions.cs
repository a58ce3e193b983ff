/*
 * Holds helper conversions for drive and disc enums: a filter that admits only CD-ROM drives, and
 * mappings from the interop media and application types to the local enums by numeric value.
 */
using System;
using System.IO;
using System.Diagnostics;
using AppFormatCOM.Interop;

namespace ObvoRio.Helper
{
    internal static class DeviceAdapterExtensions
    {
        public static bool IsDriveTypeSupported(this DriveType type)
        {
            return type == DriveType.CDRom;
        }

        /// <summary>
        /// The interop value maps to the member with the same number. A number with no
        /// DiscMediaType member raises a Trace.Fail assertion and yields Unknown, instead of
        /// producing an undefined enum value.
        /// </summary>
        public static DiscMediaType Convert(this MediaTypes value)
        {
            if (!Enum.IsDefined(typeof(DiscMediaType), (int)value))
            {
                Trace.Fail("Unsupported media type");
                return DiscMediaType.Unknown;
            }

            return (DiscMediaType)value;
        }

        /// <summary>
        /// Uses the same numeric mapping, and an undefined number falls back to
        /// ApplicationType.Unknown.
        /// </summary>
        public static ApplicationType Convert(this AppTypes value)
        {
            if (!Enum.IsDefined(typeof(ApplicationType), (int)value))
            {
                Trace.Fail("Unsupported application type");
                return ApplicationType.Unknown;
            }

            return (ApplicationType)value;
        }
    }
}

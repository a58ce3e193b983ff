/*
 * Describes the disc found at a drive or path: its application type, the directory where that type
 * was detected, and the volume label. DetectDiscInfo asks
 * MelmeVel.MelmeVelProxy.Ellemex_GetDiscType for a type, and when that yields Unknown it retries
 * on the parent directory, for at most three locations in all. Both constructors run detection
 * first and then set Title only when the drive is ready.
 */
using System;
using System.IO;
using ObvoRio.Extensions;
using EvdaZa.Helper;

namespace ObvoRio.Helper
{
    public class DiscInfo
    {
        /// <summary>
        /// The label is read only from a ready drive, so Title stays null for an empty drive.
        /// </summary>
        public DiscInfo(DriveInfo driveInfo)
        {
            if (null == driveInfo)
	        {
	            throw new ArgumentNullException("driveInfo");
	        }

            this.DetectDiscInfo(driveInfo.Name);

            if (driveInfo.IsReady)
            {
                this.Title = driveInfo.VolumeLabel;
            }
        }

        /// <summary>
        /// Works for arbitrary folder paths as well as drive names. A null location throws from
        /// DetectDiscInfo before any drive lookup.
        /// </summary>
        public DiscInfo(string location)
        {
            this.DetectDiscInfo(location);

            DriveInfo driveInfo = null;
            try
            {
                driveInfo = new DriveInfo(location);
            }
            catch (ArgumentException)
            {
                // when the drive is not a drive, this is thrown, do nothing
            }

            // Leaves Title null when the location is not a drive or the drive is not ready.
            if (null != driveInfo && driveInfo.IsReady)
            {
                this.Title = driveInfo.VolumeLabel;
            }
        }

        /// <summary>
        /// DiscPath starts as the given location and stays there when no type is found. When
        /// detection fails with an exception, the exception is traced, and ApplicationType keeps
        /// whatever the last attempt set.
        /// </summary>
        private void DetectDiscInfo(string location)
        {
            if (null == location)
            {
                throw new ArgumentNullException("location");
            }

            this.DiscPath = location;

            try
            {
                // Climbs at most two levels. For example, "D:\VIDEO_TS\SUB" is tried, then
                // "D:\VIDEO_TS", then "D:\", and the loop stops early at a root that has no
                // parent.
                for (int i = 0; i < 3; i++)
                {
                    // The trailing separator is removed from the location before the call, and the
                    // returned number is cast straight to ApplicationType.
                    this.ApplicationType = (ApplicationType)MelmeVel.MelmeVelProxy.Ellemex_GetDiscType(location.RemoveTrailingDirectorySeparator());

                    if (ApplicationType.Unknown != this.ApplicationType)
                    {
                        // During construction RootForApplication has not been set yet, so it
                        // becomes an empty string and DiscPath becomes the location where the type
                        // was found.
                        if(!string.IsNullOrEmpty(this.RootForApplication) &&
                            string.Compare(this.RootForApplication, ".", StringComparison.OrdinalIgnoreCase) != 0 &&
                            string.Compare(this.RootForApplication, "..", StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            this.RootForApplication = this.RootForApplication.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
                        }
                        else
                        {
                            this.RootForApplication = "";
                        }
                        // A non-empty root is joined onto the location where detection succeeded,
                        // not onto the original path.
                        this.DiscPath = Path.Combine(location, this.RootForApplication);
                        break;
                    }

                    DirectoryInfo di = new DirectoryInfo(location);
                    if (null == di.Parent)
                    {
                        break;
                    }
                    // The next attempt uses the full path of the parent directory.
                    location = di.Parent.FullName;
                }
            }
            catch (Exception e)
            {
                MHStackTrace.Instance.Trace(e);
            }
        }

        public ApplicationType ApplicationType { get; set; }
        public bool HasKaraokeInfo { get; set; }
        public DiscMediaType MediaType { get; set; }
        public string RootForApplication { get; set; }
        public bool UsesShortFileNames { get; set; }
        public string Title { get; set; }
        public string DiscPath { get; set; }
    }
}

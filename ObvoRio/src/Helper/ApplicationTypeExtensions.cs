/*
 * Classifies discs by their application type and data-disc status, through extension methods on
 * ApplicationType and DiscInfo.
 */
using ObvoRio.Helper;
namespace ObvoRio.Helper
{
    public static class ApplicationTypeExtensions
    {
        /// <summary>
        /// Returns true only for the DVD-Video variants, Blu-ray, VideoCD and SVCD; any other
        /// value, including Unknown, gives false.
        /// </summary>
        public static bool IsVideodisc(this ApplicationType value)
        {
            switch (value)
            {
                case ApplicationType.VideoDVD1:
                case ApplicationType.VideoDVD1v2:
                case ApplicationType.VideoDVD3:
                case ApplicationType.Blu_ray:
                case ApplicationType.VideoCD:
                case ApplicationType.SVCD:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Counts the two radio stream types as audio alongside CD_DA.
        /// </summary>
        public static bool IsAudioDisc(this ApplicationType value)
        {
            switch (value)
            {
                case ApplicationType.CD_DA:
                case ApplicationType.SHOUTcast_Radio:
                case ApplicationType.Internet_Radio_Station:
                    return true;

                default:
                    return false;
            }
        }

        public static bool IsDataDisc(this DiscInfo discInfo)
        {
            // A null DiscInfo gives false, and so does a disc whose media type is still Unknown
            // even when its application type is CD_ROM.
            return discInfo != null && discInfo.MediaType != DiscMediaType.Unknown && discInfo.ApplicationType == ApplicationType.CD_ROM;
        }
    }
}

/*
 * Gives each of eight video rendering modes a display label through a localizable resource key, in
 * the same order as PlayerRenderingMode.
 */
using EvdaZa.Helper;

namespace ObvoRio.Helper
{
    public enum DiscRenderingModeName
    {
        [LocalizableDescription("IDS_ORIGINALASPECTRATIO")]
        Stretch,

        [LocalizableDescription("IDS_NONLINEARSTRETCHTOFIT")]
        StretchNonlinear,

        [LocalizableDescription("IDS_LINEARSTRETCHTOFIT")]
        StretchFree,

        [LocalizableDescription("IDS_ZOOMTOFIT")]
        StretchAuto,

        /// <summary>
        /// Free, SourceSizeFlexible and SourceSizeFlexibleFree all use IDS_VIDEO_SIZE and so show
        /// the same label.
        /// </summary>
        [LocalizableDescription("IDS_VIDEO_SIZE")]
        Free,

        [LocalizableDescription("IDS_ORIGINALSIZE")]
        SourceSize,

        [LocalizableDescription("IDS_VIDEO_SIZE")]
        SourceSizeFlexible,

        [LocalizableDescription("IDS_VIDEO_SIZE")]
        SourceSizeFlexibleFree
    }
}

/*
 * Supplies tooltip resource keys for the same eight rendering modes in the same order as
 * DiscRenderingModeName, so a member has the same integer value in both enums.
 */
using EvdaZa.Helper;

namespace ObvoRio.Helper
{
    public enum DiscRenderingModeToolTip
	{
        [LocalizableDescription("IDS_TOOLTIP_VIDEO_FITVIDEO")]
		Stretch,

        [LocalizableDescription("IDS_TOOLTIP_VIDEO_NON_STRECHFIT")]
		StretchNonlinear,

        [LocalizableDescription("IDS_TOOLTIP_VIDEO_STRECHFIT")]
		StretchFree,

        [LocalizableDescription("IDS_TOOLTIP_VIDEO_ZOOMFIT")]
		StretchAuto,

        /// <summary>
        /// Free and the two flexible source-size modes reuse IDS_VIDEO_SIZE, the same key
        /// DiscRenderingModeName gives them.
        /// </summary>
        [LocalizableDescription("IDS_VIDEO_SIZE")]
		Free,

        [LocalizableDescription("IDS_TOOLTIP_VIDEO_ORIGINALSIZE")]
		SourceSize,

        [LocalizableDescription("IDS_VIDEO_SIZE")]
		SourceSizeFlexible,

        [LocalizableDescription("IDS_VIDEO_SIZE")]
		SourceSizeFlexibleFree
	}
}

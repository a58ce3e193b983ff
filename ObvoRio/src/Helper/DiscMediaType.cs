/*
 * Classifies media sources and disc types in numbered blocks per family: 0 to 3 for non-disc
 * sources, from 8 for CD, 16 for DVD, 64 for BD and 80 for HD DVD.
 */
namespace ObvoRio.Helper
{
    public enum DiscMediaType
    {
        Unknown = 0,
        Local = 1,
        Removable = 2,
        NetShare = 3,

        /// <summary>
        /// Unnumbered members count up from the last explicit value, so CD_R = 9, DVD_Plus_R = 27
        /// and BD_RE = 67.
        /// </summary>
        CD_ROM = 8,
        CD_R,
        CD_RW,

        DVD_ROM = 16,
        DVD_Dash_R,
        DVD_RAM,
        DVD_Dash_RW_Restrict,
        DVD_Dash_RW_seq,
        DVD_Dash_R_DL_seq,
        DVD_Dash_R_DL_lj,
        DVD_Dash_RW_DL,
        DVD_R_Download,
        DVD_Plus_RW = 26,
        DVD_Plus_R,
        DVD_Plus_R_DL = 43,

        BD_ROM = 64,
        BD_R_SRM,
        BD_R_RRM,
        BD_RE,

        HDDVD_ROM = 80,
        HDDVD_R,
        HDDVD_RAM,
        HDDVD_RW,
        HDDVD_R_DL = 88,
        HDDVD_RW_DL = 90,

    }
}

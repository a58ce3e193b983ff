namespace ObvoRio.Helper
{
    public enum ApplicationType : int
    {
        Unknown = 0,
        CD_DA = 1,
        CD_ROM = 2,
        CD_MixedMode,
        CD_Extra,
        VCD = 9,
        SVCD,
        DVD_Video,
        DVD_Audio = 12,
        DVD_Dash_VR = 13,
        DVD_Plus_VR = 14,
        SACD=15,
        BDAV = 16,
        AVCREC = 17,
        AVCHD = 18,

        BDROM = 19,
        HDDVD = 20,

        // Names read by ApplicationTypeExtensions: the disc formats above under other names
        // (the two DVD versions taken as the DVD-VR formats), and two radio sources that are not discs.
        VideoDVD1 = DVD_Video,
        VideoDVD1v2 = DVD_Dash_VR,
        VideoDVD3 = DVD_Plus_VR,
        Blu_ray = BDROM,
        VideoCD = VCD,
        SHOUTcast_Radio = 21,
        Internet_Radio_Station = 22,
    }
}

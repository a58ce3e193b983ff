namespace PlaybackLibrary
{
    public enum MediaDiscType
    {
        //! <summary>Disc type is unknown.</summary>
        Unknown,

        //! <summary>Folder or hard drive.</summary>
        Folder,

        //! <summary>Audio CD.</summary>
        CD,

        //! <summary>Video CD.</summary>
        VCD,

        //! <summary>Super Video CD.</summary>
        SVCD,

        //! <summary>Super Audio CD.</summary>
        SACD,

        //! <summary>DVD Video.</summary>
        DVDVideo,

        //! <summary>DVD Audio.</summary>
        DVDAudio,

        //! <summary>Video Recording mode - DVD-RAM, DVD-RW, or DVD-R.</summary>
        DVDDashVR,

        //! <summary>Video Recording mode - DVD+RW or DVD+R.</summary>
        DVDPlusVR,

        //! <summary>Blu-ray Disc Audio/Visual format.</summary>
        BDAV,

        //! <summary>Blu-ray Disc Read-Only Format.</summary>
        BDRom,

        //! <summary>AVCREC format.</summary>
        AVCREC,

        //! <summary>AVCHD format.</summary>
        AVCHD,

        //! <summary>HD DVD.</summary>
        HDDVD,

        //! <summary>Blu-ray Disc with advanced content.</summary>
        BDAdvancedContent,

        // The names parts 003 and 004 read; an existing member of the same meaning gives the value.
        UNKNOWN = Unknown,
        Undefined = Unknown,
        Fd = Folder,
        CDDA = CD,
        Vc = VCD,
        D = DVDVideo,
        DVDVIDEO = DVDVideo,
        DVDAUDIO = DVDAudio,
        DVDMINUSVR = DVDDashVR,
        DVDPLUSVR = DVDPlusVR,
        BD = BDRom,
        BDROM = BDRom,
        BD25 = BDRom,
        BD50 = BDRom,
        BD100 = BDRom
    }
}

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
        AVCHD
    }
}

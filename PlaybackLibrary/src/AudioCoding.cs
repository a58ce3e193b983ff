namespace PlaybackLibrary
{
    public enum AudioCoding
    {
        //! <summary>Any audio coding.</summary>
        Any,

        //! <summary>A mpeg encoded audio stream (e.g. MP3).</summary>
        MPEG,

        //! <summary>Dolby Digital AC3.</summary>
        AC3,

        //! <summary>A AMR encoded audio stream.</summary>
        AMR,

        //! <summary>An uncompressed linear PCM audio stream (e.g. WAV).</summary>
        PCM,

        //! <summary>An AAC encoded audio stream.</summary>
        AAC,

        //! <summary>Remixable audio coding.</summary>
        Remix,

        //! <summary>High definition audio (HDMI and HDA).</summary>
        HDA,

        //! <summary>Linear PCM (DVD-, BD-).</summary>
        LPCM = 9,

        //! <summary>Vorbis audio (OGG).</summary>
        VORBIS,

        //! <summary>Adapted PCM audio stream.</summary>
        ADPCM = 12,

        //! <summary>An MPEG2 audio stream.</summary>
        MPEG2,

        //! <summary>An MPEG3 audio stream.</summary>
        MPEG3,

        //! <summary>Monkeys Audio (APE).</summary>
        APE,

        //! <summary>MPEG4 SLS.</summary>
        SLS,

        //! <summary>Lossless AC3.</summary>
        AC3Lossless,

        //! <summary>AC3Plus.</summary>
        AC3Plus,

        //! <summary>Sony/Philips SPDIF over PCM.</summary>
        SPDIF,

        //! <summary>Sony/Philips SPDIF over HDMI.</summary>
        HDMI,

        //! <summary>Unknown.</summary>
        Unknown
    }
}

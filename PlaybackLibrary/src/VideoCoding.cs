namespace PlaybackLibrary
{
    public enum VideoCoding
    {
        //! <summary>Any video coding.</summary>
        Any,

        //! <summary>An uncompressed video data stream.</summary>
        Uncompressed,

        //! <summary>An MPEG-1 based video stream.</summary>
        MPEG1,

        //! <summary>An MPEG-2 elementary video stream.</summary>
        MPEG2,

        //! <summary>An MPEG-4 based video stream (e.g. mp4 file with simple profile).</summary>
        MPEG4_SP,

        //! <summary>An MPEG-4 based video stream (e.g. mp4 file with advanced profile).</summary>
        MPEG4_ASP,

        //! <summary>An H.261 coded video stream (Videoconferencing).</summary>
        H261,

        //! <summary>An H.263 coded video stream (Videoconferencing).</summary>
        H263,

        //! <summary>An H.263+ coded video stream (Videoconferencing based on H.263).</summary>
        H263_SORENSSON,

        //! <summary>An H.264/AVC coded video stream.</summary>
        AVC_H264,

        //! <summary>SMPTE VC-1.</summary>
        VC1,

        //! <summary>Microsoft® Windows Media Video.</summary>
        WMV9
    }
}

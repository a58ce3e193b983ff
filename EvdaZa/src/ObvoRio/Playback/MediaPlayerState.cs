namespace ObvoRio.Playback
{
    /// <summary>
    /// This enumeration defines the available states of the MediaPlayer class
    /// </summary>
    [System.CLSCompliant(true)]
    public enum MediaPlayerState
    {
        /// <summary>
        /// The MediaPlayer is stopped
        /// </summary>
        Stop,

        /// <summary>
        /// The MediaPlayer is currently starting
        /// </summary>
        Starting,

        /// <summary>
        /// The MediaPlayer is playing media
        /// </summary>
        Play,

        /// <summary>
        /// The MediaPlayer is paused
        /// </summary>
        Pause,

        /// <summary>
        /// An Error has occured
        /// </summary>
        Error,

        /// <summary>
        /// State of the MediaPlayer is unknown
        /// </summary>
        Unknown,

        /// <summary>
        /// State value is irrelevant
        /// </summary>
        Irrelevant,

        /// <summary>
        /// The MediaPlayer is in Terminating state
        /// </summary>
        Terminate,

        // The names parts 003 and 004 read; an existing member of the same meaning gives the value.
        Stopped = Stop,
        Playing = Play,
        Paused = Pause,
        Pausing = Pause,
        Undefined = Unknown,
        NOT_USED = Irrelevant,
        Terminated = Terminate,
        NoMedia,
        Ended,
        WindowClosed,
        NOT_READY,

        // A file is loading or buffering while the player starts; once stopped it is ready for the next item.
        Loading = Starting,
        Buffering = Starting,
        Ready = Stop,
    }
}

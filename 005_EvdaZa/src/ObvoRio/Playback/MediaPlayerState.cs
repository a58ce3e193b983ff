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
        Terminate
    }
}

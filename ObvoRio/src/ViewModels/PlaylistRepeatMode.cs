namespace ObvoRio.ViewModels
{
    /// <summary>
    /// PlayList Repeat mode
    /// </summary>
    public enum PlaylistRepeatMode
    {
        /// <summary>
        /// No repeat.
        /// </summary>
        None = 0,

        /// <summary>
        /// Only the current item.
        /// </summary>
        SingleFile,

        /// <summary>
        /// The whole play list.
        /// </summary>
        All
    }
}

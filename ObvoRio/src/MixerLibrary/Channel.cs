namespace ObvoRio.MixerLibrary
{
    /// <summary>
    /// Enumeration of mixer enabled sides.
    /// </summary>
    public enum Channel
    {
        /// <summary>
        /// Mode which changes both sides.
        /// </summary>
        Uniform,
        /// <summary>
        /// Left side.
        /// </summary>
        Left,
        /// <summary>
        /// Right side.
        /// </summary>
        Right,
        /// <summary>
        /// First channel of mixer.
        /// </summary>
        Channel_1 = 1,
        /// <summary>
        /// Second channel of mixer.
        /// </summary>
        Channel_2 = 2,
        /// <summary>
        /// Third channel of mixer.
        /// </summary>
        Channel_3 = 3,
        /// <summary>
        /// Fourth channel of mixer.
        /// </summary>
        Channel_4 = 4
    }
}

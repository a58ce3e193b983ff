namespace ObvoRio
{
    /// <summary>
    /// GA event label
    /// </summary>
    public static class Labels
    {
        /// <summary>
        /// GA event label
        /// </summary>
        public const string General = "General";
    }
}

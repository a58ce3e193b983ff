namespace ObvoRio
{
    /// <summary>
    /// The GA tab screen names
    /// </summary>
    public static class GAScreens
    {
        /// <summary>
        /// Main screen
        /// </summary>
        public const string MainScreen = "Main screen";
    }
}

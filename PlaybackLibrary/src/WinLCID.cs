namespace PlaybackLibrary
{
    /// <summary>
    /// Windows locale ids of the languages the player defaults to.
    /// </summary>
    internal static class WinLCID
    {
        public const int English_UnitedStates = Constants.defaultLanguageCode;
    }
}

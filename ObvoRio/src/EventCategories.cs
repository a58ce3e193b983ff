namespace ObvoRio
{
    /// <summary>
    /// Event categories
    /// </summary>
    public static class EventCategories
    {
        /// <summary>
        /// Level 1 action
        /// </summary>
        public const string LevelOne = "Level 1";

        /// <summary>
        /// Level 2 action
        /// </summary>
        public const string LevelTwo = "Level 2";

        /// <summary>
        /// Leave 3 action
        /// </summary>
        public const string LevelThree = "Level 3";
    }
}

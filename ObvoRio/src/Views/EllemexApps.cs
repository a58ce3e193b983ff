namespace ObvoRio.Views
{
    /// <summary>
    /// Ellemex's applications
    /// </summary>
    public enum EllemexApps
    {
        /// <summary>
        /// Ellemex Burning ROM
        /// </summary>
        NBR = 0,
        /// <summary>
        /// Ellemex Recode
        /// </summary>
        NR,
        /// <summary>
        /// Burn it up
        /// </summary>
        BIU,
        /// <summary>
        /// MuKa Builder
        /// </summary>
        MKV,
        /// <summary>
        /// Toddler it up
        /// </summary>
        TIU,
        /// <summary>
        /// Ellemex Score
        /// </summary>
        EllemexScore,
        /// <summary>
        /// Ellemex Auto Import update
        /// </summary>
        NAIU
    };
}

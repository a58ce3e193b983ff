namespace ObvoRio
{
    /// <summary>
    /// Ellemex DVD Player  tracking configuration.
    /// </summary>
    public static class ObvoRioTrack
    {
        /// <summary>
        /// ObvoRio ApplicationId for google track
        /// </summary>
        public const string AppTrackingId = "YOUR_TRACKING_ID";

        /// <summary>
        /// Ellemex DVD Player domain name for google track
        /// </summary>
        public const string Domain = "www.vendor.example";
    }
}

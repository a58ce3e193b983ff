using System;

namespace PlaybackLibrary
{
    /// <summary>
    /// Defines the events for the PlaybackControl class.
    /// </summary>
    internal class PlaybackEventArgs : EventArgs
    {
        #region Properties
        /// <summary>
        /// Gets or sets the eventParam.
        /// </summary>
        public PlaybackEventCode eventCode { get; set; }
        #endregion
    }
}

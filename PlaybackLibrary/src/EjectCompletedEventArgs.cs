/*
 * Carries the result of an eject to EjectCompleted handlers.
 */
using System;

namespace PlaybackLibrary
{
    public class EjectCompletedEventArgs : EventArgs
    {
        public bool IsSuccessful { get; set; }

        public bool ToBeContinued { get; set; }
    }
}

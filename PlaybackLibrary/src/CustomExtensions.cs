/*
 * Runs a session through AdvertisingSessionWrapper, either synchronously with a result code or
 * queued on SimpleTaskThreadPool.
 */
using System;
using System.Diagnostics;
using ObvoRio.Playback;
using EvdaZa;
using EvdaZa.Extensions;
using EvdaZa.Helper;

namespace PlaybackLibrary
{
    internal static class CustomExtensions
    {
        /// <summary>
        /// The session is created, given the retry action, then monitored with monitorAction, and
        /// disposed in every case. A TimeoutException becomes PatentActivationTimeout; any other
        /// exception reaches the caller.
        /// </summary>
        public static PlaybackErrorCode PatentActivation(Action prepareOnRetryAction, Action monitorAction)
        {
            try
            {
                using (AdvertisingSessionWrapper session = AdvertisingSessionWrapper.Create())
                {
                    session.PrepareOnRetry(prepareOnRetryAction)
                           .Monitor(monitorAction);
                    return PlaybackErrorCode.Success;
                }
            }
            catch (TimeoutException e)
            {
                Trace.TraceWarning("Timeout in AdvertisingSessionWrapper: {0}", e.ToString());
                return PlaybackErrorCode.PatentActivationTimeout;
            }
        }

        /// <summary>
        /// Returns at once, and the result code is discarded.
        /// </summary>
        public static void AsyncPatentActivation(Action prepareOnRetryAction, Action monitorAction)
        {
            SimpleTaskThreadPool.QueueUserWorkItem(() => PatentActivation(prepareOnRetryAction, monitorAction));
        }
    }
}

/*
 * Queues work on the .NET thread pool and keeps a shared counter of queued items whose callback
 * has not yet returned, raised before queuing and lowered after the callback.
 */
using System;
using System.Threading;
using System.Windows.Threading;
using System.Collections.Concurrent;

namespace EvdaZa.Helper
{
    public static class CustomThreadPool
    {
        private static int threadPoolCounter;

        public static bool QueueUserWorkItem(Action callback)
        {
            return QueueUserWorkItem(state => callback(), null);
        }

        public static bool QueueUserWorkItem(WaitCallback callback, object state)
        {

            // Raised before queuing, so the item is counted even before a pool thread picks it up.
            Interlocked.Increment(ref threadPoolCounter);
            return ThreadPool.QueueUserWorkItem(
                worker =>
                {
                    callback(worker);
                    Interlocked.Decrement(ref threadPoolCounter);
                },
                state);
        }
    }
}

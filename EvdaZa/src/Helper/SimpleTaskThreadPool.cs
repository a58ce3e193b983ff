/*
 * Wraps the .NET thread pool with a shutdown protocol built on static state guarded by one lock.
 * Each queued item raises a counter that drops when its callback returns. Once
 * WaitAllWorkItemFinishedOnClosing starts shutdown, new items are refused unless flagged as needed
 * at shutdown, and the caller polls in 200 ms steps until the counter reaches zero. The
 * manual-reset handle set at shutdown lets workers cut waits short through
 * WaitTimeoutOrAppClosing.
 */
using System;
using System.Threading;
using System.Windows.Threading;
using System.Collections.Concurrent;

namespace EvdaZa.Helper
{
    public static class SimpleTaskThreadPool
    {
        #region Fields

        public static readonly int WaitChunkTime = 200;
        public static readonly TimeSpan WaitChunkTimeSpan = new TimeSpan(0, 0, 0, 0, WaitChunkTime);
        private static object syncObject = new object();
        private static bool isApplicationClosing;
        private static int threadPoolCounter;
        /// <summary>
        /// Manual-reset, so once shutdown sets it, it stays signalled and every later wait on it
        /// returns at once.
        /// </summary>
        private static EventWaitHandle waitHandler = new EventWaitHandle(false, EventResetMode.ManualReset);

        #endregion

        #region Public methods

        public static bool QueueUserWorkItem(Action callback)
        {
            return QueueUserWorkItem(state => callback(), null);
        }

        public static bool QueueUserWorkItem(string threadName, Action callback)
        {
            return QueueUserWorkItem(state =>
            {
                Thread.CurrentThread.Name = threadName;
                callback();
            }, null);
        }

        /// <summary>
        /// Blocks the caller for up to timeoutMilliseconds while callback runs on a pool thread.
        /// The worker then waits on waitEnd until the caller releases it, so it disposes both
        /// events only after the caller is done with them. If queuing fails, the caller disposes
        /// them instead. The result says whether the item was queued, not whether it finished in
        /// time.
        /// </summary>
        public static bool WaitForUserWorkItem(string threadName, int timeoutMilliseconds, Action callback)
        {
            ManualResetEventSlim waitEvent = new ManualResetEventSlim();
            ManualResetEventSlim waitEnd = new ManualResetEventSlim();

            bool result =
                QueueUserWorkItem(
                    threadName,
                    () =>
                    {
                        callback();
                        waitEvent.Set();
                        waitEnd.Wait();
                        waitEvent.Dispose();
                        waitEnd.Dispose();
                    });

            if (result)
            {
                waitEvent.Wait(timeoutMilliseconds);
                waitEnd.Set();
                return result;
            }

            waitEvent.Dispose();
            waitEnd.Dispose();
            return result;
        }

        public static bool QueueUserWorkItem(string threadName, Action callback, bool isNeededAtShutdown)
        {
            return QueueUserWorkItem(state =>
            {
                Thread.CurrentThread.Name = threadName;
                callback();
            }, null, isNeededAtShutdown);
        }

        public static bool QueueUserWorkItem(WaitCallback callback, object state, bool isNeededAtShutdown)
        {
            lock (syncObject)
            {
                // Once shutdown has begun, only items flagged isNeededAtShutdown are accepted, and
                // the rest return false without running.
                if (isApplicationClosing && !isNeededAtShutdown)
                {
                    return false;
                }

                // The counter is raised under the same lock that checks the closing flag, so a
                // shutdown wait cannot read zero between that check and this increment.
                threadPoolCounter++;
                return ThreadPool.QueueUserWorkItem(
                    worker =>
                    {
                        callback(worker);
                        DecreaseThreadPoolCount();
                    },
                    state);
            }
        }

        public static bool QueueUserWorkItem(WaitCallback callback, object state)
        {
            return QueueUserWorkItem(callback, state, false);
        }

        private static void DecreaseThreadPoolCount()
        {
            lock (syncObject)
            {
                threadPoolCounter--;
            }
        }

        public static bool IsApplicationClosing
        {
            get
            {
                lock (syncObject)
                {
                    return isApplicationClosing;
                }
            }
            private set
            {
                lock (syncObject)
                {

                    isApplicationClosing = value;
                    if (isApplicationClosing)
                    {
                        waitHandler.Set();
                    }
                }
            }
        }

        private static bool IsWorkItemsFinished
        {
            get
            {
                lock (syncObject)
                {
                    return threadPoolCounter == 0;
                }
            }
        }
        /// <summary>
        /// -1 polls without limit. Any other value is a budget spent in 200 ms steps, so 500 allows
        /// three sleeps (500, 300, 100) and about 600 ms in all. Zero or any other negative value
        /// returns without waiting.
        /// </summary>
        public static void WaitAllWorkItemFinishedOnClosing(int waitMilliseconds)
        {
            IsApplicationClosing = true;

            if (waitMilliseconds == -1)
            {
                while (!IsWorkItemsFinished)
                {
                    Thread.Sleep(WaitChunkTime);
                }

                return;
            }

            while (waitMilliseconds > 0 && !IsWorkItemsFinished)
            {
                Thread.Sleep(WaitChunkTime);
                waitMilliseconds -= WaitChunkTime;
            }

        }

        /// <summary>
        /// Returns true when the full time elapsed and false when shutdown set the handle first.
        /// </summary>
        public static bool WaitTimeoutOrAppClosing(int waitMilliseconds)
        {
            bool result = waitHandler.WaitOne(waitMilliseconds);
            return !result;
        }


        /// <summary>
        /// Waits in 200 ms slices so that shutdown is noticed between them. Returns true for a null
        /// operation or one that completed or aborted, and false if shutdown began while it was
        /// still pending or executing.
        /// </summary>
        public static bool WaitDispatchOperationOrAppClosing(DispatcherOperation operation)
        {
            if (operation == null)
            {
                return true;
            }

            DispatcherOperationStatus status = DispatcherOperationStatus.Pending;

            do
            {
                status = operation.Wait(WaitChunkTimeSpan);
            } while (!IsApplicationClosing && status != DispatcherOperationStatus.Completed && status != DispatcherOperationStatus.Aborted);

            return status == DispatcherOperationStatus.Completed || status == DispatcherOperationStatus.Aborted;
        }

        #endregion
    }
}

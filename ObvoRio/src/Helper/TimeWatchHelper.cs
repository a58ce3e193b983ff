/*
 * Keeps named stopwatches in one lazily created shared instance. Start resets and restarts the
 * watch for an id, creating it on first use. Stop halts the watch and returns the elapsed time in
 * whole seconds.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace ObvoRio.Helper
{
    public class TimeWatchHelper
    {
        private static TimeWatchHelper instance = null;

        Dictionary<string, Stopwatch> watches = new Dictionary<string, Stopwatch>();

        public static TimeWatchHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TimeWatchHelper();
                }
                return instance;
            }
        }

        public void Start(string id)
        {
            Stopwatch watch = null;

            if (watches.ContainsKey(id))
            {
                watch = watches[id];
            }
            else
            {
                watch = new Stopwatch();
                watches.Add(id, watch);
            }

            if (watch != null)
            {
                watch.Reset();
                watch.Start();
            }
        }

        public long Stop(string id)
        {
            Stopwatch watch = null;
            if (watches.TryGetValue(id, out watch))
            {
                if (watch != null)
                {
                    watch.Stop();

                    // Integer division truncates, so 2500 ms returns 2. Anything under a second
                    // returns 0, the same as an unknown id.
                    return watch.ElapsedMilliseconds / 1000;
                }
            }
            return 0;
        }
    }
}

// Stand-in for NeGA, the maker's web-analytics tracker (GAnalyticsHelper).
// Nothing leaves this machine: the tracker keeps its session in memory and writes each event of a running
// session to the local trace only.
using System.Diagnostics;

namespace NeGA
{
    public class StartupInfo
    {
        public string TrackingId { get; set; }
        public string ClientId { get; set; }
        public string Domain { get; set; }
        public string AppName { get; set; }
        public int IntervalInMilliseconds { get; set; }
        public string AppVersion { get; set; }
        public int OneSessionCount { get; set; }
        public int TrackType { get; set; }
        public string Solution { get; set; }
        public string ProductName { get; set; }
        public int ProductNameCdIndex { get; set; }
    }

    public class TrackEvent
    {
        public string Screen { get; set; }
        public string Category { get; set; }
        public string Label { get; set; }
        public string Action { get; set; }
        internal int Value { get; set; }
    }

    public class TrackerManager
    {
        private readonly object sync = new object();
        private StartupInfo session;

        public void StartAnalyticsTrack(StartupInfo info)
        {
            lock (this.sync)
            {
                this.session = info;
            }
        }

        public void StopAnalyticsTrack()
        {
            lock (this.sync)
            {
                this.session = null;
            }
        }

        public void TrackEvent(string category, string action, string label, string screen, int value)
        {
            this.TrackItem(new TrackEvent { Category = category, Action = action, Label = label, Screen = screen, Value = value });
        }

        /// <summary>Traces the event of a running session; without a session it is dropped.</summary>
        public void TrackItem(TrackEvent item)
        {
            lock (this.sync)
            {
                if (this.session != null && item != null)
                {
                    Trace.WriteLine(string.Format("{0}: {1}/{2}/{3}/{4} = {5}", this.session.AppName, item.Screen, item.Category, item.Action, item.Label, item.Value), "NeGA");
                }
            }
        }
    }
}

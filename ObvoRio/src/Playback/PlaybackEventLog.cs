/*
 * Collects timestamp records for playback threads and writes them out as one debug trace report.
 * Each thread's lifecycle moments live in a PlaybackThreadEvents object, where an untouched
 * DateTime (MinValue) means the moment never happened. Extension methods derive setup, stop and
 * dispose durations and track the longest gap between back-buffer updates. PlaybackEventLog keeps
 * the records in a list guarded by locking on that list and measures every timestamp from its own
 * creation time. After the per-thread blocks it appends three summaries sorted by duration. Adding
 * and reporting are DEBUG-conditional, so without that symbol the calls compile to nothing and the
 * log stays empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;

namespace ObvoRio.Playback
{
    internal class PlaybackEventLog
    {
        /// <summary>
        /// Records are kept in the order they were added, and that order gives the index shown in
        /// the duration summaries. AddThread and TracePlaybackReport both lock on this list itself.
        /// </summary>
        private readonly List<PlaybackThreadEvents> eventLog = new List<PlaybackThreadEvents>();
        /// <summary>
        /// Origin for every reported time: an event 1.25 s after this moment prints as 1250.
        /// </summary>
        private readonly DateTime initializationTime = DateTime.Now;
        /// <summary>
        /// One value shared by all threads and printed in every thread's rendering section; it is
        /// written without taking the list lock. Until it is set it holds MinValue and prints as
        /// Not set.
        /// </summary>
        private DateTime lastClearSurface = new DateTime();

        /// <summary>
        /// The compiler drops calls to this method when DEBUG is not defined at the call site, so
        /// such builds record nothing. The record is stored by reference, so later changes to its
        /// timestamps still show in the report.
        /// </summary>
        [Conditional("DEBUG")]
        public void AddThread(PlaybackThreadEvents playbackEvent)
        {
            lock (eventLog)
            {
                eventLog.Add(playbackEvent);
            }
        }

        public void SetLastClearSurface(DateTime value)
        {
            lastClearSurface = value;
        }

        /// <summary>
        /// The whole report is built under the lock, so AddThread cannot change the list while it
        /// is enumerated. This covers the deferred LINQ sorting inside the summary methods. Tracing
        /// happens after the lock is released.
        /// </summary>
        [Conditional("DEBUG")]
        public void TracePlaybackReport()
        {
            StringBuilder report = new StringBuilder();
            lock (eventLog)
            {
                foreach (PlaybackThreadEvents events in eventLog)
                {
                    report.Append(GenerateReport(events));
                }

                // The summaries follow all per-thread blocks, in stop, setup, dispose order.
                report.Append(PlaybackStopReport(eventLog));
                report.Append(PlaybackSetupReport(eventLog));
                report.Append(PlaybackDisposeReport(eventLog));
            }

            Trace.TraceInformation(report.ToString());
        }

        /// <summary>
        /// Builds one thread's block of titled sections. Unset timestamps come out negative
        /// relative to initializationTime and print as Not set.
        /// </summary>
        private string GenerateReport(PlaybackThreadEvents events)
        {
            string report = string.Empty;

            report += FormatIdentifier("Id", events.Identifier, events.SourceType);

            report += FormatTitle("Start report");
            report += FormatEventEntry("SetupStarted", FromStart(events.SetupStarted));
            report += FormatEventEntry("SetupFinished", FromStart(events.SetupFinished));
            report += FormatEventEntry("PlayCalled", FromStart(events.PlayCalled));
            report += FormatEventEntry("DispatcherRunCalled", FromStart(events.DispatcherRunCalled));

            report += FormatTitle("Stop report");
            report += FormatEventEntry("BeginDisposeCalled", FromStart(events.BeginDisposeCalled));
            report += FormatEventEntry("StopCalled", FromStart(events.StopCallStarted));
            report += FormatEventEntry("StopCallFinished", FromStart(events.StopCallFinished));
            report += FormatEventEntry("DispatcherShutdownFinished", FromStart(events.DispatcherShutdownFinished));
            report += FormatEventEntry("StopFailed", FromStart(events.StopFailed));

            // The rendering section is written only once a render callback has been recorded, so
            // threads that never rendered omit the shared lastClearSurface and the frame gap.
            if (events.LastRenderCallback.IsSet())
            {
                report += FormatTitle("Rendering report");
                report += FormatEventEntry("LastRenderCallback", FromStart(events.LastRenderCallback));
                report += FormatEventEntry("LastRenderSurface", FromStart(events.LastRenderSurface));
                report += FormatEventEntry("LastSetBackBuffer", FromStart(events.LastSetBackBuffer));
                report += FormatEventEntry("LastReleasedSurface", FromStart(events.LastReleasedSurface));
                report += FormatEventEntry("LastClearSurface", FromStart(lastClearSurface));
                // LowestFrameRate is already a span rather than a timestamp, so it is printed
                // without subtracting the start time.
                report += FormatEventEntry("LowestFrameRate(ms)", events.LowestFrameRate);
            }

            report += FormatTitle("Events report");
            report += FormatEventEntry("PlayEventReceived", FromStart(events.PlayEventReceived));
            report += FormatEventEntry("StopEventReceived", FromStart(events.StopEventReceived));
            report += FormatEventEntry("CompletedEventReceived", FromStart(events.CompletedEventReceived));

            report += FormatTitle("Others");
            report += FormatEventEntry("ReferenceResolutionSet", FromStart(events.ReferenceResolutionSet));
            report += FormatEventEntry("LastTimerLoop", FromStart(events.LastTimerLoop));
            report += FormatEventEntry("LastPositionUpdate", FromStart(events.LastPositionUpdate));
            report += FormatEventEntry("EnableSmartResizeFailed", FromStart(events.EnableSmartResizeFailed));
            report += FormatEventEntry("EnableSmartColorFailed", FromStart(events.EnableSmartColorFailed));
            report += FormatEventEntry("EnableSmartSharpenFailed", FromStart(events.EnableSmartSharpenFailed));
            report += FormatEventEntry("ErrorReported", FromStart(events.ErrorReported));

            // This line and the error list appear only when there is something to show, unlike the
            // other entries, which print Not set.
            if (events.LastUpdateTimeline.IsSet())
            {
                report += FormatEventEntry("LastUpdateTimeline", FromStart(events.LastUpdateTimeline));
            }

            if (events.PlaybackErrors.Count > 0)
            {
                report += FormatErrorList("Errors", events.PlaybackErrors.Select(k => k.PlaybackError));
            }

            return report;
        }

        private static string FormatIdentifier(string name, string identifier, string type) => $"{name} : {identifier}({type})\r\n";

        private static string FormatTitle(string title) => $"----- {title} -----\r\n";

        /// <summary>
        /// Subtracting the start time from MinValue yields a large negative span, which
        /// FormatEntryValue turns into Not set.
        /// </summary>
        private TimeSpan FromStart(DateTime time) => time.Subtract(initializationTime);

        private static string FormatEventEntry(string name, TimeSpan time) => $"-> {name} : {FormatEntryValue(time.TotalMilliseconds)}\r\n";

        /// <summary>
        /// Each error's string form is appended after a space, so the joined text begins with a
        /// space, for example " a b" for two errors.
        /// </summary>
        private static string FormatErrorList(string name, IEnumerable<PlaybackError> errors) => $"-> {name} : {errors.Aggregate(string.Empty, (ac, error) => ac + " " + error)}\r\n";

        /// <summary>
        /// Any negative total, which is what an unset timestamp produces, reads as Not set. Zero
        /// and positive values use the invariant culture, so fractions of a millisecond use a dot
        /// separator.
        /// </summary>
        private static string FormatEntryValue(double time)
        {
            if (time < 0)
            {
                return "Not set";
            }

            return time.ToString(CultureInfo.InvariantCulture);
        }

        private static string PlaybackSetupReport(IEnumerable<PlaybackThreadEvents> threads)
        {
            string message = FormatTitle("Setup duration in ms");

            // Indexes are attached before sorting, so each line keeps the record's insertion
            // position. OrderByDescending is stable, so equal durations stay in insertion order.
            // With setups of 300 ms at index 0 and 500 ms at index 1, the line for index 1 comes
            // first.
            var longestFirst = threads.ToIndexedValues().OrderByDescending(thread => thread.Value.GetSetupDuration());
            foreach (var longestRunningThread in longestFirst)
            {
                message += FormatEventEntry(longestRunningThread.Value.Identifier, longestRunningThread.Key,
                    longestRunningThread.Value.GetSetupDuration());
            }

            return message;
        }

        private static string FormatEventEntry(string name, int index, TimeSpan time) => $"-> ( {index} ) {name} : {FormatEntryValue(time.TotalMilliseconds)}\r\n";

        private static string PlaybackStopReport(IEnumerable<PlaybackThreadEvents> threads)
        {
            string message = FormatTitle("Stop duration in ms");

            // Same ordering as the setup summary, keyed by StopCallFinished minus StopCallStarted.
            var longestFirst = threads.ToIndexedValues().OrderByDescending(thread => thread.Value.GetStopDuration());
            foreach (var longestRunningThread in longestFirst)
            {
                message += FormatEventEntry(longestRunningThread.Value.Identifier, longestRunningThread.Key,
                    longestRunningThread.Value.GetStopDuration());
            }

            return message;
        }

        private static string PlaybackDisposeReport(IEnumerable<PlaybackThreadEvents> threads)
        {
            string message = FormatTitle("Dispose duration in ms (includes Stop Duration)");

            // Keyed by DispatcherShutdownFinished minus BeginDisposeCalled, with the same index
            // and ordering rules as the setup summary.
            var longestFirst = threads.ToIndexedValues().OrderByDescending(thread => thread.Value.GetDisposeDuration());
            foreach (var longestRunningThread in longestFirst)
            {
                message += FormatEventEntry(longestRunningThread.Value.Identifier, longestRunningThread.Key,
                    longestRunningThread.Value.GetDisposeDuration());
            }

            return message;
        }
    }

    /// <summary>
    /// Mutable pair that carries a record together with its list position through the sorting.
    /// </summary>
    public class TKeyValue<TKey, TValue>
    {
        public TKey Key { get; set; }

        public TValue Value { get; set; }
    }

    internal static class EnumerableExtensions
    {
        /// <summary>
        /// Deferred: the pairs are created only when the result is enumerated, with Key counting
        /// from 0 in source order.
        /// </summary>
        internal static IEnumerable<TKeyValue<int, PlaybackThreadEvents>> ToIndexedValues(this IEnumerable<PlaybackThreadEvents> enumerable)
        {
            return enumerable.Select((value, index) => new TKeyValue<int, PlaybackThreadEvents> { Key = index, Value = value });
        }
    }

    /// <summary>
    /// Mutable per-thread record. Every DateTime property starts at MinValue, which IsSet treats as
    /// not yet happened.
    /// </summary>
    internal class PlaybackThreadEvents
    {
        public string Identifier { get; set; }

        public string SourceType { get; set; }

        public DateTime ReferenceResolutionSet { get; set; }

        public DateTime SetupStarted { get; set; }

        public DateTime SetupFinished { get; set; }

        public DateTime EnableSmartResizeFailed { get; set; }

        public DateTime EnableSmartSharpenFailed { get; set; }

        public DateTime EnableSmartColorFailed { get; set; }

        public DateTime PlayCalled { get; set; }

        public DateTime StopFailed { get; set; }

        public DateTime StopCallStarted { get; set; }

        public DateTime StopCallFinished { get; set; }

        public DateTime BeginDisposeCalled { get; set; }

        public DateTime DispatcherRunCalled { get; set; }

        public DateTime DispatcherShutdownFinished { get; set; }

        public DateTime StopEventReceived { get; set; }

        public DateTime PlayEventReceived { get; set; }

        public DateTime LastRenderCallback { get; set; }

        public DateTime LastRenderSurface { get; set; }

        public DateTime LastSetBackBuffer { get; set; }

        /// <summary>
        /// Holds the longest interval seen between back-buffer updates, as kept by
        /// UpdateLastSetBackBufferTo.
        /// </summary>
        public TimeSpan LowestFrameRate { get; set; }

        public DateTime LastReleasedSurface { get; set; }

        public DateTime LastTimerLoop { get; set; }

        public DateTime LastPositionUpdate { get; set; }

        public DateTime CompletedEventReceived { get; set; }

        public DateTime ErrorReported { get; set; }

        /// <summary>
        /// Created once per record and exposed without a setter, so callers add errors to this same
        /// list.
        /// </summary>
        private readonly IList<PlaybackFailedEventArgs> playbackErrors = new List<PlaybackFailedEventArgs>();

        public IList<PlaybackFailedEventArgs> PlaybackErrors
        {
            get { return playbackErrors; }
        }

        public DateTime LastUpdateTimeline { get; set; }
    }

    internal static class PlaybackThreadEventsExtensions
    {
        /// <summary>
        /// When neither end is set, both are MinValue and the result is zero, printed as 0. When
        /// only the start is set, the result is negative and prints as Not set.
        /// </summary>
        internal static TimeSpan GetSetupDuration(this PlaybackThreadEvents events) => events.SetupFinished - events.SetupStarted;

        internal static TimeSpan GetStopDuration(this PlaybackThreadEvents events) => events.StopCallFinished - events.StopCallStarted;

        internal static TimeSpan GetDisposeDuration(this PlaybackThreadEvents events) => events.DispatcherShutdownFinished - events.BeginDisposeCalled;

        /// <summary>
        /// The gap must be computed before LastSetBackBuffer is overwritten; otherwise it would be
        /// measured against the new value and come out zero.
        /// </summary>
        internal static void UpdateLastSetBackBufferTo(this PlaybackThreadEvents thread, DateTime value)
        {
            thread.LowestFrameRate = thread.GetLowestFrameRate(value);
            thread.LastSetBackBuffer = value;
        }

        /// <summary>
        /// Returns the larger of the stored span and the time since the previous back-buffer
        /// update. Example: with 100 ms stored, a previous update at 10.000 s and a new value at
        /// 10.140 s, the result is 140 ms. A later value at 10.180 s gives a 40 ms gap, so 140 ms
        /// is kept. The first update has no previous time and keeps the stored span.
        /// </summary>
        internal static TimeSpan GetLowestFrameRate(this PlaybackThreadEvents thread, DateTime lastRenderSurface)
        {
            if (thread.LastSetBackBuffer.IsSet())
            {
                TimeSpan currentFrameRate = lastRenderSurface - thread.LastSetBackBuffer;
                if (currentFrameRate > thread.LowestFrameRate)
                {
                    return currentFrameRate;
                }
            }

            return thread.LowestFrameRate;
        }
    }

    internal static class DateTimeExtensions
    {
        /// <summary>
        /// MinValue equals default(DateTime), so any timestamp never assigned counts as not set.
        /// </summary>
        public static bool IsSet(this DateTime time) => time != DateTime.MinValue;
    }

}

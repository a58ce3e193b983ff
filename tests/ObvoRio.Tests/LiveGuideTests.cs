/*
 * Runs a LiveGuide session against a LocalGuideServer and checks that the guide sends its
 * application details and its selection context, stays on across status polls, and closes without
 * calling its UI callback, which the test treats as the report of a lost server.
 */
using System;
using System.Diagnostics;
using System.Threading;
using GuideServer;
using LorneDex;
using Xunit;

// The test classes run one after another: Mono 6.8's runtime at times crashed (SIGSEGV) when they started in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObvoRio.Tests
{
    public class LiveGuideTests
    {
        /// <summary>
        /// Polls the condition every 50 ms and gives up after about 10 seconds, returning false so
        /// the assertion fails instead of hanging.
        /// </summary>
        static bool WaitFor(Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.ElapsedMilliseconds > 10000) return false;
                Thread.Sleep(50);
            }
            return true;
        }

        [Fact]
        public void SessionSendsContextAndClosesWithoutReportingALoss()
        {
            var lost = new ManualResetEventSlim();
            var guide = new LiveGuide();
            // The callback is lost.Set, so any call of it shows up in lost.IsSet.
            guide.SetUICallback(lost.Set);
            using (var server = new LocalGuideServer())
            {
                guide.EnableEllemexGuide("Player", "1.0", "en-US", 42, "DVD");
                Assert.True(WaitFor(() => server.Open));
                Assert.Equal("Player", server.Application["application"]);

                guide.Select(1, 2, 3, 4, 5, 0x1234, "menu", "none");
                // The context string is the first five values as two hex digits each, then 0x1234
                // as four digits: 01 02 03 04 05 and 1234.
                Assert.True(WaitFor(() => server.Context?["context"] == "01020304051234"));
                Assert.Equal("menu", server.Context["message"]);

                Thread.Sleep(2500); // several status polls: the guide stays on
                Assert.True(guide.GetLiveGuideStatus());
                guide.SelectBack(OperationLevel.ErrorValue, 0x2A);
                // SelectBack replaces only the last part, so 0x2A becomes 002A after the unchanged
                // 0102030405.
                Assert.True(WaitFor(() => server.Context["context"] == "0102030405002A"));
                Assert.Equal(0x2A, guide.GetLevelValue(OperationLevel.ErrorValue));

                guide.InactiveEllemexGuide();
                Assert.True(WaitFor(() => !server.Open));
                Assert.False(lost.IsSet);
            }
            Assert.True(WaitFor(() => !guide.GetLiveGuideStatus())); // the switched-off guide stops
            Assert.False(lost.Wait(3000)); // and reports no loss of the server
        }
    }
}

/*
 * Tests helpers from the EvdaZa libraries: the static LicenseHelper with no licence and with a
 * licence adapter, command line parsing, enum attribute lookup, a queue of limited size, version
 * parsing, collection and directory extensions, and the shutdown sequence of SimpleTaskThreadPool.
 * LicenseHelper keeps its licence in static state, so every test that sets one resets it to null
 * afterwards. The pool test runs in a separate application domain so that the pool's closing state
 * stays there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Ellemex.License;
using EvdaZa;
using EvdaZa.Extensions;
using EvdaZa.Helper;
using Xunit;

namespace ObvoRio.Tests
{
    public class EvdaZaTests
    {
        /// <summary>
        /// First carries a GenericAttribute and Second carries none, so the lookup can be checked
        /// for both outcomes.
        /// </summary>
        private enum Sample
        {
            [Generic("first")]
            First,
            Second
        }

        [Fact]
        public void LicenseHelperWithoutLicenceRefuses()
        {
            // With no licence every query takes its refusing path: zero for limitations, a fixed
            // negative state and false from VerifyUsedLimitations, while the limitation still
            // counts as visible.
            LicenseHelper.SetLicense(null);
            Assert.Equal(0, LicenseHelper.GetLimitation(LicenseLimitationId.H264Limitation, true));
            Assert.Equal(1, LicenseHelper.ShowLimitationMessage2(LicenseLimitationId.H264Limitation, IntPtr.Zero));
            Assert.Equal(-10999, LicenseHelper.GetLimitationState(LicenseLimitationId.H264Limitation));
            Assert.False(LicenseHelper.VerifyUsedLimitations());
            Assert.True(LicenseHelper.IsLimitationVisible(LicenseLimitationId.H264Limitation));
        }

        [Fact]
        public void LicenseHelperWithRefusingLicenceTurnsFeaturesOff()
        {
            // With this adapter every feature query answers zero, false or an empty list, yet
            // VerifyUsedLimitations succeeds, unlike with no licence at all.
            LicenseHelper.SetLicense(new CApplicationLicenseAdapter());
            try
            {
                LicenseHelper.Init();
                Assert.Equal(0, LicenseHelper.GetLimitationGlobalValue(LicenseLimitationId.PatentAC3AudioStereoDecoder));
                Assert.False(LicenseHelper.GetLimitation(LicenseLimitationId.PatentAC3AudioStereoDecoder, GetLimitation_Flag.Limitation_Bool));
                Assert.False(LicenseHelper.GetActivatableFor(LicenseLimitationId.PatentAC3AudioStereoDecoder));
                Assert.Equal(0, LicenseHelper.GetLimitationValue(LicenseLimitationId.Mpeg2Limitation, true, false));
                Assert.False(LicenseHelper.IsTrialVersion());
                Assert.False(LicenseHelper.IsApplicationAllowed(EllemexApplicationId.NAI_DVD));
                Assert.False(LicenseHelper.IsShowUpgradeIcon(LicenseLimitationId.H264Limitation));
                Assert.False(LicenseHelper.RequireUpgrade());
                Assert.True(LicenseHelper.VerifyUsedLimitations());
                Assert.Empty(LicenseHelper.GetUsableLimitations());
                Assert.False(LicenseHelper.VerifyLimitations(new[] { LicenseLimitationId.H264Limitation }));
                // remainingDays is passed by ref starting at 5; only the returned state is
                // checked.
                int remainingDays = 5;
                Assert.Equal(EnumEllemex365State.NONE, LicenseHelper.GetEllemex365State(IntPtr.Zero, ref remainingDays));
            }
            finally
            {
                // The licence is static, so it is reset even when an assertion fails, and later
                // tests start with no licence.
                LicenseHelper.SetLicense(null);
            }
        }

        [Fact]
        public void CommandLineSplitsSwitchesAndArguments()
        {
            // Switches start with - or /, their keys match without regard to case, a switch with
            // no value reads as "True", one ending in = reads as empty, and a lone - counts as an
            // argument.
            var commandLine = CommandLine.Parse(new[] { "-v", "/Out=a.txt", "disc.iso", "-", "-empty=" });
            Assert.Equal(bool.TrueString, commandLine.Switches["V"]);
            Assert.Equal("a.txt", commandLine.Switches["out"]);
            Assert.Equal(string.Empty, commandLine.Switches["empty"]);
            Assert.Equal(new[] { "disc.iso", "-" }, commandLine.Arguments);
        }

        [Fact]
        public void EnumAttributeHelperFindsAttributeOfMember()
        {
            GenericAttribute attribute;
            Assert.True(EnumAttributeHelper.TryGetAttribute(Sample.First, out attribute));
            Assert.Equal("first", attribute.Value);
            Assert.False(EnumAttributeHelper.TryGetAttribute(Sample.Second, out attribute));
            // A null value gives false instead of throwing, and the type argument has to be named
            // because null carries no type.
            Assert.False(EnumAttributeHelper.TryGetAttribute<GenericAttribute>(null, out attribute));
        }

        [Fact]
        public void LimitedQueueDropsOldestItems()
        {
            // With capacity 2, enqueuing a third item drops the first, so the queue holds 2 and 3
            // in that order.
            var queue = new LimitedQueue<int>(2);
            queue.Enqueue(1);
            queue.Enqueue(2);
            queue.Enqueue(3);
            Assert.Equal(new[] { 2, 3 }, queue.ToArray());
        }

        [Fact]
        public void VersionHelperParsesOneToFourParts()
        {
            Version version;
            // A single number gets a zero minor part, giving 6.0; five parts or a part that is not
            // a number fail and leave version null.
            Assert.True(VersionHelper.TryParse("6", out version));
            Assert.Equal(new Version(6, 0), version);
            Assert.True(VersionHelper.TryParse("1.2.3.4", out version));
            Assert.False(VersionHelper.TryParse("1.2.3.4.5", out version));
            Assert.False(VersionHelper.TryParse("v1", out version));
            Assert.Null(version);
        }

        [Fact]
        public void CollectionExtensionsFindCompareAndPage()
        {
            // IsNullOrEmpty is an extension, so it can be called on a null list and gives true.
            Assert.True(((List<int>)null).IsNullOrEmpty<int>());
            Assert.True(new List<int>().IsNullOrEmpty<int>());
            Assert.False(new[] { "a" }.IsNullOrEmpty());
            Assert.True(string.Empty.IsNullOrEmpty());

            var items = new[] { "a", "b", "c" };
            Assert.Equal(1, items.FindIndex(s => s == "b"));
            Assert.Equal(-1, items.FindIndex(s => s == "x"));
            Assert.Equal(2, ((IEnumerable<string>)items).IndexOf("c"));
            Assert.True(items.EqualAll(new[] { "a", "b", "c" }));
            Assert.False(items.EqualAll(new[] { "a", "b" }));
            // Skip and Take here are extensions on the enumerator itself: Skip(1) moves past "a",
            // and Take(5) returns only what is left, "b" and "c", without failing on the
            // shortfall.
            IEnumerator<string> enumerator = ((IEnumerable<string>)items).GetEnumerator();
            enumerator.Skip(1);
            Assert.Equal(new[] { "b", "c" }, enumerator.Take(5));
        }

        [Fact]
        public void IOExtensionsTellWhetherDirectoryHoldsFile()
        {
            var root = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "evdaza"));
            string nested = Path.Combine(root.FullName, "sub", "a.vob");
            // The flag decides whether files in subfolders count; a trailing separator on the
            // directory makes no difference, and a sibling folder whose name only starts with the
            // same text is not inside.
            Assert.True(root.ContainsPath(nested, true));
            Assert.False(root.ContainsPath(nested, false));
            Assert.True(root.ContainsPath(Path.Combine(root.FullName, "a.vob"), false));
            Assert.True(new DirectoryInfo(root.FullName + Path.DirectorySeparatorChar).ContainsPath(Path.Combine(root.FullName, "a.vob"), false));
            Assert.False(root.ContainsPath(root.FullName + "x" + Path.DirectorySeparatorChar + "a.vob", true));
        }

        [Fact]
        public void SimpleTaskThreadPoolRunsWorkAndStopsWhenClosing()
        {
            // The pool's closing state is static and cannot be undone: run it in its own domain.
            AppDomain domain = AppDomain.CreateDomain("pool", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // DoCallBack runs RunPool inside the new domain, and the result comes back as one
                // string through the domain's data, because the list lives in the other domain.
                domain.DoCallBack(RunPool);
                Assert.Equal("ran;refused;needed;closing", domain.GetData("result"));
            }
            finally
            {
                // Unloading the domain discards the pool's closing state with it.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Each step adds one word to results, so the single assertion shows which step went wrong.
        /// </summary>
        private static void RunPool()
        {
            var results = new List<string>();
            using (var done = new ManualResetEventSlim())
            {
                SimpleTaskThreadPool.QueueUserWorkItem(() => done.Set());
                // Wait gives up after 5 seconds, so a pool that never runs the item records "not
                // run" instead of hanging the test.
                results.Add(done.Wait(5000) ? "ran" : "not run");
            }

            // From here on the pool counts as closing: ordinary work is refused, work queued with
            // true as the last argument still runs, and WaitTimeoutOrAppClosing returns false, the
            // closing answer, not the timeout one.
            SimpleTaskThreadPool.WaitAllWorkItemFinishedOnClosing(1000);
            results.Add(SimpleTaskThreadPool.QueueUserWorkItem(() => { }) ? "queued" : "refused");

            using (var done = new ManualResetEventSlim())
            {
                SimpleTaskThreadPool.QueueUserWorkItem("shutdown work", () => done.Set(), true);
                results.Add(done.Wait(5000) ? "needed" : "needed not run");
            }
            results.Add(SimpleTaskThreadPool.WaitTimeoutOrAppClosing(10000) ? "timeout" : "closing");
            AppDomain.CurrentDomain.SetData("result", string.Join(";", results));
        }
    }
}

using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using ObvoRio.Common;
using ObvoRio.Helper;
using ObvoRio.Properties;
using Xunit;

namespace ObvoRio.Tests
{
    // Not tested here, as their paths load WPF types: App (the start, the pipe between two instances,
    // UpgradeCommonSettings, which names App.ApplicationName), MainWindow (the drop target, the version
    // comparison IsNeedUpdate), Options.Load/Save, UpgradeWindowConfig and so Upgrade (they name Locator,
    // whose view stack holds UIElements) and every path of StoreLicenseHelper (each traces through EvdaZa's
    // MHStackTrace.Instance, which subscribes to Application.Current.Exit).
    public class ShellTests
    {
        static ShellTests()
        {
            // The default path names App.ApplicationName, a WPF type; the tests keep the settings apart.
            AppConfigProvider.ConfigFilePath = Path.Combine(Path.GetTempPath(), "ObvoRio.Tests." + Guid.NewGuid().ToString("N") + ".config");
        }

        [Fact]
        public void SettingsAreSavedToTheProvidersFileAndReadBack()
        {
            Settings.Default.GAClientId = "client-1";
            Settings.Default.GASessionCount = 7;
            Settings.Default.Save();

            XElement root = XDocument.Load(AppConfigProvider.ConfigFilePath).Root;
            Assert.Equal("client-1", root.Element("GAClientId").Value);
            Assert.Equal("7", root.Element("GASessionCount").Value);

            // What UserConfigValidation reads when it moves settings: one element per setting.
            Assert.Equal("7", UserConfigValidation.UserConfigValidation.ReadConfigSettings(AppConfigProvider.ConfigFilePath)["GASessionCount"]);

            root.Element("GASessionCount").Value = "9";
            root.Document.Save(AppConfigProvider.ConfigFilePath);
            Settings.Default.Reload();
            Assert.Equal(9, Settings.Default.GASessionCount);
            Assert.Equal("client-1", Settings.Default.GAClientId);
        }

        [Fact]
        public void UpgradeMovesTheSettingsOfAnOldUserConfig()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".user.config");
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                new XDocument(new XElement("configuration", new XElement("userSettings", new XElement("ObvoRio.Properties.Settings",
                    new XElement("setting", new XAttribute("name", "Volume"), new XElement("value", "0.25")),
                    new XElement("setting", new XAttribute("name", "GAClientId"), new XElement("value", "old-client")))))).Save(path);

                // Stored values are invariant: a comma-decimal culture reads them alike.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                UserConfigValidation.UserConfigValidation.WriteSettings(UserConfigValidation.UserConfigValidation.ReadSettings(path));

                Assert.Equal("old-client", Settings.Default.GAClientId);
                Assert.Equal(0.25, CommonSettings.Instance.Volume);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                File.Delete(path);
            }
        }

        [Fact]
        public void SettingsMoveOnlyWhereCommonSettingsHaveNoValue()
        {
            CommonSettings.Instance.Volume = 0.5;
            CommonSettings.Instance.Mute = false;
            var oldSettings = new Dictionary<string, string> { { "Volume", "0.1" }, { "Mute", "True" } };

            UserConfigValidation.UserConfigValidation.WriteCommonSettings(oldSettings, new Dictionary<string, string> { { "Volume", "0.5" } });

            Assert.Equal(0.5, CommonSettings.Instance.Volume);
            Assert.True(CommonSettings.Instance.Mute);
        }

        [Fact]
        public void CommonSettingsReloadWhatWasSaved()
        {
            CommonSettings.Instance.PlaybackPositions = "a=1";
            CommonSettings.Instance.Save();
            CommonSettings.Instance.PlaybackPositions = "b=2";

            CommonSettings.Instance.Reload();

            Assert.Equal("a=1", CommonSettings.Instance.PlaybackPositions);
        }

        [Fact]
        public void UpdateFileIsRead()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                File.WriteAllText(path, "<Root><force>true</force><version>\t21.0.1.5\t</version><releaseNote>Fixes</releaseNote></Root>");
                var helper = new XMLFileHelper();
                helper.Load(path);

                Assert.Equal("true", helper.ReadItemValue("force"));
                Assert.Equal("21.0.1.5", helper.ReadItemValue("version"));
                Assert.Null(helper.ReadItemValue("missing"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Export]
        public class ExportedPart
        {
        }

        public class ImportingPart
        {
            [Import]
            public ExportedPart Part { get; set; }
        }

        [Fact]
        public void ContainerIsBuiltFromTheAssemblyCatalog()
        {
            // As App.InitializeMef builds it, from this assembly instead of the WPF one.
            var catalog = new AggregateCatalog(CatalogHelper.GetAssemblyCatalog(typeof(ShellTests).Assembly));
            CompositionHelper.Default.CreateContainer(catalog);

            Assert.NotNull(CompositionHelper.Default.Container.GetExportedValue<ExportedPart>());
            Assert.Same(catalog, CompositionHelper.Default.Container.GetExportedValue<AggregateCatalog>());

            var importing = new ImportingPart();
            CompositionHelper.Default.SatisfyImports(importing);
            Assert.NotNull(importing.Part);

            CompositionHelper.Default.SatisfyImports(new ExportedPart()); // a part with exports of its own takes the object overload
        }

        private class ChunkedStream : MemoryStream
        {
            public ChunkedStream(byte[] data) : base(data) { }
            public override int Read(byte[] buffer, int offset, int count) { return base.Read(buffer, offset, Math.Min(count, 3)); }
        }

        [Fact]
        public void PipeMessageIsReadWholeWhenItArrivesInChunks()
        {
            // What a second instance sends the first over the pipe (App.TryConnectDuplicate): a length, then the text.
            var sent = new MemoryStream();
            new StreamString(sent).WriteString(@"/play|D:\VIDEO_TS");
            Assert.Equal(@"/play|D:\VIDEO_TS", new StreamString(new ChunkedStream(sent.ToArray())).ReadString());
        }

        [Fact]
        public void RefusedLicenceKeepsWebLinksAndUsageDataOff()
        {
            // The same LicenseWrap check that MainWindow's start asks, answered by the library's stand-in.
            Assert.False(ObvoRioHelper.CanOpenWebLink);
            Assert.False(GAnalyticsHelper.CanCollectData);
        }

        [Fact]
        public void ExportsFileNarrowsTheCatalog()
        {
            Assembly assembly = typeof(ShellTests).Assembly;
            string exportsFile = assembly.Location + ".exports";
            try
            {
                File.WriteAllLines(exportsFile, new[] { typeof(ExportedPart).FullName, "" });

                var parts = CatalogHelper.GetAssemblyCatalog(assembly).Parts.ToList();

                Assert.Single(parts);
                Assert.Empty(CatalogHelper.GetAssemblyCatalog(assembly, "NoSuchType").Parts);
            }
            finally
            {
                File.Delete(exportsFile);
            }
        }
    }
}

/*
 * Tests CommonLocations, which derives an application name and a local data folder from the
 * generation, product line and application id that an IApplicationPolicy reports. The private
 * Policy lets a test change those three values while running and raises Changed on each change.
 * The tests check that the values read afterwards follow each change, that a null or unknown
 * generation clears them, and that unknown generations or ids are refused when the object is
 * built.
 */
using System;
using System.Globalization;
using System.IO;
using Ellemex.Framework.Toolkit;
using Xunit;

namespace ObvoRio.Tests
{
    public class CommonLocationsTests
    {
        /// <summary>
        /// Set stores the new values before it raises Changed, so a handler that reads them back
        /// already sees the new ones.
        /// </summary>
        private class Policy : IApplicationPolicy
        {
            string generation, line, app;
            public event EventHandler Changed;

            public Policy(string generation, string line, string app) { Set(generation, line, app); }

            public void Set(string generation, string line, string app)
            {
                this.generation = generation; this.line = line; this.app = app;
                // During the constructor nobody has subscribed yet, so Changed is null and nothing
                // is raised.
                Changed?.Invoke(this, EventArgs.Empty);
            }

            public string GetGeneration() { return generation; }
            public string GetProductLine() { return line; }
            public string GetApplicationId() { return app; }
            public CultureInfo FindAvailableCulture(string cultureName) { return CultureInfo.GetCultureInfo(cultureName); }
            /// <summary>
            /// The tests need no underlying objects, so every name gives null.
            /// </summary>
            public object GetUnderlyingObject(string name) { return null; }
        }

        [Fact]
        public void LocationsFollowThePolicysApplication()
        {
            var policy = new Policy("2020", "Ellemex2020Suite", "63");
            var locations = new CommonLocations(policy);
            Assert.Equal("EllemexControlCenter", locations.ApplicationName);
            string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // The folder name has a space that ApplicationName lacks, so the two come from
            // separate values.
            Assert.Equal(Path.Combine(localAppData, "Ellemex", "Ellemex ControlCenter"), locations.LocalApplicationDataFolder);
            Assert.True(locations.MUIEnabled);
            Assert.Null(locations.GlobalLanguage);

            policy.Set("11", "Ellemex2019Suite", "215");
            Assert.Equal("EllemexBurningROM", locations.ApplicationName);
            // A product line that is not one of the suites uses the application id itself as the
            // folder name, even with a generation of "any".
            policy.Set("any", "WPF Examples", "Sample");
            Assert.Equal(Path.Combine(localAppData, "Ellemex", "Sample"), locations.LocalApplicationDataFolder);
            // A null generation clears both values instead of throwing.
            policy.Set(null, "Ellemex2020Suite", "63");
            Assert.Null(locations.ApplicationName);
            Assert.Null(locations.LocalApplicationDataFolder);
        }

        [Fact]
        public void UnknownGenerationsAndApplicationsAreRefused()
        {
            // The constructor throws for the generation 2021 and for the id 9999 under generation
            // 2020.
            Assert.Throws<FrameworkException>(() => new CommonLocations(new Policy("2021", "Ellemex2021Suite", "63")));
            Assert.Throws<FrameworkException>(() => new CommonLocations(new Policy("2020", "Ellemex2020Suite", "9999")));
            var policy = new Policy("2020", "Ellemex2020Suite", "63");
            var locations = new CommonLocations(policy);
            // ReadSettings refuses null with FrameworkException, not with ArgumentNullException.
            Assert.Throws<FrameworkException>(() => locations.ReadSettings(null));
            policy.Set("2021", "Ellemex2021Suite", "63"); // a change to an unknown generation clears the settings
            Assert.Null(locations.ApplicationName);
        }
    }
}

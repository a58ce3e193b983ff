// Stand-in for SolutionExplorerCLI, the maker's lookup of its other applications installed on this computer.
// Here no other application of the maker is installed: every lookup answers "not installed".
using System;
using System.Collections.Generic;

namespace SolutionExplorerCLI
{
    public class SEGenericException : Exception
    {
        public SEGenericException(string message)
            : base(message)
        {
        }
    }

    public static class SEFactory
    {
        /// <summary>A lookup made on behalf of the application with the given id.</summary>
        public static SolutionExplorer CreateSolutionExplorerInstance(int callerApplicationId)
        {
            return new SolutionExplorer(callerApplicationId);
        }
    }

    public class SolutionExplorer
    {
        private readonly int callerApplicationId;
        private readonly Dictionary<int, InstalledApplication> installed = new Dictionary<int, InstalledApplication>();

        internal SolutionExplorer(int callerApplicationId)
        {
            this.callerApplicationId = callerApplicationId;
        }

        public bool IsInstalledApp(int applicationId)
        {
            return this.installed.ContainsKey(applicationId);
        }

        /// <summary>The installed application with the given id; ArgumentOutOfRangeException when it is not installed.</summary>
        public InstalledApplication this[int applicationId]
        {
            get
            {
                InstalledApplication application;
                if (!this.installed.TryGetValue(applicationId, out application))
                {
                    throw new ArgumentOutOfRangeException("applicationId", applicationId, "Application not installed");
                }
                return application;
            }
        }
    }

    public class InstalledApplication
    {
        public string InstallationPath { get; internal set; }
    }
}

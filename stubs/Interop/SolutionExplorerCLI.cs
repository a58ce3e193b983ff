// Stand-in for SolutionExplorerCLI, the maker's lookup of its other applications installed on this computer.
// Here no other application of the maker is installed: every lookup answers "not installed".
using System;

namespace SolutionExplorerCLI
{
    public class SEGenericException : Exception
    {
    }

    public static class SEFactory
    {
        /// <summary>A lookup made on behalf of the application with the given id.</summary>
        public static SolutionExplorer CreateSolutionExplorerInstance(int callerApplicationId)
        {
            return new SolutionExplorer();
        }
    }

    public class SolutionExplorer
    {
        internal SolutionExplorer()
        {
        }

        public bool IsInstalledApp(int applicationId)
        {
            return false;
        }

        /// <summary>The installed application with the given id; ArgumentOutOfRangeException when it is not installed.</summary>
        public InstalledApplication this[int applicationId]
        {
            get { throw new ArgumentOutOfRangeException("applicationId", applicationId, "Application not installed"); }
        }
    }

    public class InstalledApplication
    {
        private InstalledApplication()
        {
        }

        public string InstallationPath { get; private set; }
    }
}

using System;

namespace EvdaZa.Helper
{
    /// <summary>
    /// Helper class to detect if the current process is a external TestEngine controlled automation which
    /// should disable some of the application features.
    /// Starting a process with attribut "Environment Variable" ELLEMEX_TESTENGINE=YES sets IsStartedByTestEngine true. 
    /// </summary>
    public static class TestEngineHelper
    {
        /// <summary> Gets a value indicating whether this instance is started by test engine. </summary>
        public static bool IsStartedByTestEngine
        {
            get
            {
                if (isStartedByTestEngine == null)
                {
                    isStartedByTestEngine = Environment.GetEnvironmentVariable("ELLEMEX_TESTENGINE") == "YES" ;
                }

                return isStartedByTestEngine.Value;
            }
        }

        /// <summary> The cached result of the test engine mode check. </summary>
        private static bool? isStartedByTestEngine;
    }
}

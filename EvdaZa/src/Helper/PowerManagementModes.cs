using System;
using System.Runtime.InteropServices;

namespace EvdaZa.Helper
{
    [Flags]
    public enum PowerManagementModes
    {
        [ComVisible(false)]
        None = 0,
        /// <summary>
        /// Turn on 'system required' power state
        /// </summary>
        PreventSystemSleep = 1,
        /// <summary>
        /// Turn on 'display required' power state
        /// </summary>
        PreventScreenSleep = 2,
        /// <summary>
        /// Prevents system to turn ... screensaver
        /// </summary>
        PreventScreensaver = 4,
        /// <summary>
        /// Prevents system to shutdown
        /// </summary>
        PreventShutdown = 8,
        /// <summary>
        /// All modes of defense
        /// </summary>
        All = 0x07,
        // The names part 003 reads
        DontSleep = PreventSystemSleep,
        MonitorDontTurnOff = PreventScreenSleep,
        DontDimBacklight = PreventScreensaver
    }
}

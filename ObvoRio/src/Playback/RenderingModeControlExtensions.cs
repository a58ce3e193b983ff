/*
 * Reads rendering mode names from a rendering-mode control and writes them to the trace output.
 * TraceModes relies on GetCurrentMode and then GetRenderingModes, so the current mode is logged
 * first, followed by each available mode on its own trace line.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace ObvoRio.Playback
{
    public static class RenderingModeControlExtensions
    {
        /// <summary>
        /// No null check here: a null control throws from GetCurrentMode's check before anything is
        /// traced.
        /// </summary>
        public static void TraceModes(this NMPlaybackComponentLib.INMPCRTRenderingModeControl control)
        {
            string currentMode = GetCurrentMode(control);
            Trace.TraceInformation(currentMode + "\n");
            foreach (var mode in GetRenderingModes(control))
            {
                Trace.TraceInformation(mode + "\n");
            }
        }

        public static IEnumerable<string> GetRenderingModes(this NMPlaybackComponentLib.INMPCRTRenderingModeControl control)
        {
            if (control == null)
            {
                throw new System.ArgumentNullException("control");
            }

            // The list is filled eagerly, so every control call happens before the method returns
            // rather than during enumeration.
            List<string> renderingModeStrings = new List<string>();

            // Modes are read by index from 0 to count - 1; a count of zero or less yields an empty
            // list.
            int count = control.GetRenderingModeCount();
            for (int i = 0; i < count; ++i)
            {
                renderingModeStrings.Add(control.GetRenderingModeByIndex(i));
            }

            return renderingModeStrings;
        }

        public static string GetCurrentMode(this NMPlaybackComponentLib.INMPCRTRenderingModeControl control)
        {
            if (control == null)
            {
                throw new System.ArgumentNullException("control");
            }

            string renderingModeString;
            object renderingModeData;
            // The data object returned with the mode name is discarded; only the name is used.
            control.GetCurrentRenderingMode(out renderingModeString, out renderingModeData);

            return renderingModeString;
        }
    }
}

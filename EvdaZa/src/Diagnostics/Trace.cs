/*
 * Offers SetMark overloads as a static trace-mark entry point, beside private InternalSetMark
 * helpers that forward to System.Diagnostics.Trace.TraceInformation.
 */
using System.Diagnostics;

namespace EvdaZa.Diagnostics
{
    public static class Trace
    {
        public static void SetMark(string message)
        {
        }

        public static void SetMark(string format, params object[] args)
        {
        }

        /// <summary>
        /// The compiler keeps calls to this method, and the evaluation of their arguments, only
        /// where TRACE_MARKS_ENABLED is defined for the calling code.
        /// </summary>
        [Conditional("TRACE_MARKS_ENABLED")]
        private static void InternalSetMark(string message)
        {
            System.Diagnostics.Trace.TraceInformation(message);
        }

        [Conditional("TRACE_MARKS_ENABLED")]
        private static void InternalSetMark(string format, params object[] args)
        {
            System.Diagnostics.Trace.TraceInformation(format, args);
        }
    }
}

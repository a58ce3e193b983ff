/*
 * A thin wrapper over System.Diagnostics.Trace, so messages go to whatever trace listeners the
 * application has configured.
 */
using System;
using System.Diagnostics;

namespace ObvoRio
{
    public class Logger
    {
        public void WriteLine(string str)
        {
            Trace.WriteLine(str);
        }

        public void WriteTrace(string format, params object[] args)
        {
            Trace.TraceInformation(format, args);
        }

        public void WriteException(Exception ex)
        {
            // ToString includes the exception type, its message and the stack trace.
            Trace.TraceError(ex.ToString());
        }
    }
}

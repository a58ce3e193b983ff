/*
 * Writes trace records through a TraceSource named "Nfx". Each message is prefixed with the full
 * name of the calling class and method, found by walking the stack past Logger's own frames. When
 * ShallLogToFile is set, the same record is also appended as one line to LogFile. LogFile defaults
 * to the executing assembly's file name plus ".log" in the temp folder. A stopwatch and a counter
 * sum the time spent in, and the number of calls to, the caller-resolving path, and LogTimer
 * reports both.
 */
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Ellemex.Framework.Toolkit
{
    public static class Logger
    {
        static Logger()
        {
            Tracer = new TraceSource("Nfx");
            Sw = new Stopwatch();

            var path = System.IO.Path.GetTempPath();
            path = System.IO.Path.Combine(path, System.IO.Path.GetFileName(Assembly.GetExecutingAssembly().Location) + ".log");
            LogFile = path;
        }

        public static void Debug(params object[] args)
        {
            Log(TraceEventType.Verbose, args);
        }

        public static void Warn(params object[] args)
        {
            Log(TraceEventType.Warning, args);
        }

        public static void Error(params object[] args)
        {
            Log(TraceEventType.Error, args);
        }

        /// <summary>
        /// Unlike the other levels, this traces the raw arguments under its own event id, without
        /// the caller prefix and without writing to the log file.
        /// </summary>
        public static void Test(params object[] args)
        {
            Tracer.TraceData(TraceEventType.Information, TestEventId, args);
        }

        /// <summary>
        /// The format is applied with the invariant culture, and the result goes on as a single
        /// argument. The stack walk still skips both Logger frames.
        /// </summary>
        public static void DebugFormat(string format, params object[] args)
        {
            Debug(string.Format(CultureInfo.InvariantCulture, format, args));
        }

        public static void WarnFormat(string format, params object[] args)
        {
            Warn(string.Format(CultureInfo.InvariantCulture, format, args));
        }

        public static void ErrorFormat(string format, params object[] args)
        {
            Error(string.Format(CultureInfo.InvariantCulture, format, args));
        }

        public static void TestFormat(string format, params object[] args)
        {
            Test(string.Format(CultureInfo.InvariantCulture, format, args));
        }

        public static bool ShallLogToFile { get; set; }
        public static string LogFile { get; set; }

        private static void Log(TraceEventType tet, params object[] obj)
        {
            // The stopwatch is started and stopped without a reset, so ElapsedMilliseconds adds up
            // the time of all calls.
            Sw.Start();
            MethodBase methodBase = null;
            // Frame 0 is this method. The walk takes the first frame whose method belongs to a
            // type not named "Logger", which is the code that called Debug, Warn, Error or one of
            // the Format variants.
            for (int i = 0, count = new StackTrace(false).FrameCount; i < count; i++)
            {
                var stackFrame = new StackFrame(i, false);
                methodBase = stackFrame.GetMethod();
                if (methodBase != null && methodBase.ReflectedType.Name != "Logger")
                    break;
            }
            // "??" is used when no frame method was found.
            var className = methodBase != null ? methodBase.ReflectedType.FullName : "??";
            var functionName = methodBase != null ? methodBase.Name : "??";
            n++;
            Log(className, functionName, tet, obj);
            Sw.Stop();
        }

        private static void Log(string className, string functionName, TraceEventType tet, params object[] args)
        {
            // Layout: index 0 holds the class name, index 1 the method name, then come the
            // arguments, with nulls replaced by "(null)". LogToFile relies on this when it calls
            // ToString on each element.
            object[] obj = new object[args.Length + 2];
            obj[0] = className; //.NET full qualified class/module name
            obj[1] = functionName; //.NET method name
            int i = 2;
            foreach (object o in args)
                obj[i++] = o ?? "(null)";
            Tracer.TraceData(tet, EventId, obj);
            if (ShallLogToFile)
                LogToFile(tet, EventId, obj);
        }

        private static void LogToFile(TraceEventType tet, int id, object[] data)
        {
            try
            {
                // The file is opened, appended to and closed on every call. Any failure here is
                // swallowed, so writing to the file never throws to the caller.
                using (var sw = File.AppendText(LogFile))
                {
                    sw.AutoFlush = true;
                    // Each line reads "Class.Method; arg1; arg2; ".
                    sw.Write(data[0].ToString() + "." + data[1].ToString() + "; ");
                    for (int i = 2; i < data.Length; i++)
                    {
                        sw.Write(data[i].ToString() + "; ");
                    }
                    sw.WriteLine();
                }
            }
            catch 
            {
                //Nothing to do.
            }
        }

        internal static void LogTimer()
        {
            // Reports, at Error level, how many calls went through the caller-resolving Log and
            // their total elapsed milliseconds.
            Tracer.TraceData(TraceEventType.Error, EventId, n, Sw.ElapsedMilliseconds);
        }

        private static TraceSource Tracer;
        private const int EventId = 1104;
        private const int TestEventId = 1105;
        private static Stopwatch Sw;
        private static int n;
    }
}

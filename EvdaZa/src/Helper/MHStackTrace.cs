/*
 * Writes timestamped log entries to one file per run, created on first access to the Instance
 * singleton in a folder under local application data. The constructor builds the folder, prunes
 * old files, then opens a file named after the start time. The writer is closed on application
 * exit or by Close, and writer is then null, so later writes are skipped. All three write methods
 * share one static counter, stop once it passes 2000, and flush each entry at once. IO errors go
 * to System.Diagnostics.Trace instead of being thrown.
 */
using Ellemex.License;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Windows;

namespace EvdaZa.Helper
{
    public class MHStackTrace
    {
        public TextWriter writer;
        private static MHStackTrace instance;
        private static int writeLogCount = 0;
        private static bool showStackTraceDialog = false;
        public static MHStackTrace Instance
        {
            get
            {
                // First access subscribes Application_Exit and creates the instance, so
                // Application.Current must already exist. After Close, the instance is kept, so
                // nothing reopens the file.
                if (instance == null)
                {
                    Application.Current.Exit += Application_Exit;
                    instance = new MHStackTrace();
                    writeLogCount = 0;
                }
                return instance;
            }
        }

        private static void Application_Exit(object sender, ExitEventArgs e)
        {
            if (instance != null && instance.writer != null)
            {
                try
                {
                    writeLogCount = 0;
                    // Setting writer to null after closing it turns every later write call into a
                    // no-op.
                    instance.writer.Close();
                    instance.writer = null;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError(ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Runs the same shutdown steps as Application_Exit, for callers that need the file closed
        /// earlier.
        /// </summary>
        public static void Close()
        {
            if (instance != null && instance.writer != null)
            {
                try
                {
                    writeLogCount = 0;
                    instance.writer.Close();
                    instance.writer = null;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError(ex.StackTrace);
                }
            }
        }

        public MHStackTrace()
        {
            try
            {
                string fileName = GetAppLogPath();
                DeleteOldLog(fileName);

                // The file is named after the start time, with hyphens where colons would be,
                // since colons are not allowed in Windows file names. FileMode.Append reuses the
                // file if two runs start in the same second.
                fileName = Path.Combine(fileName, DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss", CultureInfo.CurrentCulture) + ".log");
                Stream stream = new FileStream(fileName, FileMode.Append, FileAccess.Write);
                writer = new StreamWriter(stream);

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError(ex.StackTrace);
            }
        }

        public string GetAppLogPath()
        {
            var ApplicationData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));

            // Each level of the folder chain is created only if it is missing, and the innermost
            // Log folder is returned.
            if (!Directory.Exists(ApplicationData))
                Directory.CreateDirectory(ApplicationData);

            var EllemexApp = ApplicationData + "\\Ellemex";
            if (!Directory.Exists(EllemexApp))
                Directory.CreateDirectory(EllemexApp);

            var EllemexAppData = EllemexApp + "\\ObvoRio365";
            if (!Directory.Exists(EllemexAppData))
                Directory.CreateDirectory(EllemexAppData);

            string EllemexAppDataLog = EllemexAppData + "\\Log";
            if (!Directory.Exists(EllemexAppDataLog))
                Directory.CreateDirectory(EllemexAppDataLog);

            return EllemexAppDataLog;
        }

        public void DeleteOldLog(string filePath)
        {
            if (filePath != null)
            {
                try
                {
                    // for delete old log
                    string checkFile = filePath + "\\LogName.log";

                    // A LogName.log marker tracks pruning. If the marker is missing, it is created
                    // and nothing is deleted. If its creation time is 15 or more days old, it is
                    // deleted, every file in the folder created 15 or more days ago is deleted,
                    // and a new marker is written.
                    if (File.Exists(checkFile))
                    {
                        DateTime dateTime1 = File.GetCreationTime(checkFile);
                        TimeSpan dateDifference = (DateTime.Now) - dateTime1;

                        if (dateDifference >= TimeSpan.FromDays(15))
                        {
                            File.Delete(checkFile);

                            DirectoryInfo getFileInformation = new DirectoryInfo(filePath);
                            var getAllFiles = getFileInformation.EnumerateFiles();

                            foreach (var allFiles in getAllFiles)
                            {
                                if (DateTime.Now - allFiles.CreationTime >= TimeSpan.FromDays(15))
                                {
                                    File.Delete(allFiles.FullName);
                                }
                            }

                            Stream stream2 = new FileStream(checkFile, FileMode.Create, FileAccess.Write);
                            TextWriter logWriter = new StreamWriter(stream2);
                            logWriter.Close();
                        }
                    }
                    else
                    {
                        Stream stream2 = new FileStream(checkFile, FileMode.Create, FileAccess.Write);
                        TextWriter logWriter = new StreamWriter(stream2);
                        logWriter.Close();
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError(ex.StackTrace);
                }
            }
        }

        public void TraceInformation(string message, string stack)
        {
            if (writer != null)
            {
                try
                {
                    // Writes only while the shared counter is at most 2000. The counter is
                    // incremented before writing, so 2001 entries fit, and a failed write still
                    // uses up one of them.
                    if (writeLogCount <= 2000)
                    {
                        writeLogCount++;
                        writer.Write(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss\t\t", CultureInfo.CurrentCulture));
                        writer.WriteLine(message);
                        writer.WriteLine(stack);
                        writer.WriteLine();
                        writer.Flush();
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError(ex.StackTrace);
                }
            }
        }

        public void Trace(Exception ex)
        {
            if (ex == null)
            {
                return;
            }
            if (writer != null)
            {
                try
                {
                    if (writeLogCount <= 2000)
                    {
                        writeLogCount++;
                        writer.Write(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss\t\t", CultureInfo.CurrentCulture));
                        writer.WriteLine(ex.Message);
                        writer.WriteLine(ex.StackTrace);
                        writer.WriteLine();
                        writer.Flush();
                    }
                }
                catch (Exception exc)
                {
                    System.Diagnostics.Trace.TraceError(exc.StackTrace);
                }

                // With ShowStackTraceDialog on, exceptions not of the listed IO, argument, COM,
                // XML, web, URI or not-implemented types also open a message box with the message
                // and stack. This happens only while a writer exists, even after the 2000 cap is
                // reached.
                if (showStackTraceDialog)
                {
                    if (ex is COMException
                        || ex is System.IO.IOException
                        || ex is ArgumentException
                        || ex is PathTooLongException
                        || ex is NotImplementedException
                        || ex is System.Net.WebException
                        || ex is XmlException
                        || ex is UnauthorizedAccessException
                        || ex is UriFormatException)
                    {
                        return;
                    }
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace);
                }
            }
        }

        public static bool ShowStackTraceDialog
        {
            get
            {
                return showStackTraceDialog;
            }
            set
            {
                if (showStackTraceDialog != value)
                {
                    showStackTraceDialog = value;
                }
            }
        }

        public void TraceMessage(string strFormat, params object[] args)
        {
            if (writer != null)
            {
                try
                {
                    if (writeLogCount <= 2000)
                    {
                        writeLogCount++;
                        // The caller's format is applied with the current culture before the
                        // timestamp is prepended. A malformed format throws FormatException, which
                        // is caught and sent to Trace after the counter has already been
                        // incremented.
                        string strMessage = string.Format(CultureInfo.CurrentCulture, strFormat, args);
                        strMessage = strMessage.Insert(0, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ", CultureInfo.CurrentCulture));
                        writer.WriteLine(strMessage);
                        writer.Flush();
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError(ex.StackTrace);
                }
            }
        }

    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;

using EvdaZa;
using EvdaZa.Helper;

namespace Ellemex.MediaLibrary
{
	public static class FileOperations
	{
        public static System.TimeSpan Timeout
        {
            get
            {
                return timeout;
            }
            set
            {
                timeout = value;
            }
        }

      
        private static EventWaitHandle terminating = new EventWaitHandle(false, EventResetMode.ManualReset);

        /// <summary>
		/// Initializes the FileOperations class
		/// </summary>
		static FileOperations()
        {
            Application app = Application.Current;
            if (app != null)
            {
                app.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        app.Exit += new ExitEventHandler(delegate(object sender, ExitEventArgs e)
                        {
                            terminating.Set();
                        });
                    }));
            }
		}

		/// <summary>
		/// Opens the specified file for reading
		/// </summary>
		/// <param name="fileName">The file to open for reading</param>
		/// <returns>A read-only System.IO.FileStream on the specified path</returns>
		public static FileStream OpenRead(string fileName)
		{
			return Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete);
		}

		public static FileStream Open(string fileName, FileMode mode, FileAccess access, FileShare share)
		{
			FileStream fs = null;
			int tryNum = 0;
		
			while (true)
			{
				try
				{
                    fs = OpenFile(fileName, mode, access, share);
				}
				catch (Exception exc)
				{
                    MHStackTrace.Instance.Trace( exc );

					tryNum++;

					if (tryNum >= 3)
					{
						fs = null;
						break;
					}

					Thread.Sleep(100);
					continue;
				}
				break;
			}

			return fs;
		}

        private static FileStream OpenFile(string fileName, FileMode mode, FileAccess access, FileShare share)
        {
            return new FileStream(fileName, mode, access, share);
        }

		/// <summary>
		/// Creates a new file, copying the contents of an existing file
		/// </summary>
		/// <param name="sourceFileName">The file to copy</param>
		/// <param name="destFileName">The name of the destination file. This cannot be a directory.</param>
		public static void Copy(string sourceFileName, string destFileName)
		{
			Copy(sourceFileName, destFileName, false);
		}

		/// <summary>
		/// Creates a new file, copying the contents of an existing file
		/// </summary>
		/// <param name="sourceFileName">The file to copy</param>
		/// <param name="destFileName">The name of the destination file. This cannot be a directory.</param>
		/// <param name="overwrite"><b>true</b> if the destination file can be overwritten; <b>false</b> otherwise</param>
		public static void Copy(string sourceFileName, string destFileName, bool overwrite)
		{
			int tryNum = 0;

			while (true)
			{
				try
				{
					File.Copy(sourceFileName, destFileName, overwrite);
				}
				catch (Exception exc)
				{
                    MHStackTrace.Instance.Trace( exc );
					
					tryNum++;

					if (tryNum >= 3)
					{
						throw;
					}

					Thread.Sleep(100);
					continue;
				}
				break;
			}
		}

		/// <summary>
		/// Reads bytes from the source stream and writes them to the destination stream.
		/// </summary>
		/// <param name="source">The stream to read from.</param>
		/// <param name="destination">The stream to write to.</param>
		public static void Copy(Stream source, Stream destination)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
	
			if (destination == null)
			{
				throw new ArgumentNullException("destination");
			}

			byte[] buff = new byte[0x1000];
			int i;
			while ((i = source.Read(buff, 0, buff.Length)) > 0)
			{
				destination.Write(buff, 0, i);
			}
		}

		/// <summary>
		/// Deletes the specified file
		/// </summary>
		/// <param name="path">The name of the file to be deleted. Wildcard characters are not supported.</param>
		public static void Delete(string path)
		{
			int tryNum = 0;

			while (true)
			{
				try
				{
					File.Delete(path);
				}
				catch (Exception exc)
				{
                    MHStackTrace.Instance.Trace( exc );
					
					tryNum++;

					if (tryNum >= 3)
					{
						break;
					}

					Thread.Sleep(100);
					continue;
				}
				break;
			}
		}

		/// <summary>
		/// Determines whether the specified file exists
		/// </summary>
		/// <param name="path">The file to check</param>
		/// <returns>true if the caller has the required permissions and path contains the name of an existing file; otherwise, false</returns>
		public static bool Exists(string path)
		{
			return File.Exists(path);
		}

		/// <summary>
		/// Indicates if the given file name (incl. path) is read-only
		/// </summary>
		/// <param name="fileName">(incl. path)</param>
		/// <returns>true if read-only, false otherwise</returns>
		private static bool IsLocalFileReadOnly(string fileName)
		{
			try
			{
				FileAttributes denyWriteAttr = FileAttributes.ReadOnly | FileAttributes.System;
				FileAttributes attrFI = File.GetAttributes(fileName);
				return ((attrFI & denyWriteAttr) != 0);
			}
			catch (Exception exc)
			{
                MHStackTrace.Instance.Trace( exc );
			}
			return false;
		}

        /// <summary>
        /// Creates a short-term read-lock on the file and performs an action. If another process holds a write-lock, the call will block until the read-lock is free again or a timeout elapses.
        /// </summary>
        /// <param name="fileInfo">The File Information to read lock.</param>
        /// <param name="action">The action to perform with the read-lock.</param>
        /// <returns>
        /// 	<c>true</c> if succeeded, otherwise <c>false</c>.
        /// </returns>
        public static bool WithReadLock(System.IO.FileInfo fileInfo, System.Action action)
        {
            if (fileInfo == null)
            {
                throw new ArgumentNullException("fileInfo");
            }
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            Stream readStream = null;

            try
            {
                // to avoid a potential deadlock, use a timeout
                DateTime timeoutDateTime = System.DateTime.Now + Timeout;
                bool stillLooking = true;

                while (stillLooking)
                {
                    try
                    {
                        readStream = fileInfo.OpenRead();
                        stillLooking = false;
                    }
                    catch (IOException ioe)
                    {
                        if (ioe.GetType().IsSubclassOf(typeof(IOException)))
                        {
                            return false;                            
                        }
                        if (System.DateTime.Now > timeoutDateTime)
                        {
                            return false;
                        }
                        if (terminating.WaitOne(100))
                        {
                            return false;
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        return false;
                    }
                }

                action();
                return true;
            }
            finally
            {
                if (readStream != null)
                {
                    readStream.Close();
                }
            }
        }

        public static bool IsDriveReady(string path)
        {
            try
            {
                DriveInfo di = new DriveInfo(path);
                return di.IsReady;
            }
            catch (ArgumentException)
            {
            }
            return false;
        }

        public static string CreateTempFilePath(string folder, string prefix, string extension)
        {
            return System.IO.Path.Combine(folder, prefix + "_" + Guid.NewGuid().ToString() + "." + extension);
        }

        public static string CreateUniqueTempFile(string folder, string prefix, string extension)
        {
            try
            {
                string path = CreateTempFilePath(folder, prefix, extension);

                // to discard exclusive create permission check early
                using (File.Open(path, FileMode.CreateNew, FileAccess.ReadWrite))
                {
                }

                return path;
            }
            catch (Exception exc)
            {
                MHStackTrace.Instance.Trace(exc);
                return String.Empty;
            }
        }

        public static bool CheckFolderReadWriteAccess(string folder)
        {
            try
            {
                string tempFile = CreateUniqueTempFile(folder, "mh", "tmp");
                if (String.IsNullOrWhiteSpace(tempFile))
                {
                    return false;
                }
                File.Delete(tempFile);

                return true;
            }
            catch (Exception exc)
            {
                MHStackTrace.Instance.Trace(exc);
                return false;
            }
        }

        private static TimeSpan timeout = TimeSpan.FromSeconds(5);
    }
}

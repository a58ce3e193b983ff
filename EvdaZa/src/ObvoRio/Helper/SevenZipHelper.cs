/*
 * Runs archive operations through SevenZipSharp, which is loaded by reflection at runtime so the
 * application still starts when the library is absent. Every operation first calls Check. On its
 * first success Check caches the loaded assembly and a flag for the native 7z.dll in static
 * fields; if either is missing, the operation returns false and does nothing. The extractor and
 * compressor types are created by name and their methods are invoked by name, so library
 * exceptions arrive wrapped in TargetInvocationException. ScanFolder gathers files recursively for
 * CompressDirectory, which hands them to CompressFiles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ObvoRio.Helper
{
    public static class SevenZipHelper
    {

        /// <summary>
        /// Set in the same lookup that loads the assembly and not refreshed once the assembly is
        /// cached.
        /// </summary>
        private static bool dllFound;
        /// <summary>
        /// Null until SevenZipSharp.dll is found; while it stays null, each Check repeats the file
        /// lookup.
        /// </summary>
        private static Assembly assembly;

        /// <summary>
        /// The return value only reports that the library was available and the check ran; the
        /// archive's own test result goes to result, which stays false when the library is missing.
        /// </summary>
        public static bool CheckArchive(string archive, out bool result)
        {
            result = false;
            if (Check())
            {
                Type type = assembly.GetType("SevenZip.SevenZipExtractor");
                object instance = Activator.CreateInstance(type, archive);
                result = (bool)type.GetMethod("Check").Invoke(instance, null);
                return true;
            }
            return false;
        }

        public static bool CheckArchive(string archive, string password, out bool result)
        {
            result = false;
            if (Check())
            {
                Type type = assembly.GetType("SevenZip.SevenZipExtractor");
                object instance = Activator.CreateInstance(type, archive, password);
                result = (bool)type.GetMethod("Check").Invoke(instance, null);
                return true;
            }
            return false;
        }

        public static bool CompressFiles(string archiveName, params string[] fileFullNames)
        {
            if (Check())
            {
                Type type = assembly.GetType("SevenZip.SevenZipCompressor");
                object instance = Activator.CreateInstance(type);
                // Passing explicit parameter types selects the (string, string[]) overload, and
                // placing fileFullNames inside the object[] keeps the array as one argument
                // instead of spreading it.
                type.GetMethod("CompressFiles", new Type[] { typeof(string), typeof(string[]) })
                    .Invoke(instance, new object[] { archiveName, fileFullNames });
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lazy and depth first: each pattern from the ';'-separated list is applied to the current
        /// folder's files, then every subfolder is scanned the same way. A file that matches two
        /// patterns, as with "*.txt;*.*", is yielded twice.
        /// </summary>
        public static IEnumerable<FileInfo> ScanFolder(string rootFolder, string globPattern)
        {
            var rootDirInfo = new DirectoryInfo(rootFolder);
            foreach (var globUnit in globPattern.Split(';'))
            {
                foreach (var fileInfo in rootDirInfo.GetFiles(globUnit))
                {
                    yield return fileInfo;
                }
            }

            // recursively scan
            foreach (var subDirInfo in rootDirInfo.GetDirectories())
            {
                foreach (var fileInfo in ScanFolder(subDirInfo.FullName, globPattern))
                {
                    yield return fileInfo;
                }
            }
        }

        /// <summary>
        /// "*" matches every file, so the whole tree under directoryName is archived.
        /// </summary>
        public static bool CompressDirectory(string archiveName, string directoryName)
        {
            return CompressDirectory(archiveName, directoryName, "*");
        }


        public static bool CompressDirectory(string archiveName, string directoryName, string globPattern)
        {
            var finalResult = false;
            // A null, empty or missing directory returns false without loading the library.
            if (!String.IsNullOrEmpty(directoryName) && Directory.Exists(directoryName))
            {
                // ToArray runs the whole recursive scan before compression starts.
                var files = ScanFolder(directoryName, globPattern).Select(fi => fi.FullName).ToArray();
                finalResult = CompressFiles(archiveName, files);
            }

            return finalResult;
        }


        public static bool ExtractArchive(string archive, string directory)
        {
            if (Check())
            {
                Type type = assembly.GetType("SevenZip.SevenZipExtractor");
                object instance = Activator.CreateInstance(type, archive);
                // new[] { directory } is a string[], which Invoke accepts as its object[] through
                // array covariance, so ExtractArchive receives the single directory argument.
                type.GetMethod("ExtractArchive").Invoke(instance, new[] { directory });
                return true;
            }
            return false;
        }

        public static bool ExtractArchive(string archive, string directory, string password)
        {
            if (Check())
            {
                Type type = assembly.GetType("SevenZip.SevenZipExtractor");
                object instance = Activator.CreateInstance(type,archive,password);
                type.GetMethod("ExtractArchive").Invoke(instance, new[] { directory });
                return true;
            }
            return false;
        }

        public static bool CheckStream(Stream stream, out bool result)
        {
            result = false;
            if (Check())
            {
                Type type = assembly.GetType("SevenZip.SevenZipExtractor");
                // Activator picks the constructor from the runtime argument types, so the
                // extractor's Stream constructor is used here.
                object instance = Activator.CreateInstance(type, stream);
                result = (bool)type.GetMethod("Check").Invoke(instance, null);
                return true;
            }
            return false;
        }

        public static bool CheckStream(Stream stream, string password, out bool result)
        {
            result = false;
            if (Check())
            {
                Type type = assembly.GetType("SevenZip.SevenZipExtractor");
                object instance = Activator.CreateInstance(type, stream, password);
                type.GetMethod("Check").Invoke(instance, null);
                result = (bool)type.GetMethod("Check").Invoke(instance, null);
                return true;
            }
            return false;
        }

        public static bool ExtractStream(Stream stream, string directory)
        {
            if (Check())
            {
                Type type = assembly.GetType("SevenZip.SevenZipExtractor");
                object instance = Activator.CreateInstance(type, stream);
                type.GetMethod("ExtractArchive").Invoke(instance, new[] { directory });
                return true;
            }
            return false;
        }

        public static bool ExtractStream(Stream stream, string directory, string password)
        {
            if (Check())
            {
                Type type = assembly.GetType("SevenZip.SevenZipExtractor");
                object instance = Activator.CreateInstance(type, stream, password);
                type.GetMethod("ExtractArchive").Invoke(instance, new[] { directory });
                return true;
            }
            return false;
        }

        public static bool Check()
        {
            if (assembly == null)
            {
                // CodeBase is a file URI; LocalPath turns it into a path, so both DLLs are looked
                // for beside the executing assembly.
                var dir = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
                if (dir != null)
                {
                    var filename = Path.Combine(dir, "SevenZipSharp.dll");
                    if (File.Exists(filename))
                    {
                        assembly = Assembly.LoadFrom(filename);
                    }
                    dllFound = File.Exists(Path.Combine(dir, "7z.dll"));
                }
            }

            // Both the managed wrapper and the native 7z.dll must be present; otherwise every
            // operation reports false.
            return (assembly != null) && dllFound;
        }
    }
}

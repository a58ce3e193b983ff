/*
 * Provides path and file utilities: recursive file search by regular expression, textual path
 * normalization and comparison, relative paths through the native shell path API, glob-to-regex
 * translation and byte-wise file comparison. The search can keep only the newest file of each
 * name. Normalization turns forward slashes into backslashes, collapses repeated backslashes,
 * resolves "." and ".." with PathCanonicalize and strips trailing backslashes. ArePathsEqual,
 * RemoveRootPath and GetRelativePath all go through it. The FindFiles overloads lead into one
 * recursive method that hands each file to AddOrReplaceOneFile, which updates the caller's result
 * set in place.
 */
using System.Globalization;

namespace Ellemex.Framework.Toolkit.IO
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Text.RegularExpressions;

    public static class FileHelper
    {
        /// <summary>
        /// Character capacity given to StringBuilder buffers that are passed to the native path
        /// functions.
        /// </summary>
        public const int MAX_PATH = 260;

        public const string DirectorySeparator = "/";

#pragma warning disable MEN004 // String should not have hard-coded values
        /// <summary>
        /// GetPathParts splits on both characters. NormalizePathNoToUpper replaces the character at
        /// index 0 with the one at index 1, so the order here decides which separator normalized
        /// paths use.
        /// </summary>
        public const string DirectorySeparators = "/\\";   //Preferred directory separator always at first place!!!
#pragma warning restore MEN004 // String should not have hard-coded values

        /// <summary>
        /// Passed with the starting point of PathRelativePathTo to mark it as a directory.
        /// FILE_ATTRIBUTE_NORMAL marks the end point as a file.
        /// </summary>
        private const int FILE_ATTRIBUTE_DIRECTORY = 0x10;

        private const int FILE_ATTRIBUTE_NORMAL = 0x80;

        [DllImport("shlwapi.dll", SetLastError = true)]
        private static extern int PathRelativePathTo(System.Text.StringBuilder pszPath, string pszFrom, int dwAttrFrom, string pszTo, int dwAttrTo);

        /// <summary>
        /// OnlyNewest keeps, for each file name, only the most recently written file. MatchFullPath
        /// tests the regex against the whole path instead of the file name alone.
        /// </summary>
        [Flags]
        public enum FindFilesFlags
        {
            None = 0,
            OnlyNewest = 1,
            MatchFullPath = 2
        }

        private static void AddOrReplaceOneFile(HashSet<string> resultSet, string path, Regex matchExpression, FindFilesFlags flags)
        {
            string filename = Path.GetFileName(path);
            if ((flags & FindFilesFlags.MatchFullPath) != 0)
            {
                if (!matchExpression.IsMatch(path)) return;
            }
            else if (!matchExpression.IsMatch(filename)) return;

            // Without OnlyNewest every matching path is added. With it, an older entry of the same
            // name is replaced, while a newer or equally new one keeps the new path out. Example:
            // the set holds a\x.dll and b\x.dll is newer, so a\x.dll is removed and b\x.dll added.
            // If b\x.dll is older, the set is unchanged.
            bool filenameAlreadyExists = false;
            bool samefileIsOlder = false;
            DateTime filelastUpdate = File.GetLastWriteTime(path);
            foreach (var existingFilename in resultSet)
            {
                string itemFilename = Path.GetFileName(existingFilename);
                if (itemFilename == filename)
                {
                    filenameAlreadyExists = true;
                    DateTime resultsetLastUpdate = File.GetLastWriteTime(existingFilename);
                    if (filelastUpdate > resultsetLastUpdate)
                    {
                        samefileIsOlder = true;
                        if ((flags & FindFilesFlags.OnlyNewest) == 0)
                            break;
                        // The set is changed during its own enumeration, so the loop breaks right
                        // after Remove instead of going on over the changed set.
                        resultSet.Remove(existingFilename);
                        break;
                    }
                }
            }

            if (samefileIsOlder || !filenameAlreadyExists || (flags & FindFilesFlags.OnlyNewest) == 0)
                resultSet.Add(path);
        }

        public static void FindFiles(HashSet<string> resultSet, string directoryName, Regex matchExpression, FindFilesFlags flags)
        {
            // A path that is not an existing directory is treated as a single file, so FindFiles
            // also accepts a file path as its start point. With OnlyNewest, equally dated files of
            // the same name are resolved in the order GetFileSystemEntries returns them.
            if (Directory.Exists(directoryName))
            {
                var items = Directory.GetFileSystemEntries(directoryName);
                foreach (var item in items)
                {
                    if (Directory.Exists(item))
                        FindFiles(resultSet, item, matchExpression, flags);
                    else
                        AddOrReplaceOneFile(resultSet, item, matchExpression, flags);
                }
                return;
            }

            AddOrReplaceOneFile(resultSet, directoryName, matchExpression, flags);
        }

        public static void FindFiles(HashSet<string> resultSet, string directoryName, string regexMatchExpression, RegexOptions regexOptions, FindFilesFlags flags)
        {
            Regex rx = new Regex(regexMatchExpression, regexOptions);
            FindFiles(resultSet, directoryName, rx, flags);

        }

        /// <summary>
        /// Uses no flags: every match is added, and the regex sees file names only.
        /// </summary>
        public static void FindFiles(HashSet<string> resultSet, string directoryName, string regexMatchExpression, RegexOptions regexOptions)
        {
            Regex rx = new Regex(regexMatchExpression, regexOptions);
            FindFiles(resultSet, directoryName, rx, FindFilesFlags.None);

        }

        /// <summary>
        /// Upper-casing makes ArePathsEqual case-insensitive. Use NormalizePathNoToUpper where the
        /// original case must be kept.
        /// </summary>
        public static string NormalizePath(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            string tmp = NormalizePathNoToUpper(path);
            tmp = tmp.ToUpperInvariant();

            return tmp;
        }

        public static string NormalizePathNoToUpper(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            StringBuilder sb = new StringBuilder(path);
            // Forward slashes become backslashes here, so the collapse and trim steps below only
            // deal with backslashes.
            sb.Replace(DirectorySeparators[0], DirectorySeparators[1]);
            int sblen = 0;
            // One Replace pass turns a run of three backslashes into two, so the loop repeats
            // until the length stops changing. The search starts at index 1, which leaves a
            // leading pair intact, so a UNC prefix such as \\server survives.
            do
            {
                sblen = sb.Length;
                if (sb.Length > 1)
                    sb.Replace(@"\\", @"\", 1, sb.Length - 1);
            }
            while (sblen != sb.Length);
            PathCanonicalize(sb);
            string tmp = sb.ToString();
            // Removes trailing backslashes, so "C:\" becomes "C:" and "a\b\" becomes "a\b".
            tmp = tmp.TrimEnd("\\".ToCharArray());

            return tmp;
        }

        /// <summary>
        /// Calls native function to simplifies path by removing navigation elements such as "." or ".." to produce a direct, well-formed path.
        /// </summary>
        /// <param name="path">Path to a directory to which this instance refers.</param>
        public static void PathCanonicalizeNative(StringBuilder path)
        {
            // The builder is both the input, passed as a string copy, and the output buffer, so
            // its capacity is raised to MAX_PATH first.
            path.EnsureCapacity(FileHelper.MAX_PATH);
            bool canonicalized = NativeMethods.PathCanonicalize(path, path.ToString());
        }

        /// <summary>
        /// Simplifies path by removing navigation elements such as "." or ".." to produce a direct, well-formed path.
        /// </summary>
        /// <param name="path">Path to a directory to which this instance refers.</param>
        public static void PathCanonicalize(StringBuilder path)
        {
            string[] pathParts = GetPathParts(path.ToString());

            bool dotsfound = false;

            List<string> nodes = new List<string>();
            // A path counts as rooted if it starts with a directory separator or begins with a
            // drive root such as "C:\". rootDirIsExist marks a path that starts with two
            // separators, a UNC root.
            bool isPathRooted = path.Length > 0 && path[0] == Path.DirectorySeparatorChar
                || path.Length >= 3 && Path.IsPathRooted(path.ToString().Substring(0, 3));
            bool rootDirIsExist = isPathRooted && path.Length >= 2 && path[1] == Path.DirectorySeparatorChar;

            foreach (string dir in pathParts)
            {
                if (dir.Equals(".."))
                {
                    if (!dotsfound)
                    {
                        dotsfound = true;
                    }
                    // Removes the last node only while the root would survive: more than two nodes
                    // always allows it, a rooted non-UNC path needs more than one, and a relative
                    // path needs just one. A ".." that would climb past that is dropped. Example:
                    // "C:\a\..\..\b" goes C: → C:,a → C: → C: (kept) → C:,b and gives "C:\b".
                    if (nodes.Count > 2 || (!rootDirIsExist && nodes.Count > 1) || (!isPathRooted && nodes.Count > 0))
                    {
                        nodes.RemoveAt(nodes.Count - 1);
                    }
                }
                else if (dir.Equals("."))
                {
                    if (!dotsfound)
                    {
                        dotsfound = true;
                    }
                }
                else
                {
                    nodes.Add(dir);
                }
            }

            // The path is rebuilt only when "." or ".." occurred. Otherwise the original text,
            // with its separators and doubled separators, is kept apart from the
            // trailing-separator trim below.
            if (dotsfound)
            {
                path.Remove(0, path.Length);
                foreach (string node in nodes)
                {
                    path.Append(node);
                    path.Append(Path.DirectorySeparatorChar);
                }
            }

            if (path.Length > 0 && path[path.Length - 1] == Path.DirectorySeparatorChar)
            {
                path.Remove(path.Length - 1, 1);
            }

            // An empty result becomes a single separator, so this method never leaves the builder
            // empty.
            if (path.Length == 0)
            {
                path.Append(Path.DirectorySeparatorChar);
            }
        }

        /// <summary>
        /// Empty parts are kept, so a leading separator yields a first empty part and \\srv yields
        /// two.
        /// </summary>
        public static string[] GetPathParts(string path)
        {
            string[] pathParts = path.Split(DirectorySeparators.ToCharArray());
            return pathParts;
        }

        /// <summary>
        /// Example: fullPath "C:\a\b\c.txt" with rootPath "C:\a" compares "C:/a" with the root and
        /// returns "b/c.txt", always joined with "/". A trailing separator on rootPath adds an
        /// empty part, which shifts the split by one, so the comparison fails and ArgumentException
        /// is thrown.
        /// </summary>
        public static string RemoveRootPath(string fullPath, string rootPath)
        {
            string[] subjectNodes = GetPathParts(fullPath);
            string[] rootNodes = GetPathParts(rootPath);

            int rootNodesCount = rootNodes.Length;
            int nodesCount = subjectNodes.Length;

            var rootBasedPath = string.Join(DirectorySeparator, subjectNodes, 0, rootNodesCount);
            // The comparison goes through NormalizePath, so separator style and letter case do not
            // matter.
            bool arePathsEqual = ArePathsEqual(rootBasedPath, rootPath);
            if (arePathsEqual == false)
            {
                throw new ArgumentException("Not same root path.", fullPath);
            }

            var relativePath = string.Join(DirectorySeparator, subjectNodes, rootNodesCount, nodesCount - rootNodesCount);
            return relativePath;
        }

        /// <summary>
        /// Purely textual: both paths are normalized and upper-cased, and the file system is not
        /// consulted.
        /// </summary>
        public static bool ArePathsEqual(string path1, string path2)
        {
            string normalizedPath1 = NormalizePath(path1);
            string normalizedPath2 = NormalizePath(path2);

            return normalizedPath1 == normalizedPath2;
        }

        /// <summary>
        /// Both paths are normalized with their case kept. The native call treats startingPoint as
        /// a directory and endpoint as a file and writes the result into a MAX_PATH buffer.
        /// Example: "C:\a\b" to "C:\a\c\f.txt" gives "..\c\f.txt".
        /// </summary>
        public static string GetRelativePath(string startingPoint, string endpoint)
        {
            if (string.IsNullOrEmpty(startingPoint))
            {
                throw new ArgumentNullException("startingPoint");
            }

            if (string.IsNullOrEmpty(endpoint))
            {
                throw new ArgumentNullException("endpoint");
            }

            int attributeDirectory = FILE_ATTRIBUTE_DIRECTORY;
            int attributeNormal = FILE_ATTRIBUTE_NORMAL;

            startingPoint = NormalizePathNoToUpper(startingPoint);
            endpoint = NormalizePathNoToUpper(endpoint);

            StringBuilder relativePath = new StringBuilder(MAX_PATH);
            PathRelativePathTo(relativePath, startingPoint, attributeDirectory, endpoint, attributeNormal);

            return relativePath.ToString();
        }

        /// <summary>
        /// Convert glob to System.Regex. Globs are file patterns which can be matched against file names
        /// and directory structures.
        /// </summary>
        /// <example>
        /// This code
        /// <code>
        /// Glob2Regex("subdir*/*.{cs,srt}");
        /// </code>
        /// returns a regular expression matching filenames as 
        /// <code>
        /// subdirectory/somefile.cs, subdir1/main.cs,subdir2/main.cs, subdir2/nfx.srt
        /// </code>
        /// </example>
        public static Regex Glob2Regex(string glob, RegexOptions regexOptions = RegexOptions.IgnoreCase)
        {
            // Parentheses, brackets and bars would act as regex syntax, and the two control
            // characters serve below as temporary markers. Any of them in the glob raises
            // ArgumentException with its position.
            var indexOfAnyImportantGlob = glob.IndexOfAny("()[]|\x01\x02".ToCharArray());
            if (indexOfAnyImportantGlob != -1)
            {
                string errorMessage = "Illegal character found in glob at position:" + indexOfAnyImportantGlob.ToString(CultureInfo.InvariantCulture);
                throw new ArgumentException(errorMessage);
            }
            var strRegex = new StringBuilder("^" + glob);  //glob is already regex compatible in most parts.

            // Braces become a group, and every comma, inside braces or not, becomes an
            // alternation. So "*.{cs,srt}" ends with a choice between cs and srt.
            strRegex.Replace('{', '(');
            strRegex.Replace('}', ')');
            strRegex.Replace(',', '|');

            // This runs before dots are escaped, so the backslashes added by escaping are not
            // turned into slashes.
            strRegex.Replace("\\", "/");    //The following section is OS-specific

            strRegex.Replace(".", "\\.");   //translate normal Regex symbols to their string equivalents
            strRegex.Replace("/**/", "\x02");   //Move any multi-directory pattern to temporay markers
            strRegex.Replace("**", ".\x01");        //Subtree symbol is just "." in regex
            strRegex.Replace("/", "[/\\\\]");        //insert OS-dependent regex to match a directory separator.
            // A single '*' stays inside one path segment because it excludes both separator
            // characters. '?' then matches any one character, a separator included.
            strRegex.Replace("*", "[^/\\\\]*");      //directory names allow any symbol but not directory separators (OS-specific)
            strRegex.Replace("?", ".");     //Single filename symbol of any kind

            //translate markers to their Regex equivalents
            strRegex.Replace("\x01", "*");
            strRegex.Replace("\x02", @"([/\\].*[/\\]|[/\\])");

            // Anchoring with ^ and $ makes the pattern match whole strings only.
            strRegex.Append('$');

            var rx = new Regex(strRegex.ToString(), regexOptions);
            return rx;
        }

        public static bool AreEqual(string file1, string file2)
        {
            // Identical path strings count as equal without opening any file. Otherwise both files
            // must open for reading, or FileStream throws.
            if (file1 == file2)
                return true;

            int a1, a2;
#pragma warning disable CA2000 // Dispose objects before losing scope
            var str1 = new FileStream(file1, FileMode.Open, FileAccess.Read);
            FileStream str2 = null;
            try
            {
                str2 = new FileStream(file2, FileMode.Open, FileAccess.Read);
#pragma warning restore CA2000 // Dispose objects before losing scope
                // Different lengths decide at once. With equal lengths both streams reach -1
                // together, so the loop ends at the first differing byte or at the end of both.
                if (str1.Length != str2.Length)
                {
                    return false;
                }
                do
                {
                    a1 = str1.ReadByte();
                    a2 = str2.ReadByte();
                }
                while (a1 == a2 && a1 != -1);

                return a1 == a2;
            }
            finally
            {
                // str2 is still null if its constructor threw, hence the check. str1 is always
                // open by this point.
                str1.Close();
                if (str2 != null)
                    str2.Close();
            }
        }
    }
}

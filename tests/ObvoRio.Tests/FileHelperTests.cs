/*
 * Tests FileHelper's path functions: normalising and comparing paths, removing a root, turning
 * glob patterns into regular expressions, finding files by pattern in a directory tree, and
 * comparing file contents. The file search test builds a temporary tree with two files of the same
 * name but different ages, and deletes the tree in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ellemex.Framework.Toolkit.IO;
using Xunit;

namespace ObvoRio.Tests
{
    public class FileHelperTests
    {
        [Fact]
        public void PathsAreNormalisedAndCompared()
        {
            // NormalizePath turns slashes into backslashes, collapses doubled ones, drops a
            // trailing one and uppercases the result; a leading // becomes a UNC prefix.
            Assert.Equal(@"C:\VIDEO\TS", FileHelper.NormalizePath("c:/Video//TS/"));
            Assert.Equal(@"\\SERVER\SHARE\DIR", FileHelper.NormalizePath("//server/share/dir"));
            string sep = Path.DirectorySeparatorChar.ToString();
            // NormalizePathNoToUpper keeps the case, resolves . and .. segments and joins the
            // parts with the platform separator.
            Assert.Equal(string.Join(sep, "c:", "Video", "VTS"), FileHelper.NormalizePathNoToUpper("c:/Video/./TS/../VTS"));
            // Comparison ignores case, the direction of slashes and a trailing separator, but a
            // parent folder never equals its child.
            Assert.True(FileHelper.ArePathsEqual("C:/Video/TS", @"c:\video\ts\"));
            Assert.False(FileHelper.ArePathsEqual("C:/Video/TS", @"c:\video"));
            Assert.Throws<ArgumentNullException>(() => FileHelper.NormalizePath(null));
        }

        [Fact]
        public void RelativePathsDropTheirRoot()
        {
            // The root is matched without regard to case or slash style, while the rest keeps
            // forward slashes; a file outside the root is an ArgumentException, and
            // GetRelativePath treats an empty path as null.
            Assert.Equal("TS/a.vob", FileHelper.RemoveRootPath(@"c:\Video\TS\a.vob", "C:/video"));
            Assert.Throws<ArgumentException>(() => FileHelper.RemoveRootPath(@"d:\Video\a.vob", "c:/video"));
            Assert.Throws<ArgumentNullException>(() => FileHelper.GetRelativePath("", "c:/video"));
        }

        [Fact]
        public void GlobsMatchNamesAndSubtrees()
        {
            // A single * stays within one path segment, braces list alternatives, matching ignores
            // case and accepts either slash; ** spans any number of folders, including none, as
            // src/main.cs shows.
            var rx = FileHelper.Glob2Regex("sub*/*.{cs,srt}");
            Assert.True(rx.IsMatch(@"SubDir\nfx.srt"));
            Assert.False(rx.IsMatch("subdir/a/main.cs"));
            Assert.False(rx.IsMatch("subdir/main.txt"));
            var tree = FileHelper.Glob2Regex("src/**/*.cs");
            Assert.True(tree.IsMatch("src/main.cs"));
            Assert.True(tree.IsMatch("src/a/b/main.cs"));
            // Parentheses in a pattern are refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => FileHelper.Glob2Regex("(a)"));
        }

        [Fact]
        public void FindFilesKeepsTheNewestOfSameNamesAndCompareReadsBytes()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string older = Path.Combine(dir, "a", "x.txt"), newer = Path.Combine(dir, "b", "x.txt"), other = Path.Combine(dir, "b", "y.dat");
            try
            {
                Directory.CreateDirectory(Path.Combine(dir, "a"));
                Directory.CreateDirectory(Path.Combine(dir, "b"));
                File.WriteAllText(older, "x");
                File.WriteAllText(newer, "x");
                File.WriteAllText(other, "y");
                // Setting the older file back an hour makes the newer file win under OnlyNewest
                // even when both were written within the same clock tick.
                File.SetLastWriteTime(older, DateTime.Now.AddHours(-1));

                var newest = new HashSet<string>();
                // The set is the output and is filled in place; OnlyNewest keeps only the newest
                // of the files that share a name across folders.
                FileHelper.FindFiles(newest, dir, FileHelper.Glob2Regex("*.txt"), FileHelper.FindFilesFlags.OnlyNewest);
                Assert.Equal(new[] { newer }, newest);
                var both = new HashSet<string>();
                // With no flags every match is added, and each call adds to the same set, so the
                // two searches collect both x.txt files.
                FileHelper.FindFiles(both, Path.Combine(dir, "b"), FileHelper.Glob2Regex("*.txt"), FileHelper.FindFilesFlags.None);
                FileHelper.FindFiles(both, Path.Combine(dir, "a"), FileHelper.Glob2Regex("*.txt"), FileHelper.FindFilesFlags.None);
                Assert.Equal(new[] { older, newer }, new SortedSet<string>(both));
                var inB = new HashSet<string>();
                FileHelper.FindFiles(inB, dir, FileHelper.Glob2Regex("**/b/*.{txt,dat}"), FileHelper.FindFilesFlags.MatchFullPath);
                Assert.Equal(new[] { newer, other }, new SortedSet<string>(inB));

                // AreEqual compares contents, so two files with the same bytes in different
                // folders are equal.
                Assert.True(FileHelper.AreEqual(older, newer));
                Assert.False(FileHelper.AreEqual(newer, other));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}

/*
 * Checks whether a file or path lies in a directory, comparing full paths case-insensitively.
 */
using System;
using System.IO;

namespace EvdaZa.Extensions
{
	public static class IOExtensions
	{
		public static bool ContainsFile(this DirectoryInfo self, FileInfo fileInfo, bool recursive)
		{
			if(null == fileInfo)
			{
				return false;
			}
			if(recursive)
			{
				// The trailing separator stops a directory named data from matching files under
				// data2; recursive mode is a plain prefix test on the path text.
				var pathWithDirSeparator = self.FullName.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
				return fileInfo.FullName.StartsWith(pathWithDirSeparator, StringComparison.OrdinalIgnoreCase);
			}
			else
			{
				return string.Equals(fileInfo.Directory.FullName.TrimEnd(Path.DirectorySeparatorChar), self.FullName.TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase);
			}
		}

		public static bool ContainsPath(this DirectoryInfo self, string path, bool recursive)
		{
			return self.ContainsFile(new FileInfo(path), recursive);
		}
	}
}

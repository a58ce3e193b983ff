using System.IO;

namespace ObvoRio.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The string itself, or <paramref name="fallback"/> when it is null or empty.
        /// </summary>
        public static string OrFallback(this string value, string fallback)
        {
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        /// <summary>
        /// The path without trailing directory separators, except for a drive root such as "D:\",
        /// which keeps its one separator.
        /// </summary>
        public static string RemoveTrailingDirectorySeparator(this string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            string trimmed = path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            if (trimmed.Length == 2 && trimmed[1] == Path.VolumeSeparatorChar)
            {
                return trimmed + Path.DirectorySeparatorChar;
            }

            return trimmed.Length == 0 ? path.Substring(0, 1) : trimmed;
        }
    }
}

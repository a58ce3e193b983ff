/*
 * Adds FormatWith, which passes the string as the format to string.Format and fails exactly as
 * string.Format does.
 */
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows;

namespace ObvoRio.Extensions
{
    static internal class Extensions
    {
        internal static string FormatWith(this string s, params object[] args)
        {
            return string.Format(s, args);
        }
    }
}

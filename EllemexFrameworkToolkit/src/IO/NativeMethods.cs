using System.Runtime.InteropServices;
using System.Text;

namespace Ellemex.Framework.Toolkit.IO
{
    internal static class NativeMethods
    {
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool PathCanonicalize([Out] StringBuilder dst, string src);
    }
}

using System.Runtime.InteropServices;

namespace EvdaZa.ShellLib
{
    /// <summary>
    /// The shell folder interface (IID in ShellGuids.IID_IShellFolder); no method of it is called here.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("000214E6-0000-0000-C000-000000000046")]
    internal interface IShellFolder
    {
    }
}

/*
 * Holds the interface identifier named for IShellFolder as a Guid.
 */
using System;

namespace EvdaZa.ShellLib
{
    internal static class ShellGuids
    {
        public static Guid IID_IShellFolder = new Guid("{000214E6-0000-0000-C000-000000000046}");

    }
}

/*
 * COM IMalloc allocator interface, bound by its IID and derived from IUnknown, so its six methods
 * must keep this order to match the vtable. PreserveSig hands back each raw result, such as a null
 * pointer from a failed Alloc, instead of turning HRESULTs into exceptions.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace EvdaZa.ShellLib
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("00000002-0000-0000-C000-000000000046")]
    internal interface IMalloc
    {
        [PreserveSig]
        IntPtr Alloc(
            [In]
            UInt32 cb);

        [PreserveSig]
        IntPtr Realloc(
            [In]
            IntPtr pv,
            [In]
            UInt32 cb);

        [PreserveSig]
        void Free(
            [In]
            IntPtr pv);

        [PreserveSig]
        UInt32 GetSize(
            [In]
            IntPtr pv);

        [PreserveSig]
        Int16 DidAlloc(
            [In]
            IntPtr pv);

        [PreserveSig]
        void HeapMinimize();
    }
}

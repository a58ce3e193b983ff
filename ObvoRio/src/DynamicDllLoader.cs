/*
 * Loads a native library by path, hands out managed delegates for its exports, and frees the
 * library at most once, either in Dispose or in the finalizer.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace ObvoRio
{
    public class DynamicDllLoader : IDisposable
    {
        IntPtr hLib;
        bool _isDisposed;     // boolean to state if class has been disposed

        public DynamicDllLoader(string dllPath)
        {
            if (dllPath == null)
            {
                throw new ArgumentNullException("dllPath");
            }

            hLib = NativeMethods.LoadLibrary(dllPath);
        }

        // Get a function pointer for the given DLL and 
        // cast it to a delegate of the specified type.
        public Delegate GetDelegate(string apiName, Type type)
        {
            if (apiName == null)
            {
                throw new ArgumentNullException("apiName");
            }

            IntPtr procAddress = NativeMethods.GetProcAddress(hLib, apiName);

            // Returns null when the export is not found, so callers have to check the result
            // before invoking it.
            if (procAddress == IntPtr.Zero)
            {
                return null;
            }

            // type must be a delegate type whose signature matches the native function; Marshal
            // throws for types that are not delegates.
            return Marshal.GetDelegateForFunctionPointer(procAddress, type);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool releaseManagedResources)
        {
            // The flag stops a second Dispose or the finalizer from freeing the handle again.
            // Delegates obtained earlier should not be called after this, because FreeLibrary may
            // unload the module.
            if (!this._isDisposed)
            {
                NativeMethods.FreeLibrary(hLib);
                hLib = IntPtr.Zero;

                this._isDisposed = true;
            }
        }

        ~DynamicDllLoader()
        {
            Dispose(false);
        }
    }
}

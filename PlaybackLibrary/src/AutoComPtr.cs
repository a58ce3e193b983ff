/*
 * Owns one COM runtime callable wrapper and calls Marshal.ReleaseComObject on it when disposed or
 * when Attach replaces it. Detach hands the object back without releasing it, passing ownership to
 * the caller, while Ptr lends it with no transfer. Every swap uses Interlocked.Exchange, so each
 * held object is taken out exactly once.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Ellemex.Framework.Toolkit;
using EvdaZa.Extensions;

namespace PlaybackLibrary
{
    public class AutoComPtr<T> : DisposableObject where T : class
    {
        private T ptr;

        public AutoComPtr()
        {
            this.ptr = null;
        }

        /// <summary>
        /// Null is accepted and means empty; a non-null object that is neither a COM object nor a
        /// COM class written in .NET ([ComVisible(true)], which comes through as the managed object
        /// itself) throws ArgumentException.
        /// </summary>
        public AutoComPtr(T comPtr)
        {
            if (comPtr != null && !Marshal.IsComObject(comPtr) && !IsManagedComClass(comPtr))
            {
                throw new ArgumentException("must be com object!!!!");
            }
            this.ptr = comPtr;
        }

        protected override void Dispose(bool disposing)
        {
            // Release happens only on explicit Dispose; the finalizer path leaves the COM object
            // alone and only reaches the base check.
            if (disposing)
            {
                T oldPtr = Interlocked.Exchange(ref this.ptr, null);
                if (oldPtr != null && Marshal.IsComObject(oldPtr))
                {
                    Marshal.ReleaseComObject(oldPtr);
                    oldPtr = null;
                }
            }
            base.Dispose(disposing);
        }

        public T Detach()
        {
            return Interlocked.Exchange(ref this.ptr, null);
        }

        public void Attach(T pointerToAttach)
        {
            // The previously held object, not the new one, is released.
            pointerToAttach = Interlocked.Exchange(ref this.ptr, pointerToAttach);
            if (pointerToAttach != null && Marshal.IsComObject(pointerToAttach))
            {
                Marshal.ReleaseComObject(pointerToAttach);
            }
        }

        private static bool IsManagedComClass(object comPtr)
        {
            ComVisibleAttribute visible = (ComVisibleAttribute)Attribute.GetCustomAttribute(comPtr.GetType(), typeof(ComVisibleAttribute));
            return visible != null && visible.Value;
        }

        public T Ptr
        {
            get
            {
                return this.ptr;
            }
        }
    }
}

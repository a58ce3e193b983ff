/*
 * Standard dispose pattern: Dispose runs Dispose(true) and suppresses finalization, so the
 * finalizer reaches Dispose(false), and with it ObjectNotDisposedError, only for undisposed
 * objects.
 */
using System;
using EvdaZa.Extensions;

namespace PlaybackLibrary
{
    public class DisposableObject : BasicObject, IDisposable
    {
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                this.ObjectNotDisposedError();
            }
        }

        ~DisposableObject()
        {
            this.Dispose(false);
        }
    }
}

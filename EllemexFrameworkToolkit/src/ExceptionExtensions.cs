using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security;

namespace Ellemex.Framework.Toolkit
{
    /// <summary>
    /// This class declares the exception extension methods.
    /// </summary>
    public static class ExceptionExtensions
    {
        /// <summary>
        /// This method checks whether the calling exception type is a 
        /// general COM related exception type or not.
        /// </summary>
        public static bool IsComException(this Exception ex)
        {
            return (
            ex is COMException ||
            ex is NullReferenceException ||
            ex is NotImplementedException ||
            ex is ArgumentException ||
            ex is SEHException ||
            ex is InvalidCastException);
        }

        /// <summary>
        /// This method checks whether the calling exception type is a 
        /// general IO related exception type or not.
        /// </summary>
        public static bool IsIORelatedException(this Exception ex)
        {
            return (
                ex is IOException ||
                ex is WebException ||
                ex is SecurityException ||
                ex is UnauthorizedAccessException ||
                ex is NotSupportedException ||
                ex is ArgumentException
                );
        }
    }
}

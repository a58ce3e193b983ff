/*
 * Defines the framework's exception types, each with the standard constructor set, including the
 * protected serialization constructor. ImmediateExitException and HelpLauncherException derive
 * from FrameworkException. FatalFrameworkException derives directly from Exception, so catching
 * FrameworkException does not catch it. HelpLauncherException carries a reason and an error code
 * and writes both into its serialization data, so they survive a round trip.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Ellemex.Framework.Toolkit
{
    [Serializable]
    [ComVisible(true)]
    public class FrameworkException : Exception
    {
        public FrameworkException()
            : base()
        {
        }

        public FrameworkException(string message)
            : base(message)
        {
        }

        public FrameworkException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected FrameworkException(
        SerializationInfo info,
        StreamingContext context) : base(info, context)
        {
        }
    }

    [Serializable]
    public class ImmediateExitException : FrameworkException
    {
        public ImmediateExitException()
            : base()
        {
        }

        public ImmediateExitException(string message)
            : base(message)
        {
        }

        public ImmediateExitException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected ImmediateExitException(
        SerializationInfo info,
        StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class FatalFrameworkException : Exception
    {
        public FatalFrameworkException()
            : base()
        {
        }

        public FatalFrameworkException(string message)
            : base(message)
        {
        }

        public FatalFrameworkException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected FatalFrameworkException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class HelpLauncherException : FrameworkException
    {
        /// <summary>
        /// Only the three-argument constructor or deserialization sets these fields. The other
        /// constructors leave Reason at the enum's zero value and ErrorCode at null.
        /// </summary>
        public readonly HelpLauncherExceptionReason Reason;
        public readonly string ErrorCode;

        public HelpLauncherException(string message, string errorCode, HelpLauncherExceptionReason reason)
            : base(message)
        {
            ErrorCode = errorCode;
            Reason = reason;
        }

        public HelpLauncherException()
            : base()
        {
        }

        public HelpLauncherException(string message)
            : base(message)
        {
        }

        public HelpLauncherException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Reads back the "ErrorReason" and "ErrorCode" entries written by GetObjectData. The key
        /// names in both methods must stay identical, or reading the data fails.
        /// </summary>
        protected HelpLauncherException(
        SerializationInfo info,
        StreamingContext context)
            : base(info, context)
        {
            if (info != null)
            {
                Reason = (HelpLauncherExceptionReason)info.GetValue("ErrorReason", typeof(HelpLauncherExceptionReason));
                ErrorCode = info.GetString("ErrorCode");
            }
        }

        /// <summary>
        /// The base call runs first so that the standard exception data is stored next to the two
        /// extra fields.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            if (info != null)
            {
                info.AddValue("ErrorReason", Reason, typeof(HelpLauncherExceptionReason));
                info.AddValue("ErrorCode", ErrorCode);
            }
        }
    }
}

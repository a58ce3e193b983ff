/*
 * Writes debug events to Event Tracing for Windows under a fixed provider id. Calls to Trace
 * vanish from non-DEBUG builds.
 */
namespace EvdaZa
{
    using EvdaZa.Helper;
    using System;
    using System.Diagnostics;
    using System.Diagnostics.Eventing;

    public static class EventTracing
    {
        public static readonly string EtwProviderId = "{49514BB3-342E-44B3-A1EA-766C53D36B7B}";

        [Conditional("DEBUG")]
        public static void Trace(int id, string description)
        {
            // Does nothing when no provider was created or no trace session has enabled it.
            if ((Globals.Provider != null) && Globals.Provider.IsEnabled())
            {
                // Copied to a local because a property cannot be passed by ref. The payload is the
                // description, then the id.
                EventDescriptor eventDescriptor = Globals.Descriptor;
                Globals.Provider.WriteEvent(ref eventDescriptor, description, id);
            }
        }

        private static class Globals
        {
            public static EventProvider Provider { get; private set; }

            public static EventDescriptor Descriptor { get; private set; }

            /// <summary>
            /// Runs on first use of Trace; below Vista, Provider stays null.
            /// </summary>
            static Globals()
            {
                if (!VersionHelper.IsBelowVista()) 
                {
                    Provider = new EventProvider(new Guid(EventTracing.EtwProviderId));
                    Descriptor = new EventDescriptor(1, 0, 0, 2, 0, 0, 0L);
                }
            }
        }
    }
}

/*
 * Runs work inside a licence-advertising session and shows pending licence-limitation notices
 * afterwards, retrying the work when needed. A wrapper comes from the current WPF Application,
 * which must implement IAdvertisingSessionProvider. Creating the wrapper takes the provider's
 * shared lock, waiting up to three minutes; Create also starts the session, and Dispose ends it
 * and releases the lock. Monitor runs the work through CustomAdvertising, which takes events of
 * certain product kinds out of the session and hands them to the provider's custom advertising
 * before the session shows its own messages. The extension helpers select events by advertising
 * type and remove events by id.
 */
namespace EvdaZa
{
    using Ellemex.License;
    using Ellemex.Framework.Toolkit;
    using EvdaZa.Extensions;
    using EvdaZa.Helper;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Threading;
    using System.Windows;

    [Serializable]
    public class AdvertisingSessionException : Exception
    {
        public AdvertisingSessionException()
        {
        }

        public AdvertisingSessionException(string message) : base(message)
        {
        }

        public AdvertisingSessionException(string message, Exception inner) : base(message, inner)
        {
        }

        protected AdvertisingSessionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    public class AdvertisingSessionWrapper : IDisposable
    {
        private Ellemex.License.IAdvertisingSession session;
        private IAdvertisingSessionProvider provider;
        /// <summary>
        /// Silent until bound; BindToProvider copies the provider's mode, and LockSession sets it
        /// to undefined.
        /// </summary>
        private Ellemex.License.EllemexAdverSessionMode mode = Ellemex.License.EllemexAdverSessionMode.ADS_SESSION_MODE_SILENT;
        private object sessionLock;
        private bool disposed;
        /// <summary>
        /// One-shot flag, set by SuppressMessageForMonitor and cleared after the next successful
        /// run of the work.
        /// </summary>
        private bool shallSuppressMessageForMonitor;
        /// <summary>
        /// Longest wait for the provider's shared lock before Create or LockSession throws
        /// TimeoutException.
        /// </summary>
        private static readonly TimeSpan SessionLockTimeout = TimeSpan.FromMinutes(3.0);

        /// <summary>
        /// Static, so handlers hear the notices of every wrapper; MessageDisplaying and
        /// MessageDisplayed bracket each message display.
        /// </summary>
        public static event EventHandler<EventArgs> MessageDisplaying;

        public static event EventHandler<EventArgs> MessageDisplayed;

        /// <summary>
        /// Private, so instances only come from Create or LockSession, which take the lock. The
        /// retry hook starts as a no-op.
        /// </summary>
        private AdvertisingSessionWrapper()
        {
            this.PrepareOnRetryAction = delegate {
            };
        }

        private Action PrepareOnRetryAction { get; set; }

        /// <summary>
        /// Also throws NotImplementedException when Application.Current is null, because the cast
        /// then yields null.
        /// </summary>
        public static AdvertisingSessionWrapper Create()
        {
            IAdvertisingSessionProvider sessionProvider = System.Windows.Application.Current as IAdvertisingSessionProvider;
            if (sessionProvider != null)
            {
                return Create(sessionProvider, sessionProvider.SessionLock);
            }
            throw new NotImplementedException("Application class must implement IAdvertisingSessionProvider.");
        }

        private static AdvertisingSessionWrapper Create(IAdvertisingSessionProvider sessionProvider, object locker)
        {
            AdvertisingSessionWrapper wrapper = new AdvertisingSessionWrapper();
            wrapper.BindToProvider(sessionProvider, locker);
            return wrapper;
        }

        /// <summary>
        /// Takes the lock without starting a session: session stays null and mode is undefined.
        /// Returns null when no WPF application exists.
        /// </summary>
        public static AdvertisingSessionWrapper LockSession()
        {
            if (System.Windows.Application.Current == null)
            {
                return null;
            }
            IAdvertisingSessionProvider sessionProvider = System.Windows.Application.Current as IAdvertisingSessionProvider;
            if (sessionProvider != null)
            {
                return LockSession(sessionProvider, sessionProvider.SessionLock);
            }
            throw new NotImplementedException("Application class must implement IAdvertisingSessionProvider.");
        }

        private static AdvertisingSessionWrapper LockSession(IAdvertisingSessionProvider sessionProvider, object locker)
        {
            AdvertisingSessionWrapper wrapper = new AdvertisingSessionWrapper();
            if (sessionProvider != null)
            {
                wrapper.provider = sessionProvider;
                wrapper.sessionLock = locker;
                if (!System.Threading.Monitor.TryEnter(wrapper.sessionLock, SessionLockTimeout))
                {
                    throw new TimeoutException("Locking of advertising session provider failed.");
                }
                wrapper.session = null;
                wrapper.mode = Ellemex.License.EllemexAdverSessionMode.ADS_SESSION_MODE_UNDEFINED;
            }
            return wrapper;
        }

        /// <summary>
        /// Adapts the work to Func&lt;bool&gt;, so both overloads share one retry loop.
        /// </summary>
        public void Monitor(Action action)
        {
            this.Monitor<bool>(delegate {
                action();
                return true;
            });
        }

        /// <summary>
        /// Each pass runs the work through a new CustomAdvertising. That object catches exceptions
        /// thrown by func itself and returns default(TResult), so the catch here sees failures from
        /// message handling. A pass returns when the session is null or silent, or after messages
        /// ended with any outcome but reboot-required. Otherwise the retry hook runs, the thread
        /// sleeps two seconds and the work runs again. When the dispatcher starts shutting down,
        /// default(TResult) is returned.
        /// </summary>
        public TResult Monitor<TResult>(Func<TResult> func)
        {
            if (func == null)
            {
                throw new ArgumentNullException("func");
            }
            do
            {
                // Reset on every pass, so a reboot-required outcome from an earlier pass does not
                // carry over.
                Ellemex.License.DisplayMessagesResult messageResult = Ellemex.License.DisplayMessagesResult.MESSAGES_RESULT_OK;
                try
                {
                    CustomAdvertising advertising = new CustomAdvertising(this.session, this.provider);
                    TResult result = advertising.Monitor<TResult>(func);
                    // Drops the session's events whose limitation id is LIM_NONE before any
                    // messages are considered.
                    if (this.shallSuppressMessageForMonitor)
                    {
                        this.session.RemoveEvents(Ellemex.License.LicenseLimitationId.LIM_NONE);
                        this.shallSuppressMessageForMonitor = false;
                    }
                    if ((this.session == null) || ((this.mode == Ellemex.License.EllemexAdverSessionMode.ADS_SESSION_MODE_SILENT) || (this.mode == Ellemex.License.EllemexAdverSessionMode.ADS_SESSION_MODE_SILENT_2)))
                    {
                        return result;
                    }
                    // Example: the work returns 5 and the notice ends with reboot-required. The 5
                    // is not returned; after the two-second wait the work runs again, and its new
                    // result is returned once messages end any other way.
                    this.DisplayMessagesEx(ref messageResult, null);
                    if (messageResult != Ellemex.License.DisplayMessagesResult.MESSAGES_RESULT_REBOOTREQUIRED)
                    {
                        return result;
                    }
                }
                catch (Exception exception)
                {
                    if ((this.session == null) || (this.mode == Ellemex.License.EllemexAdverSessionMode.ADS_SESSION_MODE_SILENT))
                    {
                        MHStackTrace.Instance.Trace(exception);
                    }
                    // Every caught exception leads to a retry after the wait. For COM exceptions,
                    // the pending notices are shown first.
                    if (!exception.IsComException())
                    {
                        MHStackTrace.Instance.Trace(exception);
                    }
                    else
                    {
                        this.DisplayMessagesEx(ref messageResult, null);
                        if (messageResult != Ellemex.License.DisplayMessagesResult.MESSAGES_RESULT_REBOOTREQUIRED)
                        {
                            MHStackTrace.Instance.Trace(exception);
                        }
                    }
                }
                // PrepareOnRetry(null) leaves this null, hence the check.
                if (this.PrepareOnRetryAction != null)
                {
                    this.PrepareOnRetryAction();
                }
                // Blocks the calling thread for the whole wait.
                Thread.Sleep(TimeSpan.FromSeconds(2.0));
            }
            while (!System.Windows.Application.Current.Dispatcher.HasShutdownStarted && !System.Windows.Application.Current.Dispatcher.HasShutdownFinished);
            return default(TResult);
        }

        public void SuppressMessageForMonitor()
        {
            this.shallSuppressMessageForMonitor = true;
        }

        public AdvertisingSessionWrapper PrepareOnRetry(Action action)
        {
            this.PrepareOnRetryAction = action;
            return this;
        }

        /// <summary>
        /// Ends the session and releases the lock taken at creation. Monitor.Exit requires the
        /// owning thread, so the wrapper must be created and disposed on the same thread.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Takes a snapshot of the limitation ids before the session shows its messages and
        /// compares it with the event list afterwards. Ids that disappeared are reported to the
        /// provider as activated. Example: ids A and B before and only B after, so
        /// OnLimitationActivated(A) is called. With no events the display is skipped, but both
        /// static events are still raised.
        /// </summary>
        private void DisplayMessagesEx(ref Ellemex.License.DisplayMessagesResult messageResult, string replacementForPlaceHolder)
        {
            if (MessageDisplaying != null)
            {
                MessageDisplaying(this, new EventArgs());
            }
            List<Ellemex.License.LicenseLimitationId> list = Enumerable.ToList<Ellemex.License.LicenseLimitationId>(Enumerable.Select<Ellemex.License.LimitationEvent, Ellemex.License.LicenseLimitationId>((IEnumerable<Ellemex.License.LimitationEvent>) this.session.GetEventList(), (Func<Ellemex.License.LimitationEvent, Ellemex.License.LicenseLimitationId>) (limitationEvent => limitationEvent.limId)));
            if (!list.IsNullOrEmpty<Ellemex.License.LicenseLimitationId>())
            {
                IntPtr hWnd = IntPtr.Zero;
                // The active window's handle is fetched on the UI thread with a 200 ms limit. If
                // the call does not start in time, hWnd stays zero and the session keeps its
                // previous parent window.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate {
                    Window window = System.Windows.Application.Current.FindActiveWindow();
                    hWnd = window.GetHandle();
                }), TimeSpan.FromMilliseconds(200.0));
                if (IntPtr.Zero != hWnd)
                {
                    this.session.ParentWindow = hWnd;
                }
                this.session.DisplayMessagesEx(ref messageResult, replacementForPlaceHolder);
            }
            // Fetched again after the display for the comparison; an id that appeared twice in the
            // snapshot is reported twice.
            Ellemex.License.LimitationEvent[] events = this.session.GetEventList();
            foreach (Ellemex.License.LicenseLimitationId id in Enumerable.Where<Ellemex.License.LicenseLimitationId>((IEnumerable<Ellemex.License.LicenseLimitationId>) list, (Func<Ellemex.License.LicenseLimitationId, bool>) (id => !Enumerable.Any<Ellemex.License.LimitationEvent>((IEnumerable<Ellemex.License.LimitationEvent>) events, (Func<Ellemex.License.LimitationEvent, bool>) (e => e.limId == id)))))
            {
                this.provider.OnLimitationActivated(id);
            }
            if (MessageDisplayed != null)
            {
                MessageDisplayed(this, new EventArgs());
            }
        }

        /// <summary>
        /// Only the first call acts; later calls change nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.provider.EndAdvertisingSession();
                    System.Threading.Monitor.Exit(this.sessionLock);
                }
                this.disposed = true;
            }
        }

        /// <summary>
        /// The lock is taken before the session starts, and session and mode are read after
        /// StartAdvertisingSession, so they describe the started session.
        /// </summary>
        private void BindToProvider(IAdvertisingSessionProvider sessionProvider, object locker)
        {
            if (sessionProvider == null)
            {
                throw new ArgumentNullException("sessionProvider");
            }
            this.provider = sessionProvider;
            this.sessionLock = locker;
            if (!System.Threading.Monitor.TryEnter(this.sessionLock, SessionLockTimeout))
            {
                throw new TimeoutException("Wrapping of advertising session provider failed.");
            }
            this.provider.StartAdvertisingSession();
            this.session = this.provider.AdvertisingSession;
            this.mode = this.provider.AdvertisingSessionMode;
        }
    }

    internal class CustomAdvertising
    {
        private readonly Ellemex.License.IAdvertisingSession session;
        private readonly IAdvertisingSessionProvider provider;

        public CustomAdvertising(Ellemex.License.IAdvertisingSession session, IAdvertisingSessionProvider provider)
        {
            this.session = session;
            this.provider = provider;
        }

        /// <summary>
        /// Set true when the watched product kinds leave nothing for the standard display; the
        /// caught exception is then not traced.
        /// </summary>
        public bool IsHandled { get; set; }

        /// <summary>
        /// Runs the work, then sorts the pending notices. Any exception from the work is swallowed:
        /// COM exceptions still trigger the sorting, and the exception is traced unless the sorting
        /// marked it handled. On failure default(TResult) is returned.
        /// </summary>
        public TResult Monitor<TResult>(Func<TResult> func)
        {
            this.IsHandled = false;
            try
            {
                TResult result = func();
                this.DisplayMessages();
                return result;
            }
            catch (Exception exception)
            {
                if (exception.IsComException())
                {
                    this.DisplayMessages();
                }
                if (!this.IsHandled)
                {
                    MHStackTrace.Instance.Trace(exception);
                }
            }
            return default(TResult);
        }

        private void DisplayMessages()
        {
            // With no pending events, IsHandled stays false, so a caught exception is traced.
            if (!Enumerable.Any<Ellemex.License.LimitationEvent>((IEnumerable<Ellemex.License.LimitationEvent>) this.session.GetEventList()))
            {
                Trace.TraceInformation("Skipping custom advertising. No missing limitations.");
            }
            else
            {
                // Only notices tied to these four product kinds can take the custom route.
                List<Ellemex.License.EllemexProductId> advertisingKinds = new List<Ellemex.License.EllemexProductId> { Ellemex.License.EllemexProductId.PRD_MOBILE_ANDROID, Ellemex.License.EllemexProductId.PRD_MOBILE_IOS, Ellemex.License.EllemexProductId.PRD_DOCBURN_WINDOWS, Ellemex.License.EllemexProductId.PRD_CLOUD };
                this.IsHandled = this.DisplayMessages(advertisingKinds);
            }
        }

        /// <summary>
        /// Splits the events of those kinds. Obligatory or optional ads and demos stay in the
        /// session for its standard display; all others are removed and passed to the provider's
        /// custom advertising. Returns true when nothing of these kinds is left for the standard
        /// display. Example: one obligatory-ad event and one demo-expired event give false, and the
        /// demo-expired event goes to OnCustomAdvertising with isDemoExpired true.
        /// </summary>
        private bool DisplayMessages(List<Ellemex.License.EllemexProductId> advertisingKinds)
        {
            // FilterBy reads the event array once, so removing events below does not shrink the
            // sequences enumerated afterwards.
            IEnumerable<Ellemex.License.LimitationEvent> eventsOfKind = this.provider.FilterBy(advertisingKinds);
            if (eventsOfKind.Any<Ellemex.License.LimitationEvent>())
            {
                IEnumerable<Ellemex.License.LimitationEvent> limitationsForDefaultAdvertising = eventsOfKind.Where<Ellemex.License.LimitationEvent>(limitationEvent => limitationEvent.IsPatentActivation() || limitationEvent.IsDemo());
                IEnumerable<Ellemex.License.LimitationEvent> limitationsForCustomAdvertising = eventsOfKind.Where(limitationEvent => !limitationsForDefaultAdvertising.Contains(limitationEvent));
                bool result = !limitationsForDefaultAdvertising.Any();
                if (limitationsForCustomAdvertising.Any())
                {
                    // Computed over every event of these kinds, not only over the custom ones.
                    bool isDemoExpired = eventsOfKind.Any(limitationEvent => limitationEvent.IsDemoExpired());
                    this.session.RemoveEventRange(limitationsForCustomAdvertising);
                    this.provider.OnCustomAdvertising(limitationsForCustomAdvertising, isDemoExpired);
                }
                return result;
            }
            return true;
        }
    }

    internal static class AdvertisingSessionExtensions
    {
        /// <summary>
        /// Keeps the session's events whose limitation id the provider maps to the given product
        /// kinds. The event list is fetched once, when FilterBy is called, and the filtering is
        /// lazy.
        /// </summary>
        internal static IEnumerable<Ellemex.License.LimitationEvent> FilterBy(this IAdvertisingSessionProvider provider, List<Ellemex.License.EllemexProductId> advertisingKinds)
        {
            var eventsOfKind = provider.AdvertisingSession.GetEventList().OfType<Ellemex.License.LimitationEvent>();
            IEnumerable<Ellemex.License.LicenseLimitationId> limitations = provider.GetLimitations(advertisingKinds);
            return eventsOfKind.Where(limitationEvent => limitations.Contains(limitationEvent.limId));
        }

        /// <summary>
        /// Demo events and the two ad types in IsPatentActivation are the ones left for the
        /// session's standard display.
        /// </summary>
        internal static bool IsDemo(this Ellemex.License.LimitationEvent limitationEvent)
        {
             return limitationEvent.adverType == Ellemex.License.AdvertisingType.ADS_EVENT_TYPE_VIDEODEMO || limitationEvent.adverType == Ellemex.License.AdvertisingType.ADS_EVENT_TYPE_AUDIODEMO;
        }

        internal static bool IsPatentActivation(this Ellemex.License.LimitationEvent limitationEvent)
        {
             return limitationEvent.adverType == AdvertisingType.ADS_EVENT_TYPE_OBLIGATORYAD ||
                limitationEvent.adverType == AdvertisingType.ADS_EVENT_TYPE_OPTIONALAD;
        }

        /// <summary>
        /// Demo-expired is in neither set above, so among the filtered kinds these events go to
        /// custom advertising.
        /// </summary>
        internal static bool IsDemoExpired(this Ellemex.License.LimitationEvent limitationEvent)
        {
            return limitationEvent.adverType == AdvertisingType.ADS_EVENT_TYPE_DEMOEXPIRED;
        }

        /// <summary>
        /// Calls, including their argument evaluation, are dropped from non-DEBUG builds. Prints a
        /// header, one line per event with the thread id, then an underscore rule as long as the
        /// last line; a last line of 28 characters gives 28 underscores.
        /// </summary>
        [Conditional("DEBUG")]
        internal static void TraceLimitations(IEnumerable<Ellemex.License.LimitationEvent> limitationEvents, string description)
        {
            if (limitationEvents.Any<Ellemex.License.LimitationEvent>())
            {
                Trace.TraceInformation("----- {0} -----", new object[] { description });
                string format = string.Empty;
                foreach (Ellemex.License.LimitationEvent limitationEvent in limitationEvents)
                {
                    format = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", new object[] { Thread.CurrentThread.ManagedThreadId, limitationEvent.limId, limitationEvent.adverType, limitationEvent.expDate });
                    Trace.TraceInformation(format);
                }
                Trace.TraceInformation(CreateSeparator(format.Length));
            }
        }

        private static string CreateSeparator(int length)
        {
            if (length < 0)
            {
                return string.Empty;
            }
            return new string('_', length);
        }

        /// <summary>
        /// Removes each event by its event id, enumerating the sequence once.
        /// </summary>
        internal static void RemoveEventRange(this Ellemex.License.IAdvertisingSession session, IEnumerable<Ellemex.License.LimitationEvent> limitationEvents)
        {
            foreach (Ellemex.License.LimitationEvent limitationEvent in limitationEvents)
            {
                session.RemoveEvent(limitationEvent.eventId);
            }
        }

        /// <summary>
        /// Iterates the array returned by GetEventList, so removing events inside the loop does not
        /// disturb the iteration; every event with a matching id is removed.
        /// </summary>
        internal static void RemoveEvents(this Ellemex.License.IAdvertisingSession session, Ellemex.License.LicenseLimitationId limitationId)
        {
            foreach (Ellemex.License.LimitationEvent limitationEvent in session.GetEventList())
            {
                if (limitationEvent.limId == limitationId)
                {
                    session.RemoveEvent(limitationEvent.eventId);
                }
            }
        }
    }
}

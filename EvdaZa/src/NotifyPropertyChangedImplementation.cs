/*
 * Base for bound objects that raise PropertyChanged. It captures the dispatcher of the thread that
 * creates it. The single-name method raises the event at once on the calling thread, while the
 * params method queues it on that dispatcher at ApplicationIdle priority.
 */
namespace EvdaZa
{
    using EvdaZa.Helper;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows.Threading;

    public class NotifyPropertyChangedImplementation : INotifyPropertyChanged
    {
        private readonly Dispatcher dispatcher;

        public event PropertyChangedEventHandler PropertyChanged;

        protected NotifyPropertyChangedImplementation()
        {
            this.dispatcher = Dispatcher.CurrentDispatcher;
        }

        public Dispatcher Dispatcher
        {
            get
            {
                return this.dispatcher;
            }
        }

        /// <summary>
        /// Inside derived classes a single name binds to this overload, because the normal form
        /// beats the params form. Outside callers can only reach the queued params method.
        /// </summary>
        protected void ReportPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void ReportPropertyChanged(params string[] propertyNames)
        {
            // The handler list is captured now, so subscribers added before the queued call runs
            // are not notified. An exception from a handler is traced, not rethrown, and skips the
            // remaining names.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                this.dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                    new Action(() =>
                                   {
                                       try
                                       {
                                           foreach (var propertyName in propertyNames)
                                           {
                                               handler(this, new PropertyChangedEventArgs(propertyName));
                                           }
                                       }
                                       catch (Exception exception)
                                       {
                                           MHStackTrace.Instance.Trace(exception);
                                       }
                                   }));
            }
        }

        /// <summary>
        /// Dropped from non-DEBUG builds.
        /// </summary>
        [Conditional("DEBUG")]
        protected void VerifyCalledOnUIThread()
        {
            if (Dispatcher.CurrentDispatcher != this.dispatcher)
            {
                Trace.Fail("Call must be made on UI thread.");
            }
        }
    }
}

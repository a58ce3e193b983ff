/*
 * Makes property-change notifications reach handlers on the thread that created the object. Each
 * changed property name is posted asynchronously to the owning Dispatcher, so a setter can run on
 * any thread without blocking, and handlers always run on the owner thread. BeginInvoke and Invoke
 * expose that same Dispatcher to callers.
 */
using System;
using System.ComponentModel;
using System.Windows.Threading;

namespace PlaybackLibrary
{
    public class BasicObject : DispatcherObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void BeginReportPropertyChanged(string propertyName)
        {
            BeginInvoke(new Action(() =>
                {
                    // The handler list is read when the posted callback runs, not when it was
                    // queued, so subscribers added in between still receive the notification.
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                    }
                }
            ));
        }

        /// <summary>
        /// Throws on a null array; an empty array posts nothing, and names are posted one by one in
        /// the order given.
        /// </summary>
        protected void BeginReportPropertyChanged(params string[] propertyNames)
        {
            if (propertyNames == null)
            {
                throw new ArgumentNullException("propertyNames");
            }

            foreach (string propertyName in propertyNames)
            {
                this.BeginReportPropertyChanged(propertyName);
            }
        }

        public DispatcherOperation BeginInvoke(Delegate method, params object[] args)
        {
            return Dispatcher.BeginInvoke(method, args);
        }

        public object Invoke(Delegate method, params object[] args)
        {
            return Dispatcher.Invoke(method, args);
        }
    }
}

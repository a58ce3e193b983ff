/*
 * Runs an action once, one timeout after the timer is enabled, on the creating thread's
 * dispatcher. The tick disables the timer before calling the action, so it fires again only if
 * IsEnabled is set true, which starts a fresh full timeout.
 */
namespace EvdaZa
{
    using System;
    using System.Windows.Threading;

    public class TimerAction
    {
        private DispatcherTimer timer;
        private Action action;

        public TimerAction(Action action, TimeSpan timeout, bool isEnabled)
        {
            this.Timeout = timeout;
            this.timer = new DispatcherTimer(timeout, DispatcherPriority.Background, new EventHandler(this.timer_Tick), Dispatcher.CurrentDispatcher) { IsEnabled = isEnabled };
            this.action = action;
        }

        public TimeSpan Timeout { get; private set; }

        public bool IsEnabled
        {
            get
            {
                return this.timer.IsEnabled;
            }
            set
            {
                this.timer.IsEnabled = value;
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            this.IsEnabled = false;
            this.action();
        }
    }
}

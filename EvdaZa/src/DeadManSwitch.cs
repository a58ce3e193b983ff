/*
 * Calls an action once Alive has gone unreported for three timer periods, and again every three
 * periods while the silence lasts. The DispatcherTimer runs on the creating thread's dispatcher at
 * Background priority. Each tick adds to the count, and Alive zeroes it and restarts the period.
 * Example: with a 10 s timeout and Alive last called at 0 s, the action runs near 30 s and again
 * near 60 s.
 */
namespace EvdaZa
{
    using System;
    using System.Windows.Threading;

    public sealed class DeadManSwitch : IDisposable
    {
        private int tickTimes;
        private DispatcherTimer aliveTimer;
        private Action action;

        public DeadManSwitch(Action action, TimeSpan timeout, bool isEnabled)
        {
            this.Timeout = timeout;
            this.aliveTimer = new DispatcherTimer(timeout, DispatcherPriority.Background, new EventHandler(this.deadManTimer_Tick), Dispatcher.CurrentDispatcher) { IsEnabled = isEnabled };
            this.action = action;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool disposing)
        {
            // The field is cleared first, so a second call finds null and leaves the timer alone.
            DispatcherTimer timer = this.aliveTimer;
            this.aliveTimer = null;
            if ((timer != null) && disposing)
            {
                timer.IsEnabled = false;
                timer.Tick -= new EventHandler(this.deadManTimer_Tick);
            }
            this.action = null;
        }

        public void Alive()
        {
            this.ResetAliveTimer();
        }

        public TimeSpan Timeout { get; private set; }

        public bool IsEnabled
        {
            get
            {
                return this.aliveTimer.IsEnabled;
            }
            set
            {
                this.aliveTimer.IsEnabled = value;
            }
        }

        private void deadManTimer_Tick(object sender, EventArgs e)
        {
            this.tickTimes++;
            if (this.tickTimes >= 3)
            {
                this.tickTimes = 0;
                this.action();
            }
        }

        /// <summary>
        /// Stop then Start measures a full period from now, and it also enables a timer that was
        /// switched off.
        /// </summary>
        private void ResetAliveTimer()
        {
            this.tickTimes = 0;
            this.aliveTimer.Stop();
            this.aliveTimer.Start();
        }
    }
}

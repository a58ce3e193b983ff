using EvdaZa.Diagnostics;
using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace EvdaZa
{
    /// <summary>
    /// Represents a high resolution timer based on the multimedia timer functionality
    /// exposed the winmm.dll library.
    /// </summary>
    public sealed class HighResolutionTimer
    {
        /// <summary>Occurs when the Timer is started.</summary>
        public event EventHandler Started;

        /// <summary>Occurs when the Timer is stopped.</summary>
        public event EventHandler Stopped;

        /// <summary>Occurs when the specified timer interval has elapsed.</summary>
        public event EventHandler Tick;

        #region Win32 Interop Declarations

        private static class NativeMethods
        {
            internal struct TimerCaps
            {
                internal int periodMin;

                internal int periodMax;
            }

            [GeneratedCode("PInvoke signature", "1.0")]
            [DllImport("winmm.dll", EntryPoint = "timeGetDevCaps")]
            public static extern void timeGetDevCaps(ref TimerCaps caps, int sizeOfTimerCaps);

            [GeneratedCode("PInvoke signature", "1.0")]
            [DllImport("winmm.dll", EntryPoint = "timeSetEvent")]
            public static extern int timeSetEvent(int delay, int resolution, TimeProc proc,
                                                  IntPtr user, int mode);

            [GeneratedCode("PInvoke signature", "1.0")]
            [DllImport("winmm.dll", EntryPoint = "timeKillEvent")]
            public static extern void timeKillEvent(int id);
        }

        private const int TIMERR_NOERROR = 0; // no error

        private delegate void TimeProc(int id, int msg, int user, int param1, int param2);

        #endregion Win32 Interop Declarations

        /// <summary>Custom constructor.</summary>
        static HighResolutionTimer()
        {
            Trace.SetMark(typeof(HighResolutionTimer).FullName + " (.cctor)");

            NativeMethods.timeGetDevCaps(ref caps, Marshal.SizeOf(caps));
        }

        /// <summary>Default constructor.</summary>
        public HighResolutionTimer()
        {
            Trace.SetMark(GetType().FullName + " (.ctor)");
            timerEventCallback = new TimeProc(TimerEventCallback);
        }

        /// <summary>Custom destructor.</summary>
        ~HighResolutionTimer()
        {
            if (IsRunning)
                NativeMethods.timeKillEvent(timerID);
        }

        /// <summary>Starts the timer.</summary>
        public void Start()
        {
            if (IsRunning)
                return;

            timerID = NativeMethods.timeSetEvent(Period, Resolution, timerEventCallback, IntPtr.Zero, 1);
            if (timerID != TIMERR_NOERROR)
            {
                isRunning = true;
                OnStarted(EventArgs.Empty);
            }
            else
            {
                throw new InvalidOperationException("Unable to start multimedia Timer.");
            }
        }

        /// <summary>Stops the timer.</summary>
        public void Stop()
        {
            if (!isRunning)
                return;

            NativeMethods.timeKillEvent(timerID);
            isRunning = false;
            OnStopped(EventArgs.Empty);
        }

        private void TimerEventCallback(int id, int msg, int user, int param1, int param2)
        {
            OnTick(EventArgs.Empty);
        }

        /// <summary>Called when the timer is started.</summary>
        /// <param name="e">The event arguments.</param>
        private void OnStarted(EventArgs e)
        {
            if (this.Started != null)
                this.Started(this, e);
        }

        /// <summary>Called when the timer is stopped.</summary>
        /// <param name="e">The event arguments.</param>
        private void OnStopped(EventArgs e)
        {
            if (this.Stopped != null)
                this.Stopped(this, e);
        }

        /// <summary>Called when the interval has elapsed.</summary>
        /// <param name="e">The event arguments.</param>
        private void OnTick(EventArgs e)
        {
            if (Tick != null)
                Tick(this, e);
        }

        /// <summary>Gets or sets the period of the timer in milliseconds.</summary>
        public int Period
        {
            get { return (period); }
            set
            {
                period = Math.Max(caps.periodMin, Math.Min(caps.periodMax, value));

                // If the timer is currently running, it needs to be
                // stop and started again so that the interval can be updated.
                if (IsRunning)
                {
                    Stop();
                    Start();
                }
            }
        }

        /// <summary>Gets or sets the resolution of the timer in milliseconds.</summary>
        public int Resolution
        {
            get { return (resolution); }
            set
            {
                resolution = Math.Max(1, value);

                // If the timer is currently running,
                // it needs to be stop and started again so that the new
                // resolution can take effect.
                if (IsRunning)
                {
                    Stop();
                    Start();
                }
            }
        }

        /// <summary>Gets whether the timer is currently running or not.</summary>
        public bool IsRunning
        {
            get { return (isRunning); }
        }

        private static NativeMethods.TimerCaps caps;

        private int timerID;
        private volatile int period = caps.periodMin;
        private volatile int resolution = 1;
        private TimeProc timerEventCallback;
        private bool isRunning;
    }
}

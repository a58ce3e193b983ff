/*
 * Runs a dedicated thread with its own WPF dispatcher and lets callers marshal work onto it. The
 * Dispatcher property, and through it each Invoke, BeginInvoke and access check, waits until the
 * worker's loop has started. Queued work is wrapped so exceptions are traced on the worker instead
 * of reaching the caller. Close shuts the loop down and joins the thread.
 */
using System;
using System.Threading;
using System.Windows.Threading;
using EvdaZa.Helper;

namespace ObvoRio
{
	public class ThreadWithDispatcher
	{
		Thread workerThread;
		EventWaitHandle workerThreadStarted = new EventWaitHandle(false, EventResetMode.ManualReset);
		public event EventHandler<EventArgs> Terminated;
		protected ThreadWithDispatcher(string name, ApartmentState state, ThreadPriority priority, bool isBackgroundThread)
		{
			workerThread = new Thread(WorkerThreadFunction);
			workerThread.Name = name;
			workerThread.SetApartmentState(state);
			workerThread.Priority = priority;
			workerThread.IsBackground = isBackgroundThread;
			workerThread.Start();
		}

		public Dispatcher Dispatcher
		{
			get
			{
				// Read into a local so a concurrent Close that nulls the field cannot cause a null
				// dereference; waiting on a handle that Close has already disposed throws, and
				// that exception is traced.
				var handle = workerThreadStarted;
				if (handle != null)
				{
					try
					{
						handle.WaitOne();
					}
					catch (Exception ex)
					{
						MHStackTrace.Instance.Trace(ex);
					}
				}
				return Dispatcher.FromThread(workerThread);
			}
		}

		public Thread Thread
		{
			get { return workerThread; }
		}

		public T Invoke<T>(Func<T> method)
		{
			return Invoke(DispatcherPriority.Normal, method);
		}

		public void Invoke(Action method)
		{
			Invoke(DispatcherPriority.Normal, method);
		}

		public T Invoke<T>(DispatcherPriority priority, Func<T> method)
		{
			Dispatcher dir = this.Dispatcher;
			object result = null;
			if (dir != null)
			{
				// CatchedMethod returns default(T) on error, so a failure looks like a default
				// result; a null result or a missing dispatcher also yields default(T).
				result = dir.Invoke(priority, new Func<T>(() => CatchedMethod(method)));
			}
			if (result == null)
				return default(T);
			return (T)result;
		}

		public void Invoke(DispatcherPriority priority, Action method)
		{
			Dispatcher dir = this.Dispatcher;
			if (dir != null)
			{
				dir.Invoke(priority, new Action(() => CatchedAction(method)));
			}
		}

		public DispatcherOperation BeginInvoke(Action method)
		{
			Dispatcher dir = this.Dispatcher;
			if (dir != null)
			{
				return dir.BeginInvoke(new Action(() => CatchedAction(method)));
			}
			else
				return null;
		}

		public DispatcherOperation BeginInvoke(DispatcherPriority priority, Action method)
		{
			Dispatcher dir = this.Dispatcher;
			if (dir != null)
			{
				return dir.BeginInvoke(new Action(() => CatchedAction(method)), priority, null);
			}
			else
				return null;
		}

		public void VerifyAccess()
		{
			var dir = this.Dispatcher;
			if (dir != null)
			{
				dir.VerifyAccess();
			}
		}

		public bool CheckAccess()
		{
			var dir = this.Dispatcher;
			return dir != null && dir.CheckAccess();
		}

		// Private methods
		private void WorkerThreadFunction()
		{
			// Queued at Send priority before Run, so the event is set only once the loop is
			// processing items, not merely when the thread has begun.
			Dispatcher.CurrentDispatcher.BeginInvoke(new ThreadStart(
			  delegate
			  {
				  if (workerThreadStarted != null)
				  {
					  workerThreadStarted.Set();
				  }
			  }),
			DispatcherPriority.Send, new Object[0]);

			Dispatcher.Run();

			// Runs on the worker after the shutdown from Close ends Run, and before Close's Join
			// returns.
			if (Terminated != null)
			{
				Terminated(this, EventArgs.Empty);
			}
		}
		void CatchedAction(Action action)
		{
			try
			{
				action();
			}
			catch (Exception ex)
			{
				MHStackTrace.Instance.Trace(ex);
			}
		}

		T CatchedMethod<T>(Func<T> method)
		{
			try
			{
				return method();
			}
			catch (Exception ex)
			{
				MHStackTrace.Instance.Trace(ex);
			}
			return default(T);
		}

		public void Close()
		{
			if (workerThreadStarted != null)
			{
				// Waiting first ensures the dispatcher exists so the shutdown below can reach it,
				// and later calls find both fields null and do nothing. Close must not run on the
				// worker itself, since Join would wait for its own thread.
				workerThreadStarted.WaitOne();
				workerThreadStarted.Close();
				workerThreadStarted = null;
			}

			if (workerThread != null)
			{
				Dispatcher dir = Dispatcher.FromThread(workerThread);

				if (dir != null)
				{
					dir.BeginInvokeShutdown(DispatcherPriority.Normal);
					workerThread.Join();
				}

				workerThread = null;
			}
		}
	}
}

/*
 * Both classes only choose the thread kind for ThreadWithDispatcher: the foreground one keeps the
 * process alive until Dispose calls Close, and the background one does not. Both default to Normal
 * priority.
 */
using System.Threading;

namespace ObvoRio
{
	public sealed class ForegroundThreadWithDispatcher : ThreadWithDispatcher, System.IDisposable
	{
		public ForegroundThreadWithDispatcher(string name, ApartmentState state) :
			base(name, state, ThreadPriority.Normal, false)
		{
		}

		public ForegroundThreadWithDispatcher(string name, ApartmentState state, ThreadPriority priority) :
			base(name, state, priority, false)
		{
		}

		public void Dispose()
		{
			// Close waits for the worker's dispatcher to start, shuts it down and joins the
			// thread, so Dispose blocks until the worker has ended.
			Close();
		}
	}

	public class BackgroundThreadWithDispatcher : ThreadWithDispatcher
	{
		public BackgroundThreadWithDispatcher(string name, ApartmentState state) :
			base(name, state, ThreadPriority.Normal, true)
		{
		}

		public BackgroundThreadWithDispatcher(string name, ApartmentState state, ThreadPriority priority) :
			base(name, state, priority, true)
		{
		}
	}
}

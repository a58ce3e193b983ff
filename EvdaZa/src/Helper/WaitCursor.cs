using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;

namespace EvdaZa.Helper
{
	public static class WaitCursor
	{
		#region counter
		private static int counter = 0;
		#endregion counter

		#region Start
		/// <summary>
		/// Displays a wait cursor while the current thread is busy.
		/// </summary>
		public static void Start()
		{
			if(Interlocked.Increment(ref counter) == 1)
			{
				Mouse.OverrideCursor = Cursors.Wait;
			}
			// use a background priority, so that this code is called when there are
			// no other user input messges waiting in the UI dispatcher queue
			Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
													 new System.Action(() =>
			{
				if(Interlocked.Decrement(ref counter) == 0)
				{
					Mouse.OverrideCursor = null;
				}
			}));
		}
		#endregion Start
	}
}

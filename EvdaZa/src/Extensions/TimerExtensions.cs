/*
 * Stopping then starting a DispatcherTimer resets its countdown, so the next Tick comes one full
 * Interval later.
 */
using System;
using System.Windows.Threading;

namespace EvdaZa.Extensions
{
	public static class TimerExtensions
	{
		#region Restart
		public static void Restart(this DispatcherTimer timer)
		{
			if(null == timer)
			{
				throw new ArgumentNullException("timer");
			}
			timer.Stop();
			timer.Start();
		}
		#endregion Restart
	}
}

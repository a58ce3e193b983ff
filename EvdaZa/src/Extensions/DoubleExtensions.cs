/*
 * Reports whether a double is NaN or either infinity, so not finite.
 */
using System;

namespace EvdaZa.Extensions
{
	public static class DoubleExtensions
	{
		#region IsInfinityOrNaN
		public static bool IsInfinityOrNaN(this Double value)
		{
			return Double.IsNaN(value) || Double.IsInfinity(value);
		}
		#endregion IsInfinityOrNaN
	}
}

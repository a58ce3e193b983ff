/*
 * Adds a placement and a button width for priority-one taskbar items, plus width constants and a
 * static switch that TaskbarButtonBar2 reads to choose fixed button widths.
 */
using ObvoRio.Composition;
using System.Windows;

namespace ObvoRio.Controls
{
	public class Prio1TaskbarItemDescription : TaskbarItemDescription, IPrio1TaskbarItemDescription
	{
		#region Constants
		public const double SmallButtonWidth = 44;
		public const double LargeButtonWidth = 90;
		public const double FixButtonWidth = 70;
		#endregion

		#region Properties
		public static bool UseFixeButtonWidth { get; set; }

		public Prio1Placement Placement { get; set; }
		public double ButtonWidth { get; set; }
		#endregion

	}
}

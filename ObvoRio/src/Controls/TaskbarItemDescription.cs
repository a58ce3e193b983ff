/*
 * Settable data for one taskbar item: priority, a precedence value, the factory for its element
 * and the factories for its balloon tips.
 */
using System.Collections.Generic;
using ObvoRio.Composition;
using System.Windows;

namespace ObvoRio.Controls
{
	public class TaskbarItemDescription : ITaskbarItemDescription
	{
		public int Priority { get; set; }
		public double Precedence { get; set; }
		public IEnumerable<IFactory<FrameworkElement>> BalloonTipFactories { get; set; }
		public IFactory<FrameworkElement> Factory { get; set; }
	}
}

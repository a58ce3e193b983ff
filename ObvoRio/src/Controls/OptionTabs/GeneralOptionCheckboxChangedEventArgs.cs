/*
 * Carries the new checked state of a general option checkbox in an event.
 */
using System;

namespace ObvoRio.Controls.OptionTabs
{
	public class GeneralOptionCheckboxChangedEventArgs : EventArgs
	{
		public bool Value { get; set; }
	}
}

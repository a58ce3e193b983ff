/*
 * Event data that pairs a drop target with the WPF drag event arguments; both properties are
 * settable and start out null.
 */
namespace EvdaZa
{
	#region Using directives

	using System;
	using System.Windows;
	#endregion

	/// <summary>
	/// Represents DropTargetEventArgs.
	/// </summary>
	public class DropTargetEventArgs : EventArgs
	{
		public IDropTarget DropTarget
		{
			get;
			set;
		}

		public DragEventArgs DragArgs
		{
			get;
			set;
		}
	}
}

using System;
using System.Windows;

namespace EvdaZa
{
    /// <summary>
    /// A static class containing extending methods for the Drag and Drop related classes.
    /// </summary>
    public static class DragDropExtensions
    {
        /// <summary>
        /// Checks whether an orientation contains one or more of the specified ones in the list.
        /// </summary>
        /// <param name="self">Orientation to evaluate.</param>
        /// <param name="orientation">One or more orientations.</param>
        public static bool IsOrientationSet(this DragDropOrientations self, DragDropOrientations orientation)
        {
            return (self & orientation) == orientation;
        }

        /// <summary>
        /// Check if the drag-drop action is from inside the application.
        /// </summary>
        /// <param name="e">The event arguments of the drag-drop action.</param>
        /// <returns>Returns true if the action is internal.</returns>
        public static bool IsDragSourceInternal(this DragEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            return e.Data != null && e.Data.GetDataPresent(typeof(DragDropHelper));
        }
    }
}

using System.Windows;
using JetBrains.Annotations;

namespace EvdaZa
{
    /// <summary>
    /// This interface controls the visual representation of the drop operation, and defines heandler for the drop action.
    /// </summary>
    public interface IDropTarget
    {
        /// <summary>
        /// Queries drop target for the drop possibility
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.DragEventArgs"/> instance containing the event data.</param>
        /// <param name="insertionIndex">Index of a target position of the drop item</param>
        /// <returns>
        /// Bitwise set of the <see cref="DropTarget"/> flags
        ///</returns>
        int CanDrop([NotNull] DragEventArgs e, int insertionIndex);

        /// <summary>
        /// Executes the drop. Note that the order of calling the method is completely undefined.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.DragEventArgs"/> instance containing the event data.</param>
        /// <param name="insertionIndex">Index of a target position of the drop item</param>
        /// <param name="targetItem">Target item if the drop is targeted, null otherwise</param>
        void Drop([NotNull] DragEventArgs e, int insertionIndex, [CanBeNull] object targetItem);
    }
}

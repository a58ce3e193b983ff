using System.Windows;
using JetBrains.Annotations;

namespace EvdaZa
{
    /// <summary>
    /// This interface controls the visual representation of the drop operation for the controls with explicit 
    /// drop targets
    /// </summary>
    public interface IDropTargetExtension: IDropTarget
    {
        /// <summary>
        /// Queries drop target for the drop possibility
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.DragEventArgs"/> instance containing the event data.</param>
        /// <param name="targetItem">Target item if the drop is targeted or null otherwise</param>
        /// <param name="data">Flags from IDropTarget.CanDrop</param>
        /// <returns>true - the drop is possible, false otherwise</returns>
        bool CanDropToTargetItem([NotNull] DragEventArgs e, [CanBeNull] object targetItem, int data);
    }
}

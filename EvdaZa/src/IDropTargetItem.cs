using JetBrains.Annotations;

namespace EvdaZa
{
    /// <summary>
    /// Interface that defines drop target item
    /// </summary>
    public interface IDropTargetItem
    {
        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <value>Object that is a target of the drop operation</value>
        [CanBeNull]
        object TargetItem { get; }
    }
}

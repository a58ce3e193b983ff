using System.Collections;
using JetBrains.Annotations;

namespace EvdaZa
{
    /// <summary>
    /// Interface for the drag source element, defines drag source items
    /// </summary>
    public interface IDragSource
    {
        /// <summary>
        /// Gets the drag source items.
        /// </summary>
        /// <value>The items.</value>
        [NotNull]
        IList Items { get; }
    }
}

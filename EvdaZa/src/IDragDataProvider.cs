using System.Collections;
using System.Windows;
using JetBrains.Annotations;

namespace EvdaZa
{
    /// <summary>
    /// Provides DataObject for the drag and drop operation
    /// </summary>
    public interface IDragDataProvider
    {
        /// <summary>
        /// Creates the drag data transfer object.
        /// </summary>
        /// <param name="items">The drag items collection</param>
        /// <returns>The drag data transfer object</returns>
        DataObject Create([NotNull] IList items);
    }
}

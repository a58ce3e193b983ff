using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace EvdaZa.Helper
{
    /// <summary>
    /// Gives indexed access to any sequence; derived classes decide how an index is looked up.
    /// </summary>
    public abstract class CollectionIndexerBase
    {
        protected CollectionIndexerBase(IEnumerable source)
        {
            this.Source = (source ?? Enumerable.Empty<object>()).Cast<object>();
        }

        protected IEnumerable<object> Source { get; private set; }

        protected abstract int Count { get; }

        protected abstract object this[int index] { get; }
    }
}

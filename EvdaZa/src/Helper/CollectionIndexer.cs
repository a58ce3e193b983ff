/*
 * Two indexers over a source sequence that differ in how they report size and read an element: one
 * counts the sequence and throws past its end, while the other reports int.MaxValue and yields the
 * default value past the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace EvdaZa.Helper
{
    public class CollectionIndexer : CollectionIndexerBase
    {
        public CollectionIndexer(IEnumerable source) : base(source) { }
        protected override int Count
        {
            get { return Source.Count(); }
        }

        protected override object this[int index]
        {
            // Each read enumerates the source again from the start, so reading index n walks n+1
            // items, and an index at or past the end makes ToArray()[0] throw.
            get { return (this.Source.Skip(index).Take(1)).ToArray()[0]; }
        }
    }

    public class BindingCollectionIndexer : CollectionIndexerBase
    {
        public BindingCollectionIndexer(IEnumerable source) : base(source) { }

        protected override int Count
        {
            // The sequence is never enumerated just to size it.
            get { return int.MaxValue; }
        }

        protected override object this[int index]
        {
            get { return Source.Skip(index).FirstOrDefault(); }
        }
    }
}

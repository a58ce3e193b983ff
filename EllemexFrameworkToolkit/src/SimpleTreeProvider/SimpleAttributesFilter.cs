/*
 * Filters tree nodes by attribute flags. SimpleAttributesFilter requires one set of flags and
 * forbids another. CompositeAttributesFilter passes a node only if all of its child filters do.
 * Both support Clone, and the composite clones each child, so a filter tree can be copied and
 * extended independently.
 */
using Ellemex.Framework.Toolkit.TreeProvider;
using System.Collections.Generic;

namespace Ellemex.Framework.Toolkit.SimpleTreeProvider
{
    public class SimpleAttributesFilter : INodeFilter
    {
        private NodeAttributes _neededAttributes = NodeAttributes.None;
        private NodeAttributes _mustNotAttributes = NodeAttributes.None;

        public SimpleAttributesFilter(
            NodeAttributes needed,
            NodeAttributes mustNot)
        {
            _neededAttributes = needed;
            _mustNotAttributes = mustNot;
        }

        public bool Allow(INodeInfo node)
        {
            // A node passes when it has every needed flag and none of the forbidden ones. Example:
            // with needed A|B and mustNot C, A|B|D passes, A alone fails and A|B|C fails. With
            // None for both, every node passes.
            return ((node.Attrib & this._neededAttributes) == _neededAttributes) &&
                (((node.Attrib & this._mustNotAttributes)) == 0);
        }

        public INodeFilter Clone()
        {
            return new SimpleAttributesFilter(_neededAttributes, _mustNotAttributes);
        }
    }

    public class CompositeAttributesFilter : INodeFilter
    {
        private List<INodeFilter> _filters;

        public CompositeAttributesFilter(
            INodeFilter filter1,
            INodeFilter filter2)
        {
            _filters = new List<INodeFilter>();
            AddFilter(filter1);
            AddFilter(filter2);
        }

        public CompositeAttributesFilter(
            INodeFilter filter)
        {
            _filters = new List<INodeFilter>();
            AddFilter(filter);
        }

        /// <summary>
        /// Null filters are skipped, so the constructors can be given null.
        /// </summary>
        public void AddFilter(INodeFilter filter)
        {
            if(filter != null)
                _filters.Add(filter);
        }

        /// <summary>
        /// Stops at the first rejecting filter. An empty composite allows every node.
        /// </summary>
        public bool Allow(INodeInfo node)
        {
            bool res = true;
            foreach(INodeFilter filter in _filters)
            {
                if(!filter.Allow(node)){
                    res = false;
                    break;
                }
            }

            return res;
        }

        public INodeFilter Clone()
        {
            // The cast selects the one-filter constructor, whose null argument is skipped, which
            // gives an empty composite that the loop fills with clones.
            CompositeAttributesFilter res = new CompositeAttributesFilter((INodeFilter)null);
            foreach(INodeFilter filt in _filters)
            {
                res.AddFilter(filt.Clone());
            }

            return res;
        }
    }
}

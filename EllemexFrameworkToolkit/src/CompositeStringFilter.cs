/*
 * Combines filters with a logical AND: a string passes only if every added filter allows it, and
 * an empty composite allows everything. Clone clones each child, so stateful children keep
 * separate state in the copy.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ellemex.Framework.Toolkit
{
    public class CompositeStringFilter : IStringFilter
    {
        public bool Allow(string candidate)
        {
            // All stops at the first rejection. Later filters are then not asked, so a stateful
            // one such as UniqFilter never sees that candidate.
            return filters.All(
                delegate (IStringFilter filter)
                {
                    return filter.Allow(candidate);
                });
        }

        public IStringFilter Clone()
        {
            CompositeStringFilter res = new CompositeStringFilter();

            foreach (IStringFilter filter in filters)
            {
                res.AddFilter(filter.Clone());
            }

            return res;
        }

        public void AddFilter(IStringFilter filter)
        {
            if (filter != null)
                filters.Add(filter);
        }

        private List<IStringFilter> filters = new List<IStringFilter>();
    }
}

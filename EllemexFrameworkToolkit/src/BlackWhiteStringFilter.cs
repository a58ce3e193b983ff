/*
 * Decides whether a string passes by substring tests. The string must contain at least one
 * whitelist entry when a whitelist is set, and no blacklist entry when a blacklist is set. Each
 * list starts as null, which means that test is skipped. Each list grows by chaining the
 * collections handed in. Clone builds a new filter over the same sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ellemex.Framework.Toolkit
{
    public class BlackWhiteStringFilter : IStringFilter
    {
        public bool Allow(string candidate)
        {
            if (candidate == null)
                throw new ArgumentNullException("candidate");

            // A null whitelist skips this test, but a non-null empty one rejects every candidate,
            // because All over no items is true. Example: with whitelist {"log","err"},
            // "error.txt" passes and "info" is rejected.
            if (Whitelist != null)
            {
                if (
                    Whitelist.All(
                        whiteitem =>
                            {
                                return !candidate.Contains(whiteitem);
                            }))
                    return false;
            }

            // The blacklist is checked even after a whitelist match. With whitelist {"log"} and
            // blacklist {"debug"}, "debug.log" is rejected.
            if (Blacklist != null)
            {
                if (
                    Blacklist.Any(
                        blackitem =>
                            {
                                return candidate.Contains(blackitem);
                            }))
                    return false;
            }

            return true;
        }

        public IStringFilter Clone()
        {
            BlackWhiteStringFilter res = new BlackWhiteStringFilter();
            res.AddToWhitelist(Whitelist);
            res.AddToBlacklist(Blacklist);

            return res;
        }

        public IEnumerable<string> Whitelist
        {
            get;
            private set;
        }

        public void ClearWhitelist()
        {
            this.Whitelist = null;
        }

        public void AddToWhitelist(IEnumerable<string> coll)
        {
            if (null == coll)
                return;

            // Concat is deferred, so on every Allow call the stored sequence is read again from
            // the collections that were handed in.
            if (null == Whitelist)
                Whitelist = coll;
            else
                Whitelist = Whitelist.Concat(coll);
        }

        public IEnumerable<string> Blacklist
        {
            get;
            private set;
        }

        public void ClearBlacklist()
        {
            this.Blacklist = null;
        }

        public void AddToBlacklist(IEnumerable<string> coll)
        {
            if (null == coll)
                return;

            if (null == Blacklist)
                Blacklist = coll;
            else
                Blacklist = Blacklist.Concat(coll);
        }
    }
}

/*
 * Keeps named integer counts in one lazily created shared instance. Add starts a missing name at
 * the given amount, and Reset sets a name to zero whether or not it exists. Minus and GetCount
 * throw for a name that was never added or reset, and nothing keeps a count from going below zero:
 * Add("x") twice gives 2, then Minus("x", 5) gives -3.
 */
using System;
using System.Collections.Generic;

namespace ObvoRio.Helper
{
    public class Counter
    {
        private static Counter instance = null;

        Dictionary<string, int> counters = new Dictionary<string, int>();

        public static Counter Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Counter();
                }
                return instance;
            }
        }

        public void Reset(string name)
        {
            if (!counters.ContainsKey(name))
            {
                counters.Add(name, 0);
            }
            counters[name] = 0;
        }

        public int Add(string name,int num = 1)
        {
            if (!counters.ContainsKey(name))
            {
                counters.Add(name, num);
            }
            else
            {
                counters[name] += num;
            }

            // The result is the value after the change, so the first Add of a name returns num
            // itself.
            return counters[name];
        }

        public int Minus(string name, int num = 1)
        {
            if (!counters.ContainsKey(name))
            {
                throw new Exception("the key of value you want to handle is not exist");
            }
            counters[name] -= num;

            return counters[name];
        }

        public int GetCount(string name)
        {
            if (counters.ContainsKey(name))
            {
                return counters[name];
            }
            throw new Exception(string.Format("haven't counted this item by {0}", name));
        }
    }
}

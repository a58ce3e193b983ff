/*
 * Queue that never holds more than Limit items: each Enqueue made through this type first dequeues
 * the oldest items. The constructor fixes Limit and also uses it as the initial capacity. Enqueue
 * is declared new, so a call through a Queue<T> reference bypasses the limit.
 */
using System.Collections.Generic;

namespace EvdaZa.Helper
{
    public class LimitedQueue<T> : Queue<T>
    {
        private int limit = -1;

        #region Ctor

        public LimitedQueue(int limit)
            : base(limit)
        {
            this.Limit = limit;
        }

        #endregion

        #region Public Properties

        public int Limit 
        {
            get
            {
                return limit;
            }
            private set
            {
                limit = value;
            }
        }

        #endregion

        #region Public Methods

        public new void Enqueue(T item)
        {
            while (this.Count >= this.Limit)
            {
                this.Dequeue();
            }
            base.Enqueue(item);
        }

        #endregion
    }
}

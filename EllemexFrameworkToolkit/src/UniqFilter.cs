/*
 * Rejects a string equal to the one allowed just before it, so a run of consecutive duplicates
 * passes only once. The lock keeps the check and the update together across threads, and Clone
 * carries the remembered string over.
 */
namespace Ellemex.Framework.Toolkit
{
    public class UniqFilter : IStringFilter
    {
        public bool Allow(string candidate)
        {
            lock (this)
            {
                if (candidate == lastPassedText)
                    return false;

                lastPassedText = candidate;
                return true;
            }
        }

        public IStringFilter Clone()
        {
            UniqFilter res = new UniqFilter();
            res.lastPassedText = lastPassedText;

            return res;
        }

        /// <summary>
        /// Starts as "", so an empty first candidate is rejected.
        /// </summary>
        private string lastPassedText = "";
    }
}

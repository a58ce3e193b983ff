using System.Windows;

namespace EvdaZa
{
    /// <summary>
    /// A hover adorner class (used in movement of tabs in "top-level" control group - for example in the Workspace control).
    /// </summary>
    internal class HoveringAdorner : ScrollableInsertion
    {
        /// <summary>
        /// Shows the adorner.
        /// </summary>
        public override void ShowAdorner(bool isShow)
        {
            if (targetItemContainer != null && isShow)
            {
                targetItemContainer.Tag = true;
            }
        }

        /// <summary>
        /// Removes the the target adorner.
        /// </summary>
        public override void RemoveAdorner()
        {
            if (targetItemContainer != null)
            {
                targetItemContainer.Tag = false;
            }
        }
    }
}

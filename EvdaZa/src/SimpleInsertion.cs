using System.Windows;

namespace EvdaZa
{
    /// <summary>
    /// A simple insertion marker class (used in movement of non-scrollable items i.e. tabs).
    /// </summary>
    internal class SimpleInsertion
    {
        /// <summary>
        /// Show the adorner on the target.
        /// </summary>
        /// <param name="isShow">If true, show the adorner.</param>
        public virtual void ShowAdorner(bool isShow)
        {
        }

        /// <summary>
        /// Removes the the target adorner.
        /// </summary>
        public virtual void RemoveAdorner()
        {
        }

        /// <summary>
        /// Prepares the target's scrolling.
        /// </summary>
        public virtual Vector PrepareAutoScrolling(DragEventArgs e, FrameworkElement targetElement, TargetType ttype)
        {
            return new Vector(0, 0);
        }

        /// <summary>
        /// Updates the target adorner.
        /// </summary>
        /// <param name="isShow">If true, show the adorner.</param>
        public virtual void UpdateAdornerPosition(bool isShow)
        {
        }

        /// <summary>
        /// Gets the insertion index in item collection.
        /// </summary>
        public virtual int? InsertionIndex
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the target item.
        /// </summary>
        public object TargetItem { get; set; }
    }
}

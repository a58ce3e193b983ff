using System.Windows;
using System.Windows.Documents;

namespace EvdaZa
{
    /// <summary>
    /// A simple scrollable insertion marker class with adorner
    /// (used in movement of tabs in "top-level" control group - for example in the Workspace control).
    /// </summary>
    internal class AdornedInsertion : ScrollableInsertion
    {
        protected InsertionAdorner insertionAdorner;

        private CreateAdorner createAdorner;

        public delegate InsertionAdorner CreateAdorner(bool isSeparatorHorizontal, bool isInFirstHalf, UIElement adornedElement,
            AdornerLayer adornerLayer);

        public AdornedInsertion(CreateAdorner creator)
        {
            createAdorner = creator;
        }

        /// <summary>
        /// Shows the adorner.
        /// </summary>
        public override void ShowAdorner(bool isShow)
        {
            if (targetItemContainer != null && isShow)
            {
                var adornerLayer = AdornerLayer.GetAdornerLayer(targetItemContainer);
                insertionAdorner = createAdorner(orientation.IsOrientationSet(DragDropOrientations.VerticalInsert),
                    isInFirstHalf, targetItemContainer, adornerLayer);
            }
        }

        /// <summary>
        /// Updates the target adorner.
        /// </summary>
        public override void UpdateAdornerPosition(bool isShow)
        {
            if (insertionAdorner != null)
            {
                insertionAdorner.IsInFirstHalf = isInFirstHalf;
                if (insertionAdorner.AdornedElement != targetItemContainer)
                {
                    RemoveAdorner();
                    ShowAdorner(isShow);
                }

                insertionAdorner?.InvalidateVisual();
            }
        }

        /// <summary>
        /// Removes the the target adorner.
        /// </summary>
        public override void RemoveAdorner()
        {
            if (insertionAdorner != null)
            {
                insertionAdorner.Detach();
                insertionAdorner = null;
            }
        }
    }
}

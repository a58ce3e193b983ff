using System.Windows;

namespace EvdaZa.Helper
{
    public interface ISelectionRectangleSupport
    {
        /// <summary>
        /// Property representing visible hight of provided Layout.
        /// </summary>
        double VisibleHeight { get; }

        /// <summary>
        /// Targeted Layout which recieves commands for start/stop scrolling up/down, and transmit selection rectangle information
        /// </summary>
        FrameworkElement Content { get; }

        /// <summary>
        /// Start scrolling in a given direction in a given Layout.
        /// </summary>
        /// <param name="direction">Vector value (x, y)</param>
        void StartScrolling(Vector direction);

        /// <summary>
        /// Stop scrolling for a given Layout
        /// </summary>
        void StopScrolling();

        /// <summary>
        /// Zoom on selection (if possible).
        /// </summary>
        /// <param name="newRectangle">New rectangle specified in Content coordinates.</param>
        /// <param name="oldRectangle">Old (current) rectangle specified in Content coordinates.</param>
        bool UpdateSelection(Rect newRectangle, Rect oldRectangle);

        /// <summary>
        /// This method is called when rect is hitting the border and doesn't scroll. (scroll viewer, x, y) 
        /// </summary>
        void ClearSelection();
    }
}

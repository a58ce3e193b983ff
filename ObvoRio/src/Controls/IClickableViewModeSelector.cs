/*
 * Adds a click-handling method to a view mode selector.
 */
namespace ObvoRio.Controls
{
    public interface IClickableViewModeSelector : IViewModeSelector
    {
        void HandleSelectorClicked();
    }
}

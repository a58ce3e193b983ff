/*
 * Describes a view mode selector: a title, an untyped view mode and item context, and a settable
 * enabled flag.
 */
using System.Windows;
namespace ObvoRio.Controls
{
    public interface IViewModeSelector
    {
        string Title { get; }
        object ViewMode { get; }
        object ItemContext { get; }
        bool IsEnabled { get; set; }
    }
}

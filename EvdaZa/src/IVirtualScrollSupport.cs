using System.Windows;
using JetBrains.Annotations;

namespace EvdaZa
{
    /// <summary>
    /// This interface is used to notify top-level (outermost) controls of virtualization events.
    /// It allows start/stop monitor position of virtualizing controls (panels), that may contain this
    /// control as part.
    /// </summary>
    public interface IVirtualizingAware
    {
        /// <summary>
        /// Controls, that contain virtualizing part may implement this interface to
        /// start/stop monitoring of the container element.
        /// </summary>
        /// <param name="itemContainer"> May pass null to indicate that it should stop monitor previosly started container  </param>
        void RenderingStarted(FrameworkElement itemContainer);

        /// <summary>
        /// Controls, that contain virtualizing part may implement this interface to
        /// stop monitoring of the container element.
        /// </summary>
        /// <param name="itemContainer">Container, that should stop being monitored; should be null, if no container was
        /// previosly created via this control.</param>
        void RenderingStopped(FrameworkElement itemContainer);
    }

    /// <summary>
    /// This interface allows to get scrollable panel of the control.
    /// </summary>
    public interface IVirtualizingScroll
    {
        /// <summary>
        /// Gets the scrollable panel.
        /// </summary>
        /// <value>The scrollable panel.</value>
        FrameworkElement ScrollablePanel { get; }
    }
}

using System.Windows;

namespace EvdaZa
{
    /// <summary>
    /// Interface that provides access to the panel that wraps individual groups
    /// </summary>
    public interface IGroupHost
    {
        /// <summary>
        /// Gets the panel.
        /// </summary>
        /// <value>The panel.</value>
        FrameworkElement Panel { get; }
    }
}

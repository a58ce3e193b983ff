using System.Windows;
using System.Windows.Input;

namespace EvdaZa
{
    public static class FocusHelper
    {
        /// <summary>
        /// Gets a value indicating whether the current keyboard focus is valid and usable for user input commands.
        /// </summary>
        public static bool IsKeyboardFocusValid
        {
            get
            {
                // http://stackoverflow.com/questions/9564301/wpf-command-used-on-app-button-works-in-preview-then-suddenly-command-can-exec
                var focusElement = Keyboard.FocusedElement as FrameworkElement;
                return focusElement != null && focusElement != Application.Current.MainWindow && focusElement.IsLoaded && focusElement.IsVisible;
            }
        }
    }
}

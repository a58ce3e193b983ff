/*
 * A ContextMenu with an added string dependency property, ContextMenuName. Its change callback has
 * an empty body, so within this class the name is only stored and read through the property.
 */
namespace ObvoRio.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    public class CompositionContextMenu : ContextMenu
    {
        /// <summary>
        /// Registered with UIPropertyMetadata whose only argument is the callback, so the default
        /// value is null.
        /// </summary>
        public static readonly DependencyProperty ContextMenuNameProperty =
            DependencyProperty.Register(
                "ContextMenuName",
                typeof(string),
                typeof(CompositionContextMenu),
                new UIPropertyMetadata(ContextMenuNameChanged));

        public string ContextMenuName
        {
            get
            {
                return (string)this.GetValue(ContextMenuNameProperty);
            }

            set
            {
                this.SetValue(ContextMenuNameProperty, value);
            }
        }

        /// <summary>
        /// Runs on every change of ContextMenuName but does nothing.
        /// </summary>
        private static void ContextMenuNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}

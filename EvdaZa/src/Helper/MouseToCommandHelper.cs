/*
 * Attached property that runs a bound ICommand whenever any mouse button is pressed on the
 * FrameworkElement it is set on. The change callback wires one shared MouseDown handler, and that
 * handler reads the current property value each time.
 */
using System.Windows;
using System.Windows.Input;

namespace EvdaZa.Helper
{
    public static class MouseToCommandHelper
    {
        public static readonly DependencyProperty MouseDownToCommandProperty =
            DependencyProperty.RegisterAttached("MouseDownToCommand",
            typeof(ICommand),
            typeof(MouseToCommandHelper),
            new PropertyMetadata(OnMouseDownToCommandChanged));

        public static ICommand GetMouseDownToCommand(DependencyObject obj)
        {
            if (obj != null)
            {
                return (ICommand)obj.GetValue(MouseDownToCommandProperty);
            }
            return null;
        }

        public static void SetMouseDownToCommand(DependencyObject obj, ICommand value)
        {
            if (obj != null)
            {
                obj.SetValue(MouseDownToCommandProperty, value);
            }
        }

        static void OnMouseDownToCommandChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var element = d as FrameworkElement;
            // Removing the handler before adding it keeps exactly one subscription per element,
            // however often the value changes. Clearing the value leaves the handler attached, but
            // it then finds a null command and does nothing.
            element.MouseDown -= element_MouseDown;
            element.MouseDown += element_MouseDown;
        }

        static void element_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var command = GetMouseDownToCommand(sender as DependencyObject);
            if (command != null)
            {
                // Execute receives null as its parameter, and CanExecute is not consulted first.
                command.Execute(null);
            }
        }
    }
}

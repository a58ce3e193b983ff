/*
 * Attaching PlacementMode to a ToggleButton turns it into a drop-down button for its own
 * ContextMenu. Changing the property wires the Checked and Unchecked handlers and swallows
 * right-clicks. Checking opens the menu against the button, using the stored mode, which is
 * mirrored when SystemParameters.MenuDropAlignment is true. Closing the menu unchecks the button
 * through the dispatcher, and that raises Unchecked. ClickMode switches between Press while
 * unchecked and Release while checked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ObvoRio.Helper
{
    public static class ContextMenuButtonHelper
    {
        /// <summary>
        /// The change callback is the only place the button gets wired. A change callback is not
        /// raised when the value is set to the default, PlacementMode's zero value, so such a
        /// button stays unwired.
        /// </summary>
        public static readonly DependencyProperty PlacementModeProperty =
         DependencyProperty.RegisterAttached(
           "PlacementMode",
           typeof(PlacementMode),
           typeof(ContextMenuButtonHelper),
           new FrameworkPropertyMetadata(PlacementMode_Changed));

        public static PlacementMode GetPlacementMode(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return (PlacementMode)obj.GetValue(PlacementModeProperty);
        }

        public static void SetPlacementMode(DependencyObject obj, PlacementMode value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            obj.SetValue(PlacementModeProperty, value);
        }

        /// <summary>
        /// The button toggles on press again. IsChecked is false at this point, so assigning it to
        /// IsOpen closes the menu.
        /// </summary>
        private static void button_Unchecked(object sender, RoutedEventArgs e)
        {
            var button = sender as ToggleButton;

            if (button != null)
            {
                button.ClickMode = ClickMode.Press;
                button.ContextMenu.IsOpen = button.IsChecked.Value;
            }
        }

        /// <summary>
        /// PlacementTarget must be set before the menu opens, because ContextMenu_Closed uses it to
        /// find the button. Removing and then adding Closed keeps exactly one subscription however
        /// often the button is checked.
        /// </summary>
        private static void button_Checked(object sender, RoutedEventArgs e)
        {
            var button = sender as ToggleButton;

            if (button != null)
            {
                button.ClickMode = ClickMode.Release;
                button.ContextMenu.PlacementTarget = button;
                SetPlacement(button.ContextMenu, GetPlacementMode(button));
                button.ContextMenu.Closed -= ContextMenu_Closed;
                button.ContextMenu.Closed += ContextMenu_Closed;                
                button.ContextMenu.IsOpen = button.IsChecked.Value;
            }
        }

        /// <summary>
        /// Applies only when MenuDropAlignment is true. Right and Left swap, Top becomes Custom
        /// using TopToRightPlacement, and every other mode passes through unchanged. The custom
        /// callback stays assigned on the menu afterwards.
        /// </summary>
        private static void SetPlacement(ContextMenu menu, PlacementMode mode)
        {
            if (SystemParameters.MenuDropAlignment)
            {
                if (mode == PlacementMode.Right)
                {
                    mode = PlacementMode.Left;
                }
                else if (mode == PlacementMode.Left)
                {
                    mode = PlacementMode.Right;
                }
                else if (mode == PlacementMode.Top)
                {
                    mode = PlacementMode.Custom;

                    menu.CustomPopupPlacementCallback = TopToRightPlacement;
                }
            }

            menu.Placement = mode;
        }

        // Used when menu alignment is on and operator selected top
        private static CustomPopupPlacement[] TopToRightPlacement(Size popupSize, Size targetSize, Point offset)
        {
            var popupPlacement = new CustomPopupPlacement[1];
            popupPlacement[0].Point = new Point(0, -popupSize.Height);
            popupPlacement[0].PrimaryAxis = PopupPrimaryAxis.Vertical;
            return popupPlacement;
        }

        /// <summary>
        /// Marking the preview events handled stops right-button presses and releases from reaching
        /// the button's own right-click handling.
        /// </summary>
        private static void button_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private static void button_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Only ToggleButton sources are wired. Handlers are removed before being added, so
        /// repeated property changes never stack duplicate subscriptions. The new mode is not read
        /// here; button_Checked reads it each time the button is checked.
        /// </summary>
        private static void PlacementMode_Changed(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var button = source as ToggleButton;

            if (button != null)
            {
                button.ClickMode = ClickMode.Press;
                button.Unchecked -= button_Unchecked;
                button.Checked -= button_Checked;
                button.PreviewMouseRightButtonDown -= button_PreviewMouseRightButtonDown;
                button.PreviewMouseRightButtonUp -= button_PreviewMouseRightButtonUp;
                button.Unchecked += button_Unchecked;
                button.Checked += button_Checked;

                // Disable right click handling
                button.PreviewMouseRightButtonDown += button_PreviewMouseRightButtonDown;
                button.PreviewMouseRightButtonUp += button_PreviewMouseRightButtonUp;
            }
        }

        // Because a toggle button's context menu is set to open as an attached property, 
        // the value of the toggle button's IsChecked property may get out of sync.
        // To fix this problem, handle the toggle button's ContextMenu.Closed event, 
        // and set the IsChecked property to false.
        private static void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            var menu = sender as ContextMenu;

            if (menu != null)
            {
                var button = menu.PlacementTarget as ToggleButton;

                if (button != null)
                {
                    // Find and set focus on button
                    button.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Set IsChecked so that button.Checked and button.UnChecked events work properly
                        button.IsChecked = false;

                        // Focus returns to the button only when
                        // EvdaZa.FocusHelper.IsKeyboardFocusValid reports false.
                        if (!EvdaZa.FocusHelper.IsKeyboardFocusValid)
                        {
                            button.Focus();
                        }
                    }));
                }
            }
        }
    }
}

namespace EvdaZa.Helper
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    /// <summary>
    /// A helper class that can be used to allow explorer like context menu placement.
    /// </summary>
    public static class ContextMenuPlacementHelper
    {
        /// <summary>
        /// The dependency properties which controls the horizontal context menu placement on targets which occured by keyboard.
        /// </summary>
        public static readonly DependencyProperty IsHorizontallyCenteredOnItemForKeyboardProperty =
            DependencyProperty.RegisterAttached("IsHorizontallyCenteredOnItemForKeyboard", typeof(bool), typeof(ContextMenuPlacementHelper), new UIPropertyMetadata(false));

        /// <summary>
        /// The dependency properties which allows explorer like placement of ListBox derived element.
        /// </summary>
        public static readonly DependencyProperty UseExplorerLikePlacementProperty =
            DependencyProperty.RegisterAttached("UseExplorerLikePlacement", typeof(bool), typeof(ContextMenuPlacementHelper), new UIPropertyMetadata(false, UseExplorerLikePlacement_Changed));

        [AttachedPropertyBrowsableForType(typeof(ListBox))]
        public static bool GetIsHorizontallyCenteredOnItemForKeyboard(ListBox element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            return (bool)element.GetValue(IsHorizontallyCenteredOnItemForKeyboardProperty);
        }

        public static void SetIsHorizontallyCenteredOnItemForKeyboard(ListBox element, bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(IsHorizontallyCenteredOnItemForKeyboardProperty, value);
        }

        [AttachedPropertyBrowsableForType(typeof(ListBox))]
        public static bool GetUseExplorerLikePlacement(ListBox element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            return (bool)element.GetValue(UseExplorerLikePlacementProperty);
        }

        public static void SetUseExplorerLikePlacement(ListBox element, bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(UseExplorerLikePlacementProperty, value);
        }

        private static void UseExplorerLikePlacement_Changed(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            ListBox target = element as ListBox;
            if (target == null)
            {
                return;
            }
            
            // Look up the newly set property.
            if ((bool)e.NewValue)
            {
                target.PreviewMouseDown += target_PreviewMouseDown;
                target.PreviewKeyDown += target_PreviewKeyDown;

                return;
            }
            
            // if the property is unsetted, we have remove our event handlers.
            target.PreviewMouseDown -= target_PreviewMouseDown;
            target.PreviewKeyDown -= target_PreviewKeyDown;
        }

        private static void target_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bool keyboardTriggered = false;
            if (e.Key == Key.System && e.SystemKey == Key.F10)
            {
                bool isLeftShift = (Keyboard.GetKeyStates(Key.LeftShift) & KeyStates.Down) == KeyStates.Down;
                bool isRightShift = (Keyboard.GetKeyStates(Key.RightShift) & KeyStates.Down) == KeyStates.Down;
                if (isLeftShift || isRightShift)
                {
                    keyboardTriggered = true;
                }
            }
            
            if (e.Key == Key.Apps) //The 'Apps' key can be found on MS Windows NT-Keyboards.
            {
                keyboardTriggered = true;
            }
            
            if (keyboardTriggered == true)
            {
                ListBox listBox = sender as ListBox;

                // Only SelectedItem will get shown with context menu thats because it has the keyboard focus.
                ListBoxItem relevantItem = null;
                object selectedItem = listBox.SelectedItem;
                if (selectedItem != null)
                {
                    relevantItem = listBox.ItemContainerGenerator.ContainerFromItem(selectedItem) as ListBoxItem;
                }

                // Multiselect
                foreach (var item in listBox.SelectedItems)
                {
                    var last = listBox.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
                    if (last != null && last.IsFocused)
                    {
                        relevantItem = last;
                    }
                }

                bool contextMenuPlacementSet = false;
                if (relevantItem != null)
                {
                    Point locationOfListBoxItem = relevantItem.TranslatePoint(new Point(0, 0), listBox);
                    Rect boundsOfItem = new Rect(locationOfListBoxItem, new Vector(relevantItem.ActualWidth, relevantItem.ActualHeight));
                    Rect boundsOfListBox = new Rect(0, 0, listBox.ActualWidth, listBox.ActualHeight);

                    bool isVisible = boundsOfListBox.Contains(boundsOfItem);
                    if (isVisible == true)
                    {
                        if (GetIsHorizontallyCenteredOnItemForKeyboard(listBox) == true)
                        {
                            ContextMenuService.SetHorizontalOffset(listBox, (locationOfListBoxItem.X + (relevantItem.ActualWidth / 2)));
                        }
                        else
                        {
                            ContextMenuService.SetHorizontalOffset(listBox, (locationOfListBoxItem.X + 8d)); // ContextMenu does not hide previous item
                        }
                        
                        ContextMenuService.SetVerticalOffset(listBox, (locationOfListBoxItem.Y + (relevantItem.ActualHeight / 2)));
                        contextMenuPlacementSet = true;
                    }
                }

                if (contextMenuPlacementSet != true)
                {
                    ContextMenuService.SetHorizontalOffset(listBox, 0);
                    ContextMenuService.SetVerticalOffset(listBox, 0);
                }

                // Each time the contextmenu is called, check if the item is visible in the listbox, or if the user scrolled away
                // Then it calculates the correct location (if possible), if not, it will show at 0,0
                // Obviously PlacementTarget in the ContextMenu must be set to the ListBox or the positions will be wrong.
                ContextMenuService.SetPlacement(listBox, PlacementMode.Relative);
            }
        }

        private static void target_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ListBox target = sender as ListBox;
            if (target != null)
            {
                ContextMenuService.SetHorizontalOffset(target, 0);
                ContextMenuService.SetVerticalOffset(target, 0);
                ContextMenuService.SetPlacement(target, PlacementMode.MousePoint);
            }
        }
    }
}

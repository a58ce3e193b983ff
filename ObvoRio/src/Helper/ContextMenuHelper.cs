/*
 * Declares attached properties for menus. MenuItemIconDefault, MenuItemIconDisabled, IsDefault and
 * ItemContextMenu inherit down the element tree. Priority and Precedence are plain numbers, and
 * none of these is read by this class. ProvideDataContext and DataContext work as a pair: while
 * ProvideDataContext is true on an element, the element watches its Popup.PlacementTarget and
 * copies that target's attached DataContext into its own. Because that DataContext inherits, every
 * descendant of the element sees the same value.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace ObvoRio.Helper
{
    public static class ContextMenuHelper
    {
        /// <summary>
        /// With Inherits set, a value set on an ancestor reaches every descendant element unless it
        /// is overridden locally. The default is null.
        /// </summary>
        public static readonly DependencyProperty MenuItemIconDefaultProperty =
          DependencyProperty.RegisterAttached(
            "MenuItemIconDefault",
            typeof(ImageSource),
            typeof(ContextMenuHelper), new FrameworkPropertyMetadata()
            {     
                Inherits = true
            });        

        public static ImageSource GetMenuItemIconDefault(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return (ImageSource)obj.GetValue(MenuItemIconDefaultProperty);
        }

        public static void SetMenuItemIconDefault(DependencyObject obj, ImageSource value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            obj.SetValue(MenuItemIconDefaultProperty, value);
        }

        /// <summary>
        /// Inherits like the default icon. Nothing in this class chooses between the two images by
        /// enabled state.
        /// </summary>
        public static readonly DependencyProperty MenuItemIconDisabledProperty =
          DependencyProperty.RegisterAttached(
            "MenuItemIconDisabled",
            typeof(ImageSource),
            typeof(ContextMenuHelper),
            new FrameworkPropertyMetadata(){     
                Inherits = true
            });

        public static ImageSource GetMenuItemIconDisabled(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return (ImageSource)obj.GetValue(MenuItemIconDisabledProperty);
        }

        public static void SetMenuItemIconDisabled(DependencyObject obj, ImageSource value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            obj.SetValue(MenuItemIconDisabledProperty, value);
        }

        /// <summary>
        /// Not inherited, with a default of 0. No shown code orders anything by this value.
        /// </summary>
        public static readonly DependencyProperty PriorityProperty =
          DependencyProperty.RegisterAttached(
            "Priority",
            typeof(int),
            typeof(ContextMenuHelper),
            new FrameworkPropertyMetadata(0));

        public static int GetPriority(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return (int)obj.GetValue(PriorityProperty);
        }

        public static void SetPriority(DependencyObject obj, int value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            obj.SetValue(PriorityProperty, value);
        }

        /// <summary>
        /// The default is written as 0d because WPF rejects a boxed int as the default for a double
        /// property when it is registered.
        /// </summary>
        public static readonly DependencyProperty PrecedenceProperty =
            DependencyProperty.RegisterAttached(
            "Precedence",
            typeof(double),
            typeof(ContextMenuHelper),
            new FrameworkPropertyMetadata(0d));

        public static double GetPrecedence(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return (double)obj.GetValue(PrecedenceProperty);
        }

        public static void SetPrecedence(DependencyObject obj, double value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            obj.SetValue(PrecedenceProperty, value);
        }

        /// <summary>
        /// Inherited bool whose default is false.
        /// </summary>
        public static readonly DependencyProperty IsDefaultProperty =
            DependencyProperty.RegisterAttached(
            "IsDefault",
            typeof(bool),
            typeof(ContextMenuHelper),
            new FrameworkPropertyMetadata()
            { 
                Inherits = true
            });

        public static bool GetIsDefault(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return (bool)obj.GetValue(IsDefaultProperty);
        }

        public static void SetIsDefault(DependencyObject obj, bool value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            obj.SetValue(IsDefaultProperty, value);
        }

        /// <summary>
        /// Inherited, so a menu set on a container reaches each item inside it. The default is
        /// null.
        /// </summary>
        public static readonly DependencyProperty ItemContextMenuProperty =
            DependencyProperty.RegisterAttached(
            "ItemContextMenu",
            typeof(ContextMenu),
            typeof(ContextMenuHelper),
            new FrameworkPropertyMetadata()
            {
                Inherits = true
            });

        public static ContextMenu GetItemContextMenu(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return (ContextMenu)obj.GetValue(ItemContextMenuProperty);
        }

        public static void SetItemContextMenu(DependencyObject obj, ContextMenu value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            obj.SetValue(ItemContextMenuProperty, value);
        }

        /// <summary>
        /// Plain PropertyMetadata, so this flag is not inherited and must be set on each element
        /// that should copy a DataContext.
        /// </summary>
        public static readonly DependencyProperty ProvideDataContextProperty =
            DependencyProperty.RegisterAttached(
            "ProvideDataContext",
            typeof(bool),
            typeof(ContextMenuHelper),
            new PropertyMetadata(false, ProvideDataContext_ValueChanged));

        public static bool GetProvideDataContext(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return (bool)obj.GetValue(ProvideDataContextProperty);
        }

        /// <summary>
        /// Takes object, but SetValue checks the type when it runs, so a value that is not a bool
        /// throws.
        /// </summary>
        public static void SetProvideDataContext(DependencyObject obj, object value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            obj.SetValue(ProvideDataContextProperty, value);
        }

        /// <summary>
        /// Looks up the change descriptor for PlacementTarget on d's own type. If none is found,
        /// the flag has no effect at all.
        /// </summary>
        private static void ProvideDataContext_ValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DependencyPropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(Popup.PlacementTargetProperty, d.GetType());

            if (descriptor == null)
            {
                return;
            }

            if ((bool)e.NewValue)
            {
                // From here on, every PlacementTarget change on d calls
                // PlacementTarget_ValueChanged.
                descriptor.AddValueChanged(d, PlacementTarget_ValueChanged);

                var source = d as FrameworkElement;

                if (source != null)
                {

                    // The subscription is dropped on Unloaded and restored on Loaded only if the
                    // flag is still true. Removing before adding prevents a second subscription
                    // when Unloaded never ran.
                    source.Unloaded += (s, args) =>
                     {
                         descriptor.RemoveValueChanged(d, PlacementTarget_ValueChanged);
                     };

                    source.Loaded += (s, args) =>
                     {
                         if (GetProvideDataContext(d))
                         {
                             descriptor.RemoveValueChanged(d, PlacementTarget_ValueChanged);
                             descriptor.AddValueChanged(d, PlacementTarget_ValueChanged);
                             // Forces a sync on load, so the copied value is current even if the
                             // target changed while the element was unloaded.
                             PlacementTarget_ValueChanged(d, EventArgs.Empty);
                         }
                     };
                }
            }
            else
            {
                // Clearing the flag stops the watching.
                descriptor.RemoveValueChanged(d, PlacementTarget_ValueChanged);
            }
        }

        /// <summary>
        /// Also runs directly from the Loaded handler, with EventArgs.Empty as its arguments.
        /// </summary>
        private static void PlacementTarget_ValueChanged(object sender, EventArgs e)
        {
            var owner = sender as DependencyObject;

            if (owner == null)
            {
                return;
            }

            // The flag is read again because the handler may run after it has been cleared.
            if (GetProvideDataContext(owner))
            {
                // Get placement target
                DependencyObject placementTarget = owner.GetValue(Popup.PlacementTargetProperty) as DependencyObject
                                                 ?? new DependencyObject();

                // Set placement target's data context
                var dataContext = GetDataContext(placementTarget);

                SetDataContext(owner, dataContext);
            }
            else
            {
                // Removing the local value lets an inherited DataContext from an ancestor show
                // through again.
                owner.ClearValue(DataContextProperty);
            }
        }

        /// <summary>
        /// Kept separate from FrameworkElement.DataContext. It inherits, so elements inside the
        /// menu see the value copied from the placement target.
        /// </summary>
        public static readonly DependencyProperty DataContextProperty =
            DependencyProperty.RegisterAttached(
            "DataContext",
            typeof(object),
            typeof(ContextMenuHelper),
            new FrameworkPropertyMetadata()
            {
                Inherits = true
            });

        public static object GetDataContext(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return obj.GetValue(DataContextProperty);
        }

        public static void SetDataContext(DependencyObject obj, object value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            obj.SetValue(DataContextProperty, value);
        }
    }
}

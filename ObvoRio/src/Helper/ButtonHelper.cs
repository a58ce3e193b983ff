/*
 * Provides attached properties for placing per-state icon images, a content layout choice and two
 * boolean flags on any element. Every property is registered as inheritable, so a value set on a
 * container reaches each descendant in the element tree that has no closer value of its own. The
 * class only stores and returns these values. None of the registrations has a change callback, so
 * assigning one triggers nothing here, and any visual effect depends on whatever reads the values.
 * Each getter and setter rejects a null target with ArgumentNullException before it touches the
 * property system.
 */
namespace ObvoRio.Helper
{
    using System;
    using System.Windows;
    using System.Windows.Media;

    public static class ButtonHelper
    {
        /// <summary>
        /// The parameterless metadata leaves the default at null, so an element with no value set
        /// on itself or on any ancestor reads null. The hover, disabled, checked and pressed image
        /// properties below use the same registration.
        /// </summary>
        public static readonly DependencyProperty ButtonIconDefaultProperty =
             DependencyProperty.RegisterAttached("ButtonIconDefault", typeof(ImageSource),
            typeof(ButtonHelper), new FrameworkPropertyMetadata()
            {
                Inherits = true
            });

        /// <summary>
        /// Returns the effective value, which can be a value set on this element, a value inherited
        /// from an ancestor, or the null default.
        /// </summary>
        public static ImageSource GetButtonIconDefault(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            // The cast passes a null default through unchanged, and SetValue rejects values that
            // are not ImageSource, so the stored value always fits this cast.
            return (ImageSource)obj.GetValue(ButtonIconDefaultProperty);
        }
        public static void SetButtonIconDefault(DependencyObject obj, ImageSource value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            // Passing null as value stores a local null. A local value takes precedence over
            // inheritance, so this hides any image set on an ancestor, while ClearValue would let
            // the inherited value show again.
            obj.SetValue(ButtonIconDefaultProperty, value);
        }

        public static readonly DependencyProperty ButtonIconHoverProperty =
             DependencyProperty.RegisterAttached("ButtonIconHover", typeof(ImageSource), typeof(ButtonHelper), new FrameworkPropertyMetadata()
             {
                 Inherits = true
             });

        public static ImageSource GetButtonIconHover(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return (ImageSource)obj.GetValue(ButtonIconHoverProperty);
        }
        public static void SetButtonIconHover(DependencyObject obj, ImageSource value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            obj.SetValue(ButtonIconHoverProperty, value);
        }

        public static readonly DependencyProperty ButtonIconDisabledProperty =
            DependencyProperty.RegisterAttached("ButtonIconDisabled", typeof(ImageSource), typeof(ButtonHelper), new FrameworkPropertyMetadata()
            {
                Inherits = true
            });

        public static ImageSource GetButtonIconDisabled(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return (ImageSource)obj.GetValue(ButtonIconDisabledProperty);
        }
        public static void SetButtonIconDisabled(DependencyObject obj, ImageSource value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            obj.SetValue(ButtonIconDisabledProperty, value);
        }

        public static readonly DependencyProperty ButtonIconCheckedProperty =
        DependencyProperty.RegisterAttached("ButtonIconChecked", typeof(ImageSource), typeof(ButtonHelper), new FrameworkPropertyMetadata()
        {
            Inherits = true
        });

        public static ImageSource GetButtonIconChecked(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return (ImageSource)obj.GetValue(ButtonIconCheckedProperty);
        }
        public static void SetButtonIconChecked(DependencyObject obj, ImageSource value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            obj.SetValue(ButtonIconCheckedProperty, value);
        }

        public static readonly DependencyProperty ButtonIconPressedProperty =
         DependencyProperty.RegisterAttached("ButtonIconPressed", typeof(ImageSource), typeof(ButtonHelper), new FrameworkPropertyMetadata()
         {
             Inherits = true
         });

        public static ImageSource GetButtonIconPressed(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return (ImageSource)obj.GetValue(ButtonIconPressedProperty);
        }
        public static void SetButtonIconPressed(DependencyObject obj, ImageSource value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            obj.SetValue(ButtonIconPressedProperty, value);
        }

        /// <summary>
        /// Unlike the image properties, this one has a non-null default: an element with no
        /// placement set on it or any ancestor reads ImageLeftTextRight.
        /// </summary>
        public static readonly DependencyProperty ContentPlacementProperty =
            DependencyProperty.RegisterAttached("ContentPlacement", typeof(ContentPlacement), typeof(ButtonHelper), new FrameworkPropertyMetadata(ContentPlacement.ImageLeftTextRight, FrameworkPropertyMetadataOptions.Inherits));
        public static ContentPlacement GetContentPlacement(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return (ContentPlacement)obj.GetValue(ContentPlacementProperty);
        }
        public static void SetContentPlacement(DependencyObject obj, ContentPlacement value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            obj.SetValue(ContentPlacementProperty, value);
        }

        /// <summary>
        /// The false default and the bool registration mean the value can never be null, so the
        /// unboxing cast in the getter always succeeds.
        /// </summary>
        public static readonly DependencyProperty IsOnlyAdvertisingProperty =
            DependencyProperty.RegisterAttached("IsOnlyAdvertising", typeof(bool), typeof(ButtonHelper), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));
        public static bool GetIsOnlyAdvertising(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return (bool)obj.GetValue(IsOnlyAdvertisingProperty);
        }
        public static void SetIsOnlyAdvertising(DependencyObject obj, bool value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            // The bool is boxed to be stored. Because the property inherits, setting true on a
            // container turns the flag on for every descendant that has no local value.
            obj.SetValue(IsOnlyAdvertisingProperty, value);
        }

        /// <summary>
        /// Registered the same way as the flag above: defaults to false and flows down the element
        /// tree unless a descendant sets its own value.
        /// </summary>
        public static readonly DependencyProperty IsShowSpecialButtonProperty =
            DependencyProperty.RegisterAttached("IsShowSpecialButton", typeof(bool), typeof(ButtonHelper), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));
        public static bool GetIsShowSpecialButton(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return (bool)obj.GetValue(IsShowSpecialButtonProperty);
        }
        public static void SetIsShowSpecialButton(DependencyObject obj, bool value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            obj.SetValue(IsShowSpecialButtonProperty, value);
        }
    }

}

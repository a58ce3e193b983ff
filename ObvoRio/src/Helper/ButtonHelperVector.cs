/*
 * Switches a button's current icon style among per-state styles held in attached properties.
 * ButtonIcon is the output slot, and Default, Hover, Disabled and Checked are inputs. The Hover,
 * Disabled and Checked callbacks subscribe the button's MouseEnter/MouseLeave, IsEnabledChanged or
 * Checked/Unchecked events. The Default, Disabled and Checked callbacks also recompute the icon at
 * once. button_StateChanged chooses by priority: the disabled style for a disabled button, then
 * the checked style for a checked ToggleButton, else the default. The mouse handlers lay the hover
 * style over this while the pointer is on an enabled button. Inputs may be set in any order, since
 * each recompute reads them all again.
 */
namespace ObvoRio.Helper
{
    using System;
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;

    public static class ButtonHelperVector
    {
        #region ButtonIcon

        /// <summary>
        /// Holds the style chosen for the current state. It has no change callback and this class
        /// only writes it. A value written here directly is replaced at the next recompute or mouse
        /// event.
        /// </summary>
        public static readonly DependencyProperty ButtonIconProperty =
            DependencyProperty.RegisterAttached("ButtonIcon", typeof(Style),
            typeof(ButtonHelperVector), new UIPropertyMetadata(null));

        public static Style GetButtonIcon(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return (Style)obj.GetValue(ButtonIconProperty);
        }


        public static void SetButtonIcon(DependencyObject obj, Style value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            obj.SetValue(ButtonIconProperty, value);
        }

        #endregion ButtonIcon

        #region ButtonIconDefault

        public static readonly DependencyProperty ButtonIconDefaultProperty =
            DependencyProperty.RegisterAttached("ButtonIconDefault", typeof(Style),
            typeof(ButtonHelperVector), new UIPropertyMetadata(null, ButtonIconDefaultChanged));

        public static Style GetButtonIconDefault(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return (Style)obj.GetValue(ButtonIconDefaultProperty);
        }

        public static void SetButtonIconDefault(DependencyObject obj, Style value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            obj.SetValue(ButtonIconDefaultProperty, value);
        }

        /// <summary>
        /// The default is only a fallback, so no event subscription is needed and the callback just
        /// recomputes. Non-buttons return early because button_StateChanged dereferences its
        /// ButtonBase cast without a null check. If the pointer is over the button when the default
        /// changes, the recompute replaces the hover icon until the next MouseEnter.
        /// </summary>
        private static void ButtonIconDefaultChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ButtonBase btn = obj as ButtonBase;
            if (btn == null)
            {
                return;
            }
            button_StateChanged(obj, args);
        }
        #endregion ButtonIconDefault

        #region ButtonIconHover


        public static readonly DependencyProperty ButtonIconHoverProperty =
            DependencyProperty.RegisterAttached("ButtonIconHover", typeof(Style),
            typeof(ButtonHelperVector), new UIPropertyMetadata(null, ButtonIconHoverChanged));

        public static Style GetButtonIconHover(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return (Style)obj.GetValue(ButtonIconHoverProperty);
        }

        public static void SetButtonIconHover(DependencyObject obj, Style value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            obj.SetValue(ButtonIconHoverProperty, value);
        }

        /// <summary>
        /// A null hover style detaches the mouse handlers, and a non-null one attaches them.
        /// Setting the hover style does not change the icon by itself; it takes effect at the next
        /// MouseEnter.
        /// </summary>
        private static void ButtonIconHoverChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ButtonBase btn = obj as ButtonBase;
            if (btn == null)
            {
                return;
            }
            if (args.NewValue == null)
            {
                btn.MouseEnter -= button_MouseEnter;
                btn.MouseLeave -= button_MouseLeave;
            }
            else
            {
                btn.MouseEnter += button_MouseEnter;
                btn.MouseLeave += button_MouseLeave;
            }
        }


        /// <summary>
        /// This method binds to MouseEnter even though its parameter is RoutedEventArgs, because
        /// delegate conversion accepts a handler parameter that is a base type of MouseEventArgs.
        /// The sender is always a ButtonBase, since ButtonIconHoverChanged subscribes only after
        /// its ButtonBase check. A disabled button keeps its current icon.
        /// </summary>
        private static void button_MouseEnter(object sender, RoutedEventArgs args)
        {
            ButtonBase btn = sender as ButtonBase;
            if (btn.IsEnabled)
            {
                Style style = GetButtonIconHover(btn);
                if (style != null)
                {
                    SetButtonIcon(btn, style);
                }
            }
        }

        /// <summary>
        /// Restores the non-hover icon: the disabled style for a disabled button, otherwise the
        /// default. When the chosen style is null, nothing is written and the hover icon stays in
        /// place.
        /// </summary>
        private static void button_MouseLeave(object sender, RoutedEventArgs args)
        {
            ButtonBase btn = sender as ButtonBase;
            Style style = null;
            if (!btn.IsEnabled)
            {
                style = GetButtonIconDisabled(btn);
            }
            else
            {
                style = GetButtonIconDefault(btn);
            }
            if (style != null)
            {
                SetButtonIcon(btn, style);
            }
        }

        #endregion ButtonIconHover

        #region ButtonIconDisabled


        public static readonly DependencyProperty ButtonIconDisabledProperty =
            DependencyProperty.RegisterAttached("ButtonIconDisabled", typeof(Style),
            typeof(ButtonHelperVector), new UIPropertyMetadata(null, ButtonIconDisabledChanged));

        public static Style GetButtonIconDisabled(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return (Style)obj.GetValue(ButtonIconDisabledProperty);
        }

        public static void SetButtonIconDisabled(DependencyObject obj, Style value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            obj.SetValue(ButtonIconDisabledProperty, value);
        }

        /// <summary>
        /// button_StateChanged has the DependencyPropertyChangedEventHandler shape, so it can be
        /// subscribed to IsEnabledChanged directly. The call after the if/else applies the new
        /// disabled style, or the fallback when it becomes null, without waiting for an enabled
        /// change.
        /// </summary>
        private static void ButtonIconDisabledChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ButtonBase btn = obj as ButtonBase;
            if (btn == null)
            {
                return;
            }
            if (args.NewValue == null)
            {
                btn.IsEnabledChanged -= button_StateChanged;
            }
            else
            {
                btn.IsEnabledChanged += button_StateChanged;
            }
            button_StateChanged(obj, args);
        }

        #endregion ButtonIconDisabled

        #region ButtonIconChecked


        public static readonly DependencyProperty ButtonIconCheckedProperty =
            DependencyProperty.RegisterAttached("ButtonIconChecked", typeof(Style),
            typeof(ButtonHelperVector), new UIPropertyMetadata(null, ButtonIconCheckedChanged));

        public static Style GetButtonIconChecked(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return (Style)obj.GetValue(ButtonIconCheckedProperty);
        }

        public static void SetButtonIconChecked(DependencyObject obj, Style value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            obj.SetValue(ButtonIconCheckedProperty, value);
        }

        /// <summary>
        /// Only a ToggleButton has IsChecked, so a checked style set on any other element is
        /// ignored. Checked and Unchecked both go to the same handler, because unchecking must also
        /// recompute to leave the checked icon.
        /// </summary>
        private static void ButtonIconCheckedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ToggleButton btn = obj as ToggleButton;
            if (btn == null)
            {
                return;
            }
            if (args.NewValue == null)
            {
                btn.Checked -= button_Checked;
                btn.Unchecked -= button_Checked;
            }
            else
            {
                btn.Checked += button_Checked;
                btn.Unchecked += button_Checked;
            }
            // Null arguments do no harm here, since button_Checked reads only the sender.
            button_Checked(obj, null);
        }

        /// <summary>
        /// Adapts the RoutedEventHandler signature to button_StateChanged, which uses only its
        /// sender; default(...) fills the argument it never reads.
        /// </summary>
        private static void button_Checked(object sender, RoutedEventArgs e)
        {
            button_StateChanged(sender, default(DependencyPropertyChangedEventArgs));
        }


        #endregion ButtonIconChecked
        /// <summary>
        /// Example: a disabled, checked ToggleButton with a disabled style shows the disabled
        /// style. Without a disabled style, the else-if skips the checked test and the default is
        /// set. An enabled ToggleButton whose IsChecked is false or null (indeterminate) also gets
        /// the default.
        /// </summary>
        private static void button_StateChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // No null check is needed: each caller passes a ButtonBase or a ToggleButton, because
            // every callback tests the type before it subscribes or calls.
            ButtonBase btn = sender as ButtonBase;
            ToggleButton tBtn = sender as ToggleButton;
            if (!btn.IsEnabled)
            {
                Style style = GetButtonIconDisabled(btn);
                if (style != null)
                {
                    SetButtonIcon(btn, style);
                    return;
                }
            }
            else if (tBtn != null)
            {
                if (tBtn.IsChecked.HasValue)
                {
                    if (tBtn.IsChecked.Value)
                    {
                        Style style = GetButtonIconChecked(btn);
                        if (style != null)
                        {
                            SetButtonIcon(btn, style);
                            return;
                        }
                    }

                }
            }
            // Reached whenever no branch above returned. A null default clears ButtonIcon to null.
            SetButtonIcon(btn, GetButtonIconDefault(btn));
        }

    }
}

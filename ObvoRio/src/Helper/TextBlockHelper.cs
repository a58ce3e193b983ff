/*
 * Adds attached behaviour to every TextBlock by hooking size changes and binding target updates on
 * all of them, including events already marked handled. On each width change or newly bound Text,
 * blocks with WholeWordWrap set first get Wrap or NoWrap. The IsTextTrimmed flag is then
 * recomputed by measuring the text with FormattedText against the block's actual size. Binding
 * updates arrive only for bindings that notify on target update.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace ObvoRio.Helper
{
    public static class TextBlockHelper
    {
        /// <summary>
        /// The class handlers exist only after the type is first used, for example when XAML sets
        /// one of its attached properties.
        /// </summary>
        static TextBlockHelper()
        {
            EventManager.RegisterClassHandler(typeof(TextBlock), FrameworkElement.SizeChangedEvent, new SizeChangedEventHandler(OnTextBlockSizeChanged), true);
            EventManager.RegisterClassHandler(typeof(TextBlock), Binding.TargetUpdatedEvent, new EventHandler<DataTransferEventArgs>(OnTargetUpdated), true);
        }

        #region IsTextTrimmed (readonly)
        /// <summary>
        /// This helper writes the flag after each evaluation, so styles and triggers can react to
        /// cut-off text.
        /// </summary>
        public static readonly DependencyProperty IsTextTrimmedProperty =
        DependencyProperty.RegisterAttached("IsTextTrimmed", typeof(bool), typeof(TextBlockHelper));

        public static bool GetIsTextTrimmed(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return (bool)obj.GetValue(IsTextTrimmedProperty);
        }

        public static void SetIsTextTrimmed(DependencyObject obj, bool value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            obj.SetValue(IsTextTrimmedProperty, value);
        }
        #endregion

        #region AutomaticToolTipEnabled Property
        /// <summary>
        /// The default is true, and the value inherits down the element tree, so setting it on a
        /// container applies to the TextBlocks inside.
        /// </summary>
        public static readonly DependencyProperty AutomaticToolTipEnabledProperty =
          DependencyProperty.RegisterAttached("AutomaticToolTipEnabled", typeof(bool), typeof(TextBlockHelper), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(DependencyObject))]
        public static bool GetAutomaticToolTipEnabled(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            return (bool)element.GetValue(AutomaticToolTipEnabledProperty);
        }

        public static void SetAutomaticToolTipEnabled(DependencyObject element, bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            element.SetValue(AutomaticToolTipEnabledProperty, value);
        }
        #endregion

        #region on size changed
        private static void OnTextBlockSizeChanged(object sender, SizeChangedEventArgs e)
        {
            TextBlock textBlock = sender as TextBlock;
            if (textBlock == null)
            {
                return;
            }

            // Only width changes lead to a re-evaluation, and the stored trimming flag is
            // recomputed only when the arrange pass is valid.
            if (e.WidthChanged)
            {
                EvaluateWordWrapPossible(textBlock);
                // Wrapping is chosen before trimming is measured, because CalculateIsTextTrimmed
                // branches on the TextWrapping value that was just set.
                EvaluateIsTextTrimmed(textBlock, false);
            }
        }
        #endregion

        #region on target updated
        private static void OnTargetUpdated(object sender, DataTransferEventArgs e)
        {
            TextBlock textBlock = sender as TextBlock;
            if (textBlock == null)
            {
                return;
            }

            // New text is measured even before arrange completes, against the block's current
            // actual size.
            if (e.Property.Name.Equals("Text"))
            {
                EvaluateWordWrapPossible(textBlock);
                EvaluateIsTextTrimmed(textBlock, true);
            }
        }
        #endregion

        #region evaluate is text trimmed
        private static void EvaluateIsTextTrimmed(TextBlock textBlock, bool ignoreArrangeValid)
        {
            // A block without text trimming is reported as not trimmed without being measured.
            if (textBlock.TextTrimming == TextTrimming.None)
            {
                SetIsTextTrimmed(textBlock, false);
                return;
            }

            SetIsTextTrimmed(textBlock, CalculateIsTextTrimmed(textBlock, ignoreArrangeValid));
        }

        private static bool CalculateIsTextTrimmed(TextBlock textBlock, bool ignoreArrangeValid)
        {
            // When the layout is stale and no measurement is forced, the last stored flag is
            // returned unchanged.
            if (ignoreArrangeValid || textBlock.IsArrangeValid)
            {
                Typeface typeface = new Typeface(
                     textBlock.FontFamily,
                     textBlock.FontStyle,
                     textBlock.FontWeight,
                     textBlock.FontStretch);

                // Wrapped text counts as trimmed when its height at the block's width exceeds the
                // block's height. Any other wrapping mode compares the single-line width with the
                // block's width.
                if (textBlock.TextWrapping == TextWrapping.Wrap)
                {
                    FormattedText formattedText = new FormattedText(
                        textBlock.Text,
                        CultureInfo.CurrentCulture,
                        textBlock.FlowDirection,
                        typeface,
                        textBlock.FontSize,
                        textBlock.Foreground)
                        {
                            MaxTextWidth = textBlock.ActualWidth
                        };

                    var height = formattedText.Height;
                    // With layout rounding the block's size is in whole pixels, so the measurement
                    // is rounded too. Text 120.4 wide in a 120-wide block rounds to 120 and is not
                    // trimmed, and the 0.0001 margin absorbs floating-point noise.
                    if (textBlock.UseLayoutRounding)
                    {
                        height = Math.Round(height);
                    }

                    return height - textBlock.ActualHeight > 0.0001;
                }
                else
                {
                    FormattedText formattedText = new FormattedText(
                        textBlock.Text,
                        CultureInfo.CurrentCulture,
                        textBlock.FlowDirection,
                        typeface,
                        textBlock.FontSize,
                        textBlock.Foreground);

                    var width = formattedText.Width;
                    if (textBlock.UseLayoutRounding)
                    {
                        width = Math.Round(width);
                    }

                    return width - textBlock.ActualWidth > 0.0001;
                }
            }
            else
            {
                return GetIsTextTrimmed(textBlock);
            }
        }
        #endregion

        #region check if text trimmed
        /// <summary>
        /// This public check always measures, whatever the layout state, and it does not update
        /// IsTextTrimmed. A null block gives false.
        /// </summary>
        public static bool CheckTextTrimmed(TextBlock textBlock)
        {
            if (textBlock == null)
            {
                return false;
            }

            return CalculateIsTextTrimmed(textBlock, true);
        }
        #endregion

        #region WholeWordWrap
        [AttachedPropertyBrowsableForType(typeof(DependencyObject))]
        public static bool GetWholeWordWrap(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            return (bool)element.GetValue(WholeWordWrapProperty);
        }

        public static void SetWholeWordWrap(DependencyObject element, bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            element.SetValue(WholeWordWrapProperty, value);
        }

        /// <summary>
        /// This is off by default. When it is on, EvaluateWordWrapPossible overwrites the block's
        /// TextWrapping.
        /// </summary>
        public static readonly DependencyProperty WholeWordWrapProperty =
          DependencyProperty.RegisterAttached("WholeWordWrap", typeof(bool), typeof(TextBlockHelper), new UIPropertyMetadata(false));

        private static bool IsCurrentLanguageValid()
        {
            var ci = System.Globalization.CultureInfo.CurrentUICulture;
            var ciShort = ci.TwoLetterISOLanguageName;
            return (ciShort != "zh" && ciShort != "ko");
        }

        /// <summary>
        /// For a Japanese UI the first character is returned. Otherwise the result is the text up
        /// to the first space, slash, comma, period, colon or tab, so "Play/Pause now" gives
        /// "Play". Empty text gives an empty string.
        /// </summary>
        private static string GetFirstWord(string text)
        {
            if (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" && text.Length > 0)
            {
                return string.Empty + text[0];
            }

            // Limiting the split to two parts means only the first separator is looked for.
            var words = text.Split(new char[] { ' ', '/', ',', '.', ':', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);

            if (words.Length >= 1)
                return words[0];

            return string.Empty;
        }

        /// <summary>
        /// If even the first word cannot fit the block's width, wrapping would break it inside the
        /// word, so the block is switched to NoWrap; otherwise it wraps. This is skipped when the
        /// layout is stale or WholeWordWrap is off.
        /// </summary>
        private static void EvaluateWordWrapPossible(TextBlock textBlock)
        {
            if (textBlock.IsArrangeValid == false)
            {
                return;
            }
            if (GetWholeWordWrap(textBlock) == false)
            {
                return;
            }

            if (!IsCurrentLanguageValid()) // word wrap problem in Chinese and Korean.
            {
                return;
            }

            Typeface typeface = new Typeface(
                 textBlock.FontFamily,
                 textBlock.FontStyle,
                 textBlock.FontWeight,
                 textBlock.FontStretch);

            FormattedText itemFormattedText = new FormattedText(
                GetFirstWord(textBlock.Text),
                CultureInfo.CurrentCulture,
                textBlock.FlowDirection,
                typeface,
                textBlock.FontSize,
                textBlock.Foreground);

            // Both the full width and FormattedText.MinWidth must exceed the block's width. A
            // 90-pixel first word in an 80-pixel block therefore gives NoWrap.
            if (itemFormattedText.Width > textBlock.ActualWidth && itemFormattedText.MinWidth > textBlock.ActualWidth)
            {
                textBlock.TextWrapping = TextWrapping.NoWrap;
            }

            else
            {
                textBlock.TextWrapping = TextWrapping.Wrap;
            }
        }
        #endregion
    }
}

/*
 * Attached properties and class-wide handlers that keep each TextBlock's IsTextTrimmed flag
 * current and, when WholeWordWrap is set, switch TextWrapping so that a first word too wide for
 * the block is not broken. Size changes and Text binding updates both run the wrap decision first
 * and the trim measurement second, because the measurement reads TextWrapping. Trimming is
 * detected by measuring the text with FormattedText against the block's actual size.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using EvdaZa.Diagnostics;
using EvdaZa.Extensions;

namespace EvdaZa.Helper
{
	public static class TextBlockHelper
	{
		#region IsTextTrimmed
		/// <summary>
		/// Output flag written by the helper; a value set by hand is overwritten on the next size
		/// or text change.
		/// </summary>
		public static readonly DependencyProperty IsTextTrimmedProperty =
			DependencyProperty.RegisterAttached("IsTextTrimmed",
												typeof(bool),
												typeof(TextBlockHelper));
		#endregion IsTextTrimmed

		#region AutomaticToolTipEnabled
		/// <summary>
		/// Inherits down the element tree, defaulting to true.
		/// </summary>
		public static readonly DependencyProperty AutomaticToolTipEnabledProperty =
			DependencyProperty.RegisterAttached("AutomaticToolTipEnabled",
												typeof(bool),
												typeof(TextBlockHelper),
												new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));
		#endregion AutomaticToolTipEnabled

		#region WholeWordWrap
		public static readonly DependencyProperty WholeWordWrapProperty =
			DependencyProperty.RegisterAttached("WholeWordWrap",
												typeof(bool),
												typeof(TextBlockHelper),
												new UIPropertyMetadata(false));
		#endregion WholeWordWrap

		#region Constructor
		/// <summary>
		/// The handlers are registered only once this static constructor runs, on first access to a
		/// static member of TextBlockHelper; passing true makes them run even for events already
		/// marked handled.
		/// </summary>
		static TextBlockHelper()
		{
			Trace.SetMark(typeof(TextBlockHelper).FullName + " (.cctor)");

			EventManager.RegisterClassHandler(typeof(TextBlock),
											  FrameworkElement.SizeChangedEvent,
											  new SizeChangedEventHandler(OnTextBlockSizeChanged),
											  true);
			// TargetUpdated is raised only by bindings with NotifyOnTargetUpdated set, so other
			// Text changes reach this helper only through size changes.
			EventManager.RegisterClassHandler(typeof(TextBlock),
											  Binding.TargetUpdatedEvent,
											  new EventHandler<DataTransferEventArgs>(OnTargetUpdated),
											  true);
		}
		#endregion Constructor

		#region GetIsTextTrimmed
		public static bool GetIsTextTrimmed(DependencyObject obj)
		{
			if(null == obj)
			{
				throw new ArgumentNullException("obj");
			}
			return (bool)obj.GetValue(IsTextTrimmedProperty);
		}
		#endregion GetIsTextTrimmed

		#region SetIsTextTrimmed
		public static void SetIsTextTrimmed(DependencyObject obj, bool value)
		{
			if(null == obj)
			{
				throw new ArgumentNullException("obj");
			}
			obj.SetValue(IsTextTrimmedProperty, value);
		}
		#endregion SetIsTextTrimmed

		#region GetAutomaticToolTipEnabled
		[AttachedPropertyBrowsableForType(typeof(DependencyObject))]
		public static bool GetAutomaticToolTipEnabled(DependencyObject element)
		{
			if(null == element)
			{
				throw new ArgumentNullException("element");
			}
			return (bool)element.GetValue(AutomaticToolTipEnabledProperty);
		}
		#endregion GetAutomaticToolTipEnabled

		#region SetAutomaticToolTipEnabled
		public static void SetAutomaticToolTipEnabled(DependencyObject element, bool value)
		{
			if(null == element)
			{
				throw new ArgumentNullException("element");
			}
			element.SetValue(AutomaticToolTipEnabledProperty, value);
		}
		#endregion SetAutomaticToolTipEnabled

		#region OnTextBlockSizeChanged
		/// <summary>
		/// Called when the size of the TextBlock has changed.
		/// </summary>
		private static void OnTextBlockSizeChanged(object sender, SizeChangedEventArgs e)
		{
			TextBlock textBlock = sender as TextBlock;
			if(null == textBlock)
			{
				return;
			}
			// Only width changes matter; passing false makes the trim check keep its old value
			// while arrangement is pending.
			if(e.WidthChanged)
			{
				EvaluateWordWrapPossible(textBlock);
				EvaluateIsTextTrimmed(textBlock, false);
			}
		}

		private static void OnTargetUpdated(object sender, DataTransferEventArgs e)
		{
			TextBlock textBlock = sender as TextBlock;
			if(null == textBlock)
			{
				return;
			}
			if(e.Property.Name.Equals("Text"))
			{
				EvaluateWordWrapPossible(textBlock);
				// Passing true forces measurement even before arrangement is valid, since new text
				// may not cause a width change.
				EvaluateIsTextTrimmed(textBlock, true);
			}
		}
		#endregion OnTextBlockSizeChanged

		#region EvaluateIsTextTrimmed
		private static void EvaluateIsTextTrimmed(TextBlock	textBlock,
												  bool		ignoreArrangeValid)
		{
			// With trimming off nothing can be cut, so the flag is cleared without measuring.
			if(textBlock.TextTrimming == TextTrimming.None)
			{
				SetIsTextTrimmed(textBlock, false);
				return;
			}
			SetIsTextTrimmed(textBlock, CalculateIsTextTrimmed(textBlock, ignoreArrangeValid));
		}

		private static bool CalculateIsTextTrimmed(TextBlock textBlock, bool ignoreArrangeValid)
		{
			if(!ignoreArrangeValid && !textBlock.IsArrangeValid)
			{
				// Layout is stale, so the stored value is returned rather than measuring against
				// outdated sizes.
				return GetIsTextTrimmed(textBlock);
			}
			// Only TextWrapping.Wrap takes the height path; WrapWithOverflow and NoWrap compare
			// single-line width.
			bool isWrapped = (textBlock.TextWrapping == TextWrapping.Wrap);
			Typeface typeface = new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch);
			if(isWrapped)
			{
				double height = new FormattedText(textBlock.Text, CultureInfo.CurrentCulture, textBlock.FlowDirection, typeface, textBlock.FontSize, textBlock.Foreground)
				{
					MaxTextWidth = textBlock.ActualWidth
				}.Height;
				if(textBlock.UseLayoutRounding)
				{
					height = Math.Round(height);
				}
				// Trimmed when the text's wrapped height at the block's width exceeds the height
				// the block actually got.
				return ((height - textBlock.ActualHeight) > 0.0001);
			}
			else
			{
				FormattedText ft = new FormattedText(textBlock.Text, CultureInfo.CurrentCulture, textBlock.FlowDirection, typeface, textBlock.FontSize, textBlock.Foreground);
				double width = ft.Width;
				if(textBlock.UseLayoutRounding)
				{
					width = Math.Round(width);
				}
				// Rounding follows layout rounding, and the 0.0001 tolerance absorbs
				// floating-point noise: a measured width of 100.4 rounds to 100 and is not trimmed
				// in a block 100 wide.
				return ((width - textBlock.ActualWidth) > 0.0001);
			}
		}
		#endregion EvaluateIsTextTrimmed

		#region CheckTextTrimmed
		/// <summary>
		/// Measures on demand regardless of TextTrimming or layout state and leaves IsTextTrimmed
		/// unchanged.
		/// </summary>
		public static bool CheckTextTrimmed(TextBlock textBlock)
		{
			if(null == textBlock)
			{
				return false;
			}
			return CalculateIsTextTrimmed(textBlock, true);
		}
		#endregion CheckTextTrimmed

		#region GetWholeWordWrap
		[AttachedPropertyBrowsableForType(typeof(DependencyObject))]
		public static bool GetWholeWordWrap(DependencyObject element)
		{
			if(null == element)
			{
				throw new ArgumentNullException("element");
			}
			return (bool)element.GetValue(WholeWordWrapProperty);
		}
		#endregion GetWholeWordWrap

		#region SetWholeWordWrap
		public static void SetWholeWordWrap(DependencyObject element, bool value)
		{
			if(null == element)
			{
				throw new ArgumentNullException("element");
			}
			element.SetValue(WholeWordWrapProperty, value);
		}
		#endregion SetWholeWordWrap

		#region IsCurrentLanguageValid
		private static bool IsCurrentLanguageValid()
		{
			string current = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			// Whole-word wrapping is skipped for Chinese and Korean UI cultures.
			if(current == "zh" ||	// Chinese
			   current == "ko")		// Korean
			{
				return false;
			}
			return true;
		}
		#endregion IsCurrentLanguageValid

		#region GetFirstWord
		private static string GetFirstWord(string text)
		{
			// For a Japanese UI culture the first character counts as the first word.
			if( CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" &&
				text.Length > 0)
			{
				return string.Empty + text[0];
			}
			// Splits into at most two parts on spaces and common punctuation, dropping empty
			// parts, so leading separators are skipped: "  Hello world" gives Hello, and empty
			// text gives an empty string.
			string[] result = text.Split(new char[] {' ', '/', ',', '.', ':', '\t'}, 2, StringSplitOptions.RemoveEmptyEntries);
			if(result.Length >= 1)
			{
				return result[0];
			}
			return string.Empty;
		}
		#endregion GetFirstWord

		#region EvaluateWordWrapPossible
		private static void EvaluateWordWrapPossible(TextBlock textBlock)
		{
			// Needs a finished arrange because ActualWidth is compared below.
			if(!textBlock.IsArrangeValid)
			{
				return;
			}
			if(!GetWholeWordWrap(textBlock))
			{
				return;
			}
			if(!IsCurrentLanguageValid())
			{
				return;
			}
			Typeface typeface = new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch);
			var fmt = new FormattedText(GetFirstWord(textBlock.Text), CultureInfo.CurrentCulture, textBlock.FlowDirection, typeface, textBlock.FontSize, textBlock.Foreground);
			// Width and MinWidth must both exceed the block's width: a first word 120 wide in a
			// block 80 wide gets NoWrap, keeping the word whole and leaving trimming to cut it;
			// otherwise Wrap is set, replacing any TextWrapping set elsewhere.
			if(fmt.Width > textBlock.ActualWidth &&
			   fmt.MinWidth > textBlock.ActualWidth)
			{
				textBlock.TextWrapping = TextWrapping.NoWrap;
			}
			else
			{
				textBlock.TextWrapping = TextWrapping.Wrap;
			}
		}
		#endregion EvaluateWordWrapPossible
	}
}

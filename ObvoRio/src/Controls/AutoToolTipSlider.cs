/*
 * Lets a slider's automatic tooltip text come from a bindable IValueConverter. When
 * AutoToolTipConverter is set, Value is converted to a string with the current culture; otherwise
 * the base class fills the tooltip.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Controls;
using ObvoRio.Properties;
using System.Globalization;
using ObvoRio.Helper;

namespace ObvoRio.Controls
{
	public class AutoToolTipSlider : VariableToolTipSlider
	{
		protected override void ProcessAutoToolTipContent()
		{
			if (AutoToolTipConverter != null)
				AutoToolTip.Content = AutoToolTipConverter.Convert(Value, typeof(string), null, CultureInfo.CurrentCulture) as string;
			else
				base.ProcessAutoToolTipContent();
		}

		public IValueConverter AutoToolTipConverter
		{
			get { return (IValueConverter)GetValue(AutoToolTipConverterProperty); }
			set { SetValue(AutoToolTipConverterProperty, value); }
		}
		public static readonly DependencyProperty AutoToolTipConverterProperty =
			DependencyProperty.Register("AutoToolTipConverter", typeof(IValueConverter), typeof(AutoToolTipSlider));
	}
}

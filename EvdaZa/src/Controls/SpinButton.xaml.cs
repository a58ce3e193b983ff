/*
 * Numeric spin control: SpinValue is coerced into Minimum..Maximum, and the increase and decrease
 * buttons or the Up and Down keys step it by Interval after moving focus to SpinControl.
 * Mouse-down also focuses SpinControl, so key stepping works right after a click.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EvdaZa.Controls
{
    /// <summary>
    /// Interaction logic for SpinButton.xaml
    /// </summary>
    public partial class SpinButton
    {
        /// <summary>
        /// Coercion runs on each SpinValue set; Minimum and Maximum have no change callbacks, so
        /// changing them does not re-clamp a value already set.
        /// </summary>
        public static readonly DependencyProperty SpinValueProperty = DependencyProperty.Register(
            "SpinValue",
            typeof(double),
            typeof(SpinButton),
            new FrameworkPropertyMetadata(null, new CoerceValueCallback(ConstrainValueToRange)));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(SpinButton));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(SpinButton));

        public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register("Interval", typeof(double), typeof(SpinButton));

        public SpinButton()
        {
            InitializeComponent();
        }

        public double SpinValue
        {
            get { return (double)GetValue(SpinValueProperty); }
            set { SetValue(SpinValueProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double Interval
        {
            get { return (double)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }

        [SuppressMessage("Microsoft.Performance", "CA1801:ReviewUnusedParameters", MessageId = "d", Justification = "Standard pattern for DPs")]
        internal static object ConstrainValueToRange(DependencyObject d, object value)
        {
            var numeric = (double)value;
            var control = (SpinButton)d;

            if (numeric < control.Minimum)
            {
                return control.Minimum;
            }

            if (numeric > control.Maximum)
            {
                return control.Maximum;
            }

            return numeric;
        }

        private void ValueIncreaseClicked(object sender, RoutedEventArgs e)
        {
            this.SetControlFocused();

            // Clamping here yields the same result the coerce callback would give.
            this.SpinValue = (double)ConstrainValueToRange(this, this.SpinValue + this.Interval);
        }

        private void ValueDecreaseClicked(object sender, RoutedEventArgs e)
        {
            this.SetControlFocused();

            this.SpinValue = (double)ConstrainValueToRange(this, this.SpinValue - this.Interval);
        }

        private void Control_KeyDown(object sender, KeyEventArgs e)
        {
            // Up and Down reuse the click handlers, which ignore their null arguments; marking the
            // key handled stops further processing.
            if (e.Key == Key.Up)
            {
                this.ValueIncreaseClicked(null, null);
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                this.ValueDecreaseClicked(null, null);
                e.Handled = true;
            }
        }

        private void Control_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.SetControlFocused();
        }

        private void SetControlFocused()
        {
            // Focus is requested only when SpinControl exists and is not already focused.
            if (this.SpinControl != null && !this.SpinControl.IsFocused)
            {
                this.SpinControl.Focus();
            }
        }
    }
}

/*
 * Code-behind of a user control that declares four dependency properties: text, shadow offset,
 * shadow margin and shadow brush. None of them has a change callback, so they only hold values for
 * whatever binds to them. The constructor loads the control's markup through InitializeComponent.
 */
namespace ObvoRio.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public partial class DropShadowTextBlock : UserControl
    {
        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(DropShadowTextBlock), new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Defaults to 1.
        /// </summary>
        public static readonly DependencyProperty ShadowOffsetProperty =
            DependencyProperty.Register("ShadowOffset", typeof(double), typeof(DropShadowTextBlock), new UIPropertyMetadata(1d));

        /// <summary>
        /// Thickness arguments are left, top, right and bottom, so the default shifts by 1 on the
        /// left and top sides only.
        /// </summary>
        public static readonly DependencyProperty ShadowMarginProperty =
            DependencyProperty.Register("ShadowMargin", typeof(Thickness), typeof(DropShadowTextBlock), new UIPropertyMetadata(new Thickness(1, 1, 0, 0)));

        /// <summary>
        /// One SolidColorBrush instance, created once at registration, is the default for every
        /// instance that does not set ShadowBrush.
        /// </summary>
        public static readonly DependencyProperty ShadowBrushProperty =
            DependencyProperty.Register("ShadowBrush", typeof(Brush), typeof(DropShadowTextBlock), new UIPropertyMetadata(new SolidColorBrush(Colors.Violet)));

        public DropShadowTextBlock()
        {
            // Loads the markup, so the named parts and bindings exist once the constructor
            // returns.
            InitializeComponent();
        }

        public string Text
        {
            get
            {
                return (string)this.GetValue(TextProperty);
            }

            set
            {
                this.SetValue(TextProperty, value);
            }
        }

        public double ShadowOffset
        {
            get
            {
                return (double)this.GetValue(ShadowOffsetProperty);
            }

            set
            {
                this.SetValue(ShadowOffsetProperty, value);
            }
        }

        public Thickness ShadowMargin
        {
            get
            {
                return (Thickness)this.GetValue(ShadowMarginProperty);
            }

            set
            {
                this.SetValue(ShadowMarginProperty, value);
            }
        }

        public Brush ShadowBrush
        {
            get
            {
                return (Brush)this.GetValue(ShadowBrushProperty);
            }

            set
            {
                this.SetValue(ShadowBrushProperty, value);
            }
        }
    }
}

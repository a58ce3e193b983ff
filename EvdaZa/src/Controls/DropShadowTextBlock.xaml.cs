/*
 * Code-behind for a user control that shows Text with a drop shadow. It declares only the
 * dependency properties for the text and the shadow, and the drawing comes from the markup that
 * InitializeComponent loads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EvdaZa.Controls
{
    /// <summary>
    /// DropShadowTextBlock.xaml 的交互逻辑
    /// </summary>
    public partial class DropShadowTextBlock : UserControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(DropShadowTextBlock), new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Defaults to 1.
        /// </summary>
        public static readonly DependencyProperty ShadowOffsetProperty = DependencyProperty.Register("ShadowOffset", typeof(double), typeof(DropShadowTextBlock), new UIPropertyMetadata(1D));

        /// <summary>
        /// The default of (1, 1, 0, 0) places the shadow one DIP right of and one DIP below the
        /// text.
        /// </summary>
        public static readonly DependencyProperty ShadowMarginProperty = DependencyProperty.Register("ShadowMargin", typeof(Thickness), typeof(DropShadowTextBlock), new UIPropertyMetadata(new Thickness(1, 1, 0, 0)));

        /// <summary>
        /// A single violet brush instance is the default shared by every instance of the control.
        /// </summary>
        public static readonly DependencyProperty ShadowBrushProperty = DependencyProperty.Register("ShadowBrush", typeof(Brush), typeof(DropShadowTextBlock), new UIPropertyMetadata(new SolidColorBrush(Colors.Violet)));
        public DropShadowTextBlock()
        {
            // Loads the markup, which must happen before any of its named parts exist.
            InitializeComponent();
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public double ShadowOffset
        {
            get { return (double)GetValue(ShadowOffsetProperty); }
            set { SetValue(ShadowOffsetProperty, value); }
        }

        public Thickness ShadowMargin
        {
            get { return (Thickness)GetValue(ShadowMarginProperty); }
            set { SetValue(ShadowMarginProperty, value); }
        }

        public Brush ShadowBrush
        {
            get { return (Brush)GetValue(ShadowBrushProperty); }
            set { SetValue(ShadowBrushProperty, value); }
        }
    }
}

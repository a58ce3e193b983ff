/*
 * A scroll bar that turns line and page commands into a brief ScrollSpeed pulse of +3 for up or -3
 * for down, then sets it back to 0 at once. Page commands act the same as line commands.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace EvdaZa.Controls
{
    public class TimelineDirectScrollSlider : ScrollBar
    {
        public static readonly DependencyProperty ScrollSpeedProperty = DependencyProperty.Register("ScrollSpeed", typeof(double), typeof(TimelineDirectScrollSlider), new UIPropertyMetadata(0D));

        public double ScrollSpeed
        {
            get { return (double)GetValue(ScrollSpeedProperty); }
            set { SetValue(ScrollSpeedProperty, value); }
        }
        public TimelineDirectScrollSlider()
        {
            CommandBindings.Add(new CommandBinding(ScrollBar.LineUpCommand, LineUp));
            CommandBindings.Add(new CommandBinding(ScrollBar.LineDownCommand, LineDown));
            CommandBindings.Add(new CommandBinding(ScrollBar.PageUpCommand, LineUp));
            CommandBindings.Add(new CommandBinding(ScrollBar.PageDownCommand, LineDown));
        }
        void LineUp(object sender, ExecutedRoutedEventArgs e)
        {
            // ScrollSpeed holds the ±3 only while the change notifications run, so a listener must
            // react in its change callback rather than read the property later.
            ScrollSpeed = 3;
            ScrollSpeed = 0;
        }
        void LineDown(object sender, ExecutedRoutedEventArgs e)
        {
            ScrollSpeed = -3;
            ScrollSpeed = 0;

        }
    }

}

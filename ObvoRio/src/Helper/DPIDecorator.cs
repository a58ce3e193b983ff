/*
 * Undoes the display's DPI scaling for the child. On load, it reads the hosting presentation
 * source's device transform and applies the inverse scale as its own layout transform. If the
 * element isn't yet attached to a source, nothing is applied.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ObvoRio.Helper
{
    public class DpiDecorator : Decorator
    {
        public DpiDecorator()
        {
            this.Loaded += new RoutedEventHandler(OnLoaded);
            this.Unloaded -= new RoutedEventHandler(OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                e.Handled = true;
            }
            PresentationSource source = PresentationSource.FromVisual(this);

            if ((source != null) && (source.CompositionTarget != null))
            {
                Matrix visualTransform = source.CompositionTarget.TransformToDevice;
                // At 150% scaling M11 and M22 are 1.5, so both axes get a scale of about 0.667.
                ScaleTransform transform = new ScaleTransform(1.0 / visualTransform.M11, 1.0 / visualTransform.M22);

                if (transform.CanFreeze)
                {
                    transform.Freeze();
                }
                this.LayoutTransform = transform;
            }
        }
    }
}

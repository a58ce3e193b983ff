/*
 * Converts a percentage to a point on a circle of radius 80 centred at (80, 80). The value 0 maps
 * to the top of the circle and larger values move clockwise in screen coordinates. Any value that
 * is not a double throws ArgumentException, and ConvertBack is not supported.
 */
namespace ObvoRio.Controls
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    public class ValueToPointConverter : IValueConverter
    {
        private Point centerPoint;

        private double radius;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double)
            {
                double thickness = (double)value;
                // The radius and centre are fixed and set again on every call, so earlier calls
                // leave nothing behind.
                this.radius = 80;
                this.centerPoint = new Point(this.radius, this.radius);

                // Convert thickness into angel
                double angel = thickness / 100 * 360;
                return this.GetPointByAngel(this.centerPoint, this.radius, angel);
            }
            else
            {
                throw new ArgumentException();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sine gives X and cosine is subtracted from Y because screen Y grows downward: 90 degrees
        /// yields (160, 80) and 180 degrees yields (80, 160).
        /// </summary>
        private Point GetPointByAngel(Point CenterPoint, double r, double angel)
        {
            Point p = new Point();

            p.X = Math.Sin(angel * Math.PI / 180) * r + CenterPoint.X;
            p.Y = CenterPoint.Y - Math.Cos(angel * Math.PI / 180) * r;

            return p;
        }
    }
}

/*
 * Checks the toolkit's colour helpers against System.Drawing colours: HSV conversion both ways,
 * extension methods that shift hue and scale saturation and brightness, and colour transformations
 * that are chained or built from a matrix. Every result goes through Same, which compares packed
 * ARGB values, so alpha and all three channels must match exactly.
 */
using System.Drawing;
using Ellemex.Framework.Toolkit;
using Xunit;

namespace ObvoRio.Tests
{
    public class ColorTests
    {
        static readonly Color Red = Color.FromArgb(255, 0, 0);

        static void Same(int r, int g, int b, Color actual)
        {
            Assert.Equal(Color.FromArgb(r, g, b).ToArgb(), actual.ToArgb());
        }

        [Fact]
        public void HsvConvertsBothWays()
        {
            var hsv = new HsvColor(Color.FromArgb(200, 100, 50));
            // For (200, 100, 50) the maximum is 200 and the minimum 50, so saturation is (200 -
            // 50) / 200 = 0.75 and hue is 60 * (100 - 50) / 150 = 20 degrees; the last argument
            // asks for three decimal places.
            Assert.Equal(20, hsv.Hue, 3);
            Assert.Equal(0.75, hsv.Saturation, 3);
            Assert.Equal(200 / 255d, hsv.Value, 3);
            // Same takes a Color, so hsv is converted back to a Color here, and that round trip
            // must give the original channels.
            Same(200, 100, 50, hsv);
            Same(0, 255, 0, HsvColor.ColorFromHsv(120, 1, 1));
        }

        [Fact]
        public void ColorExtensionsShiftHueAndClampSaturationAndBrightness()
        {
            Same(0, 0, 255, Red.AddHue(240));
            Same(0, 255, 0, Red.SetHue(120));
            Same(255, 255, 255, Red.MultiplySaturation(0));
            Same(255, 0, 0, Red.MultiplySaturation(5));
            // 255 * 0.5 is 127.5 and the expected value is 128, so brightness is rounded rather
            // than truncated; a factor of -1 is clamped to black.
            Same(128, 0, 0, Red.MultiplyBrightness(0.5));
            Same(0, 0, 0, Red.MultiplyBrightness(-1));
        }

        [Fact]
        public void TransformationsChainAndMatrixTruncates()
        {
            var chain = new ComposedColorTransformation();
            chain.AddTransformation(new SetHueTransformation(240));
            chain.AddTransformation(new MultiplyBrightnessTransformation(0.5));
            Same(0, 0, 128, chain.Transform(Red));
            chain.AddTransformation(new MultiplySaturationTransformation(0));
            Same(128, 128, 128, chain.Transform(Red));
            chain.Clear();
            // After Clear the chain is empty and returns the colour unchanged.
            Same(255, 0, 0, chain.Transform(Red));

            var doubled = new MatrixMultiplicationInRgbTransformation(Matrix3D.Unity().Multiply(2));
            Same(255, 127, 0, doubled.Transform(Color.FromArgb(200, 127, 60)));
            // A 2 by 2 array is refused with FrameworkException.
            Assert.Throws<FrameworkException>(() => new Matrix3D(new double[2, 2]));
        }
    }
}

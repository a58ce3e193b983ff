using Ellemex;
using System;
using System.Globalization;
using System.Windows.Media;

namespace ObvoRio.Helper
{
    /// <summary>
    /// Helper vor standard usable color conversions
    /// </summary>
    public static class ColorHelper
    {
        /// <summary>
        /// Converts a string to a windows media color
        /// </summary>
        /// <param name="colorString">The string to convert. The following colors are supported:
        ///
        /// Format     Example     Description
        /// #0xRGB     #F09        Hex RGB
        /// #0xARGB    #9F09       Hex ARGB
        /// #0xRRGGBB  #FF0099     Hex RRGGBB
        /// #0xAARRGGBB #99FF0099  Hex AARRGGBB
        /// sc#R,G,B   sc#1,0,0.5                  alpha = 100%, red = 100%, green = 0%, blue = 50%
        /// sc#A,R,G,B sc#0.3,0.3,0.4,0.5          alpha =  30%, red =  30%, green = 40%, blue = 50%
        /// </param>
        /// <returns>The windows media color</returns>
        public static Color ToColor(this string colorString)
        {
            if (string.IsNullOrEmpty(colorString))
                throw new ArgumentException("colorString");

            if (colorString[0] == '#')
            {
                switch (colorString.Length)
                {
                    case 9:
                        // #AARRGGBB format where
                        // AA - Alpha channel
                        uint colorValue1 = Convert.ToUInt32(colorString.Substring(1), 16);

                        var alpha1 = (byte)(colorValue1 >> 24);

                        var red1 = (byte)((colorValue1 >> 16) & 0xFF);
                        var green1 = (byte)((colorValue1 >> 8) & 0xFF);
                        var blue1 = (byte)(colorValue1 & 0xFF);

                        return Color.FromArgb(alpha1, red1, green1, blue1);

                    case 7:
                        // #RRGGBB format - assume alpha == FF
                        uint colorValue2 = Convert.ToUInt32(colorString.Substring(1), 16);

                        var red2 = (byte)((colorValue2 >> 16) & 0xFF);
                        var green2 = (byte)((colorValue2 >> 8) & 0xFF);
                        var blue2 = (byte)(colorValue2 & 0xFF);

                        return Color.FromArgb(0xFF, red2, green2, blue2);

                    case 5:
                        // #ARGB format - shortform for #AARRGGBB format where e.g.  #9F09 == #99FF0099)
                        ushort colorValue3 = Convert.ToUInt16(colorString.Substring(1), 16);

                        var alpha3 = (byte)(colorValue3 >> 12);

                        var red3 = (byte)((colorValue3 >> 8) & 0xF);
                        var green3 = (byte)((colorValue3 >> 4) & 0xF);
                        var blue3 = (byte)(colorValue3 & 0xF);

                        alpha3 = (byte)((alpha3 << 4) | alpha3);
                        red3 = (byte)((red3 << 4) | red3);
                        green3 = (byte)((green3 << 4) | green3);
                        blue3 = (byte)((blue3 << 4) | blue3);

                        return Color.FromArgb(alpha3, red3, green3, blue3);

                    case 4:
                        // #RGB format - shortform for #RRGGBB format where e.g. #F09 == #FF0099)
                        ushort colorValue4 = Convert.ToUInt16(colorString.Substring(1), 16);

                        var red4 = (byte)((colorValue4 >> 8) & 0xF);
                        var green4 = (byte)((colorValue4 >> 4) & 0xF);
                        var blue4 = (byte)(colorValue4 & 0xF);

                        // "Shift and Duplicate" ==> e.g. 0xA shoud be 0xAA
                        red4 = (byte)((red4 << 4) | red4);
                        green4 = (byte)((green4 << 4) | green4);
                        blue4 = (byte)((blue4 << 4) | blue4);

                        return Color.FromArgb(0xFF, red4, green4, blue4);

                    default:
                        throw new FormatException(string.Format("The {0} string passed in the colorString argument is not a recognized Color format.", colorString));
                }
            }
            else if(colorString.Length>3 && colorString[0] == 's' && colorString[1] == 'c' && colorString[2] == '#')
            {
                string[] colorValues = colorString.Split(',');

                if (colorValues.Length == 4)
                {
                    double alpha = double.Parse(colorValues[0].Substring(3), CultureInfo.InvariantCulture);
                    double red = double.Parse(colorValues[1], CultureInfo.InvariantCulture);
                    double green = double.Parse(colorValues[2], CultureInfo.InvariantCulture);
                    double blue = double.Parse(colorValues[3], CultureInfo.InvariantCulture);

                    return Color.FromArgb((byte)(alpha * 255), (byte)(red * 255), (byte)(green * 255), (byte)(blue * 255));
                }
                else if (colorValues.Length == 3)
                {
                    double red = double.Parse(colorValues[0].Substring(3), CultureInfo.InvariantCulture);
                    double green = double.Parse(colorValues[1], CultureInfo.InvariantCulture);
                    double blue = double.Parse(colorValues[2], CultureInfo.InvariantCulture);

                    return Color.FromArgb(0xFF, (byte)(red * 255), (byte)(green * 255), (byte)(blue * 255));
                }
                else
                {
                    throw new FormatException(string.Format("The {0} string passed in the colorString argument is not a recognized Color format (sc#[scA,]scR,scG,scB).", colorString));
                }
            }

            throw new FormatException(string.Format("The {0} string passed in the colorString argument is not a recognized Color.", colorString));
        }

        public static string ToHex(this Color color)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
        }

        public static int ToInt(this Color color)
        {
            // premultiplied alpha
            uint a = (uint)(color.A + 1);

            return (color.A << 24) | ((byte)((color.R * a) >> 8) << 16) | ((byte)((color.G * a) >> 8) << 8) | (byte)((color.B * a) >> 8);
        }

        #region HSL (Hue / Saturation / Luminance)

        public struct HslColor
        {
            /// <summary>
            /// Hue is specifies the angle of the color on the chromatic circle (as an angle between [0.0..360.0]).
            /// </summary>
            public double H;

            /// <summary>
            /// Saturation is specifies the saturation level. A value of 0 represents a gray scalevalue, whereas a value of 1 represents a fully saturated color. (Color range [0.0..1.0]).
            /// </summary>
            public double S;

            /// <summary>
            /// Lightness specifies how light a color is where 0.0, 0.5 and 1.0 stand for black, a medium luminance and white. (Color range [0.0..1.0]).
            /// </summary>
            public double L;

            /// <summary>
            /// Alpha channel (Color range [0.0..1.0]).
            /// </summary>
            public double A;
        }

        /// <summary>
        /// Converts to HSL color (hue / saturation / luminance).
        /// </summary>
        /// <returns></returns>
        public static HslColor ToHsl(this Color color)
        {
            double r = 0.003921568627450980392156862745098 * color.R;
            double g = 0.003921568627450980392156862745098 * color.G;
            double b = 0.003921568627450980392156862745098 * color.B;

            double max = Math.Max(Math.Max(r, g), b);
            double min = Math.Min(Math.Min(r, g), b);
            double C = max - min;

            // HUE

            double hue;

            if (C == 0.0)
            {
                hue = 0.0;
            }
            else if (max == r)
            {
                hue = ((g - b) / C + 6.0) % 6.0;
            }
            else if (max == g)
            {
                hue = ((b - r) / C) + 2.0;
            }
            else
            {
                hue = ((r - g) / C) + 4.0;
            }

            // LIGHTNESS

            double lightness = 0.5 * (max + min);

            // SATURATION

            double saturation = C == 0.0 ? 0.0 : C / (1.0 - Math.Abs((2.0 * lightness) - 1.0));

            return new HslColor
            {
                H = 60.0 * hue,
                S = saturation,
                L = lightness,
                A = 0.003921568627450980392156862745098 * color.A
            };
        }

        #endregion

        #region HSV (Hue / Saturation / Value)
        public struct HsvColor
        {
            /// <summary>
            /// Hue is specifies the angle of the color on the chromatic circle (as an angle between [0.0..360.0]).
            /// </summary>
            public double H;

            /// <summary>
            /// Saturation is specifies the saturation level. A value of 0 represents a gray scalevalue, whereas a value of 1 represents a fully saturated color. (Color range [0.0..1.0]).
            /// </summary>
            public double S;

            /// <summary>
            /// Value specifies how light or dark a color is where 0.0 and 1.0 stand for black and white. (Color range [0.0..1.0]).
            /// </summary>
            public double V;

            /// <summary>
            /// Alpha channel (Color range [0.0..1.0]).
            /// </summary>
            public double A;
        }

        /// <summary>
        /// Converts to HSB (Hue / Saturation / Brightness).
        /// </summary>
        /// <returns></returns>
        public static HsvColor ToHsv(this Color color)
        {
            double r = 0.003921568627450980392156862745098 * color.R;
            double g = 0.003921568627450980392156862745098 * color.G;
            double b = 0.003921568627450980392156862745098 * color.B;

            double max = Math.Max(Math.Max(r, g), b);
            double min = Math.Min(Math.Min(r, g), b);
            double C = max - min;

            // HUE

            double hue;

            if (C == 0.0)
            {
                hue = 0.0;
            }
            else if (max == r)
            {
                hue = ((g - b) / C + 6.0) % 6.0;
            }
            else if (max == g)
            {
                hue = ((b - r) / C) + 2.0;
            }
            else
            {
                hue = ((r - g) / C) + 4.0;
            }

            // SATURATION

            double saturation = C == 0.0 ? 0.0 : C / max;

            return new HsvColor
            {
                H = 60.0 * hue,
                S = saturation,
                V = max,
                A = 0.003921568627450980392156862745098 * color.A
            };
        }
        #endregion

        #region Interoperability with System.Drawing.Color

        public static System.Drawing.Color FromHsl(double hue, double saturation, double lightness, double alpha = 1.0)
        {
            if (hue < 0.0 || hue > 360.0)
            {
                throw new ArgumentOutOfRangeException("hue");
            }

            double C = (1.0 - Math.Abs(2.0 * lightness - 1.0)) * saturation;

            double H = hue / 60.0;
            double X = C * (1 - Math.Abs(H % 2 - 1));
            double m = lightness - 0.5 * C;

            double tempR, tempG, tempB;

            if (H < 1.0)
            {
                tempR = C; tempG = X; tempB = 0;

            }
            else if (H < 2.0)
            {
                tempR = X; tempG = C; tempB = 0;

            }
            else if (H < 3.0)
            {
                tempR = 0; tempG = C; tempB = X;

            }
            else if (H < 4.0)
            {
                tempR = 0; tempG = X; tempB = C;

            }
            else if (H < 5.0)
            {
                tempR = X; tempG = 0; tempB = C;

            }
            else
            {
                tempR = C; tempG = 0; tempB = X;
            }

            byte red = (byte)(255 * (tempR + m));
            byte green = (byte)(255 * (tempG + m));
            byte blue = (byte)(255 * (tempB + m));

            return System.Drawing.Color.FromArgb((byte)(255 * alpha), red, green, blue);
        }

        public static Color FromHsv(double hue, double saturation, double value, double alpha = 1.0)
        {
            if (hue < 0.0 || hue > 360.0)
            {
                throw new ArgumentOutOfRangeException("hue");
            }

            double C = value * saturation;

            double H = hue / 60.0;
            double X = C * (1 - Math.Abs(H % 2 - 1));
            double m = value - C;

            double tempR, tempG, tempB;

            if (H < 1.0)
            {
                tempR = C; tempG = X; tempB = 0;

            }
            else if (H < 2.0)
            {
                tempR = X; tempG = C; tempB = 0;

            }
            else if (H < 3.0)
            {
                tempR = 0; tempG = C; tempB = X;

            }
            else if (H < 4.0)
            {
                tempR = 0; tempG = X; tempB = C;

            }
            else if (H < 5.0)
            {
                tempR = X; tempG = 0; tempB = C;

            }
            else
            {
                tempR = C; tempG = 0; tempB = X;
            }

            byte red = (byte)(255 * (tempR + m));
            byte green = (byte)(255 * (tempG + m));
            byte blue = (byte)(255 * (tempB + m));

            return Color.FromArgb((byte)(255 * alpha), red, green, blue);
        }

        #endregion
    }
}

using System.Drawing;

namespace Ellemex.Framework.Toolkit
{
	/// <summary>
	/// The color extensions.
	/// </summary>
	public static class ColorExtensions
	{
		/// <summary>
		/// Adds the velue of Hue in degree.
		/// </summary>
		/// <param name="c">The c.</param>
		/// <param name="delta">The delta.</param>
		/// <returns></returns>
		public static Color AddHue(this Color c, double delta)
		{
			HsvColor hsv = new HsvColor(c);
			hsv.Hue += delta;
			return hsv;
		}

		/// <summary>
		/// Sets Hue to a value in degree
		/// </summary>
		/// <param name="c"></param>
		/// <param name="hue"></param>
		/// <returns></returns>
		public static Color SetHue(this Color c, double hue)
		{
			HsvColor hsv = new HsvColor(c);
			hsv.Hue = hue;
			return hsv;
		}

		/// <summary>
		/// Multiplies the saturation by a given factor, bounded to [0;1]
		/// </summary>
		/// <param name="c"></param>
		/// <param name="factor"></param>
		/// <returns></returns>
		public static Color MultiplySaturation(this Color c, double factor)
		{
			HsvColor hsv = new HsvColor(c);
			hsv.Saturation *= factor;
			if (hsv.Saturation < 0) hsv.Saturation = 0;
			else if (hsv.Saturation > 1) hsv.Saturation = 1;
			return hsv;
		}

		/// <summary>
		/// Multiplies the brightness by a given factor, bounded to [0;1]
		/// </summary>
		/// <param name="c"></param>
		/// <param name="factor"></param>
		/// <returns></returns>
		public static Color MultiplyBrightness(this Color c, double factor)
		{
			HsvColor hsv = new HsvColor(c);
			hsv.Value *= factor;
			if (hsv.Value < 0) hsv.Value = 0;
			else if (hsv.Value > 1) hsv.Value = 1;
			return hsv;
		}
	}
}

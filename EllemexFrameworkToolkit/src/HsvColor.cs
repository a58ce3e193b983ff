using System;
using System.Globalization;
using System.Drawing;

namespace Ellemex.Framework.Toolkit
{
	/// <summary>
	/// HSV Color
	/// </summary>
	/// <remarks>
	/// HSV stands for Hue, Saturation und Value. See http://en.wikipedia.org/wiki/HSV_color_space for more information.
	/// </remarks>
	public class HsvColor
	{
		/// <summary>
		/// Constructs a new HSV-Color
		/// </summary>
		/// <param name="c"></param>
		public HsvColor(Color c)
		{
			double hue, sat, val;
			ColorToHsv(c, out hue, out sat, out val);
			Hue = hue;
			Saturation = sat;
			Value = val;
		}

		/// <summary>
		/// Converts a HSV-Color to a Drawing.Color
		/// </summary>
		/// <param name="hc"></param>
		/// <returns></returns>
		public static implicit operator Color(HsvColor hc)
		{
			return ColorFromHsv(hc.Hue, hc.Saturation, hc.Value);
		}

		/// <summary>
		/// Converts a Drawing.Color to a HSV-Color
		/// </summary>
		/// <param name="c"></param>
		/// <returns></returns>
		public static implicit operator HsvColor(Color c)
		{
			return new HsvColor(c);
		}

		/// <summary>
		/// Hue
		/// </summary>
		/// <value>The hue.</value>
		public double Hue { get; set; }

		/// <summary>
		/// Saturation
		/// </summary>
		/// <value>The Saturation.</value>
		public double Saturation { get; set; }

		/// <summary>
		/// Brightness
		/// </summary>
		/// <value>The brightness.</value>
		public double Value { get; set; }

		///<summary>
		///Returns a string representation of the current HsvColor.
		///</summary>
		///<remarks>Overrides <see cref = "M:System.Object.ToString" />.</remarks>
		///<returns>A string representation of the current HsvColor.</returns>
		///<filterpriority>2
		///</filterpriority>
		public override string ToString()
		{
			string s = String.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}", Hue, Saturation, Value);
			return s;
		}

		/// <summary>
		/// Converts Color to a HSV-Color
		/// </summary>
		/// <param name="color"></param>
		/// <param name="hue"></param>
		/// <param name="saturation"></param>
		/// <param name="value"></param>
		public static void ColorToHsv(Color color, out double hue, out double saturation, out double value)
		{
			int max = Math.Max(color.R, Math.Max(color.G, color.B));
			int min = Math.Min(color.R, Math.Min(color.G, color.B));

			hue = color.GetHue();
			saturation = (max == 0) ? 0 : 1d - (1d * min / max);
			value = max / 255d;
		}

		/// <summary>
		/// Converts HSV values to a Color
		/// </summary>
		/// <param name="hue"></param>
		/// <param name="saturation"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public static Color ColorFromHsv(double hue, double saturation, double value)
		{
			int i = Convert.ToInt32(Math.Floor(hue / 60)) % 6;
			double f = hue / 60 - Math.Floor(hue / 60);

			value = value * 255;
			int v = Convert.ToInt32(value);
			int p = Convert.ToInt32(value * (1 - saturation));
			int q = Convert.ToInt32(value * (1 - f * saturation));
			int t = Convert.ToInt32(value * (1 - (1 - f) * saturation));

			if (i == 0)
				return Color.FromArgb(255, v, t, p);
			else if (i == 1)
				return Color.FromArgb(255, q, v, p);
			else if (i == 2)
				return Color.FromArgb(255, p, v, t);
			else if (i == 3)
				return Color.FromArgb(255, p, q, v);
			else if (i == 4)
				return Color.FromArgb(255, t, p, v);
			else
				return Color.FromArgb(255, v, p, q);
		}
	}
}

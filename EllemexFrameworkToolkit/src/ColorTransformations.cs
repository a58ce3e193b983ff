using System.Drawing;
using System.Collections.Generic;

namespace Ellemex.Framework.Toolkit
{
	/// <summary>
	/// Sets the Hue to a given value (in degree)
	/// </summary>
	public class SetHueTransformation : IColorTransformation
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="hue">Hue value, must be in [0;inf). The value will be modulo reduced to base 360</param>
		public SetHueTransformation(double hue)
		{
			this.hue = hue;
		}

		/// <summary>
		/// Performs the transformation
		/// </summary>
		/// <param name="input">The intial color</param>
		/// <returns>The result color</returns>
		public System.Drawing.Color Transform(Color input)
		{
			return input.SetHue(hue);
		}

		double hue;
	}

	/// <summary>
	/// Multiplies the the saturation by a given factor
	/// </summary>
	/// <remarks>
	/// Resulting value is limited to [0;1], i.e. if the factor would map it out of this range, 0 or 1 is returned.
	/// </remarks>
	public class MultiplySaturationTransformation : IColorTransformation
	{
		/// <summary>
		/// Creates a new instance
		/// </summary>
		/// <param name="factor">Factor to be applied to the Saturation</param>
		public MultiplySaturationTransformation(double factor)
		{
			this.factor = factor;
		}

		/// <summary>
		/// Performs the transformation
		/// </summary>
		/// <param name="input">The intial color</param>
		/// <returns>The result color</returns>
		public System.Drawing.Color Transform(Color input)
		{
			return input.MultiplySaturation(factor);
		}

		double factor;
	}

	/// <summary>
	/// Multiplies the the brightness by a given factor
	/// </summary>
	/// <remarks>
	/// Resulting value is limited to [0;1], i.e. if the factor would map it out of this range, 0 or 1 is returned.
	/// </remarks>
	public class MultiplyBrightnessTransformation : IColorTransformation
	{
		/// <summary>
		/// Creates a new instance
		/// </summary>
		/// <param name="factor">Factor to be applied to the Saturation</param>
		public MultiplyBrightnessTransformation(double factor)
		{
			this.factor = factor;
		}

		/// <summary>
		/// Performs the transformation
		/// </summary>
		/// <param name="input">The intial color</param>
		/// <returns>The result color</returns>
		public System.Drawing.Color Transform(Color input)
		{
			return input.MultiplyBrightness(factor);
		}

		double factor;
	}

	/// <summary>
	/// Transformation by multiplying a 3D Matrix to the (R,G,B) vector
	/// </summary>
	/// <remarks>
	/// The color ranges are first scaled to [-127;127], before multiplication, the result is then scaled back to [0;255].
	/// Appropriate truncation will be performed if the result is out of range.
	/// </remarks>
	public class MatrixMultiplicationInRgbTransformation : IColorTransformation
	{
		/// <summary>
		/// Creates a new instance
		/// </summary>
		/// <param name="matrix">Transformation Matrix</param>
		public MatrixMultiplicationInRgbTransformation(Matrix3D matrix)
		{
			this.matrix = matrix;
		}

		/// <summary>
		/// Performs the transformation
		/// </summary>
		/// <param name="input">The intial color</param>
		/// <returns>The result color</returns>
		public System.Drawing.Color Transform(Color input)
		{
			Vector3D xin = new Vector3D(input.R - 127.0, input.G - 127.0, input.B - 127.0);

			Vector3D xout = matrix.Multiply(xin);

			for (int i = 0; i < 3; i++)
			{
				xout[i] += 127.0;	// reverse scaling
				if (xout[i] > 255.0) xout[i] = 255.0;	// truncation
				else if (xout[i] < 0.0) xout[i] = 0.0;
			}

			return Color.FromArgb((int)xout[0], (int)xout[1], (int)xout[2]);
			
		}

		Matrix3D matrix;

	}


	/// <summary>
	/// Chains multiple color transformations
	/// </summary>
	public class ComposedColorTransformation : IColorTransformation
	{
		/// <summary>
		/// Adds a transformation to the chain
		/// </summary>
		/// <remarks>
		/// The input color of the transformation is the output of the previous transformation.
		/// </remarks>
		/// <param name="ct">Transformation to be chained</param>
		public void AddTransformation(IColorTransformation ct)
		{
			transformations.Add(ct);
		}
		
		/// <summary>
		/// Clears all chained transformations
		/// </summary>
		public void Clear()
		{
			transformations.Clear();
		}
		
		/// <summary>
		/// Performs the transformation
		/// </summary>
		/// <remarks>
		/// The first transformation will take the input color as argument. 
		/// The input color of the transformation is the output of the previous transformation.
		/// The overall output is the output color of the last chained transformation. 
		/// </remarks>
		/// <param name="input">The intial color</param>
		/// <returns>The result color</returns>
		public System.Drawing.Color Transform(Color input)
		{
			Color res = input;
			foreach (IColorTransformation ict in transformations)
			{
				res = ict.Transform(res);
			}

			return res;
		}
		
		
		List<IColorTransformation> transformations = new List<IColorTransformation>();
	}
}

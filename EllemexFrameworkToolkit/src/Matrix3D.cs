using System;

namespace Ellemex.Framework.Toolkit
{
	/// <summary>
	/// 3x3 Matrix
	/// </summary>
	public class Matrix3D
	{
		/// <summary>
		/// Creates a new Matrix containing just zeroes.
		/// </summary>
		public Matrix3D()
		{
		}

		double[,] values = new double[3,3];

		static readonly System.Random rng = new Random();

		/// <summary>
		/// Creates a new Matrix

		/// </summary>
		/// <param name="vals">Initial values for the Matrix. See remarks.</param>
		/// <remarks>Values are passed row-wise (the first index is the column, so [x,y]-indexing is used). 
		/// So constructor just takes the initial values in the simple order 
		/// <list type="bullet">
		/// <item>[0,0] [1,0] [2,0]</item>
		/// <item>[0,1] [1,1] [2,1]</item>
		/// <item>[0,2] [1,2] [2,2]</item>
		/// </list>
		/// </remarks>
		/// 
		public Matrix3D(double[,] vals)
		{
			if (vals.Length != 9) throw new FrameworkException("Matrix3D");
			values = vals;
		}

		/// <summary>
		/// Multiplies a vector</summary>
		/// <param name="vector">Vector</param>
		/// <returns>New vector</returns>
		public Vector3D Multiply(Vector3D vector)
		{
			double[] vec = (double[])vector;

			double[] res = Multiply(vec);

			Vector3D r = new Vector3D(res);
			return r;
		}

		/// <summary>
		/// Multiplies a vector
		/// </summary>
		/// <param name="vector">Triple of doubles</param>
		/// <returns>New vector</returns>
		public double[] Multiply(double[] vector)
		{
			double[] res = new double[3];

			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					res[i] += vector[j] * values[i, j];
				}
			}

			return res;
		}

		/// <summary>
		/// Multiplies the matrix with a scalar factor
		/// </summary>
		/// <param name="factor"></param>
		/// <returns></returns>
		public Matrix3D Multiply(double factor)
		{
			Matrix3D r = new Matrix3D();
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					r.values[i, j] = values[i, j] * factor;
				}
			}

			return r;
		}

		/// <summary>
		/// Creates a unity matrix
		/// </summary>
		/// <returns>Unity matrix</returns>
		public static Matrix3D Unity()
		{
			Matrix3D u = new Matrix3D(new double[,] {{1, 0, 0}, {0, 1, 0}, {0, 0, 1}});
			return u;
		}
		

		/// <summary>
		/// Creates a matrix for rotating around the X axis
		/// </summary>
		/// <param name="angleInRad">Angle of rotation</param>
		/// <returns>Matrix for rotating</returns>
		/// <remarks>A positive value rotates from y to z, a negative one from z to y</remarks>
		public static Matrix3D RotationAroundX(double angleInRad)
		{
			Matrix3D u = new Matrix3D(new double[,] {{1, 0, 0}, {0, Math.Cos(angleInRad), -Math.Sin(angleInRad)}, {0, Math.Sin(angleInRad), Math.Cos(angleInRad)}});
			return u;
		}
		
		/// <summary>
		/// Creates a random rotatation matrix. Variante where each radian is chosen between [0;2*pi)
		/// </summary>
		/// <remarks>
		/// Resulting function has no singularities. But as the random value is chosen continuously, there is 
		/// NO value that is equal to 0, +/-Pi/2 OR +/-Pi. Which means that you you will ALMOST always get destructed
		/// images on output.
		/// </remarks>
		/// <returns></returns>
		public static Matrix3D RandomRotationMatrix()
		{
			double psi, theta, phi;
			lock (rng)
			{
				psi = rng.NextDouble() * Math.PI * 2;
				theta = rng.NextDouble() * Math.PI * 2;
				phi = rng.NextDouble() * Math.PI * 2;
			}

			return RotationMatrix(psi, theta, phi);
		}
	

		/// <summary>
		/// Creates a random rotatation matrix. Variante where each radian is chosen in { k*Pi/2 | k = 0...3}
		/// </summary>
		/// <returns></returns>
		public static Matrix3D RandomRotationMatrix2()
		{
			double psi, theta, phi;
			lock (rng)
			{
				psi = rng.Next(4) * Math.PI / 2;
				theta = rng.Next(4) * Math.PI / 2;
				phi = rng.Next(4) * Math.PI / 2;
			}

			return RotationMatrix(psi, theta, phi);
		}
	

		// see http://en.wikipedia.org/wiki/Rotation_matrix#General_rotations
		/// <summary>
		/// Creates a rotation matrix from the three Euler angles
		/// </summary>
		/// <remarks>A negative value rotates in the opposite direction.</remarks>
		/// <param name="psi"></param>
		/// <param name="theta"></param>
		/// <param name="phi"></param>
		/// <returns></returns>
		public static Matrix3D RotationMatrix(double psi, double theta, double phi)
		{
			double c1 = Math.Cos(psi);
			double s1 = Math.Sin(psi);
 
			double c2 = Math.Cos(phi);
			double s2 = Math.Sin(phi);

			double c3 = Math.Cos(theta);
			double s3 = Math.Sin(theta);

				Matrix3D m = new Matrix3D(new double[,] 
					{ 
						{c1 * c2 - s1 * c3 * s2,    - c1*s2 - s1 * c3 * c2,    s1 * s3},
						{s1 * c2 + c1 * c3 * s2,    - s1 *s2 + c1 * c3 * c2,   - c1 * s3},
						{s3 * s2,                     s3 * c2,    c3}
					}
				);

				return m;
		}
	}
}

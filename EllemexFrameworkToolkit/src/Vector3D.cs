/*
 * Stores a vector of three doubles with indexing, a dot product, Euclidean length and
 * invariant-culture text. The array constructor and the implicit conversion to double[] share the
 * internal array with the caller, so writes on either side change the vector.
 */
using System;
using System.Globalization;

namespace Ellemex.Framework.Toolkit
{
    public class Vector3D
    {
        private double[] values = new double[3];

        public Vector3D()
        {
        }

        public Vector3D(double a, double b, double c)
        {
            values[0] = a;
            values[1] = b;
            values[2] = c;
        }

        public Vector3D(double[] vals)
        {
            // Any other length is rejected with FrameworkException.
            if (vals.Length != 3)
                throw new FrameworkException("Vector3D");

            this.values = vals;
        }

        public static implicit operator double[] (Vector3D v)
        {
            return v.values;
        }

        /// <summary>
        /// Only indexes 0 to 2 are valid; any other index throws IndexOutOfRangeException from the
        /// array.
        /// </summary>
        public double this[int index]
        {
            get
            {
                return values[index];
            }
            set
            {
                values[index] = value;
            }
        }

        public double ScalarMultiply(Vector3D other)
        {
            double res = 0.0;
            for (int i = 0; i < values.Length; ++i)
                res += values[i] * other.values[i];

            return res;
        }

        /// <summary>
        /// Square root of the vector's dot product with itself: (3, 4, 0) gives 5.
        /// </summary>
        public double Length()
        {
            double sq = ScalarMultiply(this);

            return Math.Sqrt(sq);
        }

        public override string ToString()
        {
            // The invariant culture keeps "." as the decimal mark, so the text looks like "(1.5,
            // 2, 3)".
            string res = string.Format(CultureInfo.InvariantCulture,
                "({0}, {1}, {2})", values[0], values[1], values[2]);

            return res;
        }
    }
}

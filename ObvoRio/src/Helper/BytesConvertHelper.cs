/*
 * Converts byte counts to and from scaled 1024-based units, and rounds values down to one leading
 * digit. SizeType ordinals serve both as indexes into the unit labels and as powers of 1024, so
 * the B..TB order must stay fixed.
 */
namespace ObvoRio.Helper
{
    using System;

    public class BytesConvertHelper
    {
        public enum SizeType
        {
            B,
            KB,
            MB,
            GB,
            TB
        };

        public static string ByteToString(double bytes, SizeType type)
        {
            string[] len = new string[] { "B", "KB", "MB", "GB", "TB" };
            // Formats without scaling: 1.5 with KB gives "1.5 KB". An ordinal outside 0 to 4
            // throws IndexOutOfRangeException.
            string result = string.Format("{0:0.##} {1}", bytes, len[(int)type]);
            return result;
        }

        public static string ByteToString(long bytes)
        {
            string[] len = new string[] { "KB", "MB", "GB", "TB" };
            double result = bytes;
            // The value is always divided once, so the smallest unit is KB: 512 gives "0.5 KB",
            // and 1,572,864 gives 1536, then 1.5 MB. Values beyond TB stay in TB.
            result /= 1024;
            int i;
            for (i = 0; result >= 1024 && i < len.Length - 1; i++)
            {
                result /= 1024;
            }
            string value = string.Format("{0:0.##} {1}", result, len[i]);
            return value;
        }

        /// <summary>
        /// Same scaling as above, but returns the number and the unit separately.
        /// </summary>
        public static Tuple<double, SizeType> ByteToStringExtension(long bytes)
        {
            SizeType[] types = new SizeType[] { SizeType.KB, SizeType.MB, SizeType.GB, SizeType.TB };
            double result = bytes;
            result /= 1024;
            int i;
            for (i = 0; result >= 1024 && i < types.Length - 1; i++)
            {
                result /= 1024;
            }
            string value = string.Format("{0:0.##} {1}", result, types[i]);
            return new Tuple<double, SizeType>(result, types[i]);
        }

        /// <summary>
        /// Multiplies by 1024 once per ordinal, so 1.5 MB gives 1,572,864. The cast truncates any
        /// fraction.
        /// </summary>
        public static long ToByte(double len, SizeType size)
        {
            int unit = (int)size;
            double result = len;
            for (int i = 0; i < unit; i++)
            {
                result *= 1024;
            }
            return (long)result;
        }

        /// <summary>
        /// Keeps the leading digit and zeroes the rest: 345 becomes 3.45 after two divisions, so
        /// 300; 0.047 becomes 4.7 after two multiplications, so 0.04. Zero, negatives and NaN
        /// return 0.
        /// </summary>
        public static double GetCloseFloorValue(double value)
        {
            double result = value;
            if (result >= 1)
            {
                int count = 0;
                while (result / 10 > 1)
                {
                    count++;
                    result /= 10;
                }
                return ((int)result) * Math.Pow(10, count);
            }
            else if (result > 0)
            {
                int count = 0;
                while (result * 10 < 10)
                {
                    count++;
                    result *= 10;
                }
                return ((int)result) * Math.Pow(10, -count);
            }
            else
            {
                return 0;
            }
        }
    }
}

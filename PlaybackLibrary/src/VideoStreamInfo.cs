/*
 * Holds the properties of one video stream as a value type with property-by-property equality. The
 * == operator compares frame rate, coding, resolution and output frame rate. The != operator and
 * Equals both route through it, so all three always agree.
 */
using System.Windows;

namespace PlaybackLibrary
{
	/// <summary>
	/// Refer to CL_VIDEO_STREAM_INFO
	/// </summary>
	public struct VideoStreamInfo
	{
		/// <summary>
		/// Gets or sets the frame rate.
		/// </summary>
		/// <value>The frame rate.</value>
		public double FrameRate { get; set; }

		/// <summary>
		/// Gets or sets the coding.
		/// </summary>
		/// <value>The coding.</value>
		public VideoCoding Coding { get; set; }

		/// <summary>
		/// Gets or sets the resolution.
		/// </summary>
		/// <value>The resolution.</value>
		public Size Resolution { get; set; }

		/// <summary>
		/// Gets or sets the output frame rate.
		/// </summary>
		/// <value>The output frame rate.</value>
		public double OutputFrameRate { get; set; }

		/// <summary>
		/// Implements the operator ==.
		/// </summary>
		/// <param name="left">The left.</param>
		/// <param name="right">The right.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator ==(VideoStreamInfo left, VideoStreamInfo right)
		{
			// Frame rates use exact double equality, so 23.976 and 23.9760001 are unequal.
			// Resolution uses the WPF Size operator, which compares width and height.
			return left.FrameRate == right.FrameRate
				&& left.Coding == right.Coding
				&& left.Resolution == right.Resolution
				&& left.OutputFrameRate == right.OutputFrameRate;
		}

		/// <summary>
		/// Implements the operator !=.
		/// </summary>
		/// <param name="left">The left.</param>
		/// <param name="right">The right.</param>
		/// <returns>
		/// The result of the operator.
		/// </returns>
		public static bool operator !=(VideoStreamInfo left, VideoStreamInfo right)
		{
			return !(left == right);
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			// Null or a boxed value of another type returns false. The is test runs first, so the
			// unboxing cast cannot throw.
			return (obj is VideoStreamInfo) && this == (VideoStreamInfo)obj;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
		/// </returns>
		public override int GetHashCode()
		{
			// Delegates to the default value-type hash.
			return base.GetHashCode();
		}
	}
}

/*
 * Records how the selected audio stream is decoded. The input side has coding, channel count,
 * sample rate and bitrate. The output side has coding, channel count and bitrate.
 * GetCurrentAudioCodecInfo returns this struct wrapped in a nullable. Equality lives in ==, which
 * != and Equals reuse.
 */
namespace PlaybackLibrary
{
	/// <summary>
	/// This class defines audio code info.
	/// </summary>
	public struct AudioCodecInfo
	{
		/// <summary>
		/// Gets or sets the input audio coding.
		/// </summary>
		/// <value>The input audio coding.</value>
		public AudioCoding InputAudioCoding { get; set; }

		/// <summary>
		/// Gets or sets the input channel count of the selected stream.
		/// </summary>
		/// <value>The intput channel count of the selected.</value>
		public int InputChannelCount { get; set; }

		/// <summary>
		/// Gets or sets the input sample rate of the selected stream.
		/// </summary>
		/// <value>The input sample rate.</value>
		public int InputSampleRate { get; set; }

		/// <summary>
		/// Gets or sets the intput bitrate of the selected stream.
		/// </summary>
		/// <value>The intput bitrate of the selected.</value>
		public int InputBitrate { get; set; }

		/// <summary>
		/// Gets or sets the output audio coding.
		/// </summary>
		/// <value>The output audio coding.</value>
		public AudioCoding OutputAudioCoding { get; set; }

		/// <summary>
		/// Gets or sets the channel count of output stream.
		/// </summary>
		/// <value>The channel count of output stream.</value>
		public int OutputChannelCount { get; set; }

		/// <summary>
		/// Gets or sets the bitrate of output stream.
		/// </summary>
		/// <value>The bitrate of output stream.</value>
		public int OutputBitrate { get; set; }

		/// <summary>
		/// Implements the operator ==.
		/// </summary>
		/// <param name="left">The left.</param>
		/// <param name="right">The right.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator ==(AudioCodecInfo left, AudioCodecInfo right)
		{
			// All seven properties take part, input and output alike. For example, a value with
			// output channel count 2 and one with 6 are unequal even when every input property
			// matches. The output side has no sample rate to compare.
			return left.InputAudioCoding == right.InputAudioCoding
				&& left.InputChannelCount == right.InputChannelCount
				&& left.InputSampleRate == right.InputSampleRate
				&& left.InputBitrate == right.InputBitrate
				&& left.OutputAudioCoding == right.OutputAudioCoding
				&& left.OutputChannelCount == right.OutputChannelCount
				&& left.OutputBitrate == right.OutputBitrate;
		}

		/// <summary>
		/// Implements the operator !=.
		/// </summary>
		/// <param name="left">The left.</param>
		/// <param name="right">The right.</param>
		/// <returns>
		/// The result of the operator.
		/// </returns>
		public static bool operator !=(AudioCodecInfo left, AudioCodecInfo right)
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
			// Null or any other type returns false. The is test guards the unboxing cast.
			return (obj is AudioCodecInfo) && this == (AudioCodecInfo)obj;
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

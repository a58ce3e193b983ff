/*
 * Describes one audio stream: language, format, channel count, bitrate, sample rate, output coding
 * and output bitrate. Equality is defined once in the == operator. The != operator and Equals
 * reuse it, so the three results always agree.
 */
namespace PlaybackLibrary
{

	/// <summary>
	/// Struct CL_AUDIO_STREAM_INFO
	/// </summary>
	/// <remarks>
	/// An audio stream info object contains detailed information about 
	/// a particular audio stream that is pointed to by the pointer. Refer to 
	/// SDK for more information.
	/// </remarks>
	public struct AudioStreamInfo
	{
		/// <summary>
		/// Gets or sets the language id.
		/// </summary>
		/// <value>The language id.</value>
		public string LanguageId { get; set; }

		/// <summary>
		/// Gets or sets the audio format.
		/// </summary>
		/// <value>The audio format.</value>
		public string AudioFormat { get; set; }//CL_AUDIO_FORMAT

		/// <summary>
		/// Gets or sets the channel count.
		/// </summary>
		/// <value>The channel count.</value>
		public int ChannelCount { get; set; }

		/// <summary>
		/// Gets or sets the bitrate.
		/// </summary>
		/// <value>The bitrate.</value>
		public int Bitrate { get; set; }

		/// <summary>
		/// Gets or sets the sample rate.
		/// </summary>
		/// <value>The sample rate.</value>
		public int SampleRate { get; set; }

		/// <summary>
		/// Gets or sets the output audio coding.
		/// </summary>
		/// <value>The output audio coding.</value>
		public AudioCoding OutputAudioCoding { get; set; }

		/// <summary>
		/// Gets or sets the output bitrate.
		/// </summary>
		/// <value>The output bitrate.</value>
		public int OutputBitrate { get; set; }

		/// <summary>
		/// Implements the operator ==.
		/// </summary>
		/// <param name="left">The left.</param>
		/// <param name="right">The right.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator ==(AudioStreamInfo left, AudioStreamInfo right)
		{
			// Only the five input-side values take part. Two streams that differ only in
			// OutputAudioCoding or OutputBitrate compare equal. LanguageId and AudioFormat use
			// ordinal string equality, under which two null strings match.
			return left.LanguageId == right.LanguageId
				&& left.AudioFormat == right.AudioFormat
				&& left.ChannelCount == right.ChannelCount
				&& left.Bitrate == right.Bitrate
				&& left.SampleRate == right.SampleRate;
		}

		/// <summary>
		/// Implements the operator !=.
		/// </summary>
		/// <param name="left">The left.</param>
		/// <param name="right">The right.</param>
		/// <returns>
		/// The result of the operator.
		/// </returns>
		public static bool operator !=(AudioStreamInfo left, AudioStreamInfo right)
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
			// Null or any other type returns false. The is test keeps the unboxing cast from
			// throwing.
			return (obj is AudioStreamInfo) && this == (AudioStreamInfo)obj;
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

/*
 * Plain data holder pairing an audio stream's language with its HD-audio flag.
 */
namespace ObvoRio.Playback
{
	public class AudioStreamInformation
	{
		public string AudioLanguage { get; set; }

		public bool IsHDAudio { get; set; }
	}
}

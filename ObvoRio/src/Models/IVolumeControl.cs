namespace ObvoRio.Models
{
    /// <summary>
    /// A volume and mute control: the player's own (PlaybackVolumeControl) or a system mixer.
    /// </summary>
    public interface IVolumeControl
    {
        /// <summary>
        /// Whether volume and mute can be set now.
        /// </summary>
        bool IsAvailable { get; }

        bool Mute { get; set; }

        /// <summary>
        /// Between <see cref="MinVolume"/> and <see cref="MaxVolume"/>.
        /// </summary>
        double Volume { get; set; }

        double MinVolume { get; }

        double MaxVolume { get; }

        /// <summary>
        /// True when this control sets the system mixer rather than the player, so the player keeps
        /// full volume.
        /// </summary>
        bool ControlsSystemMixer { get; }
    }
}

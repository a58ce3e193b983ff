/*
 * Snapshot of a controller's current item, position, shuffle flag and repeat settings, copied once
 * at construction. IsActive, supplied by subclasses, together with the settable State decides
 * through ShallPlay whether the snapshot should resume playback.
 */
using System;
using ObvoRio.Models;
using ObvoRio.Playback;
using ObvoRio.ViewModels;

namespace ObvoRio.Helper
{
	internal abstract class PlaybackControllerState : IPlaybackControllerState
	{
		public IUIMediaItem CurrentItem { get; protected set; }
		public TimeSpan Position { get; private set; }
		public bool IsShuffleActive { get; private set; }
		public bool IsRepeatActive { get; private set; }
		public virtual bool IsDummy
		{
			get { return false; }
		}
		public abstract bool IsActive { get; }
		public PlaylistRepeatMode RepeatMode { get; private set; }
		/// <summary>
		/// The only member settable after construction, and the one ShallPlay checks.
		/// </summary>
		public MediaPlayerState State { get; set; }
		public bool ShallPlay
		{
			get
			{
				// False while the state is NOT_READY or NOT_USED, even when the subclass reports
				// itself active.
				return IsActive && State != MediaPlayerState.NOT_READY && State != MediaPlayerState.NOT_USED;
			}
		}


		public PlaybackControllerState(PlaybackController controller)
		{
			if (controller == null)
				throw new ArgumentNullException("controller");

			CurrentItem = controller.CurrentItem;
			Position = controller.Position;
			IsShuffleActive = controller.IsShuffleActive;
			IsRepeatActive = controller.IsRepeatActive;
			RepeatMode = controller.RepeatMode;
		}

		/// <summary>
		/// Leaves every value at its default: a null item and zero position.
		/// </summary>
		protected PlaybackControllerState()
		{
		}
	}
}

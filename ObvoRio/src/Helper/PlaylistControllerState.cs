/*
 * Extends the controller snapshot with the playlist's collection view. The state counts as active
 * only when that view was non-null at capture time.
 */
using System;
using System.Collections;
using ObvoRio.ViewModels;

namespace ObvoRio.Helper
{
	internal class PlaylistControllerState : PlaybackControllerState, IPlaylistControllerState
	{
		public PlaylistControllerState(PlaylistPlaybackController controller) : base(controller)
		{
			if(controller == null)
				throw new ArgumentNullException("controller");

			Items = controller.PlaylistController.CollectionView;
		}

		public override bool IsActive
		{
			get { return Items != null; }
		}

		public IEnumerable Items { get; private set; }
	}
}

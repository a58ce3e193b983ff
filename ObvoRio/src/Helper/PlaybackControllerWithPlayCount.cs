/*
 * Adds a two-second window to playlist playback. okToIncreaseCount is true when an item starts,
 * changes or finishes, and turns false once the timer fires after two seconds of running. Pausing
 * stops the timer, and each restart from OnItemStarted begins a fresh two seconds with the flag
 * set again. The timer runs on this object's dispatcher, so its tick runs alongside the other
 * callbacks.
 */
using ObvoRio.Playback;
using ObvoRio.ViewModels;
using EvdaZa;
using PlaybackLibrary;
using System;
using System.Windows.Threading;
using ObvoRio.Models;

namespace ObvoRio.Helper
{
	public abstract class PlaybackControllerWithPlayCount : PlaylistPlaybackController
	{
		private DispatcherTimer timeoutTimer;
		private object viewedLibraryItemLock = new object();

		/// <summary>
		/// Volatile, so a write made in one method is seen by reads elsewhere without a lock.
		/// </summary>
		private volatile bool okToIncreaseCount = true;

		protected PlaybackControllerWithPlayCount(PlayerRenderingMode mode) : base(mode)
		{
			InitTimer();
		}

		protected PlaybackControllerWithPlayCount()
		{
			InitTimer();
		}

		protected PlaybackControllerWithPlayCount(IPlayerFactory playerFactory, PlayerRenderingMode mode)
			: base(playerFactory, mode)
		{
			InitTimer();
		}

		protected PlaybackControllerWithPlayCount(IPlayerFactory playerFactory)
			: base(playerFactory)
		{
			InitTimer();
		}

		private void InitTimer()
		{
			// Created disabled, so it runs only after an explicit Start. Background priority lets
			// more urgent dispatcher work go first.
			timeoutTimer = new DispatcherTimer(TimeSpan.FromSeconds(2.0), DispatcherPriority.Background, LastPlayedDate_Tick, this.Dispatcher)
			{
				IsEnabled = false
			};

			timeoutTimer.Stop();
		}

		/// <summary>
		/// Acts as a one-shot: it stops itself, then closes the window for the current item.
		/// </summary>
		void LastPlayedDate_Tick(object sender, EventArgs e)
		{
			timeoutTimer.Stop();
			okToIncreaseCount = false;
		}

		protected override void OnCurrentItemChanged(IUIMediaItem oldValue, IUIMediaItem newValue)
		{
			base.OnCurrentItemChanged(oldValue, newValue);

			okToIncreaseCount = true;

			// The timer starts only if the item changes while actively playing. Otherwise it waits
			// for OnItemStarted.
			if (this.IsPlaying && !this.IsPaused)
			{
				this.timeoutTimer.Start();
			}
			else
			{
				this.timeoutTimer.Stop();
			}
		}

		protected override void OnItemPaused()
		{
			base.OnItemPaused();

			this.timeoutTimer.Stop();
		}

		protected override void OnItemStarted()
		{
			base.OnItemStarted();

			this.okToIncreaseCount = true;

			this.timeoutTimer.Start();
		}

		protected override void OnItemFinished()
		{
			base.OnItemFinished();

			this.timeoutTimer.Stop();

			this.okToIncreaseCount = true;
		}
	}
}

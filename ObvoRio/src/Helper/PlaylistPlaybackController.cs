/*
 * Plays a list of media items through a GenericPlaybackController base. A private
 * PlaylistController keeps the list and the current position. IsPlaying, CurrentItem,
 * IsShuffleActive and RepeatMode are bound two-way to it, so any change to the current item on
 * either side reaches OnCurrentItemChanged, which starts that item on the MediaPlayer. Next and
 * Previous reset repeat, stop the player, wait a fixed second and then move the position.
 * OnItemFinished either advances automatically or clears the playlist, then raises
 * LastItemFinished. Shuffle and repeat settings are sent to the player as play-mode strings
 * through RepeatModeChanged.
 */
using System;
using System.Windows;
using ObvoRio.Models;
using ObvoRio.ViewModels;
using System.Windows.Data;
using System.Diagnostics;
using PlaybackLibrary;
using System.Collections;
using ObvoRio.Playback;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using EvdaZa.Extensions;
using EvdaZa.Helper;
using System.Windows.Threading;
using System.Threading;

namespace ObvoRio.Helper
{
    /// <summary>
    /// Represents a <see cref="PlaybackController"/> that is capable of playing playlists.
    /// </summary>
    public abstract class PlaylistPlaybackController : GenericPlaybackController
    {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaylistPlaybackController"/> class.
        /// </summary>
        protected PlaylistPlaybackController(PlayerRenderingMode mode)
            : base(RenderingTargetType.WindowHandle,mode)
        {
            // The bindings need playlistController to exist. Its field initializer runs before any
            // constructor body, and even before the base constructor, so the binding source is
            // never null here.
            this.InitializeBindings();
            this.IsPlaylistAdvertised = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaylistPlaybackController"/> class.
        /// </summary>
        protected PlaylistPlaybackController()
            : base(RenderingTargetType.WindowHandle)
        {
            this.InitializeBindings();
            this.IsPlaylistAdvertised = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaylistPlaybackController"/> class.
        /// </summary>
        protected PlaylistPlaybackController(Playback.IPlayerFactory playerFactory, PlayerRenderingMode mode)
            : base(playerFactory, RenderingTargetType.DirectX, mode)
        {
            // All four constructors run the same two steps. They differ only in what they pass to
            // the base: a window-handle rendering target without a player factory, or a DirectX
            // target with one.
            this.InitializeBindings();
            this.IsPlaylistAdvertised = false;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="PlaylistPlaybackController"/> class.
        /// </summary>
        protected PlaylistPlaybackController(Playback.IPlayerFactory playerFactory)
            : base(playerFactory, RenderingTargetType.DirectX)
        {
            this.InitializeBindings();
            this.IsPlaylistAdvertised = false;
        }

        /// <summary>
        /// Each two-way binding works in both directions. When the playlist controller skips, its
        /// CurrentItem change flows into CurrentItemProperty here and triggers
        /// OnCurrentItemChanged. When CurrentItem is set on this object, as PauseAtFirst does, the
        /// value flows back into the playlist controller.
        /// </summary>
        private void InitializeBindings()
        {
            BindingOperations.SetBinding(this, PlaybackController.IsPlayingProperty, new Binding("IsPlaying") { Source = this.playlistController, Mode = BindingMode.TwoWay });
            BindingOperations.SetBinding(this, PlaybackController.CurrentItemProperty, new Binding("CurrentItem") { Source = this.playlistController, Mode = BindingMode.TwoWay });
            // Changes to the shuffle value arriving through this binding also fire
            // IsShuffleActive_Changed, which re-sends the play mode to the player.
            BindingOperations.SetBinding(this, PlaylistPlaybackController.IsShuffleActiveProperty, new Binding("IsShuffleActive") { Source = this.playlistController, Mode = BindingMode.TwoWay });
            BindingOperations.SetBinding(this, PlaybackController.RepeatModeProperty, new Binding("RepeatMode") { Source = this.playlistController, Mode = BindingMode.TwoWay });
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the last item in the playlist was finished.
        /// </summary>
        public event EventHandler<EventArgs> LastItemFinished;

        #endregion

        protected override IEnumerable<double> SpeedCycle
        {
            get
            {
                // Every read logs a warning and yields an empty sequence.
                Trace.TraceWarning("SpeedCycle not implemented");
                return new double[0];
            }
        }

        /// <summary>
        /// Defaults to false. The change callback exists so that toggling shuffle alone, with no
        /// change to RepeatMode, still refreshes the player's play mode.
        /// </summary>
        public static readonly DependencyProperty IsShuffleActiveProperty =DependencyProperty.Register("IsShuffleActive",typeof(bool),typeof(PlaylistPlaybackController),new PropertyMetadata(new PropertyChangedCallback(IsShuffleActive_Changed)));

        /// <summary>
        /// Controls the override shuffle setting that may be defined at runtime.
        /// </summary>
        public override bool IsShuffleActive
        {
            get { return (bool)GetValue(IsShuffleActiveProperty); }
            set { SetValue(IsShuffleActiveProperty, value); }
        }

        /// <summary>
        /// The callback is static, so the instance comes from source. RepeatModeChanged is virtual,
        /// so for this class it runs the override that combines shuffle and repeat into one mode
        /// string.
        /// </summary>
        private static void IsShuffleActive_Changed(DependencyObject source,DependencyPropertyChangedEventArgs e)
        {
            if(source!=null)
            {
                PlaybackController control=source as PlaybackController;
                if(control!=null)
                {
                    control.RepeatModeChanged();//Refresh the playback hint when shuffle property is changed
                }
            }
        } 

        #region PlaylistController
        /// <summary>
        /// Gets the playlist controller object.
        /// </summary>
        public PlaylistController PlaylistController
        {
            get
            {
                return playlistController;
            }
        }
        #endregion //PlaylistController

        public bool IsPlaylist
        {
            get;
            set;
        }

        public bool IsPlaylistAdvertised
        {
            get;
            set;
        }

        #region Methods
        /// <summary>
        /// Makes the playback controller play the items in the specified playlist.
        /// </summary>
        /// <param name="items">A collection of playlist items.</param>
        public override void Play(IEnumerable items)
        {
            // A null list is ignored silently here, while the two-argument overload throws for
            // null.
            if (items == null)
            {
                return;
            }

            this.IsPlaylistAdvertised = false;

            // No start item is given. A collection view therefore starts from its own current
            // item, and any other list is handed over with a null current item.
            this.Play(items, null);
        }

        /// <summary>
        /// Makes the playback controller play the items in the specified playlist.
        /// The starting item specified by <paramref name="startItem"/>, in case the 
        /// start item exists in the playlist,otherwise plays from the first item.
        /// </summary>
        /// <param name="items">A collection of playlist items.</param>
        /// <param name="startItem">The item to start play back.</param>
        public void Play(IEnumerable items, IUIMediaItem startItem)
        {
            if(items==null)
                throw new ArgumentNullException("items");

            try
            {
                // Three input shapes are handled. An IList is used directly, with startItem as the
                // current item. An ICollectionView that is not an IList gives its SourceCollection
                // as the list and its CurrentItem, after MoveCurrentTo(startItem), as the start.
                // Any other enumerable is copied into a new List<object>.
                ICollectionView collectionView = items as ICollectionView;
                IList itemsList = items as IList;
                object currentItem = startItem;
                if(itemsList == null && collectionView !=null )
                {
                    itemsList = collectionView.SourceCollection as IList;
                    if (startItem != null)
                        collectionView.MoveCurrentTo(startItem);
                    currentItem = collectionView.CurrentItem;
                }
                // collectionView stays null unless items was a view, so the first branch may also
                // pass a null view.
                if(itemsList!=null)
                    this.playlistController.PlayItems(collectionView,itemsList,currentItem);
                else
                    this.playlistController.PlayItems(null,items.Cast<object>().ToList(),currentItem);
            }
            catch(Exception ex)
            {
                // Any failure while handing the items over is logged and swallowed, so the caller
                // gets no exception.
                MHStackTrace.Instance.Trace(ex);
            }
        }

        /// <summary>
        /// Makes the playback controller start to playback or resume the currently assigned playlist.
        /// </summary>
        public override void Play()
        {
            // Without a media player this is a no-op.
            if (MediaPlayer == null)
            {
                return;
            }
            try
            {
                // With no playlist assigned, the base start-playback report runs instead. With a
                // current item the player resumes it. With a playlist but no current item, the
                // list is skipped forward by one to start it.
                if (this.playlistController.Items == null)
                {
                    this.ReportStartPlayback();
                }
                else
                {
                    var hasCurrentItem = this.playlistController.CurrentItem != null;
                    if (hasCurrentItem)
                    {
                        this.MediaPlayer.Play();
                    }
                    else
                    {
                        this.PlayNextItem();
                    }
                }
            }
            catch(Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }

        }
        /// <summary>
        /// This is a one-shot flag read by OnCurrentItemChanged. While it is set, the next item
        /// change starts that single item directly, with the HDR checks, instead of handing the
        /// whole list to the player. The flag is then cleared.
        /// </summary>
        private bool IsPausedAtPlay=false;
        /// <summary>
        /// On an empty playlist nothing happens. Assigning CurrentItem fires OnCurrentItemChanged
        /// only if the value actually changes, and the handler returns early for an item with the
        /// same Uri, so in those cases the flag stays set until a later change.
        /// </summary>
        public void PauseAtFirst()
        {
            if(playlistController.ItemCount>0)
            {
                var item = playlistController.Items[0] as IUIMediaItem;
                IsPausedAtPlay=true;
                CurrentItem = item;//Set the CurrentItem to start the playback
            }
        }

        /// <summary>
        /// Stops and unloads the currently playing item.
        /// </summary>
        public override EventWaitHandle Stop()
        {
            EventWaitHandle waitHandle = base.Stop();

            //Nothing to play any more. Forget the playlist.
            playlistController.PlayItems(null, null, null);
            // The handle from the base stop is passed back unchanged so callers can wait on it.
            return waitHandle;
        }


        /// <summary>
        /// Starts playing the next item. This happens regardless of the AutoPlay setting.
        /// </summary>
        /// <returns>true if there is a next item in the playlist, otherwise false.</returns>
        private bool PlayNextItem()
        {
            // IfRepeating means skipping past the last item wraps only when repeating. A false
            // result means there is no next item, and OnItemFinished turns that into
            // LastItemFinished.
            return playlistController.Skip(1, PlaylistWrapMode.IfRepeating);  //1: FileSkip
        }

        #endregion

        /// <summary>
        /// Manual Next and Previous, and their CanExecute checks, always wrap. Next on the last
        /// item therefore goes to the first whatever the repeat mode, unlike automatic advance.
        /// </summary>
        private const PlaylistWrapMode playlistPlaybackWrapMode = PlaylistWrapMode.Always;

        /// <summary>
        /// When true, the next current-item change reaches the base handler only, starts nothing,
        /// and clears the flag.
        /// </summary>
        private bool ignorePlayItem;
        /// <summary>
        /// These re-entry guards make Next and Previous return at once while a skip in the same
        /// direction is still running.
        /// </summary>
        private bool isSkipNext=false;
        private bool isSkipPrevious=false;
        private readonly PlaylistController playlistController = new PlaylistController();

        #region Controls

        /// <summary>
        /// Determines whether <see cref="NextCommand"/> can be executed.
        /// </summary>
        protected override bool CanExecuteNext()
        {
            // Skipping stays enabled in the error state, so the user can move off an item that
            // failed to play.
            return (IsPlaying || IsInErrorState) && playlistController.CanSkip(1, playlistPlaybackWrapMode);
        }

        /// <summary>
        /// Determines whether <see cref="PreviousCommand"/> can be executed.
        /// </summary>
        protected override bool CanExecutePrevious()
        {
            return (IsPlaying || IsInErrorState) && playlistController.CanSkip(-1, playlistPlaybackWrapMode);
        }

        /// <summary>
        /// Plays the next item in the playlist.
        /// </summary>
        public override void Next()
        {
            // Next is also ignored while the player is in the Pausing state.
            if (isSkipNext || MediaPlayer.State == MediaPlayerState.Pausing)
                return;//Next or Prev button  could be hit continuously. Prevent other Seeking operation when previous one is still processing.

            isSkipNext = true;
            RepeatType = Helper.RepeatType.Off;// On file jump, repeat setting reset to Off
            MediaPlayer.Stop();//DVDPlayer sometimes will reset to LastPlayMode on Stop while playback, such as On file jump.
            // A thread cannot finish while joining itself, so this always waits the full second on
            // the calling thread before the skip.
            Thread.CurrentThread.Join(1000);// Otherwise, the tray jummp from dragging the tray to play next video won't work due to timing issue.
            playlistController.Skip(1, playlistPlaybackWrapMode);  //1: FileSkip,
            isSkipNext = false;// DVD Player if you click main menu or skip back hole GUI is Frozen -> Be free to touch Next or Prev button while playback.
        }


        /// <summary>
        /// ToggleHDR is true only while the current item is restarted, so anything that reads it
        /// during that Play call sees the toggle request. Afterwards it is false again.
        /// </summary>
        public void ChangeHDRPlay()
        {
            MediaPlayer.Stop();//DVDPlayer sometimes will reset to LastPlayMode on Stop while playback, such as On file jump.
            ToggleHDR = true;
            Play(CurrentItem);
            ToggleHDR = false;
        }

        /// <summary>
        /// Plays the previous item in the playlist.
        /// </summary>
        public override void Previous()
        {
            // This mirrors Next: the same Pausing check, repeat reset, stop and one-second wait,
            // but it skips by -1.
            if (isSkipPrevious || MediaPlayer.State == MediaPlayerState.Pausing)
                return;//Next or Prev button  could be hit continuously. Prevent other Seeking operation when previous one is still processing.

            isSkipPrevious = true;


            RepeatType = Helper.RepeatType.Off;// On file jump, repeat setting reset to Off
            MediaPlayer.Stop();//DVDPlayer sometimes will reset to LastPlayMode on Stop while playback, such as On file jump.
            Thread.CurrentThread.Join(1000);// Otherwise, the tray jummp from dragging the tray to play next video won't work due to timing issue.
            playlistController.Skip(-1, playlistPlaybackWrapMode);
            isSkipPrevious = false;//Next or Prev button  could be hit continuously. Prevent other Seeking operation when previous one is still processing.
        }

        /// <summary>
        /// Default behavior to handle this property changed message. Update the repeat hint to MediaPlayer.
        /// </summary>
        public override void RepeatModeChanged()
        {
            // The shuffle flag picks the mode family and RepeatMode picks the variant. For
            // example, shuffle on with All sends "SHUFFLE_REPEAT_ALL", and shuffle off with
            // SingleFile sends "REPEAT_ONE". A RepeatMode outside these three cases sends nothing.
            if (IsShuffleActive)
            {
                switch (RepeatMode)
                {
                    case PlaylistRepeatMode.None:
                        this.MediaPlayer.SetPlayMode("SHUFFLE_NORMAL");
                        break;
                    case PlaylistRepeatMode.SingleFile:
                        this.MediaPlayer.SetPlayMode("SHUFFLE_REPEAT_ONE");
                        break;
                    case PlaylistRepeatMode.All:
                        this.MediaPlayer.SetPlayMode("SHUFFLE_REPEAT_ALL");
                        break;
                }
            }
            else
            {
                switch (RepeatMode)
                {
                    case PlaylistRepeatMode.None:
                        this.MediaPlayer.SetPlayMode("NORMAL");
                        break;
                    case PlaylistRepeatMode.SingleFile:
                        this.MediaPlayer.SetPlayMode("REPEAT_ONE");
                        break;
                    case PlaylistRepeatMode.All:
                        this.MediaPlayer.SetPlayMode("REPEAT_ALL");
                        break;
                }
            }
        }
        

        #endregion

        #region Events

        /// <summary>
        /// Raised when the current item has changed.
        /// </summary>
        protected override void OnCurrentItemChanged(IUIMediaItem oldValue, IUIMediaItem newValue)
        {
            // The base handler always runs first, even when playback start is suppressed below.
            base.OnCurrentItemChanged(oldValue, newValue);

            if (this.ignorePlayItem)
            {
                this.ignorePlayItem = false;
                return;
            }

            if (newValue != null)
            {
                // If the new item has the same Uri as the old one, nothing is restarted. This
                // covers a re-selection of the same file.
                if (oldValue != null && oldValue.Uri == newValue.Uri)
                    return;

                // Width, height, frame rate and bit rate all go to the HDR support check as zero.
                // The metadata is a default-constructed struct handed to the player.
                uint outWidth = 0;
                uint outHeight = 0;
                uint outFPS = 0;
                uint outBitRate = 0;
                NeMF.HDRMetaData outMetaData = new NeMF.HDRMetaData();
                if (IsPausedAtPlay)
                {
                    // The HDR flag survives only if the file's audio is supported. Any exception
                    // from the checks also turns HDR off and logs the message. The
                    // hardware-decoding result is stored whether or not HDR survives.
                    if (IsHDRVideo)
                    {
                        try
                        {
                            IsSupportHDRHardwareDecoding = HDRPlaybackThread.Instance.CheckHDRSupported(outWidth, outHeight, outFPS, outBitRate);
                            if (!HDRPlaybackThread.Instance.IsAudioSupported(newValue.Uri.LocalPath))
                                IsHDRVideo = false;
                        }
                        catch (Exception ex)
                        {
                            IsHDRVideo = false;
                            MHStackTrace.Instance.TraceMessage(ex.Message);
                        }
                    }

                    // The two calls differ only in the HDR argument. It is true only when the file
                    // is HDR and HDR playback is requested.
                    if (IsHDRVideo && IsPlayHDR)
                        MediaPlayer.Play(newValue.Uri, TimeSpan.Zero, true, newValue.PostProcessingRotation, false, false, false, outMetaData, true, IsPlaybackWithSuperResolution);
                    else
                        MediaPlayer.Play(newValue.Uri, TimeSpan.Zero, true, newValue.PostProcessingRotation, false, false, false, outMetaData, false, IsPlaybackWithSuperResolution);

                    // The flag is cleared so that later item changes take the normal playlist
                    // path.
                    IsPausedAtPlay = false;
                }
                else
                {
                    // On the normal path the player first gets the whole list in view order, with
                    // the current index. Then the play mode is refreshed, and only after that is
                    // the new item started. PlaylistController is never null, because it returns a
                    // readonly field that is always initialized.
                    if (this.PlaylistController != null)
                    {
                        if (this.PlaylistController.CollectionView != null)
                        {
                            // OfType silently drops entries that are not IUIMediaItem before the
                            // list is sent.
                            var items = this.PlaylistController.CollectionView.OfType<IUIMediaItem>();
                            var list = new List<IUIMediaItem>();
                            foreach (var item in items)
                                list.Add(item);
                            this.MediaPlayer.SetPlaylist(list,this.PlaylistController.CurrentItemIndex);
                        }
                        this.RepeatModeChanged();
                    }             
                    this.Play(newValue);
                }
            }
            else
            {
                // A null new item stops playback only when the playlist has become empty and the
                // window is still open. base.Stop is called so this class's Stop does not clear
                // the playlist again from inside a current-item change.
                if (this.playlistController.ItemCount == 0 && this.MediaPlayerState != MediaPlayerState.WindowClosed)
                {
                    // If the item has been removed from playlist the playback should be stop.
                    // win dvd player freeze until you close the player and reopen it. 
                    //I found the problem, The playback issue raised by calling StopPlayback() OnItemFinished
                    //IsTerminated is set to true in the base.Stop() and base OnItemFinished will checkout IsTerinated and Skip the Stop() Calling
                    base.Stop();

                }
            }
        }

        /// <summary>
        /// Raised when the current item has finished.
        /// </summary>
        protected override void OnItemFinished()
        {
            // The base handler runs first. Nothing happens here when no item is current.
            base.OnItemFinished();

            if (CurrentItem != null)
            {
                // Automatic advance needs three things: the auto-play setting on, no termination
                // and no error state. It starts after a fixed one-second wait on the calling
                // thread.
                if (Properties.CommonSettings.Instance.IsAutoPlayNextFile && !this.IsTerminated && !this.IsInErrorState)
                {
                    Thread.CurrentThread.Join(1000);// The back to main menu while playing does not work.

                    // When the last item in playlist has finished immediately continue with the next one.
                    if (!this.PlayNextItem())
                    {
                        // This is reached when the skip reports no next item. For example, the
                        // third of three items finishes with repeat off.
                        this.OnLastItemFinished();
                    }
                }
                else
                {
                    // Otherwise forget the playlist
                    playlistController.PlayItems(null, null, null);//Set empty playlist, if the last item is skip by manual, next hit 'Play' will check the playlist is empty then starts new playback
                    // The event is raised on this path too, after the playlist is cleared, whether
                    // the cause is auto-play being off, termination or an error state.
                    this.OnLastItemFinished();
                }
            }
        }

        protected override void OnDurationChanged()
        {
            base.OnDurationChanged();
        }

        private void OnLastItemFinished()
        {
            // With no subscribers, nothing happens.
            if (LastItemFinished != null)
                LastItemFinished(this, EventArgs.Empty);
        }

        /// <summary>
        /// This does nothing before the failure is propagated, and it does not call the base
        /// version.
        /// </summary>
        protected override void OnPlaybackFailedPrePropagate(PlaybackFailedEventArgs playbackErrorEvent)
        {
           
        }

        /// <summary>
        /// Raised when a playback failed. Gives implementers an opportunity to overwrite the default behavior.
        /// Subclass may override this method to gain extra capacity for playback exception handling steps.
        /// Note that for network hiccups playback may be continued.
        /// </summary>
        /// <param name="playbackErrorEvent">An instance of <see cref="PlaybackFailedEventArgs"/> holding the data of the event.</param>
        protected override void OnPlaybackFailedPostPropagate(PlaybackFailedEventArgs playbackErrorEvent)
        {
            // A null event argument throws ArgumentNullException. Only playback-start errors are
            // handled after that, and other failures pass through untouched.
            if(playbackErrorEvent == null)
                throw new ArgumentNullException("playbackErrorEvent");

            if(playbackErrorEvent.IsPlaybackStartError)
            {
                Trace.TraceInformation("Received playback start error");

                IList playlistItems = this.PlaylistController.Items;
                IEnumerable<IUIMediaItem> items = null;
                if(playlistItems != null)
                {
                    // Cast is lazy, so an entry that is not an IUIMediaItem throws
                    // InvalidCastException when Any or Where enumerates it.
                    items = playlistItems.Cast<IUIMediaItem>();
                }

                // With single-file repeat, or with no playlist, a start error triggers neither a
                // skip nor a stop from here.
                if(this.PlaylistController != null && this.PlaylistController.RepeatMode != PlaylistRepeatMode.SingleFile && items != null)
                {
                    // If at least one item has no error, the controller skips forward. For
                    // example, with items [Error, NoError, Error] and the first failing, it moves
                    // on. If the skip finds no next item, playback stops.
                    bool anyItemOk = items.Any(item=>item.ErrorState==ErrorState.NoError);
                    if (anyItemOk)
                    {
                        Trace.TraceInformation("Will skip to next item.");

                        if(!PlayNextItem())
                        {
                            Trace.TraceInformation("There are no more items in the playlist to play.");
                            // The stop command is queued on the dispatcher, so it runs after this
                            // failure handler has returned, not during it.
                            Dispatcher.BeginInvoke(new Action(() => StopCommand.Execute(null)));
                        }

                    }
                    else
                    {
                        int noError = items.Where(item => item.ErrorState == ErrorState.NoError).Count();
                        Trace.TraceInformation("Out of {0} items {1} are broken in the playlist, stop the playback.", playlistItems.Count,noError);
                        Trace.TraceInformation("RepeatMode= {0}.", this.PlaylistController.RepeatMode);
                        // When every item is broken, the same queued stop ends playback. The count
                        // logged above is the number of items without an error.
                        Dispatcher.BeginInvoke(new Action(() => StopCommand.Execute(null)));
                    }
                }
            }

        }

        #endregion
    }
}

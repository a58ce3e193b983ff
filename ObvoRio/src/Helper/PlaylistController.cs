/*
 * Keeps the playlist of a PlaylistPlaybackController: the items, the view they are shown in, the
 * current item, shuffle and repeat. The controller binds IsPlaying, CurrentItem, IsShuffleActive
 * and RepeatMode two-way, so a new current item set here starts its playback there.
 * Skip moves through the play order: the view's order, or with shuffle a random order that begins
 * with the item current when shuffle was turned on. Past either end it wraps for
 * PlaylistWrapMode.Always, for IfRepeating only when the whole list repeats; IfRepeating with
 * single-file repeat plays the current item again. Landing on the current item again restarts it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ObvoRio.Models;
using ObvoRio.ViewModels;

namespace ObvoRio.Helper
{
    public class PlaylistController : ModelBase
    {
        private static readonly Random random = new Random();

        private bool isPlaying;
        private IUIMediaItem currentItem;
        private bool isShuffleActive;
        private PlaylistRepeatMode repeatMode;
        private List<object> shuffleOrder = new List<object>();

        public bool IsPlaying
        {
            get { return isPlaying; }
            set
            {
                if (isPlaying != value)
                {
                    isPlaying = value;
                    NotifyPropertyChanged("IsPlaying");
                }
            }
        }

        public IUIMediaItem CurrentItem
        {
            get { return currentItem; }
            set
            {
                if (currentItem != value)
                {
                    currentItem = value;
                    NotifyPropertyChanged("CurrentItem");
                    NotifyPropertyChanged("CurrentItemIndex");
                }
            }
        }

        public bool IsShuffleActive
        {
            get { return isShuffleActive; }
            set
            {
                if (isShuffleActive != value)
                {
                    isShuffleActive = value;
                    BuildShuffleOrder();
                    NotifyPropertyChanged("IsShuffleActive");
                }
            }
        }

        public PlaylistRepeatMode RepeatMode
        {
            get { return repeatMode; }
            set
            {
                if (repeatMode != value)
                {
                    repeatMode = value;
                    NotifyPropertyChanged("RepeatMode");
                }
            }
        }

        /// <summary>
        /// The items of the playlist; null when there is none.
        /// </summary>
        public IList Items { get; private set; }

        /// <summary>
        /// The view the items were handed over in; null when they came as a plain list.
        /// </summary>
        public ICollectionView CollectionView { get; private set; }

        public int ItemCount
        {
            get { return Items == null ? 0 : Items.Count; }
        }

        /// <summary>
        /// The position of the current item in the view's order; -1 without one.
        /// </summary>
        public int CurrentItemIndex
        {
            get { return currentItem == null ? -1 : ViewOrder().IndexOf(currentItem); }
        }

        /// <summary>
        /// Takes a new playlist and its current item; nulls clear the playlist.
        /// </summary>
        public void PlayItems(ICollectionView collectionView, IList items, object current)
        {
            Items = items;
            CollectionView = collectionView;
            NotifyPropertyChanged("Items");
            NotifyPropertyChanged("CollectionView");
            NotifyPropertyChanged("ItemCount");
            CurrentItem = current as IUIMediaItem;
            BuildShuffleOrder();
        }

        /// <summary>
        /// Whether <see cref="Skip"/> would find an item.
        /// </summary>
        public bool CanSkip(int offset, PlaylistWrapMode wrapMode)
        {
            return FindSkipTarget(offset, wrapMode) != null;
        }

        /// <summary>
        /// Makes the item <paramref name="offset"/> places on in the play order the current one.
        /// </summary>
        /// <returns>false when there is no such item.</returns>
        public bool Skip(int offset, PlaylistWrapMode wrapMode)
        {
            IUIMediaItem target = FindSkipTarget(offset, wrapMode);
            if (target == null)
            {
                return false;
            }

            if (target == currentItem)
            {
                // Setting the same item changes nothing; clearing it first starts it again.
                CurrentItem = null;
            }
            CurrentItem = target;
            return true;
        }

        private IUIMediaItem FindSkipTarget(int offset, PlaylistWrapMode wrapMode)
        {
            List<object> order = PlayOrder();
            int count = order.Count;
            if (count == 0)
            {
                return null;
            }

            if (wrapMode == PlaylistWrapMode.IfRepeating && repeatMode == PlaylistRepeatMode.SingleFile && currentItem != null)
            {
                return currentItem;
            }

            int index = currentItem == null ? -1 : order.IndexOf(currentItem);
            int target = index < 0 ? (offset > 0 ? offset - 1 : count + offset) : index + offset;
            if (target < 0 || target >= count)
            {
                bool wraps = wrapMode == PlaylistWrapMode.Always ||
                             (wrapMode == PlaylistWrapMode.IfRepeating && repeatMode == PlaylistRepeatMode.All);
                if (!wraps)
                {
                    return null;
                }
                target = ((target % count) + count) % count;
            }
            return order[target] as IUIMediaItem;
        }

        private List<object> ViewOrder()
        {
            IEnumerable source = (IEnumerable)CollectionView ?? Items;
            return source == null ? new List<object>() : source.Cast<object>().ToList();
        }

        private List<object> PlayOrder()
        {
            return isShuffleActive ? shuffleOrder : ViewOrder();
        }

        private void BuildShuffleOrder()
        {
            List<object> rest = ViewOrder();
            var order = new List<object>();
            if (currentItem != null && rest.Remove(currentItem))
            {
                order.Add(currentItem);
            }
            while (rest.Count > 0)
            {
                int i = random.Next(rest.Count);
                order.Add(rest[i]);
                rest.RemoveAt(i);
            }
            shuffleOrder = order;
        }
    }
}

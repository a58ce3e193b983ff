/*
 * Mirrors an observable source list as a read-only list of converted items at matching positions.
 * The constructor fills the inner list from the source's current items, then subscribes to the
 * source's change events. Each later edit is replayed by index onto the protected Items list,
 * which raises this wrapper's own notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace EvdaZa {
	public class ObservableWrappedCollection<TSource, TTarget> : ReadOnlyObservableCollection<TTarget> {
		private readonly ObservableCollection<TSource> sourceCollection;
		private readonly Func<TSource, TTarget> itemGenerator;
		
		public ObservableWrappedCollection(ObservableCollection<TSource> sourceCollection, Func<TSource, TTarget> itemGenerator) : base(new ObservableCollection<TTarget>()) {
			if(sourceCollection == null) {
				throw new ArgumentNullException("sourceCollection");
			}
			if(itemGenerator == null) {
				throw new ArgumentNullException("itemGenerator");
			}
			this.sourceCollection = sourceCollection;
			this.itemGenerator = itemGenerator;
			foreach(TSource item in sourceCollection) {
				Items.Add(itemGenerator.Invoke(item));
			}
			this.sourceCollection.CollectionChanged += sourceItems_CollectionChanged;
		}

		private void sourceItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			switch(e.Action) {
				case NotifyCollectionChangedAction.Add:
					// New items go in at consecutive positions, so two items at NewStartingIndex 2
					// land at 2 and 3 in their original order.
					var index = e.NewStartingIndex;
					foreach(var item in e.NewItems) {
						Items.Insert(index++, itemGenerator.Invoke((TSource)item));
					}
					break;
				case NotifyCollectionChangedAction.Move:
					// Removing at the same index again and again lifts out a contiguous block, and
					// inserting at NewStartingIndex then matches a remove-then-insert move: moving
					// a from 0 to 2 in a,b,c gives b,c,a.
					var m = e.OldStartingIndex;
					var movedItems = new List<TTarget>();
					for(var n = 0; n < e.OldItems.Count; n++) {
						movedItems.Add(Items[m]);
						Items.RemoveAt(m);
					}
					var target = e.NewStartingIndex;
					foreach(var moved in movedItems) {
						Items.Insert(target++, moved);
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					var j = e.OldStartingIndex;
					foreach(var item in e.OldItems) {
						Items.RemoveAt(j);
					}
					break;
				case NotifyCollectionChangedAction.Replace:
					var k = e.OldStartingIndex;
					foreach(var item in e.OldItems) {
						Items.RemoveAt(k);
					}
					foreach(var item in e.NewItems) {
						Items.Insert(k++, itemGenerator.Invoke((TSource)item));
					}
					break;
				// Reset carries no item lists, so the whole inner list is rebuilt from the source,
				// calling the generator again for every item.
				case NotifyCollectionChangedAction.Reset:
					Items.Clear();
					foreach(var item in sourceCollection) {
						Items.Add(itemGenerator.Invoke(item));
					}
					break;
			}
		}
	}
}

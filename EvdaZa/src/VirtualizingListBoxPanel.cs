using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using EvdaZa.Extensions;

namespace EvdaZa
{
	public abstract class VirtualizingListBoxPanel : VirtualizingPanelBase, IScrollInfo, IScrollAnimation
	{
		private bool? isTextSearchEnabled;
		private bool isScrollAnimationEnabled;
		private bool? isVerticalScrollBarVisibilityAuto;

		private readonly Storyboard scrollStoryboard = new Storyboard();
		private readonly DoubleAnimation horizontalOffsetAnimation = new DoubleAnimation();
		private readonly DoubleAnimation verticalOffsetAnimation = new DoubleAnimation();

		public static readonly DependencyProperty FocusedItemIndexProperty = DependencyProperty.Register(
			nameof(FocusedItemIndex), typeof(int),
			typeof(VirtualizingListBoxPanel), new FrameworkPropertyMetadata(-1, FocusedItemIndex_Changed));

		public static readonly DependencyProperty IsZoomingProperty = DependencyProperty.Register(
			nameof(IsZooming), typeof(bool),
			typeof(VirtualizingListBoxPanel), new FrameworkPropertyMetadata(false, (sender, e) => (sender as VirtualizingListBoxPanel).OnIsZoomingChanged()));

		public static readonly DependencyProperty RestrictContextMenuToItemsProperty = DependencyProperty.RegisterAttached(
			"RestrictContextMenuToItems", typeof(bool),
			typeof(VirtualizingListBoxPanel), new FrameworkPropertyMetadata(true));

		public static readonly DependencyProperty IsContextMenuAllowedProperty =
			DependencyProperty.RegisterAttached("IsContextMenuAllowed", typeof(bool),
				typeof(VirtualizingListBoxPanel), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

		public static readonly DependencyProperty AnimatedHorizontalOffsetProperty = DependencyProperty.Register(
			nameof(AnimatedHorizontalOffset), typeof(double), typeof(VirtualizingListBoxPanel),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		public static readonly DependencyProperty AnimatedVerticalOffsetProperty = DependencyProperty.Register(
			nameof(AnimatedVerticalOffset), typeof(double), typeof(VirtualizingListBoxPanel),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		private static KeyConverter keyConverter = new KeyConverter();

		private static readonly Duration animationDuration = TimeSpan.FromMilliseconds(300);


		protected VirtualizingListBoxPanel()
		{
			UseScrollAnimation = true;
			Loaded += self_Loaded;
			Unloaded += self_Unloaded;
			startSearchTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(StartSearchDelay),
				DispatcherPriority.Background, StartSearchTimer_Tick, Dispatcher) {
				IsEnabled = false
			};
		}

		/// <summary>
		/// The ListBox that contains the items.
		/// </summary>
		protected ListBox ItemsOwner
		{
			get;
			private set;
		}

		/// <summary>
		/// Animate scroll transitions.
		/// </summary>
		public bool IsScrollAnimationEnabled
		{
			get { return isScrollAnimationEnabled; }
			set { isScrollAnimationEnabled = value; }
		}

		public bool UseScrollAnimation
		{
			get;
			set;
		}
		
		public int FocusedItemIndex
		{
			get { return (int)GetValue(FocusedItemIndexProperty); }
			set { SetValue(FocusedItemIndexProperty, value); }
		}

		public bool IsZooming
		{
			get { return (bool)GetValue(IsZoomingProperty); }
			set { SetValue(IsZoomingProperty, value); }
		}

		public static bool GetRestrictContextMenuToItems(DependencyObject obj)
		{
			if (obj == null)
				throw new ArgumentNullException(nameof(obj));

			return (bool)obj.GetValue(RestrictContextMenuToItemsProperty);
		}

		public static void SetRestrictContextMenuToItems(DependencyObject obj, bool value)
		{
			if (obj == null)
				throw new ArgumentNullException(nameof(obj));

			obj.SetValue(RestrictContextMenuToItemsProperty, value);
		}

		public static bool GetIsContextMenuAllowed(DependencyObject obj)
		{
			if (obj == null)
				throw new ArgumentNullException(nameof(obj));
			
			return (bool)obj.GetValue(IsContextMenuAllowedProperty);
		}

		public static void SetIsContextMenuAllowed(DependencyObject obj, bool value)
		{
			if (obj == null)
				throw new ArgumentNullException(nameof(obj));

			obj.SetValue(IsContextMenuAllowedProperty, value);
		}

		private void self_Loaded(object sender, RoutedEventArgs e)
		{
			OnLoaded();
		}

		private void self_Unloaded(object sender, RoutedEventArgs e)
		{
			OnUnloaded();
		}

		/// <summary>
		/// The SelectedIndex will not be updated to the Item of the ListBoxItem on MouseLeftButtonDown.
		/// The container will be first focused and not selected to prevent dragging the panel when starting to resize.
		/// </summary>
		private void ItemsOwner_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			var originalSource = e.OriginalSource as DependencyObject;
			if (originalSource == null)
				return;

			var itemContainer = originalSource.TryFindSelfOrAncestor<ListBoxItem>();
			if (itemContainer == null)
			{
				if (!ItemsOwner.IsKeyboardFocusWithin)
					ItemsOwner.Focus();
				return;
			}

			if (originalSource.TryFindSelfOrAncestor<TextBoxBase>() != null)
			{
				if (!itemContainer.IsKeyboardFocusWithin)
				{
					Dispatcher.BeginInvoke(new Action(() => { itemContainer.Focus(); }));
				}
				return;
			}

			if (!itemContainer.IsKeyboardFocusWithin)
				itemContainer.Focus();

			if (originalSource.TryFindSelfOrAncestor<ButtonBase>() != null)
				return;

			var item = GetItemFromContainer(itemContainer);
			if (item == null)
			{
				Trace.TraceError("Fatal: The item for the container was not found.");
				return;
			}

			ListBox owner = ItemsOwner;
			if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0 && e.RightButton != MouseButtonState.Pressed)
			{
				ExtendSelection(item);
			}
			else if (owner.SelectionMode != SelectionMode.Single && (Keyboard.Modifiers & ModifierKeys.Control) != 0
				&& e.RightButton.Equals(MouseButtonState.Released))
			{
				if (owner.SelectedItems.Contains(item))
					owner.SelectedItems.Remove(item);
				else
					owner.SelectedItems.Add(item);
			}
			else
			{
				if (e.RightButton.Equals(MouseButtonState.Pressed) && owner.SelectedItems.Contains(item))
					Trace.TraceInformation("Right mouse button pressed in a selected item");
				return;
			}

			e.Handled = true;
		}

		private void ItemsOwner_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			var originalSource = e.OriginalSource as DependencyObject;
			if (originalSource == null)
				return;

			if (originalSource.TryFindSelfOrAncestor<TextBoxBase>() != null)
				return;

			ListBox listBox = ItemsOwner;
			if (listBox.Items.Count == 0)
				return;

			switch (e.Key)
			{
				case Key.Prior:
				case Key.Next:
				case Key.Left:
				case Key.Up:
				case Key.Right:
				case Key.Down:
					KeyboardSelection(GetTargetIndexForKeyNavigation(e.Key));
					e.Handled = true;
					break;
				case Key.Home:
					KeyboardSelection(0);
					e.Handled = true;
					break;
				case Key.End:
					KeyboardSelection(listBox.Items.Count - 1);
					e.Handled = true;
					break;
			}
			
			if (e.Handled)
			{
				Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
				{
					if (!ItemsOwner.IsKeyboardFocusWithin)
					{
						ItemsOwner.Focus();
					}
				}));
			}
		}

		private void ItemsOwner_ContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			DependencyObject originalSource = e.OriginalSource as FrameworkElement;
			if (originalSource == null)
				originalSource = e.OriginalSource as DependencyObject;
			
			if (ItemsOwner.SelectedIndex != -1)
			{
				if (originalSource.TryFindSelfOrAncestor<ListBoxItem>() != null)
					return;

				if (GetIsContextMenuAllowed(originalSource))
					return;
			}
			e.Handled = true;
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);

			this.ItemsOwner = (ListBox)System.Windows.Controls.ItemsControl.GetItemsOwner(this);

			horizontalOffsetAnimation.Duration = animationDuration;
			horizontalOffsetAnimation.FillBehavior = FillBehavior.HoldEnd;
			Storyboard.SetTargetProperty(horizontalOffsetAnimation, new PropertyPath(AnimatedHorizontalOffsetProperty));

			verticalOffsetAnimation.Duration = animationDuration;
			verticalOffsetAnimation.FillBehavior = FillBehavior.HoldEnd;
			Storyboard.SetTargetProperty(verticalOffsetAnimation, new PropertyPath(AnimatedVerticalOffsetProperty));

			scrollStoryboard.Children.Add(horizontalOffsetAnimation);
			scrollStoryboard.Children.Add(verticalOffsetAnimation);
			scrollStoryboard.Completed += scrollStoryboard_Completed;
		}

		protected virtual void OnLoaded()
		{
			this.ItemsOwner = (ListBox)System.Windows.Controls.ItemsControl.GetItemsOwner(this);

			if (!this.isTextSearchEnabled.HasValue)
				this.isTextSearchEnabled = this.ItemsOwner.IsTextSearchEnabled;
			this.ItemsOwner.IsTextSearchEnabled = false;

			this.scrollStoryboard.Completed -= this.scrollStoryboard_Completed;
			this.scrollStoryboard.Completed += this.scrollStoryboard_Completed;

			this.ItemsOwner.GotKeyboardFocus += ItemsOwner_GotKeyboardFocus;
			this.ItemsOwner.PreviewMouseDown += ItemsOwner_PreviewMouseDown;
			this.ItemsOwner.PreviewKeyDown += ItemsOwner_PreviewKeyDown;
			this.ItemsOwner.KeyDown += ItemsOwner_KeyDown;
			this.ItemsOwner.SelectionChanged += ItemsOwner_SelectionChanged;
			this.ItemsOwner.IsKeyboardFocusWithinChanged += ItemsOwner_IsKeyboardFocusWithinChanged;
			if (GetRestrictContextMenuToItems(ItemsOwner))
			{
				this.ItemsOwner.ContextMenuOpening += ItemsOwner_ContextMenuOpening;
			}

			if (this.FocusedItemIndex >= 0 && this.ItemsOwner.SelectedIndex == -1)
			{
				this.ItemsOwner.SelectedIndex = this.FocusedItemIndex;
			}
			else if (this.FocusedItemIndex != this.ItemsOwner.SelectedIndex)
			{
				this.FocusedItemIndex = this.ItemsOwner.SelectedIndex;
			}

			if (this.FocusedItemIndex >= 0)
			{
				this.BringIndexToTopView(this.FocusedItemIndex);
			}

			this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
			{
				if (!FocusHelper.IsKeyboardFocusValid)
					this.ItemsOwner.Focus();
				this.isScrollAnimationEnabled = true;
			}));

			if (this.ScrollOwner != null && !this.isVerticalScrollBarVisibilityAuto.HasValue)
				this.isVerticalScrollBarVisibilityAuto = (this.ScrollOwner.VerticalScrollBarVisibility == ScrollBarVisibility.Auto);
		}

		protected virtual void OnUnloaded()
		{
			if (this.scrollStoryboard != null)
				this.scrollStoryboard.Completed -= this.scrollStoryboard_Completed;

			if (this.ItemsOwner != null)
			{
				this.ItemsOwner.GotKeyboardFocus -= ItemsOwner_GotKeyboardFocus;
				this.ItemsOwner.PreviewMouseDown -= ItemsOwner_PreviewMouseDown;
				this.ItemsOwner.PreviewKeyDown -= ItemsOwner_PreviewKeyDown;
				this.ItemsOwner.KeyDown -= ItemsOwner_KeyDown;
				this.ItemsOwner.SelectionChanged -= ItemsOwner_SelectionChanged;
				this.ItemsOwner.IsKeyboardFocusWithinChanged -= ItemsOwner_IsKeyboardFocusWithinChanged;
				this.ItemsOwner.ContextMenuOpening -= ItemsOwner_ContextMenuOpening;
			}

			IItemContainerGenerator generator = ItemContainerGenerator;
			if (generator != null)
				generator.RemoveAll();
			else
				Trace.TraceWarning("null ItemContainerGenerator when unloading VirtualizingListBoxPanel");
			RemoveInternalChildRange(0, InternalChildren.Count);
		} // OnUnloaded

		private void BringIndexToTopView(int index)
		{
			this.SetVerticalOffset(double.MaxValue);
			this.SetHorizontalOffset(double.MaxValue);
			this.BringIndexIntoView(index);
		}

		/// <summary>
		/// If the selection is done programmatically so that the MouseDown/KeyDown event handlers are not invoked,
		/// update the FocusedItemIndex property to the correct value in this event handler.
		/// Also make sure that the container of the item is brought into view.
		/// </summary>
		private void ItemsOwner_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (ItemsOwner.SelectedItems.Count == 0)
			{
				FocusedItemIndex = -1;
			}
			else if (ItemsOwner.SelectedItems.Count == 1)
			{
				FocusedItemIndex = ItemsOwner.Items.IndexOf(ItemsOwner.SelectedItem);
				BringIndexIntoView(FocusedItemIndex);
			}
		}

		/// <summary>
		/// Gets the index of the item to select by the pressed key.
		/// </summary>
		/// <param name="key">Pressed key.</param>
		/// <returns>Target index for navigation.</returns>
		protected abstract int GetTargetIndexForKeyNavigation(Key key);

		/// <summary>
		/// Performs keyboard navigation.
		/// </summary>
		/// <param name="targetIndex">Index of the target item.</param>
		private void KeyboardSelection(int targetIndex)
		{
			ListBox listBox = ItemsOwner;
			if (targetIndex < 0 || targetIndex >= listBox.Items.Count)
				return;

			object targetItem = listBox.Items[targetIndex];
			switch (Keyboard.Modifiers)
			{
				case ModifierKeys.None:
					listBox.SetSelectedItemRange(targetIndex, targetIndex);
					FocusedItemIndex = targetIndex;
					break;
				case ModifierKeys.Control:
					FocusedItemIndex = targetIndex;
					break;
				case ModifierKeys.Shift:
					ExtendSelection(targetItem);
					FocusedItemIndex = targetIndex;
					break;
				case ModifierKeys.Control | ModifierKeys.Shift:
					listBox.SelectedItems.Add(targetItem);
					FocusedItemIndex = targetIndex;
					break;
			}
		}

		/// <summary>
		/// Extends the selection from the start item to the item.
		/// </summary>
		/// <param name="item">Item where to end selection.</param>
		protected void ExtendSelection(object item)
		{
			if (ItemsOwner.SelectedItem != null && item != null)
			{
				SetSelectionRange(ItemsOwner.SelectedItem, item);
			}
			else
			{
				ItemsOwner.SelectedItem = item;
			}
		}

		/// <summary>
		/// Selects the range of items from the starting item to the end of the item.
		/// </summary>
		/// <param name="startItem">Starting item.</param>
		/// <param name="endItem">Ending item.</param>
		protected void SetSelectionRange(object startItem, object endItem)
		{
			ListBox itemsOwner = ItemsOwner;
			int startItemIndex = itemsOwner.Items.IndexOf(startItem);
			int endItemIndex = itemsOwner.Items.IndexOf(endItem);
			if (startItemIndex > endItemIndex)
			{
				itemsOwner.SetSelectedItemRange(endItemIndex, startItemIndex);
			}
			else
			{
				itemsOwner.SetSelectedItemRange(startItemIndex, endItemIndex);
			}
		}

		/// <summary>
		/// Gets the items for the item container.
		/// </summary>
		/// <param name="itemContainer">Item container.</param>
		/// <returns>Item.</returns>
		protected object GetItemFromContainer(ListBoxItem itemContainer)
		{
			return ((System.Windows.Controls.ItemContainerGenerator)ItemContainerGenerator).ItemFromContainer(itemContainer);
		}

		protected ListBoxItem GetContainerFromItem(object item)
		{
			return ((System.Windows.Controls.ItemContainerGenerator)ItemContainerGenerator).ContainerFromItem(item) as ListBoxItem;
		}

		protected ListBoxItem GetContainerFromIndex(int itemIndex)
		{
			if (itemIndex < 0 || itemIndex >= ItemsOwner.Items.Count)
				return null;

			return GetContainerFromItem(ItemsOwner.Items[itemIndex]);
		}

		/// <summary>
		/// Gets the index of the item from the container.
		/// </summary>
		/// <param name="itemContainer">Item container.</param>
		/// <returns>Item index if found, otherwise -1.</returns>
		protected int GetIndexFromContainer(ListBoxItem itemContainer)
		{
			if (itemContainer == null)
				throw new ArgumentNullException(nameof(itemContainer));

			return ItemsOwner.Items.IndexOf(itemContainer.DataContext);
		}

		/// <summary>
		/// Marks the keyboard focus event as handled when the panel itself receives focus.
		/// </summary>
		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			base.OnGotKeyboardFocus(e);
			if (e == null)
				throw new ArgumentNullException(nameof(e));

			if (e.NewFocus == this)
				e.Handled = true;
		}

		private void ItemsOwner_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue.Equals(true))
			{
				if (!this.ItemsOwner.IsKeyboardFocused)
				{
					var focusedItem = Keyboard.FocusedElement as ListBoxItem;
					if (focusedItem != null && this.GetIndexFromContainer(focusedItem) != this.FocusedItemIndex)
					{
						this.ItemsOwner.Focus();
					}
				}
			}
			else
			{
				if (!FocusHelper.IsKeyboardFocusValid)
				{
					Application app = Application.Current;
					if (app != null)
					{
						Window mainWindow = app.MainWindow;
						if (mainWindow != null && mainWindow.IsActive)
							this.ItemsOwner.Focus();
					}
				}
			}
		}

		private static void FocusedItemIndex_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			((VirtualizingListBoxPanel)sender).FocusedItemIndex_Changed((int)e.NewValue);
		}

		/// <summary>
		/// Brings the newly focused item into view and moves the keyboard focus to its container if needed.
		/// </summary>
		private void FocusedItemIndex_Changed(int newValue)
		{
			ListBox listBox = this.ItemsOwner;
			if (listBox != null)
			{
				this.BringIndexIntoView(newValue);
				if (listBox.IsKeyboardFocusWithin || !FocusHelper.IsKeyboardFocusValid)
					TryMoveFocusToItemContainer();
			}
		}

		/// <summary>
		/// When zooming starts, the scroll animation should be disabled.
		/// </summary>
		protected virtual void OnIsZoomingChanged()
		{
			if (IsZooming)
			{
				this.oldUseScrollAnimation = UseScrollAnimation;
				UseScrollAnimation = false;
			}
			else
			{
				UseScrollAnimation = oldUseScrollAnimation;
			}
		}

		/// <summary>
		/// Focuses the item at the focused item index if possible.
		/// </summary>
		private void TryMoveFocusToItemContainer()
		{
			ListBoxItem target = this.GetContainerFromIndex(this.FocusedItemIndex);
			if (target != null && target.IsLoaded)
				target.Focus();
		}

		/// <summary>
		/// The ListBox gets focus when the mouse pointer is clicked on a part of the ListBox that isn't an item (like the space 
		/// between two rows or the space below the lowest item). In this case the focus is moved to the focused item container.
		/// </summary>
		private void ItemsOwner_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (this.ItemsOwner == null)
				return;

			if (ItemsOwner.IsKeyboardFocused || e.NewFocus == ItemsOwner)
			{
				TryMoveFocusToItemContainer();
			}
			else
			{
				var newFocusElement = e.NewFocus as DependencyObject;
				if (newFocusElement != null)
				{
					var itemContainer = newFocusElement.TryFindSelfOrAncestor<ListBoxItem>();
					if (itemContainer != null)
					{
						FocusedItemIndex = GetIndexFromContainer(itemContainer);
					}
				}
			}
		}

		private void ItemsOwner_KeyDown(object sender, KeyEventArgs e)
		{
			var originalSource = e.OriginalSource as DependencyObject;
			if (originalSource == null)
				return;

			if (originalSource.TryFindSelfOrAncestor<TextBoxBase>() != null)
				return;

			if (this.isTextSearchEnabled.Value && Keyboard.Modifiers == ModifierKeys.None)
			{
				var keyString = KeyToString(e.Key);
				if (!string.IsNullOrEmpty(keyString))
				{
					searchString += keyString;
					startSearchTimer.Stop();
					startSearchTimer.Start();
					e.Handled = true;
				}
			}
		}

		private void StartSearchTimer_Tick(object source, EventArgs e)
		{
			this.startSearchTimer.Stop();
			if (!string.IsNullOrEmpty(this.searchString))
			{
				InternalTextSearch(this.searchString);
				this.searchString = string.Empty;

				this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
				{
					if (!this.ItemsOwner.IsKeyboardFocusWithin)
						this.ItemsOwner.Focus();
				}));
			}
		}

		private void InternalTextSearch(string keyString)
		{
			var listBox = this.ItemsOwner;
			var textPath = TextSearch.GetTextPath(listBox);
			var currentSelectedIndex = listBox.SelectedIndex;
			var itemCount = listBox.Items.Count;

			string tempKeyString = keyString;
			while (!string.IsNullOrEmpty(tempKeyString))
			{
				for (int i = 0; i < itemCount; i++)
				{
					int itemIndex = (currentSelectedIndex + 1 + i) % itemCount;
					var item = listBox.Items[itemIndex];
					var itemText = GetItemText(item, textPath);
					if (!string.IsNullOrEmpty(itemText) && itemText.StartsWith(tempKeyString, StringComparison.CurrentCultureIgnoreCase))
					{
						listBox.SelectedItem = item;
						Dispatcher.BeginInvoke(new Action(() => this.BringIndexIntoView(itemIndex)));
						return;
					}
				}
				tempKeyString = tempKeyString.Substring(0, tempKeyString.Count() - 1);
			}
		}

		private string GetItemText(object item)
		{
			return GetItemText(item, TextSearch.GetTextPath(this.ItemsOwner));
		}

		private static string GetItemText(object item, string textPath)
		{
			if (string.IsNullOrEmpty(textPath))
				return item.ToString();

			using (PropertyBinding<string> propertyBinding = new PropertyBinding<string>(item, textPath))
			{
				return propertyBinding.Value;
			}
		}

		private static string KeyToString(Key key)
		{
			switch (key)
			{
				case Key.NumPad0: return "0";
				case Key.NumPad1: return "1";
				case Key.NumPad2: return "2";
				case Key.NumPad3: return "3";
				case Key.NumPad4: return "4";
				case Key.NumPad5: return "5";
				case Key.NumPad6: return "6";
				case Key.NumPad7: return "7";
				case Key.NumPad8: return "8";
				case Key.NumPad9: return "9";
				default:
					string text = keyConverter.ConvertToString(key);
					return text.Length == 1 ? text : null;
			}
		}

		/// <summary>
		/// Gets the CollectionViewGroup index and the index inside the group.
		/// </summary>
		protected struct ItemGroupInfo
		{
			public int ItemIndex { get; set; }

			public int GroupIndex { get; set; }

			public int ItemIndexInGroup { get; set; }

			public int FirstItemIndexInGroup { get; set; }

			public int ItemsInGroup { get; set; }

			public int ItemsPerRow { get; set; }

			public int ItemColumn => ((ItemIndexInGroup) % ItemsPerRow);

			public int ItemRow => ((ItemIndexInGroup) / ItemsPerRow);

			public int RowCount => ((ItemsInGroup + ItemsPerRow - 1) / ItemsPerRow);
		}

		/// <summary>
		/// Gets the protected item size based on the item container.
		/// </summary>
		protected abstract Size ItemSize { get; }

		/// <summary>
		/// Gets the info about the item index. If the item is in a group the group and index in the group is reported.
		/// </summary>
		/// <param name="itemIndex">Item index.</param>
		/// <param name="itemsPerRow">Number of horizontal items.</param>
		/// <returns>Item group info.</returns>
		protected ItemGroupInfo GetItemGroupInfo(int itemIndex, int itemsPerRow)
		{
			int groupIndex = 0;
			int remainingItemsInGroup = itemIndex;
			foreach (CollectionViewGroup group in ItemsOwner.Items.Groups)
			{
				if (remainingItemsInGroup < group.ItemCount)
				{
					return new ItemGroupInfo
					{
						ItemIndex = itemIndex,
						GroupIndex = groupIndex,
						ItemIndexInGroup = remainingItemsInGroup,
						FirstItemIndexInGroup = itemIndex - remainingItemsInGroup,
						ItemsInGroup = group.ItemCount,
						ItemsPerRow = itemsPerRow
					};
				}
				groupIndex++;
				remainingItemsInGroup -= group.ItemCount;
			}
			return new ItemGroupInfo { ItemIndex = -1, GroupIndex = -1 };
		}

		protected void SetScrollBarVisibility(double availableHeight)
		{
			Dispatcher.BeginInvoke(new Action(() =>
			{
				if (this.ScrollOwner != null && this.isVerticalScrollBarVisibilityAuto.HasValue && this.isVerticalScrollBarVisibilityAuto.Value)
				{
					if (!this.CanHorizontallyScroll && this.ExtentHeight > availableHeight)
					{
						this.ScrollOwner.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
					}
					else
					{
						this.ScrollOwner.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
					}
				}
			}));
		}

		/// <summary>
		/// The delay in milliseconds before the text search starts.
		/// </summary>
		private const int StartSearchDelay = 500;

		/// <summary>
		/// The timer that starts the search if no key is pressed within the time limit.
		/// </summary>
		private DispatcherTimer startSearchTimer;

		/// <summary>
		/// The search string that contains the text to seach for in the ItemsControl.
		/// </summary>
		private string searchString;

		private bool oldUseScrollAnimation;

		public bool CanHorizontallyScroll
		{
			get;
			set;
		}

		public bool CanVerticallyScroll
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the panel's extent height, that is, the height of the virtualizable area containing all items.
		/// </summary>
		public double ExtentHeight
		{
			get;
			protected set;
		}

		/// <summary>
		/// Gets the panel's extent width, that is, the width of the virtualizable area containing all items.
		/// </summary>
		public double ExtentWidth
		{
			get;
			protected set;
		}

		public double HorizontalOffset
		{
			get { return horizontalOffsetAnimation.To.GetValueOrDefault(); }
		}

		public void LineDown()
		{
			MoveVerticalOffset(this.ItemSize.Height);
		}

		public void LineLeft()
		{
			MoveHorizontalOffset(-this.ItemSize.Width);
		}

		public void LineRight()
		{
			MoveHorizontalOffset(this.ItemSize.Width);
		}

		public void LineUp()
		{
			MoveVerticalOffset(-this.ItemSize.Height);
		}

		public Rect MakeVisible(Visual visual, Rect rectangle)
		{
			return Rect.Empty;
		}

		public void MouseWheelDown()
		{
			MoveVerticalOffset(this.ItemSize.Height * this.MouseWheelLineFactor);
		}

		protected abstract double MouseWheelLineFactor
		{
			get;
		}

		public void MouseWheelLeft()
		{
			MoveHorizontalOffset(-this.ItemSize.Width * this.MouseWheelLineFactor);
		}
		public void MouseWheelRight()
		{
			MoveHorizontalOffset(this.ItemSize.Width * this.MouseWheelLineFactor);
		}

		public void MouseWheelUp()
		{
			MoveVerticalOffset(-this.ItemSize.Height * this.MouseWheelLineFactor);
		}

		public void PageDown()
		{
			MoveVerticalOffset(this.ViewportHeight);
		}

		public void PageLeft()
		{
			MoveHorizontalOffset(-this.ViewportWidth);
		}

		public void PageRight()
		{
			MoveHorizontalOffset(this.ViewportWidth);
		}

		public void PageUp()
		{
			MoveVerticalOffset(-this.ViewportHeight);
		}

		public ScrollViewer ScrollOwner
		{
			get;
			set;
		}

		public void SetHorizontalOffset(double offset)
		{
			offset = CheckHorizontalOffset(offset);
			if (this.HorizontalOffset != offset)
			{
				if (Math.Abs(this.HorizontalOffset - offset) <= this.ActualWidth && this.isScrollAnimationEnabled && UseScrollAnimation)
				{
					horizontalOffsetAnimation.Duration = animationDuration;
				}
				else
				{
					horizontalOffsetAnimation.Duration = TimeSpan.Zero;
				}

				horizontalOffsetAnimation.To = offset;

				scrollStoryboard.Begin(this, HandoffBehavior.SnapshotAndReplace, true);
				IsScrollStoryboardRunning = true;
				if (ScrollOwner != null)
				{
					ScrollOwner.InvalidateScrollInfo();
				}
			}
		}

		public void SetVerticalOffset(double offset)
		{
			offset = CheckVerticalOffset(offset);
			if (this.VerticalOffset != offset)
			{
				if (Math.Abs(this.VerticalOffset - offset) <= this.ItemsOwner.ActualHeight && this.isScrollAnimationEnabled && UseScrollAnimation)
				{
					verticalOffsetAnimation.Duration = animationDuration;
				}
				else
				{
					verticalOffsetAnimation.Duration = TimeSpan.Zero;
				}

				verticalOffsetAnimation.To = offset;

				scrollStoryboard.Begin(this, HandoffBehavior.SnapshotAndReplace, true);
				IsScrollStoryboardRunning = true;
				if (ScrollOwner != null)
				{
					ScrollOwner.InvalidateScrollInfo();
				}
			}
		}

		public double VerticalOffset
		{
			get { return verticalOffsetAnimation.To.GetValueOrDefault(); }
		}

		public double ViewportHeight
		{
			get;
			protected set;
		}

		public double ViewportWidth
		{
			get;
			protected set;
		}
		protected double AnimatedHorizontalOffset
		{
			get { return (double)GetValue(AnimatedHorizontalOffsetProperty); }
		}

		protected double AnimatedVerticalOffset
		{
			get { return (double)GetValue(AnimatedVerticalOffsetProperty); }
		}

		protected bool IsScrollStoryboardRunning
		{
			get;
			private set;
		}

		protected void InvalidateScrollInfo()
		{
			if (ScrollOwner != null)
			{
				ScrollOwner.InvalidateScrollInfo();
			}
		}

		#region Private methods

		/// <summary>
		/// Marks the scroll animation as finished.
		/// </summary>
		private void scrollStoryboard_Completed(object sender, EventArgs e)
		{
			IsScrollStoryboardRunning = false;
			OnStoryboardCompleted();
		}

		protected virtual void OnStoryboardCompleted()
		{
			this.InvalidateScrollInfo();

			this.Dispatcher.BeginInvoke(new Action(() =>
			{
				// move focus back to the focused item container after scrolling
				if (this.ItemsOwner.IsKeyboardFocusWithin)
				{
					TryMoveFocusToItemContainer();
				}
			}));
		}

		/// <summary>
		/// Moves the vertical offset by the specified amount and updates the offset animation.
		/// </summary>
		/// <param name="delta">The amount to move the vertical offset.</param>
		private void MoveVerticalOffset(double delta)
		{
			SetVerticalOffset(this.VerticalOffset + delta);
		}

		/// <summary>
		/// Moves the horizontal offset by the specified amount and updates the offset animation
		/// </summary>
		/// <param name="delta">The amount to move the horizontal offset</param>
		private void MoveHorizontalOffset(double delta)
		{
			SetHorizontalOffset(this.HorizontalOffset + delta);
		}

		/// <summary>
		/// Checks the horizontal offset for invalid values: It's a bit of a hack to return a valid offset to keep the scrolling
		/// working freely, without pauses. Returning non existant offsets means that scrolling gets frozen when you move up or 
		/// left.
		/// </summary>
		/// <param name="offset">offset to check</param>
		/// <returns>valid offset</returns>
		private double CheckHorizontalOffset(double offset)
		{
			if (!this.CanHorizontallyScroll)
			{
				return 0;
			}

			if (offset < 0 || this.ViewportWidth >= this.ExtentWidth)
			{
				offset = 0;
			}
			else
			{
				if ((offset + this.ViewportWidth) >= this.ExtentWidth)
				{
					offset = this.ExtentWidth - this.ViewportWidth;
				}
			}

			return offset;
		}

		/// <summary>
		/// Checks the vertical offset for invalid values: It's a bit of a hack to return a valid offset to keep the scrolling
		/// working freely, without pauses. Returning non existant offsets means that scrolling gets frozen when you move up or 
		/// left.
		/// </summary>
		/// <param name="offset">offset to check</param>
		/// <returns>valid offset</returns>
		private double CheckVerticalOffset(double offset)
		{
			if (!this.CanVerticallyScroll)
			{
				return 0;
			}

			if (offset < 0 || this.ViewportHeight >= this.ExtentHeight)
			{
				offset = 0;
			}
			else
			{
				if ((offset + this.ViewportHeight) >= this.ExtentHeight)
				{
					offset = this.ExtentHeight - this.ViewportHeight;
				}
			}

			return offset;
		}

		#endregion Private methods.
	}
}

/*
 * Shows a text label that turns into an editable text box, entered by F2 on the nearest focusable
 * ancestor, Enter on the label, or a slow second click, and left by Enter, Escape, losing focus,
 * or a click or wheel elsewhere in the window. Every entry and exit goes through the IsEditing
 * dependency property: coercion refuses true when the control is disabled or editing is blocked,
 * and the change callback does all showing, committing, focus moves and window hooks. The ancestor
 * is found on Loaded and released on Unloaded, so editing by F2 or click needs the control to be
 * in a tree. With AllowInvalidFileNameChar false, typed input containing file-name-invalid
 * characters is undone.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Data;
using EvdaZa.Extensions;
using EvdaZa.Helper;

namespace EvdaZa.Controls
{
    public partial class InPlaceEditBox : UserControl
    {
        #region Globals
        #region Constants


        #endregion


        #region Defaults

        #endregion


        #region Delegates


        #endregion


        #region Statics
        /// <summary>
        /// Read once per process from NativeMethods.GetDoubleClickTime as milliseconds; it is both
        /// the wait before a single click counts as slow and the grace period after the ancestor
        /// gains focus.
        /// </summary>
        private static TimeSpan doubleClickTime = TimeSpan.FromMilliseconds(NativeMethods.GetDoubleClickTime());
        /// <summary>
        /// Two-way by default with LostFocus as the update trigger, so a plain binding receives the
        /// committed name without extra settings.
        /// </summary>
        private static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text",
                                                                                              typeof(string),
                                                                                              typeof(InPlaceEditBox),
                                                                                              new FrameworkPropertyMetadata(null)
                                                                                              {
                                                                                                  BindsTwoWayByDefault = true,
                                                                                                  DefaultUpdateSourceTrigger = UpdateSourceTrigger.LostFocus
                                                                                              });
        /// <summary>
        /// Set to Text every time editing ends, whether or not the text changed, giving consumers a
        /// value that moves only on commit.
        /// </summary>
        private static readonly DependencyProperty BindingToSourceTextProperty = DependencyProperty.Register("BindingToSourceText",
                                                                                                             typeof(string),
                                                                                                             typeof(InPlaceEditBox),
                                                                                                             new UIPropertyMetadata(string.Empty));


        /// <summary>
        /// Two-way so a bound view model sees edits start and stop; the coerce callback vetoes
        /// true, and the change callback drives the whole edit cycle.
        /// </summary>
        private static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register("IsEditing",
                                                                                                   typeof(bool),
                                                                                                   typeof(InPlaceEditBox),
                                                                                                   new FrameworkPropertyMetadata(new PropertyChangedCallback(IsEditing_Changed), new CoerceValueCallback(IsEditing_CoerceValue))
                                                                                                   {
                                                                                                       BindsTwoWayByDefault = true
                                                                                                   });
        private static readonly DependencyProperty IsEditingDisabledProperty = DependencyProperty.Register("IsEditingDisabled",
                                                                                                           typeof(bool),
                                                                                                           typeof(InPlaceEditBox),
                                                                                                           new UIPropertyMetadata(false));
        /// <summary>
        /// Defaults to true, so the file-name filter in textBox_TextChanged is off unless a
        /// consumer turns it off.
        /// </summary>
        private static readonly DependencyProperty AllowInvalidFileNameCharProperty = DependencyProperty.Register("AllowInvalidFileNameChar",
                                                                                                           typeof(bool),
                                                                                                           typeof(InPlaceEditBox),
                                                                                                           new UIPropertyMetadata(true));




        #endregion
        #endregion


        #region Events and Properties
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        public string BindingToSourceText
        {
            get { return (string)GetValue(BindingToSourceTextProperty); }
            set { SetValue(BindingToSourceTextProperty, value); }
        }
        public bool IsEditing
        {
            get { return (bool)GetValue(IsEditingProperty); }
            set { SetValue(IsEditingProperty, value); }
        }
        public bool IsEditingDisabled
        {
            get { return (bool)GetValue(IsEditingDisabledProperty); }
            set { SetValue(IsEditingDisabledProperty, value); }
        }
        public bool AllowInvalidFileNameChar
        {
            get { return (bool)GetValue(AllowInvalidFileNameCharProperty); }
            set { SetValue(AllowInvalidFileNameCharProperty, value); }
        }
        #endregion


        #region Constructors
        public InPlaceEditBox()
        {
            InitializeComponent();
        }
        #endregion


        #region UIElement overrides
        /// <summary>
        /// A click starts a delayed rename only when the ancestor already has focus, more than one
        /// double-click time has passed since it got focus, and no earlier click is still waiting.
        /// Example with a 500 ms double-click time: ancestor focused at 0 s, click at 2 s, the work
        /// item waits 500 ms, and if no double click arrived meanwhile it sets IsEditing on the UI
        /// thread. The first click that merely focuses the item never qualifies.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (focusableParent != null && focusableParent.IsFocused &&
                parentGotFocusTime + doubleClickTime < DateTime.Now &&
                !processingMouseLeftButtonDown)
            {
                processingMouseLeftButtonDown = true;
                mouseDoubleClicked = false;
                // Runs on a pool thread so the wait does not block input; the UI property is only
                // touched through Dispatcher.BeginInvoke.
                SimpleTaskThreadPool.QueueUserWorkItem(new Action(() =>
                {
                    // A false result from the wait ends the work item without starting an edit.
                    if (!SimpleTaskThreadPool.WaitTimeoutOrAppClosing((int)doubleClickTime.TotalMilliseconds))
                        return;

                    if (!mouseDoubleClicked)
                        SimpleTaskThreadPool.WaitDispatchOperationOrAppClosing(Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (!IsEditingDisabled)
                                IsEditing = true;
                            return;
                        })));

                    // Cleared after the dispatched edit has been awaited, so clicks during the
                    // wait cannot queue a second timer.
                    processingMouseLeftButtonDown = false;

                    return;
                }));
            }
            base.OnMouseLeftButtonDown(e);
        } 
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            // Read by the pending slow-click work item; a double click within the wait cancels the
            // rename.
            mouseDoubleClicked = true;
            base.OnMouseDoubleClick(e);
        }
        #endregion


        #region Event Handlers
        /// <summary>
        /// Set while a slow-click wait is pending; written on the UI thread and cleared on the pool
        /// thread.
        /// </summary>
        private bool processingMouseLeftButtonDown;
        private bool mouseDoubleClicked;
        /// <summary>
        /// Nearest focusable ancestor, such as a list item; it gets F2, its focus time gates slow
        /// clicks, and it takes focus back when editing ends.
        /// </summary>
        private FrameworkElement focusableParent;
        private DateTime parentGotFocusTime = DateTime.MinValue;
        /// <summary>
        /// Window whose preview handlers were added when editing started; null when not editing.
        /// </summary>
        private Window editingWindow;
        private void self_Loaded(object sender, RoutedEventArgs e)
        {
            // TryFindAncestor is given a predicate so non-focusable wrappers between this control
            // and the item are skipped.
            focusableParent = this.TryFindAncestor<FrameworkElement>(item => item.Focusable);
            if (focusableParent != null)
            {
                focusableParent.KeyDown += parent_KeyDown;
                focusableParent.GotFocus += focusableParent_GotFocus;

            }
        }


        private void focusableParent_GotFocus(object sender, RoutedEventArgs e)
        {
            parentGotFocusTime = DateTime.Now;
        }

        /// <summary>
        /// Detaches and forgets the ancestor so a reused or removed control holds no handlers on it
        /// and cannot start edits from it.
        /// </summary>
        private void self_Unloaded(object sender, RoutedEventArgs e)
        {
            if (focusableParent != null)
            {
                focusableParent.KeyDown -= parent_KeyDown;
                focusableParent.GotFocus -= focusableParent_GotFocus;
                focusableParent = null;
            }
        }

        /// <summary>
        /// Enter on the label copies the current Text into the box before editing starts.
        /// </summary>
        private void textBlock_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                textBox.Text = Text;
                IsEditing = true;
                e.Handled = true;
            }
        }
        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape restores the box to Text first, so the commit in IsEditing_Changed writes
                // back the unchanged value and the edit is discarded.
                textBox.Text = Text;
                IsEditing = false;
                e.Handled = true;
            }
            else if (e.Key == Key.Return)
            {
                IsEditing = false;
                e.Handled = true;
            }
        }
        private void textBox_LostFocus(object sender, RoutedEventArgs e)
        {
            IsEditing = false;
        }
        /// <summary>
        /// F2 is marked handled even when editing is blocked, so the ancestor never acts on it.
        /// </summary>
        private void parent_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2)
            {
                if (!IsEditingDisabled)
                    IsEditing = true;

                e.Handled = true;
            }
        }
        private static object IsEditing_CoerceValue(DependencyObject sender, object baseValue)
        {
            return ((InPlaceEditBox)sender).IsEditing_CoerceValue((bool)baseValue);
        }
        /// <summary>
        /// Only the transition to true is vetoed; false always passes so editing can end even after
        /// the control is disabled.
        /// </summary>
        private bool IsEditing_CoerceValue(bool baseValue)
        {
            if (baseValue)
                return IsEnabled && !IsEditingDisabled;
            else
                return baseValue;
        }
        private static void IsEditing_Changed(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Guards against running the show or commit logic when the value did not really
            // change.
            if (!e.NewValue.Equals(e.OldValue))
                ((InPlaceEditBox)sender).IsEditing_Changed((bool)e.NewValue);
        }
        private void IsEditing_Changed(bool newValue)
        {
            if (newValue)
            {
                // Copies Text in again so entry via F2, click or binding starts from the current
                // name with all of it selected.
                textBox.Text = Text;
                textBox.SelectAll();

                // make the text box visible
                textBox.Visibility = Visibility.Visible;

                // Window-level preview handlers see clicks and wheel anywhere in the window,
                // letting a click outside the box or scrolling end the edit.
                Window parentWindow = Window.GetWindow(this);
                if (parentWindow != null)
                {
                    parentWindow.PreviewMouseLeftButtonDown += Window_PreviewMouseLeftButtonDown;
                    parentWindow.PreviewMouseWheel += Window_PreviewMouseWheel;
                    editingWindow = parentWindow;
                }

                PreviewMouseDoubleClick += self_PreviewMouseDoubleClick;

                // Have to have the focus after the binding updates
                Dispatcher.BeginInvoke(new Action(() => { textBox.Focus(); }));
            }
            else
            {
                // update the text property when the text is not empty
                if (!string.IsNullOrWhiteSpace(textBox.Text))
                    Text = textBox.Text;

                BindingToSourceText = Text;

                // Returning focus to the ancestor lets F2 and slow clicks work again without
                // another click.
                if (focusableParent != null)
                {
                    focusableParent.Focus();
                }

                textBox.Visibility = Visibility.Hidden;

                // Removes exactly the handlers added on entry so each edit leaves no subscriptions
                // behind on the window.
                Window parentWindow = editingWindow ?? Window.GetWindow(this);
                editingWindow = null;
                if (parentWindow != null)
                {
                    parentWindow.PreviewMouseLeftButtonDown -= Window_PreviewMouseLeftButtonDown;
                    parentWindow.PreviewMouseWheel -= Window_PreviewMouseWheel;
                }

                PreviewMouseDoubleClick -= self_PreviewMouseDoubleClick;
            }
        }
        /// <summary>
        /// Active only while editing; a double click inside the box selects all text and is
        /// consumed.
        /// </summary>
        private void self_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (IsEditing)
            {
                textBox.SelectAll();
                e.Handled = true;
            }
        }
        /// <summary>
        /// Clicks inside the text box keep editing; any other click in the window commits.
        /// </summary>
        private void Window_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!textBox.IsMouseOver)
                IsEditing = false;
        }
        private void Window_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            IsEditing = false;
        }
        /// <summary>
        /// Runs only when AllowInvalidFileNameChar is false. For each change that added characters,
        /// if the added text contains any character from Path.GetInvalidFileNameChars, the
        /// added range is removed and the caret placed at its start. Example: the text is "ab" and
        /// "*" is typed at offset 2; the added "*" is an invalid character, so the range
        /// offset 2, length 1 is removed, giving "ab" with the caret at 2.
        /// </summary>
        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!AllowInvalidFileNameChar)
            {
                var textBox = sender as TextBox;
                if (textBox == null || e == null || !e.Changes.Any())
                    return;

                foreach (var change in e.Changes)
                {
                    if (change.AddedLength > 0)
                    {
                        if (textBox.Text != Text && Path.GetInvalidFileNameChars().Any(item => textBox.Text.Substring(change.Offset, change.AddedLength).Contains(item)))
                        {
                            textBox.Select(change.Offset, change.AddedLength);
                            textBox.SelectedText = string.Empty;
                        }
                    }
                }
            }
        }

         #endregion


        #region Methods
        #endregion
    }
}

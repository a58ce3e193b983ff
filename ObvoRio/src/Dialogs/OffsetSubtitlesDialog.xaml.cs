/*
 * Edits a subtitle time offset in milliseconds and pushes each accepted value into the shared
 * VideoPlaybackViewModel, passing the negated value to its controller. The offset text is a
 * dependency property whose validate callback accepts only empty text or a whole number within
 * plus or minus the media duration; rejected typing is undone by restoring the bound value.
 * Typing, the repeat buttons, arrow and plus/minus keys, Enter and the close button all update the
 * same model fields, with steps of 500 or 1000 ms. Static state lets Show refuse a second window
 * and lets other code close the open one.
 */
using ObvoRio.Helper;
using ObvoRio.ViewModels;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using EvdaZa;
using EvdaZa.Helper;
using EvdaZa.Extensions;
using System.Windows.Data;

namespace ObvoRio.Dialogs
{
    /// <summary>
    /// Interaction logic for OffsetSubtitlesDialog.xaml
    /// </summary>
    public partial class OffsetSubtitlesDialog : Window
    {
        /// <summary>
        /// Set only once the window has loaded and cleared on close; Show checks it to keep a
        /// single window.
        /// </summary>
        public static bool IsOffsetDialogOpened { get; set; }
        private static OffsetSubtitlesDialog offsetDialog;
        public string OffsetText
        {
            get { return (string)GetValue(OffsetTextProperty); }
            set { SetValue(OffsetTextProperty, value); }
        }

        public static readonly DependencyProperty OffsetTextProperty =
             DependencyProperty.Register("OffsetText", typeof(string), typeof(OffsetSubtitlesDialog), new PropertyMetadata(TextChanged), ValidateTextValue);

        private VideoPlaybackViewModel videoPlaybackViewModel = CompositionHelper.Default.Container.GetExportedValue<VideoPlaybackViewModel>();

        /// <summary>Initializes a new instance of the <see cref="OffsetSubtitlesDialog"/> class.</summary>
        public OffsetSubtitlesDialog(Window owner)
        {
            InitializeComponent();

            if (videoPlaybackViewModel != null)
                OffsetText = videoPlaybackViewModel.OffsetSubtitleTime.ToString(CultureInfo.CurrentCulture);

            Owner = owner;

            Loaded += self_Loaded;
            Closed += self_Closed;
            this.KeyDown += self_KeyDown;
        }

        private static void TextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Runs on every assignment to OffsetText, since it is the property's validate callback.
        /// Empty or null text is valid. Otherwise the text must parse as an integer within the
        /// duration in both directions: for a 90 second video, -90000 to 90000. With no view model,
        /// all non-empty text is rejected.
        /// </summary>
        public static bool ValidateTextValue(object value)
        {
            if (((string)value).IsNullOrEmpty())
                return true;

            int offset;

            var viewModel = CompositionHelper.Default.Container.GetExportedValue<VideoPlaybackViewModel>();

            if (viewModel != null)
            {
                var duration = viewModel.Controller.Duration;

                if (Int32.TryParse((string)value, out offset) && offset <= duration.TotalMilliseconds && offset >= -duration.TotalMilliseconds)
                    return true;
            }

            return false;
        }

        private void Move_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                DragMove();
        }

        void self_Closed(object sender, EventArgs e)
        {
            // Clearing the static flag and instance lets Show open a new window after this one
            // closes.
            Closed -= self_Closed;
            this.KeyDown -= self_KeyDown;
            IsOffsetDialogOpened = false;
            offsetDialog = null;
        }

        void self_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= self_Loaded;
            Activate();
            this.Focus();
            IsOffsetDialogOpened = true;
        }

        private void CloseDilogButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        void self_KeyDown(object sender, KeyEventArgs e)
        {
            //Close Window on Enter Key. Set Time Offset if specified.
            if (e.Key == Key.Return && videoPlaybackViewModel != null)
            {
                try
                {
                    if (OffsetText.IsNullOrEmpty())
                        videoPlaybackViewModel.OffsetSubtitleTime = 0;
                    else
                        videoPlaybackViewModel.OffsetSubtitleTime = Convert.ToInt32(OffsetText, CultureInfo.CurrentCulture);

                    videoPlaybackViewModel.Controller.OffsetSubtitle(-videoPlaybackViewModel.OffsetSubtitleTime);
                    videoPlaybackViewModel.IsSubtitlesOffsetWindowOpen = true;
                    CloseButton.Focus();
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }
        }

        // Focus On Click
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
                tb.Select(0, tb.Text.Length);
        }

        // On Increase\Decrease Button Click
        private void RepeatButton_Click(object sender, RoutedEventArgs e)
        {
            int offset = 0;

            // The sender is told apart by comparing the original source's Name with the Increase
            // and Decrease buttons.
            var str = (e.OriginalSource as FrameworkElement).Name;

            if (OffsetText.IsNullOrEmpty())
                OffsetText = "0";

            try
            {
                // No range check here: a value past the duration makes the OffsetText assignment
                // throw through the validate callback, which the catch traces before the model is
                // changed.
                if (str == Increase.Name)
                {
                    offset = Convert.ToInt32(OffsetText, CultureInfo.CurrentCulture) + 500;
                    OffsetText = offset.ToString(CultureInfo.CurrentCulture);
                }
                else if (str == Decrease.Name)
                {
                    offset = Convert.ToInt32(OffsetText, CultureInfo.CurrentCulture) - 500;
                    OffsetText = offset.ToString(CultureInfo.CurrentCulture);
                }

                if (videoPlaybackViewModel != null)
                {
                    videoPlaybackViewModel.OffsetSubtitleTime = offset;
                    videoPlaybackViewModel.Controller.OffsetSubtitle(-offset);
                    videoPlaybackViewModel.IsSubtitlesOffsetWindowOpen = true;
                }

            }

            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }


        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            //To Re-position subtitle in case Time Offset is clear.
            if (videoPlaybackViewModel != null && (OffsetText.IsNullOrEmpty() ? 0 : Convert.ToInt32(OffsetText, CultureInfo.CurrentCulture)) != videoPlaybackViewModel.OffsetSubtitleTime)

                try
                {
                    if (OffsetText.IsNullOrEmpty())
                        videoPlaybackViewModel.OffsetSubtitleTime = 0;

                    else
                        videoPlaybackViewModel.OffsetSubtitleTime = Convert.ToInt32(OffsetText, CultureInfo.CurrentCulture);

                    videoPlaybackViewModel.Controller.OffsetSubtitle(-videoPlaybackViewModel.OffsetSubtitleTime);
                    videoPlaybackViewModel.IsSubtitlesOffsetWindowOpen = true;
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }

            Close();
        }

        // Validate key inputs and text inputs (textboxt will reject all other input).
        private void OffsetTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Digits, Return, Delete, Back and OemMinus reach the text box unchanged. Up, Add and
            // OemPlus add 500; Down and Subtract take 500; Right and Left move by 1000. These keys
            // are not marked handled, so the text box still sees them. Any other key is swallowed.
            if( ( (e.Key < Key.NumPad0) || (e.Key > Key.NumPad9) ) && ( (e.Key < Key.D0) || (e.Key > Key.D9) ) &&
                (e.Key != Key.Return && e.Key != Key.Delete && e.Key != Key.Back && e.Key != Key.OemMinus) )
            {
                // Offset Time increment
                if (e.Key == Key.Up || e.Key == Key.Add || e.Key == Key.OemPlus)
                {
                    OffsetSubtitleCommand.Execute(500);
                }
                // Offset Time decrement
                else if (e.Key == Key.Down || e.Key == Key.OemMinus || e.Key == Key.Subtract)
                {
                    OffsetSubtitleCommand.Execute(-500);
                }
                // Offset Time increment by 1 sec
                else if (e.Key == Key.Right)
                {
                    OffsetSubtitleCommand.Execute(1000);
                }
                // Offset Time decrement by 1 sec
                else if (e.Key == Key.Left)
                {
                    OffsetSubtitleCommand.Execute(-1000);
                }

                else
                    e.Handled = true;
            }
        }

        // Restore the last valid time offset when the input was rejected.
        private void OffsetTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;

            if (this.IsInitialized && tb != null)
            {
                BindingExpression be = tb.GetBindingExpression(TextBox.TextProperty);

                if (be != null)
                    if (be.Status == BindingStatus.UpdateSourceError)
                    {
                        var start = tb.SelectionStart;
                        be.UpdateTarget();
                        if (start > 1)
                            tb.SelectionStart = start - 1;
                        else
                            tb.SelectionStart = 0;
                    }
            }
        }

        /// <summary>
        /// Returns false without opening when a window is already open; otherwise blocks until the
        /// dialog closes and returns true.
        /// </summary>
        public static bool Show(Window owner)
        {
            if (IsOffsetDialogOpened)
                return false;

            if (owner == null)
                throw new ArgumentNullException("owner");

            offsetDialog = new OffsetSubtitlesDialog(owner) { Owner = owner };
            offsetDialog.ShowDialog();
            return true;
        }

        public static void CloseDialog()
        {
            if (IsOffsetDialogOpened && offsetDialog != null)
            {
                offsetDialog.Close();
            }
        }

        public ICommand OffsetSubtitleCommand
        {
            get
            {
                // A new command object is built on each read of the property.
                return new GenericCommand
                {
                    CanExecuteCallback = parameter => true,
                    ExecuteCallback = parameter =>
                    {
                        // Adds the step to the current text, with empty text counting as 0.
                        int offset = Convert.ToInt32(parameter, CultureInfo.CurrentCulture) + (OffsetText.IsNullOrEmpty() ? 0 : Convert.ToInt32(OffsetText, CultureInfo.CurrentCulture));

                        //make sure not to exceed the total milleseconds
                        if (-videoPlaybackViewModel.Controller.Duration.TotalMilliseconds <= offset && offset <= videoPlaybackViewModel.Controller.Duration.TotalMilliseconds)
                        {
                            if (videoPlaybackViewModel != null)
                            {
                                OffsetText = offset.ToString(CultureInfo.CurrentCulture);
                                videoPlaybackViewModel.OffsetSubtitleTime = offset;
                                videoPlaybackViewModel.Controller.OffsetSubtitle(-offset);
                                videoPlaybackViewModel.IsSubtitlesOffsetWindowOpen = true;
                            }
                        }
                    }
                };
            }
        }

    }
}

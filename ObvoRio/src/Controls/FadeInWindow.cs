/*
 * Hides a window after three seconds of inactivity and brings it back on keyboard, wheel or mouse
 * input. Key presses, wheel turns and owner mouse moves all call ShowWindow. If the idle timer is
 * stopped, the window is hidden, so ShowWindow fades it in, and the fade-in completion restarts
 * the timer; otherwise it just restarts the countdown. When the timer ticks and CanHide allows it,
 * focus is moved off child elements and the window fades out or is hidden. Once the fade-out
 * completes, the cursor is hidden through MouseCursorFader. Loaded must run with Owner already set
 * for the owner's events to be forwarded.
 */
namespace ObvoRio.Controls
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;

    using ObvoRio.Helper;

    public class FadeInWindow : FadeInWindowBase
    {
        /// <summary>
        /// NaN marks that no cursor position has been recorded yet. Point.Equals compares through
        /// Double.Equals, which treats two NaNs as equal, so the sentinel can be detected.
        /// </summary>
        private static readonly Point noPos = new Point(double.NaN, double.NaN);
        private readonly DispatcherTimer idleTimer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(3) };
        private Point lastMousePos = noPos;

        private IInputElement focusedElement;
        /// <summary>
        /// Set true when the mouse moves over this window and false when it moves over the owner,
        /// so the window stays visible while the pointer rests on it.
        /// </summary>
        private bool internalIsMouseOver;

        public FadeInWindow()
        {
            this.idleTimer.Tick += this.idleTimer_Tick;

            this.Loaded += this.self_Loaded;
            this.Unloaded += this.self_Unloaded;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e != null && this.IsAllowShowWindow(e.Key))
            {
                // IsAllowShowWindow lets derived windows ignore certain keys; the base version
                // accepts every key.
                this.ShowWindow();
            }

            base.OnPreviewKeyDown(e);
        }

        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            this.ShowWindow();
            base.OnPreviewMouseWheel(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            this.internalIsMouseOver = true;
            base.OnMouseMove(e);
        }

        protected virtual bool CanHide
        {
            get
            {
                // Both the pointer and an open context menu keep the window up. A false result
                // leaves the timer running, so the check repeats three seconds later.
                return !this.internalIsMouseOver && !MouseCursorFader.IsContextMenuOpen;
            }
        }

        // Keywords: Initialization
        private void self_Loaded(object sender, RoutedEventArgs e)
        {
            this.FadeInStoryboard.Completed += this.fadeInStoryboard_Completed;
            this.FadeoutStoryboard.Completed += this.fadeoutStoryboard_Completed;

            // Stopping before starting makes the full three-second countdown begin at load.
            this.idleTimer.Stop();
            this.idleTimer.Start();
            if (this.Owner != null)
            {
                this.Owner.MouseMove += this.owner_MouseMove;
                this.Owner.PreviewKeyDown += this.owner_PreviewKeyDown;
            }
        }

        // Keywords: Unitialization
        private void self_Unloaded(object sender, RoutedEventArgs e)
        {
            this.FadeInStoryboard.Completed -= this.fadeInStoryboard_Completed;
            this.FadeoutStoryboard.Completed -= this.fadeoutStoryboard_Completed;
            if (this.Owner != null)
            {
                this.Owner.MouseMove -= this.owner_MouseMove;
                this.Owner.PreviewKeyDown -= this.owner_PreviewKeyDown;
            }
        }

        private void owner_MouseMove(object sender, MouseEventArgs e)
        {
            this.internalIsMouseOver = false;

            Point newPos = NativeMethods.GetCursorPos();
            // The first owner move only records the position. After that the window is shown only
            // when the screen cursor has really changed position, so move events raised at the
            // same position do not wake it.
            if (!Point.Equals(newPos, this.lastMousePos) && !Point.Equals(this.lastMousePos, noPos))
            {
                this.ShowWindow();
            }

            this.lastMousePos = newPos;
        }

        private void owner_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Owner key presses are forwarded only if nothing has handled them yet, and they go
            // through the same key filter.
            if (!e.Handled)
            {
                this.OnPreviewKeyDown(e);
            }
        }

        private void ShowWindow()
        {
            // While the owner's context menu is open, input does not bring the window back.
            if (this.Owner != null && this.Owner.ContextMenu != null && this.Owner.ContextMenu.IsOpen)
            {
                return;
            }

            // A stopped timer means the window was hidden on an idle tick, so it has to be shown;
            // a running timer only needs its countdown restarted.
            if (!this.idleTimer.IsEnabled)
            {
                if (!this.AllowsTransparency)
                {
                    this.Visibility = Visibility.Visible;
                    // Without transparency there is no fade, so the window becomes visible at once
                    // and the completion handler is called directly with null arguments.
                    this.fadeInStoryboard_Completed(this, null);
                }
                else
                {
                    this.FadeoutStoryboard.Stop(this);
                    // The fade-out is stopped first so the two storyboards do not run against each
                    // other. Beginning as controllable lets a later Stop act on it.
                    this.FadeInStoryboard.Begin(this, true);
                }
            }
            else
            {
                this.idleTimer.Stop();
                this.idleTimer.Start();
            }
        }

        protected virtual bool IsAllowShowWindow(Key key)
        {
            return true;
        }

        [SuppressMessage("Microsoft.Design", "CA1801:RemoveUnusedParameters", MessageId = "e", Justification = "this param is not used, but should be defined.")]
        private void fadeInStoryboard_Completed(object sender, EventArgs e)
        {
            // Restarts the idle countdown from the moment the window is fully shown, then returns
            // focus to the element saved by HideFocus.
            this.idleTimer.Stop();
            this.idleTimer.Start();
            this.RestoreFocus();
            MouseCursorFader.IsEnabled = false;
        }

        [SuppressMessage("Microsoft.Design", "CA1801:RemoveUnusedParameters", MessageId = "e", Justification = "this param is not used, but should be defined.")]
        private void fadeoutStoryboard_Completed(object sender, EventArgs e)
        {
            if (this.CanHideCursor)
            {
                MouseCursorFader.HideImmediately();
            }
        }

        /// <summary>
        /// The timer is not stopped on unload, so a tick after unloading stops it here.
        /// </summary>
        private void idleTimer_Tick(object sender, EventArgs e)
        {
            if (!this.IsLoaded)
            {
                this.idleTimer.Stop();
                return;
            }

            if (this.CanHide)
            {
                this.idleTimer.Stop();

                // Recording the cursor position at hide time means a later owner move event at the
                // same position will not show the window again.
                this.lastMousePos = NativeMethods.GetCursorPos();
                this.HideFocus();

                if (!this.AllowsTransparency)
                {
                    this.Visibility = Visibility.Hidden;
                    // Without transparency the window is hidden immediately, and the fade-out
                    // completion logic is run directly.
                    this.fadeoutStoryboard_Completed(null, null);
                }
                else
                {
                    this.FadeoutStoryboard.Begin(this, true);
                }
            }
        }

        protected virtual void HideFocus()
        {
            IInputElement current = Keyboard.FocusedElement;
            // Only a child element holding keyboard focus is saved; RestoreFocus gives focus back
            // to it after the next fade-in.
            if (current != this && this.IsKeyboardFocusWithin)
            {
                this.focusedElement = current;

                // We really only need to fool the Keyboard.Focus method not to set focus
                // onto us, the item we want until later. MeaduerViewItem is not focusable,
                // but it still throws an InvalidOperationException if we just set
                // Control.Focus(this) - so that is why the call to Focus is disabled during the
                // scope of this method.
                current.Focusable = false;
                this.Focus();
                current.Focusable = true;
            }

            // For AllowsTransparency = false, remove the current focus from elements in the UI.
            if (!this.AllowsTransparency && this.Owner != null)
            {
                this.Owner.Focus();
            }
        }

        private void RestoreFocus()
        {
            // The reference is cleared after use so focus is restored only once per hide.
            if (this.focusedElement != null)
            {
                this.focusedElement.Focus();
                this.focusedElement = null;
            }
        }

        /// <summary>
        /// Derived windows can return false to keep the cursor visible after a fade-out.
        /// </summary>
        protected virtual bool CanHideCursor
        {
            get
            {
                return true;
            }
        }
    }
}

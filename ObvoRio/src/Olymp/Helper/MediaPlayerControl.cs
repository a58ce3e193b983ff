/*
 * Hosts a WinForms RenderControl inside WPF on a black background and re-raises the child's mouse
 * moves, presses and releases as WPF routed events on the host, so WPF handlers around the player
 * still receive them. A small extension method converts WinForms button values to WPF MouseButton
 * for those re-raised events.
 */
using System.Linq;
using System.Windows;
using WinForms = System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;


namespace Olymp.Helper
{
    /// <summary>
    /// Hosts the winforms rendering control for the WPF player.
    /// </summary>
    public sealed class MediaPlayerControl : WinForms.Integration.WindowsFormsHost
    {
        /// <summary>
        /// The child is created here, so Child.Handle can be read as soon as the control exists;
        /// the three mouse handlers stay attached for the control's lifetime.
        /// </summary>
        public MediaPlayerControl()
        {
            this.Child = new RenderControl();
            this.Background = Brushes.Black;

            this.Child.MouseMove += Child_MouseMove;
            this.Child.MouseDown += Child_MouseDown;
            this.Child.MouseUp += Child_MouseUp;
        }

        /// <summary>
        /// Rase forwarding events from the winforms control to this media player host control.
        /// This is required since winforms controls in WPF applications do not receive mouse events when they are not sumitted in the Composition tree.
        /// </summary>
        #region Mouse Event Forwarding

        void Child_MouseMove(object sender, WinForms.MouseEventArgs e)
        {
            // The preview event is raised before the bubbling one, the order WPF uses for real
            // input; both carry a timestamp of 0 rather than the original message time.
            RaiseEvent(new MouseEventArgs(Mouse.PrimaryDevice, 0)
            {
                RoutedEvent = PreviewMouseMoveEvent
            });

            RaiseEvent(new MouseEventArgs(Mouse.PrimaryDevice, 0)
            {
                RoutedEvent = MouseMoveEvent
            });
        }

        void Child_MouseDown(object sender, WinForms.MouseEventArgs e)
        {
            // A value of 0 is MouseButtons.None; such events are dropped instead of being reported
            // as a left button, which ToWpf would otherwise default to.
            if (e.Button == 0) return;

            MouseButton wpfButton = e.Button.ToWpf();

            RaiseEvent(new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, wpfButton)
            {
                RoutedEvent = PreviewMouseDownEvent
            });

            RaiseEvent(new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, wpfButton)
            {
                RoutedEvent = MouseDownEvent
            });
        }

        void Child_MouseUp(object sender, WinForms.MouseEventArgs e)
        {
            if (e.Button == 0) return;

            MouseButton wpfButton = e.Button.ToWpf();

            RaiseEvent(new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, wpfButton)
            {
                RoutedEvent = PreviewMouseUpEvent
            });

            RaiseEvent(new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, wpfButton)
            {
                RoutedEvent = MouseUpEvent
            });
        }
        #endregion
    }

    public static class WindowsFormsExtensions
    {
        /// <summary>
        /// Any value without a matching case, such as None or a combination like Left | Right,
        /// falls through to the Left default.
        /// </summary>
        public static MouseButton ToWpf(this WinForms.MouseButtons inButton)
        {
            MouseButton btn = MouseButton.Left;
            
            switch (inButton)
            {
                case WinForms.MouseButtons.Left:
                    btn = MouseButton.Left;
                    break;
                case WinForms.MouseButtons.Right:
                    btn = MouseButton.Right;
                    break;
                case WinForms.MouseButtons.Middle:
                    btn = MouseButton.Middle;
                    break;
                case WinForms.MouseButtons.XButton1:
                    btn = MouseButton.XButton1;
                    break;
                case WinForms.MouseButtons.XButton2:
                    btn = MouseButton.XButton2;
                    break;
            }

            return btn;
        }
    }
}

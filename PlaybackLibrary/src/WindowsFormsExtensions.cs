/*
 * Maps a WinForms mouse button to the WPF MouseButton with the same name, for raising WinForms
 * child mouse events as WPF routed events.
 */
using System.Windows.Input;

namespace PlaybackLibrary
{
    internal static class WindowsFormsExtensions
    {
        public static MouseButton ToWpf(this System.Windows.Forms.MouseButtons inButton)
        {
            // Left is the fallback, so None or a combination of flags such as Left | Right, which
            // match no case, come back as Left.
            MouseButton name = MouseButton.Left;
            switch (inButton)
            {
                case System.Windows.Forms.MouseButtons.Left:
                    name = MouseButton.Left;
                    break;
                case System.Windows.Forms.MouseButtons.Right:
                    name = MouseButton.Right;
                    break;
                case System.Windows.Forms.MouseButtons.Middle:
                    name = MouseButton.Middle;
                    break;
                case System.Windows.Forms.MouseButtons.XButton1:
                    name = MouseButton.XButton1;
                    break;
                case System.Windows.Forms.MouseButtons.XButton2:
                    name = MouseButton.XButton2;
                    break;
            }
            return name;
        }
    }
}

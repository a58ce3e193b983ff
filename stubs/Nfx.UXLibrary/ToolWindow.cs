// Stand-in for Ellemex.Framework.UXLibrary.Controls.ToolWindow of the maker's UX library (Nfx.UXLibrary):
// a small tool window (no taskbar button, sized to its content) that ProgressDialog derives from.
using System.Windows;

namespace Ellemex.Framework.UXLibrary.Controls
{
    public class ToolWindow : Window
    {
        public ToolWindow()
        {
            this.WindowStyle = WindowStyle.ToolWindow;
            this.ResizeMode = ResizeMode.NoResize;
            this.ShowInTaskbar = false;
            this.SizeToContent = SizeToContent.WidthAndHeight;
        }
    }
}

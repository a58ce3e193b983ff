/*
 * Concrete full-screen video window: the constructor creates the subtitle offset window so the
 * base class shows it on load, and a close command is exposed.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using EvdaZa;

namespace ObvoRio.Views
{
  public partial class FullScreenVideoPlaybackWindow : FullScreenPlaybackWindow
	{
    public FullScreenVideoPlaybackWindow()
    {
      InitializeComponent();
      SubtitlesOffsetDisplayWindow = new SubtitlesOffsetDisplayWindow();
    }

    /// <summary>
    /// A new command object is built on every read; it can execute only while the window is
    /// visible.
    /// </summary>
    public ICommand CloseCommand
    {
      get
      {
        return new GenericCommand
        {
          CanExecuteCallback = a => IsVisible,
          ExecuteCallback = a => Close()
        };
      }
    }
  }
}

/*
 * Context menu whose content comes from its markup; the static and instance constructors each
 * record a trace mark before setup runs.
 */
using System.Windows;
using System.Windows.Controls;

using EvdaZa.Diagnostics;
using ObvoRio.Helper;

namespace ObvoRio.Views
{
  /// <summary>
  /// Interaction logic for RepeatContextMenu.xaml
  /// </summary>
  public partial class RepeatContextMenu : ContextMenu
  {
    static RepeatContextMenu()
    {
      Trace.SetMark(typeof(RepeatContextMenu).FullName + " (.cctor)");
      // Runs once per type, before the first instance is built.
      DesignerSupport.Initialize();
    }

    public RepeatContextMenu()
    {
      Trace.SetMark(GetType().FullName + " (.ctor)");
      this.InitializeComponent();
    }
  }
}

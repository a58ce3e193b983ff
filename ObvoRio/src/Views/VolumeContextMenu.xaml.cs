/*
 * Context menu that hosts a volume bar, hands that bar's slider to the base menu, and shifts
 * itself sideways whenever its width changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using EvdaZa.Diagnostics;
using ObvoRio.Helper;
using EvdaZa.Controls;

namespace ObvoRio.Views
{
  /// <summary>
  /// Interaction logic for VolumeContextMenu.xaml
  /// </summary>
  public partial class VolumeContextMenu : MouseWheelSliderContextMenu
  {
    static VolumeContextMenu()
    {
      Trace.SetMark(typeof(VolumeContextMenu).FullName + " (.cctor)");
      DesignerSupport.Initialize();
    }

    public VolumeContextMenu()
    {
      Trace.SetMark(GetType().FullName + " (.ctor)");
      this.InitializeComponent();
      // This must follow InitializeComponent, because volumeBar is only set once the markup is
      // loaded.
      WheelControlledSlider = volumeBar.volumeSlider;
    }

    /// <summary>
    /// The offset is half the gap between 40 and the menu's actual width: a width of 100 gives (40
    /// - 100) / 2 = -30.
    /// </summary>
    private void MouseWheelSliderContextMenu_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      // control context menu placement
      HorizontalOffset = (40 - ActualWidth) / 2;
    }
  }
}

/*
 * Volume control that catches Space and Enter before its child controls get them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ObvoRio.Views
{
  /// <summary>
  /// Interaction logic for VolumeBar.xaml
  /// </summary>
  public partial class VolumeBar : UserControl
  {
    public VolumeBar()
    {
      this.InitializeComponent();
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      if (e == null)
      {
        throw new System.ArgumentNullException("e");
      }
      if (e.Key == Key.Space)
      {
        if (muteButton.IsFocused)
        {
          muteButton.IsChecked = !muteButton.IsChecked;
        }

        // Space is swallowed even when the mute button lacks focus, so no child control also acts
        // on it.
        e.Handled = true;
      }

      // Enter is swallowed only while the slider itself has focus.
      if (e.Key == Key.Enter && volumeSlider.IsFocused == true)
      {
        e.Handled = true;
      }

    }
  }
}

/*
 * Code-behind for the general options user control; it loads the markup, which holds the audio
 * output combo box and a slider and wires the combo box's SelectionChanged handler.
 */
using ObvoRio.Controls.OptionTabs;
using ObvoRio.Helper;
using ObvoRio.Properties;
using ObvoRio.ViewModels;
using System.Windows;
using System.Windows.Controls;
using EvdaZa.Helper;

namespace ObvoRio.Controls.OptionDialogs
{
    /// <summary>
    /// Interaction logic for GeneralOptions.xaml
    /// </summary>
    public partial class GeneralOptions : UserControl
    {
        public GeneralOptions()
        {
            InitializeComponent();
        }

        #region Event Handler

        private void AudioOutput_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
        #endregion
    }
}

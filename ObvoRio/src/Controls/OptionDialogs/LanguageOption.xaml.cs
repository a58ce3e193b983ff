/*
 * Code-behind for the language options user control; the constructor only loads its markup.
 */
using ObvoRio.Controls.OptionTabs;
using ObvoRio.Helper;
using ObvoRio.Properties;
using System.Windows;
using System.Windows.Controls;

namespace ObvoRio.Controls.OptionDialogs
{
    /// <summary>
    /// Interaction logic for LanguageOptions.xaml
    /// </summary>
    public partial class LanguageOptions : UserControl
    {

        public LanguageOptions()
        {
            InitializeComponent();
        }
    }
}

/*
 * A user control whose code only loads its XAML-defined content, with no state, handlers or view
 * model of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObvoRio.Views
{
    /// <summary>
    /// Interaction logic for DiscInstantiationErrorView.xaml
    /// </summary>
    public partial class DiscInstantiationErrorView
        : UserControl
    {
        public DiscInstantiationErrorView()
        {
            InitializeComponent();
        }
    }
}

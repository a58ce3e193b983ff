using System.Windows.Controls;

namespace ObvoRio.Views
{
    /// <summary>
    /// Interaction logic for DiscRegionCodeErrorView.xaml
    /// </summary>
    public partial class DiscRegionCodeErrorView : UserControl
    {
        #region Constructors

        /// <summary>
        /// Constructs a new instance of the <see cref="DiscRegionCodeErrorView"/> class.
        /// </summary>
        public DiscRegionCodeErrorView()
        {
            InitializeComponent();
        }

        #endregion
    }
}

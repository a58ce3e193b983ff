using System.Windows.Controls;

namespace ObvoRio.Views
{
    /// <summary>
    /// Interaction logic for DiscReadDiscErrorView.xaml
    /// </summary>
    public partial class DiscReadDiscErrorView : UserControl
    {
        #region Constructors

        /// <summary>
        /// Constructs a new instance of the <see cref="DiscReadDiscErrorView"/> class.
        /// </summary>
        public DiscReadDiscErrorView()
        {
            InitializeComponent();
        }

        #endregion
    }
}

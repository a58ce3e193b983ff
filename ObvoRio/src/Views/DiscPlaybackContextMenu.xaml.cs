using System;
using ObvoRio.Helper;
using ObvoRio.ViewModels;
using System.Windows.Controls;

namespace ObvoRio.Views
{
    /// <summary>
    /// Interaction logic for DiscPlaybackContextMenu.xaml
    /// </summary>
    public partial class DiscPlaybackContextMenu : ContextMenu
    {
        #region Constructors

        /// <summary>
        /// Constructs a new instance of the <see cref="DiscPlaybackContextMenu"/> class.
        /// </summary>
        public DiscPlaybackContextMenu()
        {
            Lazy<DiscPlaybackViewModel> lazyViewModel = CompositionHelper.Default.Container.GetExport<DiscPlaybackViewModel>();
            if (lazyViewModel.Value != null)
            {
                DataContext = lazyViewModel.Value;
            }

            InitializeComponent();
        }

        #endregion
    }
}

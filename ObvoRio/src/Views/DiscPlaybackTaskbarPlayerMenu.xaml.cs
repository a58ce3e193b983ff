using System;
using ObvoRio.Helper;
using ObvoRio.ViewModels;
using System.Windows.Controls;

namespace ObvoRio.Views
{
    /// <summary>
    /// Interaction logic for DiscPlaybackTaskbarPlayerMenu.xaml
    /// </summary>
    public partial class DiscPlaybackTaskbarPlayerMenu : ContextMenu
    {
        #region Constructors

        /// <summary>
        /// Constructs a new instance of the <see cref="DiscPlaybackTaskbarPlayerMenu"/> class.
        /// </summary>
        public DiscPlaybackTaskbarPlayerMenu()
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

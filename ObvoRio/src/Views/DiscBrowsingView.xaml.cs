/*
 * A view that takes its DiscBrowsingViewModel from the composition container. While it is loaded,
 * it raises the main window's minimum size to 1250 by 700. On unload it sets that minimum back to
 * 400 by 300. Both handlers do nothing when the main window is not a MainWindow.
 */
using System.Windows;
using System.Windows.Controls;
using ObvoRio.Helper;
using ObvoRio.ViewModels;
using EvdaZa.Diagnostics;

namespace ObvoRio.Views
{
    /// <summary>
    /// Interaction logic for DiscBrowsingView.xaml
    /// </summary>
    public partial class DiscBrowsingView
        : UserControl
    {
        /// <summary>
        /// Runs once, before the first instance is built; it records a trace mark and initializes
        /// designer support.
        /// </summary>
        static DiscBrowsingView()
        {
            Trace.SetMark(typeof(DiscBrowsingView).FullName + " (.cctor)");

            DesignerSupport.Initialize();
        }

        public DiscBrowsingView()
        {
            Trace.SetMark(GetType().FullName + " (.ctor)");

            // If the export yields null, DataContext is not assigned here and stays whatever the
            // element inherits.
            var viewModel = CompositionHelper.Default.Container.GetExport<DiscBrowsingViewModel>();
            if (viewModel.Value != null)
            {
                this.DataContext = viewModel.Value;
            }
            
            Loaded += DiscBrowsingView_Loaded;
            Unloaded += DiscBrowsingView_Unloaded;
            InitializeComponent();
        }

        /// <summary>
        /// A hard cast: it throws if DataContext holds another type and returns null if DataContext
        /// is null.
        /// </summary>
        public DiscBrowsingViewModel ViewModel
        {
            get
            {
                return (DiscBrowsingViewModel)this.DataContext;
            }
        }

        private void DiscBrowsingView_Unloaded(object sender, RoutedEventArgs e)
        {
            var mw = Ellemex.Framework.Wpf.EllemexApplication.Current.MainWindow as MainWindow;
            if (mw != null)
            {
                // Fixed values are written back, not whatever minimum was in place before Loaded.
                mw.MinWidth = 400;
                mw.MinHeight = 300;
            }
        }

        private void DiscBrowsingView_Loaded(object sender, RoutedEventArgs e)
        {
            var mw = Ellemex.Framework.Wpf.EllemexApplication.Current.MainWindow as MainWindow;
            if (mw != null)
            {
                mw.MinWidth = 1250;
                mw.MinHeight = 700;
            }
        }
    }
}

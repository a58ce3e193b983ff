/*
 * Hosts the media status bar and binds it to the MediaStatusViewModel from the composition
 * container. The static constructor records a trace mark and runs designer setup once per type.
 * Each instance handles the static RestoreButtonVisibilityChanged event only between Loaded and
 * Unloaded. A double-click on the duration button opens the go-to-time dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ObvoRio.Helper;
using ObvoRio.Models;
using EvdaZa.Diagnostics;

namespace ObvoRio.Views
{
    /// <summary>
    /// Interaction logic for MediaStatusView.xaml
    /// </summary>
    public partial class MediaStatusView : UserControl
    {
        /// <summary>
        /// Resolved through the same container as the DataContext; its Value is first read on a
        /// duration double-click.
        /// </summary>
        readonly Lazy<MediaStatusViewModel> lazyMediaStatusViewModel = CompositionHelper.Default.Container.GetExport<MediaStatusViewModel>();

        static MediaStatusView()
        {
            Trace.SetMark(typeof(MediaStatusView).FullName + " " + "(.cctor)");

            DesignerSupport.Initialize();
        }

        public MediaStatusView()
        {
            Trace.SetMark(this.GetType().FullName + " " + "(.ctor)");

            // The DataContext is set before InitializeComponent, so the XAML bindings resolve
            // against the view model as soon as they are created.
            var viewModel = CompositionHelper.Default.Container.GetExport<MediaStatusViewModel>();
            if (viewModel.Value != null)
            {
                DataContext = viewModel.Value;
            }

            InitializeComponent();
            Unloaded += MediaStatusView_Unloaded;
            Loaded += MediaStatusView_Loaded;
        }

        private void MediaStatusView_Loaded(object sender, RoutedEventArgs e)
        {
            // The event is static, so the subscription is removed on Unload; otherwise the static
            // event would keep every unloaded view reachable.
            MediaStatusViewModel.RestoreButtonVisibilityChanged += MediaStatusViewModel_RestoreButtonVisibilityChanged;
        }

        private void MediaStatusView_Unloaded(object sender, RoutedEventArgs e)
        {
            MediaStatusViewModel.RestoreButtonVisibilityChanged -= MediaStatusViewModel_RestoreButtonVisibilityChanged;
        }

        void DurationButton_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops the double-click from routing on to parent elements
            // once the dialog is requested.
            e.Handled = true;
            lazyMediaStatusViewModel.Value.OpenGoToTimeDialog();
        }

        void MediaStatusViewModel_RestoreButtonVisibilityChanged(object sender, EventArgs e)
        {
        }
    }
}

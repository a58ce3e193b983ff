using System;
using System.Windows.Controls;
using System.Windows.Input;
using ObvoRio.Helper;
using ObvoRio.ViewModels;

namespace ObvoRio.Views
{
    /// <summary>
    ///     Interaction logic for DiscPlaybackTaskbar.xaml
    /// </summary>
    public partial class DiscPlaybackTaskbar : UserControl
    {
        #region Private ViewModel Property

        /// <summary>
        ///     Returns the ViewModel
        /// </summary>
        public DiscPlaybackViewModel ViewModel
        {
            get
            {
                return (DiscPlaybackViewModel)DataContext;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Constructs a new instance of the <see cref="DiscPlaybackTaskbar"/> class.
        /// </summary>
        public DiscPlaybackTaskbar()
        {
            Lazy<DiscPlaybackViewModel> lazyViewModel = CompositionHelper.Default.Container.GetExport<DiscPlaybackViewModel>();
            if (lazyViewModel.Value != null)
            {
                DataContext = lazyViewModel.Value;
            }

            InitializeComponent();

            ForwardButton.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(ForwardButton_MouseLeftButtonDown), true);
            ForwardButton.AddHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(ForwardButton_MouseLeftButtonUp), true);

            RewindButton.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(RewindButton_MouseLeftButtonDown), true);
            RewindButton.AddHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(RewindButton_MouseLeftButtonUp), true);
        }

        #endregion

        #region Event handling

        /// <summary>
        ///     This method is called when the mouse left button is pressed on the rewind button
        /// </summary>
        private void RewindButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ViewModel.Controller.CanSlowBackward())
            {
                ViewModel.Controller.StartSlowBackward();
            }
        }

        /// <summary>
        ///     This method is called when the mouse left button is released on the rewind button
        /// </summary>
        private void RewindButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ViewModel.Controller.StopSlowBackward();
        }

        /// <summary>
        ///     This method is called when the mouse left button is pressed on the forward button
        /// </summary>
        private void ForwardButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ViewModel.Controller.CanSlowForward())
            {
                ViewModel.Controller.StartSlowForward();
            }
        }

        /// <summary>
        ///     This method is called when the mouse left button is released on the forward button
        /// </summary>
        private void ForwardButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ViewModel.Controller.StopSlowForward();
        }
        #endregion
    }
}

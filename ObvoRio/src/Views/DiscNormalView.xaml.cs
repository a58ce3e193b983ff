/*
 * A user control with a FileName dependency property, registered with a null default and set to an
 * empty string by the constructor. Its File button asks the main window to open a file. Its DVD
 * button records an analytics event and then either plays the selected disc through
 * DiscBrowsingViewModel or asks the main window to open a DVD.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ObvoRio.ViewModels;

namespace ObvoRio.Views
{
    /// <summary>
    /// Interaction logic for DiscBrowsingNormalView.xaml
    /// </summary>
    public partial class DiscNormalView
        : UserControl
    {
        public static readonly DependencyProperty FileNameProperty =
            DependencyProperty.Register("FileName", typeof(string), typeof(DiscNormalView), new UIPropertyMetadata(null));

        public DiscNormalView()
        {
            var mainwindow = (MainWindow)Ellemex.Framework.Wpf.EllemexApplication.Current.MainWindow;
            this.FileName = "";
            InitializeComponent();
        }

        public string FileName
        {
            get { return (string)this.GetValue(FileNameProperty); }
            set { SetValue(FileNameProperty, value); }
        }

        private void File_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            var mainwindow = (MainWindow)Ellemex.Framework.Wpf.EllemexApplication.Current.MainWindow;
            mainwindow.OpenFile();
        }

        private void DVD_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            ObvoRio.GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Main view open DVD");

            // Three outcomes: a selected, playable disc is played; a selected disc that cannot
            // play does nothing; no DiscBrowsingViewModel or no selection falls through to
            // OpenDVD.
            if (DataContext is DiscBrowsingViewModel discBrowsingViewModel && discBrowsingViewModel.SelectedDiscItemContext != null)
            {
                if (discBrowsingViewModel.CanPlayDisc())
                {
                    discBrowsingViewModel.PlayDisc();
                }
                else
                {
                    return;
                }
            }
            else
            {
                var mainwindow = (MainWindow)Ellemex.Framework.Wpf.EllemexApplication.Current.MainWindow;
                mainwindow.OpenDVD();
            }
        }
    }
}

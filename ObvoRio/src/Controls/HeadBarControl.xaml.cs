/*
 * Shows a list of view-mode selectors and turns the user's pick into the ViewMode dependency
 * property. ViewMode binds two-way, so a bound source follows the choice. The markup ListBox binds
 * to ViewModeSelectors, whose setter raises PropertyChanged so that binding refreshes. When a
 * selection is cleared instead of changed, the previous selector is put back and, if it is an
 * IClickableViewModeSelector, it is told it was clicked.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;

namespace ObvoRio.Controls
{
    public partial class HeadBarControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Binds two-way by default, so a plain binding in markup writes the selected mode back to
        /// its source. The callback only forwards changes to OnViewModeChanged.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty =
            DependencyProperty.Register("ViewMode", typeof(object), typeof(HeadBarControl),
                                        new FrameworkPropertyMetadata(default(object),
                                                                      FrameworkPropertyMetadataOptions
                                                                          .BindsTwoWayByDefault,
                                                                      (sender, e) =>
                                                                      {
                                                                          var hbc =
                                                                              (HeadBarControl)sender;

                                                                          hbc.OnViewModeChanged();
                                                                      }));

        /// <summary>
        /// Uses the same two-way pattern as ViewModeProperty; changes go to OnItemContextChanged.
        /// </summary>
        public static readonly DependencyProperty ItemContextProperty =
            DependencyProperty.Register("ItemContext", typeof(object), typeof(HeadBarControl),
                                        new FrameworkPropertyMetadata(default(object),
                                                                      FrameworkPropertyMetadataOptions
                                                                          .BindsTwoWayByDefault,
                                                                      (sender, e) =>
                                                                      {
                                                                          var hbc =
                                                                              (HeadBarControl)sender;

                                                                          hbc.OnItemContextChanged();
                                                                      }));

        private IList<IViewModeSelector> viewModeSelectors;

        public HeadBarControl()
        {
            InitializeComponent();

            this.Unloaded += Self_Unloaded;
        }

        /// <summary>
        /// The handler detaches itself, so it runs at most once per subscription.
        /// </summary>
        void Self_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= this.Self_Unloaded;
        }

        public object ViewMode
        {
            get { return (object)GetValue(ViewModeProperty); }
            set { SetValue(ViewModeProperty, value); }
        }

        private void OnViewModeChanged()
        {
        }

        public object ItemContext
        {
            get { return (object)GetValue(ItemContextProperty); }
            set { SetValue(ItemContextProperty, value); }
        }

        private void OnItemContextChanged()
        {
        }

        void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsOperating")
            {
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IList<IViewModeSelector> ViewModeSelectors
        {
            get
            {
                return this.viewModeSelectors;
            }

            private set
            {
                // The comparison is by reference, so assigning the same list instance raises
                // nothing, even if its contents changed.
                if (this.viewModeSelectors != value)
                {
                    this.viewModeSelectors = value;
                    this.ReportPropertyChanged("ViewModeSelectors");
                }
            }
        }

        /// <summary>
        /// Wired to the ListBox's SelectionChanged event in the markup.
        /// </summary>
        private void selectorsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Selector s = (Selector)sender;

            // Fetch the new view mode selector.
            var newSelection = (IViewModeSelector)s.SelectedItem;
            // SelectedItem is null when the selection was cleared rather than moved. In that
            // branch the removed item is written back, which raises SelectionChanged again and
            // takes this first branch, reassigning the same ViewMode before the clickable selector
            // is notified. The else branch relies on RemovedItems holding the previous selection.
            if (newSelection != null)
            {
                this.ViewMode = newSelection.ViewMode;
            }
            else
            {
                // Restore the old selector.
                s.SelectedItem = e.RemovedItems[0];

                var clickableSelector = e.RemovedItems[0] as IClickableViewModeSelector;
                if (clickableSelector != null)
                {
                    clickableSelector.HandleSelectorClicked();
                }
            }

        }

        /// <summary>
        /// Copying the delegate to a local means an unsubscribe between the null check and the call
        /// cannot lead to a null invocation.
        /// </summary>
        private void ReportPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

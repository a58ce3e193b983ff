/*
 * Builds and runs the options dialog. The constructor loads a general tab and a language tab,
 * picks the tab to show first and wires the tab control. On OK, SaveAndClose asks each distinct
 * options interface of the visible tabs whether it can apply, then closes the dialog and applies
 * them all. Other closes leave revertOnClose set, so Self_Closed reverts the options instead.
 * Errors in applying, checking and reverting are traced rather than thrown, and F1 opens help only
 * while the dialog is loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using System.Linq;

using ObvoRio.Controls.OptionTabs;
using EvdaZa.Helper;

namespace ObvoRio
{
	public partial class OptionDialog
    {
        // This option is used to specify the index of the tab page that shall be activated when opening the dialog.
        // By default, the first visibility tab page activated.
        private int defaultTabIndex = -1;
	    public static readonly DependencyProperty CurrentTabsProperty = DependencyProperty.Register("CurrentTabs", typeof(List<OptionTab>), typeof(OptionDialog));  
	    public OptionDialog(int defaultTabs=-1)
		{
			InitializeComponent();
		    // Stored before LoadTabs runs because LoadTabs reads it to pick the first tab; the
		    // default of -1 means no index was asked for.
		    defaultTabIndex = defaultTabs;
            LoadTabs();
			Owner = Application.Current.MainWindow;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
		    Loaded+=OptionDialog_Loaded;
		    Unloaded+=OptionDialog_UnLoaded;
        }

        // Gets/Sets Property that shall be activated when opening the dialog.
        // By default, the first visibility tab page activated.
        public int DefaultTabIndex
        {
            get
            {
                return defaultTabIndex;
            }
            set 
            {
                defaultTabIndex = value;
            }
        }
        /// <summary>
        /// Stays true unless SaveAndClose clears it just before closing; Self_Closed reads it to
        /// choose between reverting and resetting the flag.
        /// </summary>
        private bool revertOnClose = true;

        #region Events
	    /// <summary>
	    /// The key handler is attached on Loaded and detached on Unloaded, so F1 only works while
	    /// the dialog is in the visual tree.
	    /// </summary>
	    private void OptionDialog_Loaded(object sender, RoutedEventArgs e)
	    {
            this.PreviewKeyDown += OptionDialog_PreviewKeyDown;
        }
        private void OptionDialog_UnLoaded(object sender, RoutedEventArgs e)
        {
            this.PreviewKeyDown -= OptionDialog_PreviewKeyDown;
        }
        /// <summary>
        /// Backed by CurrentTabsProperty, and only LoadTabs replaces the list because the setter is
        /// private.
        /// </summary>
        internal List<OptionTab> CurrentTabs
	    {
	        get { return (List<OptionTab>) GetValue(CurrentTabsProperty); }
	        private set { SetValue(CurrentTabsProperty, value); }
	    }
        public void LoadTabs()
        {
            // Calling LoadTabs again builds new tab instances and subscribes SelectionChanged a
            // second time.
            CurrentTabs = new List<OptionTab>();
            CurrentTabs.Add(new GeneralOptionTab());
            CurrentTabs.Add(new LanguageOptionTab());
            foreach (var tab in CurrentTabs)
            {
                tab.IsSelected = false;
                // Only tabs that implement IOptionsTab get the change handler, and its body is
                // empty.
                var optionTab = tab as IOptionsTab;
                if (optionTab != null)
                {
                    optionTab.TabPropertyChanged += tab_TabPropertyChanged;
                }
            }
            OptionTab defaultselectedTab = null;
            // An explicit index is used only if it is above 0 and below the count. With the two
            // tabs here, 1 selects the language tab, while 0, -1 or 5 fall back to the first
            // visible tab marked IsDefaultSelected.
            if (DefaultTabIndex != -1&&CurrentTabs.Count>DefaultTabIndex&& DefaultTabIndex>0)
            {
                defaultselectedTab = CurrentTabs.ElementAt(DefaultTabIndex);
            }
            else
            {
                defaultselectedTab = CurrentTabs.FirstOrDefault(tab => tab.Visibility == Visibility.Visible && tab.IsDefaultSelected);
            }
            // If nothing matches, the tab control keeps its own selection.
            if (defaultselectedTab != null)
            {
                OptionTabControl.SelectedItem = defaultselectedTab;
            }
            // Subscribed after the initial selection is set, so that first selection does not call
            // OnDeactivated.
            OptionTabControl.SelectionChanged+=OptionTabControl_SelectionChanged;
            
        }
        private void OptionTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first removed item that is an IOptionsTab is deactivated; removed items of
            // other types are ignored.
            var removedCollection = e.RemovedItems.OfType<IOptionsTab>().FirstOrDefault();
            if (removedCollection!=null)
                removedCollection.OnDeactivated();
        }
        void tab_TabPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Apply the options and dialog close
        /// </summary>
        public bool SaveAndClose()
        {
            // A false check leaves the dialog open with nothing applied.
            if (this.CanApply() == false)
                return false;
            // Cleared before Close so the closing path does not revert what is about to be
            // applied; Self_Closed then sets the flag back to true.
            revertOnClose = false;
            this.Close();
            // Apply runs after Close, so the options are applied once the window has closed.
            this.Apply();
            return true;
        }
        private void Apply()
        {
            try
            {
                // Hidden tabs are skipped, and Distinct keeps an interface shared by several
                // visible tabs from being applied twice. An exception stops the loop, so
                // interfaces after the failing one are not applied.
                foreach (IOptionsDialog OptionTab in (from t in CurrentTabs where t.Visibility == Visibility.Visible from optionsDialog in t.GetOptionInterfaces() select optionsDialog).Distinct())
                {
                    if (OptionTab != null)
                    {
                        OptionTab.Apply();
                    }
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }

        /// <summary>
        /// Determine whether the options can be applied
        /// </summary>
        private bool CanApply()
        {
            try
            {
                // Starts from true and ANDs each check. Because && short-circuits, once one
                // interface returns false the later CanApply calls are skipped. With no visible
                // interfaces the result is true.
                return (from t in CurrentTabs where t.Visibility == Visibility.Visible from optionsDialog in t.GetOptionInterfaces() select optionsDialog).Distinct().Aggregate(true, (result, tab) => result && tab.CanApply());
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
                // A failed check counts as applicable, so SaveAndClose still closes and applies.
                return true;
            }
        }

        /// <summary>
        /// Revert the options and dialog close
        /// </summary>
        private void Revert()
        {
            try
            {
                // Uses the same selection and Distinct as Apply; an exception stops reverting the
                // remaining interfaces.
                foreach (IOptionsDialog OptionTab in (from t in CurrentTabs where t.Visibility == Visibility.Visible from optionsDialog in t.GetOptionInterfaces() select optionsDialog).Distinct())
                {
                    if (OptionTab != null)
                    {
                        OptionTab.Revert();
                    }
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }
        #endregion

        private void Self_Closed(object sender, EventArgs e)
        {
            // Stays true for closes not started by SaveAndClose, such as CloseDilogButton_Click.
            if (revertOnClose)
            {
                // The previous cursor is saved so it can be restored after the revert; Revert
                // catches its own errors, so control always returns here.
                var cursor = Cursor;
                Cursor = Cursors.Wait;
                this.Revert();
                Cursor = cursor;
            }
            else
            {
                // Resets the flag so a later close of this same dialog instance reverts again by
                // default.
                revertOnClose = true;
            }
        }

        private void OptionDialog_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Other keys pass through untouched; F1 opens the help page with Process.Start and
            // leaves e.Handled unchanged.
            if (e.Key == Key.F1)
            {
                Process.Start("https://help.example/category/dvd-player/");
            }
        }

        #region User
        /// <summary>
        /// okbutton.Click event
        /// </summary>
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            this.SaveAndClose();
        }

        private void Move_MouseMove(object sender, MouseEventArgs e)
        {
            // DragMove is called only while the left button is down, since WPF's DragMove requires
            // that.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        /// <summary>
        /// Close Dilog Button
        /// </summary>
        private void CloseDilogButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing this way leaves revertOnClose true, so the options are reverted.
            this.DialogResult = false;
            this.Close();
        }
        #endregion
    }
}

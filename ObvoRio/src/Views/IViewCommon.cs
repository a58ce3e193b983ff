using System.Windows.Input;
using EvdaZa;

namespace ObvoRio.Views
{
    /// <summary>
    /// Main window shows view can all implement this
    /// </summary>
    public interface IViewCommon
    {
        /// <summary>
        /// If it's showing main window's title bar
        /// </summary>
        bool IsShowMainWindowTitleBar { get; }

        /// <summary>
        /// If it's showing main window's back button
        /// </summary>
        bool IsShowMainWindowBackButton { get; }

        /// <summary>
        /// Title to show in main window's title bar
        /// </summary>
        string Title { get; }

        /// <summary>
        /// refresh button's visibility
        /// </summary>
        bool IsShowRefreshButton { get; }

        /// <summary>
        /// on refresh button clicked behavior
        /// </summary>
        ICommand RefreshCommand { get; }

        /// <summary>
        /// Zoom in/out slider's visibility
        /// </summary>
        bool IsZoomVisible { get; }

        /// <summary>
        /// Whether it's in zooming
        /// </summary>
        bool IsZooming { get; set; }

        /// <summary>
        /// Zoom in/out slider's value
        /// </summary>
        int ThumbnailSize { get; set; }

        /// <summary>
        /// current view type
        /// </summary>
        ViewType CurrentViewType { get; }

        /// <summary>
        /// whether it showing the progress ring
        /// </summary>
        bool IsInProgressing { get; }

        /// <summary>
        /// show the combobox of "Similar",
        /// which is in the title bar of the main window
        /// </summary>
        bool IsShowSimilarSettingCombox { get; }

        /// <summary>
        ///  show the "Mark" button, which is in the title bar of the main window
        /// </summary>
        bool IsShowMarkButton { get; }
    }
}

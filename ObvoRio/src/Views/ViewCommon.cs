using System.Windows.Input;
using EvdaZa;
using ObvoRio.Resources;

namespace ObvoRio.Views
{
    // The main window's title-bar settings of the three views that Locator.setMainView shows. The
    // disc views use none of the title bar's library tools (refresh, zoom, marks, similarity).

    public partial class DiscBrowsingView : IViewCommon
    {
        public bool IsShowMainWindowTitleBar => true;

        public bool IsShowMainWindowBackButton => false;

        public string Title => Strings.IDS_APP_TITLE;

        public bool IsShowRefreshButton => false;

        public ICommand RefreshCommand { get; } = new GenericCommand { CanExecuteCallback = parameter => false };

        public bool IsZoomVisible => false;

        public bool IsZooming { get; set; }

        public int ThumbnailSize { get; set; }

        public ViewType CurrentViewType => ViewType.HomeView;

        public bool IsInProgressing => false;

        public bool IsShowSimilarSettingCombox => false;

        public bool IsShowMarkButton => false;
    }

    /// <summary>
    /// A playback view is none of the library's view types: its CurrentViewType has no flag set.
    /// </summary>
    public partial class DiscPlaybackView : IViewCommon
    {
        public bool IsShowMainWindowTitleBar => true;

        public bool IsShowMainWindowBackButton => true;

        public string Title => Strings.IDS_APP_TITLE;

        public bool IsShowRefreshButton => false;

        public ICommand RefreshCommand { get; } = new GenericCommand { CanExecuteCallback = parameter => false };

        public bool IsZoomVisible => false;

        public bool IsZooming { get; set; }

        public int ThumbnailSize { get; set; }

        public ViewType CurrentViewType => default(ViewType);

        public bool IsInProgressing => false;

        public bool IsShowSimilarSettingCombox => false;

        public bool IsShowMarkButton => false;
    }

    /// <summary>
    /// A playback view is none of the library's view types: its CurrentViewType has no flag set.
    /// </summary>
    public partial class VideoPlaybackView : IViewCommon
    {
        public bool IsShowMainWindowTitleBar => true;

        public bool IsShowMainWindowBackButton => true;

        public string Title => Strings.IDS_APP_TITLE;

        public bool IsShowRefreshButton => false;

        public ICommand RefreshCommand { get; } = new GenericCommand { CanExecuteCallback = parameter => false };

        public bool IsZoomVisible => false;

        public bool IsZooming { get; set; }

        public int ThumbnailSize { get; set; }

        public ViewType CurrentViewType => default(ViewType);

        public bool IsInProgressing => false;

        public bool IsShowSimilarSettingCombox => false;

        public bool IsShowMarkButton => false;
    }
}

using System;

namespace ObvoRio.Views
{
    /// <summary>
    /// View type
    /// </summary>
    [Flags]
    public enum ViewType
    {
        /// <summary>
        /// home view
        /// </summary>
        HomeView = 0x01,

        /// <summary>
        /// duplicate view
        /// </summary>
        DuplicateView = 0x02,

        /// <summary>
        /// image detail view
        /// </summary>
        ImageDetailView = 0x04,

        /// <summary>
        /// folder detail view
        /// </summary>
        FolderDetailView = 0x08,

        /// <summary>
        /// summary view
        /// </summary>
        SummaryView = 0x10,

        /// <summary>
        /// to be deleted view
        /// </summary>
        ToDeleteView = 0x20,

        /// <summary>
        /// Similar View
        /// </summary>
        SimilarView = 0x40,

        /// <summary>
        /// similar detail view
        /// </summary>
        SimilarDetailView = 0x80

    }
}

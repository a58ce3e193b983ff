/*
 * Defines a hierarchy of screens and actions for a general area and a photo duplicate area, one
 * namespace per area.
 */
namespace ObvoRio.Helper
{
    public enum LevelOne
    {
        None,
        General,
        PhotoDuplicateManage
    }
}

namespace ObvoRio.Helper.General
{
    public enum ContextScreen
    {
        None,
        FolderSelectionScreen,
        OptionScreen
    }

    public enum LevelTwo
    {
        None,
        AddFolders,
        ApplicationOption
    }
}

namespace ObvoRio.Helper.PhotoDuplicateManage
{
    /// <summary>
    /// General and PhotoDuplicateManage both define ContextScreen and LevelTwo, so code importing
    /// both namespaces must qualify these names.
    /// </summary>
    public enum ContextScreen
    {
        None,
        ViewAndCheckResultsScreen,
        DetailView,
        RemovedImagesScreen,
        RemovedDuplicateScreen
    }

    public enum LevelTwo
    {
        None,
        CheckExactOrSimilarDuplicate,
        CheckStatistics,
        CheckRemovedStatus
    }

    public enum LevelThree
    {
        None,
        MarkNewStatus,
        /// <summary>
        /// Explicit values leave gaps: 2 and 7 are unused, which gives ChangeDate = 6 and
        /// DeletePermanently = 14.
        /// </summary>
        RemoveExactDuplicate = 3,
        ChageCategoryView,
        ChangeSimilary,
        ChangeDate,
        CheckRemovedDuplicateImages = 8,
        CheckRemainingExactDuplicateImages,
        CheckRemovedSimilarImages,
        CheckKeptSimilarImages,
        DetailStatistics,
        Restore,
        DeletePermanently
    }

    public enum LevelFour
    {
        None,
        Keep,
        Remove,
        CategoryName
    }
}

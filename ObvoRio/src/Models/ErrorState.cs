/*
 * Why a media item could not be played, as the playback controller records it on the item.
 */
namespace ObvoRio.Models
{
    public enum ErrorState
    {
        NoError,
        AccessDenied,
        FileNotFound,
        FileCorrupt,
        FileLocked,
    }
}

namespace ObvoRio.Models
{
    /// <summary>
    /// Why the last attempt to play a media item failed.
    /// </summary>
    public enum ErrorState
    {
        NoError,
        AccessDenied,
        FileNotFound,
        FileCorrupt,
        FileLocked
    }
}

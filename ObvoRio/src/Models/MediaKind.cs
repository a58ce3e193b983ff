namespace ObvoRio.Models
{
    /// <summary>
    /// What a media item is: a video file or a disc.
    /// </summary>
    public enum MediaKind
    {
        Video,
        Videodisc
    }
}

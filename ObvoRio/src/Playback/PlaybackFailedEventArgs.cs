/*
 * Describes a playback failure: an error code plus an optional target, either a file name or a
 * content Guid. Each public constructor fills at most one target and leaves the other empty. The
 * read-only properties then classify the failure from these stored values.
 */
namespace ObvoRio.Playback
{
  using System;

  public class PlaybackFailedEventArgs : EventArgs
  {
    public PlaybackError PlaybackError { get; private set; }
    public string FileName { get; private set; } 
    public Guid ContentGuid { get; private set; }

    public bool RefersToSpecificFile { get { return !string.IsNullOrEmpty(FileName); } }
    /// <summary>
    /// True only when neither target was given; the Guid constructor makes both this flag and
    /// RefersToSpecificFile false.
    /// </summary>
    public bool RefersToCurrentItem { get { return string.IsNullOrEmpty(FileName) && ContentGuid.Equals(Guid.Empty); } }

    public bool IsPlaybackStartError
    {
      get 
      {
        // Only these five start-phase codes count; running-phase codes such as
        // PlaybackRunningFileCorrupt give false.
        return PlaybackError == PlaybackError.PlaybackStartAccessDenied       ||
               PlaybackError == PlaybackError.PlaybackStartFileLocked         ||
               PlaybackError == PlaybackError.PlaybackStartFileCorrupt        ||
               PlaybackError == PlaybackError.PlaybackStartFileNotFound       ||
               PlaybackError == PlaybackError.PlaybackStartNoAudioDevice;
      }
    }

    public PlaybackFailedEventArgs(PlaybackError playbackError)                 : this(playbackError, string.Empty, Guid.Empty)               { }
    public PlaybackFailedEventArgs(PlaybackError playbackError, string fileName): this(playbackError, fileName, Guid.Empty)                   { }
    public PlaybackFailedEventArgs(PlaybackError playbackError, Guid contentId) : this(playbackError, string.Empty, contentId) { }

    /// <summary>
    /// A null fileName is stored as is and behaves like no file, so RefersToCurrentItem becomes
    /// true.
    /// </summary>
    private PlaybackFailedEventArgs(PlaybackError playbackError, string fileName, Guid contentId)
    {
      FileName = fileName;
      ContentGuid = contentId;
      PlaybackError = playbackError;
    }
  }
}

/*
 * The contract between the playback controllers and the player of video files: events about
 * state, failures and setup, the playback state and its settings, and the commands the
 * controllers send. Player implements it; PlayerFactory creates it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using ObvoRio.Models;

namespace ObvoRio.Playback
{
    /// <summary>
    /// Exposes the playback state only through read-only properties and takes every change as a
    /// method call; IsRepeatActive is the one property a caller can also set. As an
    /// INotifyPropertyChanged, it lets callers watch those properties through PropertyChanged
    /// instead of polling them, and as an IDisposable it also has Dispose alongside Stop.
    /// </summary>
    public interface IPlayer : INotifyPropertyChanged, IDisposable
    {
        event EventHandler<PlaybackFailedEventArgs> PlaybackFailed;

        event EventHandler<MediaPlayerSetupEventArgs> Setup;

        event EventHandler<EventArgs> OffsetSubtitleEvent;

        MediaPlayerState State { get; }

        double Speed { get; }

        double LastRequestedSpeed { get; }

        IEnumerable<double> AvailableSpeeds { get; }

        bool ShallUsePlayerSpeedsAsSpeedCycle { get; }

        TimeSpan Duration { get; }

        TimeSpan Position { get; }

        double FrameRate { get; }

        bool IsBusy { get; }

        bool CanPauseForSeeking { get; }

        bool CanRotateVideo { get; }

        bool IsVideoRotated { get; }

        /// <summary>
        /// The only settable property of the player; IPlaybackThread declares a property with the
        /// same name and type.
        /// </summary>
        bool IsRepeatActive { get; set; }

        bool IsSuperResolutionSupported { get; }

        string RenderingMode { get; }

        IEnumerable<string> RenderingModes { get; }

        ObservableCollection<PlayerSettingViewModel> VideoLanguages { get; }

        ObservableCollection<object> Subtitles { get; }

        double Volume { get; }

        bool Mute { get; }

        EventArgs LastError { get; }

        void Play();

        /// <summary>
        /// The overload that opens a file takes everything the start needs in one call: the URI,
        /// the start position, whether to begin paused, the rotation, and the upscale, frame-rate,
        /// colour, HDR and super-resolution choices. The parameterless Play takes none of these.
        /// </summary>
        void Play(Uri mediaUri, TimeSpan startPosition, bool isPaused, int videoRotation, bool isHighDefinitionUpscaleEnabled, bool isFrameRateOptimizationEnabled, bool isAutoColorEnabled, NeMF.HDRMetaData HDRMetadata, bool isHDR, bool isPlaybackWithSuperResolution);

        void Pause();

        /// <summary>
        /// Stop returns an EventWaitHandle, as IPlaybackThread.BeginDispose does, so a caller can
        /// wait on the handle instead of taking the return of the call as the end of stopping.
        /// </summary>
        EventWaitHandle Stop();

        void Seek(TimeSpan newPosition);

        void IncreasePositionBy(TimeSpan time);

        void RequestSpeed(double newSpeed);

        void CancelFrameStepping();

        void SetVolume(double value);

        void SetMute(bool value);

        void SetRenderingMode(string mode);

        void SetVideoRenderer(string renderer);

        void SetHardwareAcceleration(bool mode);

        void SetDeinterlacingMode(string mode);

        void SetPlayMode(string playMode);

        void SetPlaylist(IEnumerable<IUIMediaItem> mediaItems, int index);

        void SetSelectedSubtitle(int index);

        void OffsetSubtitle(int delayTime);

        bool HasExternalSubtitles();

        bool LoadExternalSubpictures(string mediaPath);

        void ParserSubtitles();

        void RotateVideo(bool clockwise);
    }
}

/*
 * What Player asks of the thread that drives the file engine: setup and run, the Begin* requests
 * queued to that thread, the settings it passes on, subtitle handling, and disposal. A subtitle
 * file loaded or parsed through the player is added on its own (isInit false); at setup the thread
 * itself also gathers the subtitle files next to the media.
 */
using System;
using System.Threading;
using System.Windows;

namespace ObvoRio.Playback
{
    internal interface IPlaybackThread : IDisposable
    {
        PlaybackThreadEvents EventsLog { get; }

        bool IsRepeatActive { get; set; }

        int MainSubtitleCount { get; }

        void Setup(MediaPlayerSetupEventArgs e);

        void Run();

        void Play();

        void BeginPlay();

        void BeginPause();

        void BeginSeek(TimeSpan position);

        void BeginSetSpeed(double speed);

        void BeginCancelFrameStepping();

        void BeginFrameStepGoForward();

        void BeginFrameStepGoBackward();

        void BeginRotateVideo(bool clockwise);

        void BeginSetAutoColor(bool enabled);

        void BeginSetHighDefinitionUpscale(bool enabled);

        void AddPostUpdatePositionAction(Action action);

        void IncreasePositionBy(TimeSpan delta);

        void SetReferenceResolution(Size size);

        void SetDisplayArea(Size size);

        void SetRenderingMode(string mode);

        void SetDynamicRangeControl(string mode, int compressionLevel);

        void SetAudioOutputMode(AudioOutputMode mode);

        void SetAudioPostProcessing(bool isDisabled);

        void SetVideoRenderer(string renderer);

        void SetVideoWindow(IntPtr handle);

        void SetVolume(double volume);

        void SetMute(bool mute);

        void SetHardwareAcceleration(bool mode);

        void SetDeinterlacing(string mode);

        void SetCurrentTrack(int track);

        void SetNoSubtitle();

        void SelectVideoLanguage(int index);

        void SelectSubtitle(int index);

        void OffsetSubtitle(int delayTime);

        bool LoadExternalSubpictures(string mediaPath, bool isInit = false);

        void ParserSubtitles(bool isInit = false);

        EventWaitHandle BeginDispose();
    }
}

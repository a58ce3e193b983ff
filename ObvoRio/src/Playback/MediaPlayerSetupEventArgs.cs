/*
 * Carries every option a player needs when it is set up: the host window handle, the source and
 * its type, start position and paused state, then the audio, subtitle, rendering and
 * image-enhancement settings. Every property is a plain settable value with no validation and only
 * the type's default, so the sender must fill in what matters before raising the event.
 */
namespace ObvoRio.Playback
{
   using System;
   using NeMF;

   public sealed class MediaPlayerSetupEventArgs : EventArgs
   {
      public IntPtr WindowHandle { get; set; }
      /// <summary>
      /// Typed as object, so the handler has to read it together with SourceType.
      /// </summary>
      public Object Source { get; set; }
      public string SourceType { get; set; }
      /// <summary>
      /// Left unset, this is TimeSpan.Zero, meaning playback starts from the beginning.
      /// </summary>
      public TimeSpan StartPosition { get; set; }
      public bool IsPaused { get; set; }

      public string RenderingMode { get; set; }
      public int VideoLanguage { get; set; }
      public int SubtitleLanguage { get; set; }
      public string DynamicRangeControl { get; set; }
      public int CompressionLevel { get; set; }
      public AudioOutputMode AudioOutputMode { get; set; }
      public bool IsAudioPostProcessingDisabled { get; set; }

      public string VideoRenderer { get; set; }
      public bool HardwareAcceleration { get; set; }
      public string DeinterlacingMode { get; set; }
      public bool IgnoreNeeCallback { get; set; }
      public bool Mute { get; set; }
      public double Volume { get; set; }
      public string DefaultAudioTrackName { get; set; }
      public string DefaultSubtitleName { get; set; }
      public int VideoRotation { get; set; }
      public string Name { get; set; }

      public bool IsHighDefinitionUpscaleEnabled { get; set; }
      public bool IsFrameRateOptimizationEnabled { get; set; }
      public bool IsAutoColorEnabled { get; set; }
      public HDRMetaData HDRMetadata { get; set; }

      public bool IsPlaybackWithSuperResolution { get; set; }
   }
}

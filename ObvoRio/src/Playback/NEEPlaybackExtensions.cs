/*
 * Connects the playback engine's error reporting to this library. One method translates engine
 * error events into PlaybackError values. The other registers a listener for those events through
 * the engine's setup callback registry, holding the registry interface only for that call.
 */
using System;
using System.Runtime.InteropServices;
using NMPlaybackComponentLib;
using EvdaZa.Helper;

namespace ObvoRio.Playback
{
  internal static class NeePlaybackExtensions
  {
    public static PlaybackError ToPlaybackError(this NMPC_EEErrorEvent errorType)
    {
      // Every case below reassigns this, so this initial value never reaches the return.
      PlaybackError error = PlaybackError.EditingEngineFileLoadingSuccess;

      switch (errorType)
      {
        case NMPC_EEErrorEvent.NMCallback_EE_OK:
          error = PlaybackError.EditingEngineFileLoadingSuccess;
          break;

        case NMPC_EEErrorEvent.NMCallback_DASH_MANIFEST_INVALID:
        case NMPC_EEErrorEvent.NMCallback_DASH_MP4_DEMUX_NO_MEDIA:
        case NMPC_EEErrorEvent.NMCallback_DASH_STREAM_ERR:
        case NMPC_EEErrorEvent.NMCallback_DASH_UNKNOWN_ERR:
          error = PlaybackError.PlaybackRunningFileCorrupt;
          break;

        case NMPC_EEErrorEvent.NMCallback_DASH_NO_CONTENT_AT_URL:
          error = PlaybackError.PlaybackRunningFileNotFound;
          break;

        // Any event not listed above falls back to the general engine error.
        default:
          error = PlaybackError.GeneralEditingEngineError;
          break;
      }

      return error;
    }

    public static int RegisterNEEErrorCallback(this NMPCAdvancedMediaPlaybackClass mediaPlayback, object listener)
    {
      // int.MinValue marks failure and is returned when the registry is unavailable or Register
      // throws.
      int cookie = int.MinValue;
      INMPCSetupCallbackRegistry callbackRegistry = null;

      try
      {
        if (mediaPlayback.RequestSetupInterface(out callbackRegistry))
        {
          cookie = callbackRegistry.Register(listener);
        }
      }
      catch (Exception exception)
      {
        // The exception is traced and swallowed, so callers see only the failure cookie.
        MHStackTrace.Instance.Trace(exception);
      }
      finally
      {
        if (null != callbackRegistry)
        {
          // Releases this reference to the registry whether or not registration succeeded.
          Marshal.ReleaseComObject(callbackRegistry);
          callbackRegistry = null;
        }
      }

      return cookie;
    }
  }
}

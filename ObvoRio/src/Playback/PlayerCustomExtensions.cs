/*
 * Requests optional engine interfaces by type. Each method reads the interface Id from T's
 * GuidAttribute, asks the engine's setup, settings or runtime-control entry point for it, and
 * casts the result to T. All three methods return false and leave value null when the engine is
 * null or the returned object does not implement T.
 */
namespace ObvoRio.Playback
{
  using System;
  using System.ComponentModel.Design;
  using System.Reflection;
  using System.Runtime.InteropServices;

  using NMPlaybackComponentLib;

  internal static class PlayerCustomExtensions
  {
    internal static bool RequestSetupInterface<T>(this NMPCAdvancedMediaPlaybackClass mediaPlayback, out T value) where T : class
    {
      value = default(T);

      if (null == mediaPlayback)
      {
        return false;
      }

      // T must carry a GuidAttribute; its string is parsed into the interface Id that is passed to
      // the engine.
      var guidAttribute = (GuidAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(GuidAttribute));
      var interfaceId = new Guid(guidAttribute.Value);

      value = mediaPlayback.RequestSetupInterface(interfaceId) as T;

      return null != value;
    }

    internal static bool RequestSettingsInterface<T>(this NMPCAdvancedMediaPlaybackClass mediaPlayback, out T value) where T : class
    {
      value = default(T);

      if (null == mediaPlayback)
      {
        return false;
      }

      var guidAttribute = (GuidAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(GuidAttribute));
      var interfaceId = new Guid(guidAttribute.Value);

      value = mediaPlayback.RequestSettingsInterface(interfaceId) as T;
      return null != value;
    }

    internal static bool RequestRuntimeControlInterface<T>(this NMPCAdvancedMediaPlaybackClass mediaPlayback, out T value) where T : class
    {
      value = default(T);

      if (null == mediaPlayback)
      {
        return false;
      }

      var guidAttribute = (GuidAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(GuidAttribute));
      var interfaceId = new Guid(guidAttribute.Value);

      // An InvalidCastException during the query is caught and ignored, which leaves value null
      // and the result false.
      try
      {
        // Unlike the other two methods, this one checks IsInterfaceSupported first, so an
        // unsupported Id is never requested.
        if (mediaPlayback.IsInterfaceSupported(interfaceId))
        {
          value = mediaPlayback.RequestRuntimeControlInterface(interfaceId) as T;
        }
      }
      catch (InvalidCastException) { }
      
      return null != value;
    }
  }
}

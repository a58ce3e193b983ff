/*
 * Builds a playback media source from the factory. When that source is also a generic file source,
 * it attaches the given stream and the URI's local path to it.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using NMPlaybackComponentLib;

namespace ObvoRio.Playback
{
    public static class MediaSourceFactoryExtensions
    {
        public static INMPCMediaSource CreateMediaSource(
            this INMPCMediaSourceFactory factory,
            Uri uri,
            IStream stream)
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }
            INMPCMediaSource nmpcMediaSource = factory.CreateGenericMediaSource();
            // The as-cast yields null rather than throwing when the source lacks the generic-file
            // interface. In that case stream and uri go unused and a null uri is not rejected.
            INMPCGenericFileSource nmpcGenericFile = nmpcMediaSource as INMPCGenericFileSource;

            if (nmpcGenericFile != null)
            {
                nmpcGenericFile.SetFileStream(stream);
                if (uri == null)
                {
                    throw new ArgumentNullException(nameof(uri));
                }
                nmpcGenericFile.SetFileUri(uri.LocalPath);
            }
            return nmpcMediaSource;
        }
    }
}

/*
 * Shared constants; VCDPlayback passes playbackNormalSpeed to SetSpeed before seeking or
 * selecting.
 */
namespace PlaybackLibrary
{
    static class Constants
    {
        public const double playbackNormalSpeed = 1.0;
        public const int defaultLanguageCode = 1033;
    }
}

/*
 * Two on-screen display modes; Window is 0 and so the default value.
 */
namespace ObvoRio.Helper
{
    public enum OnscreenDisplayMode
    {
        Window,
        AlphaMixer
    }
}

/*
 * Default is 2, not 0, so an uninitialized value means Hardware rather than Default.
 */
using EvdaZa.Helper;

namespace ObvoRio.Helper
{
    public enum PopupRenderMode
    {
        Hardware,
        Software,
        Default
    }
}

/*
 * Explicit values 0 to 2 choose whether playlist wrapping never happens, always happens, or
 * depends on repeating.
 */
namespace ObvoRio.Helper
{
    public enum PlaylistWrapMode
    {
        Never   = 0,
        Always  = 1,
        IfRepeating = 2
    }
}

/*
 * Internal enum of four directions, numbered 0 to 3 in order.
 */
namespace PlaybackLibrary
{
    enum NavigationDirection
    {
        Up,
        Down,
        Left,
        Right
    }
}

/*
 * Declares the nine anchor points of a rectangle: its corners, edge centers and center.
 */
namespace ObvoRio.Controls
{
    public enum AnchorPoint
    {
        TopLeft,
        TopCenter,
        TopRight,
        CenterLeft,
        Center,
        CenterRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}

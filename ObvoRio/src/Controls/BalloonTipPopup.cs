/*
 * Declares whether a popup sits below or above the current window, and where a balloon tip's arrow
 * points, if anywhere.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ObvoRio.Controls
{
    public enum ZOrder
    {
        BelowCurrentWindow,
        AboveCurrentWindow
    }

    public enum BalloonTipArrowPlacement
    {
        None,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Left,
        Right
    }
}

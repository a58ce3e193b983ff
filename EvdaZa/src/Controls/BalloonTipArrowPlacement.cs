namespace EvdaZa.Controls
{
    /// <summary>
    /// Specifies balloon tip arrow direction
    /// </summary>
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

/*
 * Declares nine compass-named anchor positions, listed row by row from northwest to southeast.
 */

namespace ObvoRio.Controls
{
    public enum AnchoredPoint
    {
        Northwest,
        North,
        Northeast,
        West,
        Center,
        East,
        Southwest,
        South,
        Southeast
    }
}

/*
 * Target kinds numbered in declaration order from zero, None first.
 */
namespace EvdaZa
{
    public enum TargetType
    {
        None,
        Simple,
        Scrollable,
        ShowPosition,
        ShowContent,
        ShowHover,
        Explicit,
        External,
    }
}

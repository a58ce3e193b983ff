/*
 * Adds a Prio1Placement preference and a button width to a taskbar item description.
 */
namespace ObvoRio.Controls
{
    public interface IPrio1TaskbarItemDescription : ITaskbarItemDescription
    {
        Prio1Placement Placement { get; }
        double ButtonWidth { get; }
    }

    public enum Prio1Placement
    {
        Any,
        PreferLeft,
        PreferRight,
        ForceLeft,
        ForceRight,
        Center
    }
}

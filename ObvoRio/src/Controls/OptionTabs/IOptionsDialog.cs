/*
 * Contract for a dialog that checks whether its changes can be applied, then applies them or
 * reverts them.
 */
namespace ObvoRio.Controls.OptionTabs
{
    public interface IOptionsDialog
    {
        bool CanApply();

        void Apply();

        void Revert();
    }
}

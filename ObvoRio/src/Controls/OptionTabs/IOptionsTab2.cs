/*
 * Separate contract whose only member is a CloseDialog event carrying plain EventArgs.
 */
using System;

namespace ObvoRio.Controls.OptionTabs
{
    public interface IOptionsTab2
    {
        event EventHandler<EventArgs> CloseDialog;
    }
}

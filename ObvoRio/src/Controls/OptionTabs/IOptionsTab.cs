/*
 * Contract for an options tab that raises TabPropertyChanged with standard
 * PropertyChangedEventArgs and is notified through OnDeactivated.
 */
using System;
using System.ComponentModel;

namespace ObvoRio.Controls.OptionTabs
{
    public interface IOptionsTab
    {
        event EventHandler<PropertyChangedEventArgs> TabPropertyChanged;

        void OnDeactivated();
    }
}

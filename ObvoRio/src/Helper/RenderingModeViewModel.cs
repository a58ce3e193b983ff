/*
 * Holds one selectable rendering mode and whether it is the current one. Only IsCurrent raises
 * PropertyChanged, and only when its value actually changes. Changes to RenderingMode are not
 * announced to bindings.
 */
using System.ComponentModel;

namespace ObvoRio.Helper
{
    public sealed class RenderingModeViewModel : INotifyPropertyChanged
    {
        bool isCurrent = false;

        public event PropertyChangedEventHandler PropertyChanged;

        public PlayerRenderingMode RenderingMode
        {
            get;
            set;
        }

        public bool IsCurrent
        {
            get { return this.isCurrent; }
            set
            {
                if (value != this.isCurrent)
                {
                    this.isCurrent = value;
                    this.ReportPropertyChanged ("IsCurrent");
                }
            }
        }

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void ReportPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

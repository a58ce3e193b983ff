using System.Windows.Input;
using ObvoRio.Helper;

namespace ObvoRio.ViewModels
{
    /// <summary>
    /// The interface IDiscItemViewModel
    /// </summary>
    public interface IDiscItemViewModel
    {
        /// <summary>
        /// Devices's definition-path.
        /// </summary>
        string DevicePath { get; set; }

        /// <summary>
        /// Media disc's information.
        /// </summary>
        DiscInfo DiscInfo { get; set; }

        /// <summary>
        /// The item of media disc.
        /// </summary>
        DiscMediaItem Item { get; set; }

        /// <summary>
        /// Eject the disc.
        /// </summary>
        ICommand EjectDiscCommand { get; }

        /// <summary>
        /// The default action of current item.
        /// </summary>
        void DefaultAction();
    }
}

/*
 * String keys for the display modes of a disc item: normal, three error modes and a BDCore message
 * mode. The protected constructor of this abstract class only lets subclasses exist.
 */
using Ellemex.Framework.Wpf;
using System.Windows;

namespace ObvoRio.ViewModels
{
    public abstract class DiscItemViewMode
    {
        public const string Normal = "DiscItemViewMode.Normal";

        public const string RegionCodeError = "DiscItemViewMode.RegionCodeError";

        public const string ReadDiscError = "DiscItemViewMode.ReadDiscError";

        public const string InstantiationError = "DiscItemViewMode.InstantiationError";

        public const string BDCoreMessage = "DiscItemViewMode.BDCoreMessage";

        protected DiscItemViewMode()
        {
        }
    }
}

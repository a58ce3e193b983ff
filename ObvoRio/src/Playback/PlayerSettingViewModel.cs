/*
 * Holds one checkable player setting for a menu: a title, tooltip and command, plus an IsChecked
 * state. Setting IsChecked raises PropertyChanged only when the value really changes.
 */
namespace ObvoRio.Playback
{
   using System.ComponentModel;

   using EvdaZa;

   public sealed class PlayerSettingViewModel : INotifyPropertyChanged
   {
      public string Title { get; set; }
      public string ToolTip { get; set; }
      public GenericCommand Command { get; set; }

      public bool IsChecked
      {
         get { return this.isChecked; }
         set
         {
            // Equal values are skipped, so setting true twice in a row raises a single
            // notification instead of two.
            if (value != this.isChecked)
            {
               this.isChecked = value;
               this.ReportPropertyChanged("IsChecked");
            }
         }
      }

      public event PropertyChangedEventHandler PropertyChanged;

      private void ReportPropertyChanged(string propertyName)
      {
         if (this.PropertyChanged != null)
         {
            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
         }
      }
      
      private bool isChecked;
   }
}

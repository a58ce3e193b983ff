using System;
using System.IO;
using System.Windows.Input;
using ObvoRio.Helper;
using ObvoRio.Models;
using EvdaZa;
using ObvoRio;

namespace ObvoRio.ViewModels
{
    /// <summary>
    /// ViewModel that represents one media Disc item or media Track Item    
    /// </summary>
    public class DiscItemViewModel : ViewModelBase, IDiscItemViewModel
    {
        #region Private Variables

        private readonly Lazy<DiscPlaybackViewModel> lazyDiscPlaybackViewModel = CompositionHelper.Default.Container.GetExport<DiscPlaybackViewModel>();

        private string viewMode;

		#endregion

		#region Properties

        public string ViewMode
        {
            get { return this.viewMode; }
            set
            {
                if ( viewMode != value )
                {
                    viewMode = value;
                }
            }
        }

        public static event EventHandler<FolderRemovingEventArgs> FolderRemoving;

        #endregion

        public DiscItemViewModel(string devicePath)
        {
            this.DevicePath = devicePath;            
        }

        public string DevicePath { get; set; }
        public DiscInfo DiscInfo { get; set; }
        public DiscMediaItem Item { get; set; }

        public void DefaultAction()
        {                        
            this.ExecutePlayDisc();
        }
		/// <summary>
		/// Gets if the Media item is audio disc
		/// </summary>
		public bool IsAudioDisc
		{
			get
			{
				return DiscInfo != null && DiscInfo.ApplicationType.IsAudioDisc();
			}
		}

        /// <summary>
        /// True if the item is DVD disc
        /// </summary>
        public bool IsDVDDisc
        {
            get
            {
                return DiscInfo != null && DiscViewModelHelper.IsDVDDisc( DiscViewModelHelper.AppTypesToDiscType( this ) );
            }
        }

        public bool CanExecutePlayDisc()
        {
            bool returnResult = false;
            if ( DiscInfo.ApplicationType.IsVideodisc() == true )
            {
                returnResult = true;
            }
            return returnResult;
        }

        public void ExecutePlayDisc()
        {
            if ( DiscInfo.ApplicationType.IsVideodisc() )
            {
                var model = lazyDiscPlaybackViewModel.Value;
                if ( model == null )
                {
                    return;
                }

                Item = new DiscMediaItem( this.DevicePath, this.DiscInfo );
                model.StartPlayback( Item, false );
            }
        }

        /// <summary>
        /// Returns true if the disc is ejectable
        /// </summary>
        /// <returns></returns>
        public bool CanEjectDisc()
        {
            if ( DevicePath != null )
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Ejects the given disc
        /// </summary>
        public void EjectDisc()
        {
            var discPlaybackViewModel = lazyDiscPlaybackViewModel.Value;
            if ( DiscInfo.ApplicationType.IsVideodisc() && discPlaybackViewModel.DiscPath != null && 
                Path.GetFullPath(discPlaybackViewModel.DiscPath) == Path.GetFullPath(DevicePath))
            {   
                if (discPlaybackViewModel.EjectDiscCommand.CanExecute(null))
                {
                    discPlaybackViewModel.EjectDiscCommand.Execute(null);
                }
            }
            else
            {
                // If the drive is not CDRom, this is a non-disc!
                DriveInfo driveInfo = null;
                try
                {
                    driveInfo = new DriveInfo(DevicePath);
                }
                catch (ArgumentException)
                {
                }
                if (driveInfo != null && driveInfo.DriveType == DriveType.CDRom)
                {
                    EjectMedia.Eject(DevicePath);
                }
                else
                {
                    // Send the event regarding removal of Folder as an External drive
                    SendRemoveFolderEvent(DevicePath);
                }
            }        
        }
        /// <summary>
        /// Sends an event regarding removal of an external folder drive
        /// </summary>
        /// <param name="path">path on which event is sent</param>
        public static void SendRemoveFolderEvent(string path)
        {
            if (DiscItemViewModel.FolderRemoving != null)
                DiscItemViewModel.FolderRemoving(null, new FolderRemovingEventArgs(path));
        }

        #region Commands

        /// <summary>
        /// Returns command that when executed should start disc playback or show playback place
        /// </summary>
        public ICommand PlayDiscCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = a =>
                    {
                        return this.CanExecutePlayDisc();
                    },
                    ExecuteCallback = a =>
                    {
                        if ( DiscInfo.ApplicationType.IsVideodisc() || DiscInfo.ApplicationType.IsAudioDisc() )
                        {
                            this.ExecutePlayDisc();
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Returns command that when executed should starts drive tray eject
        /// </summary>
        public ICommand EjectDiscCommand
        {
            get
            {

                return new GenericCommand()
                {
                    CanExecuteCallback = a =>
                    {
                        return this.CanEjectDisc();
                    },
                    ExecuteCallback = a =>
                    {
                        this.EjectDisc();
                        GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Eject");
                    }
                };
            }
        }

        #endregion Commands
    }

    /// <summary>
    /// Contains the event for removing an external folder drive
    /// </summary>
    public class FolderRemovingEventArgs : EventArgs
    {
        public FolderRemovingEventArgs(string path)
        {
            Path = path;
        }
        public string Path { get; private set; }
    }
}

/*
 * Backs the disc-browsing screen: it finds or accepts a disc path, wraps a recognized video disc
 * in a DiscItemViewModel, and exposes its name, logos, region-code details, license state and
 * play/eject/region commands to bindings. SetSelectedDiscItemContext is the main entry point;
 * device events, autoplay and the default-drive scan all route through it. Setting ItemContext
 * makes OnItemContextChanged refresh the disc type, view mode, name and logos. A shared
 * DiscPlaybackViewModel supplies the playback controller that holds region codes. The view mode is
 * a current-item position over five fixed strings, which drives IsDiscErrorViewItem. License
 * properties re-notify once the store helper initializes or a purchase completes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel.Composition;
using PlaybackLibrary;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Data;
using System.Linq;
using SolutionExplorerCLI;
using ObvoRio.Helper;
using System.IO;
using ObvoRio.Dialogs;
using EvdaZa;
using EvdaZa.Helper;
using ObvoRio.Views;
using ObvoRio.Extensions;
using ObvoRio.Models;
using EvdaZa.Extensions;
using ObvoRio.Resources;
using Ellemex.MediaLibrary;
using Ellemex.DVDPlayerManager;
using ObvoRio;

namespace ObvoRio.ViewModels
{
    [Export]
    public class DiscBrowsingViewModel : ViewModelBase
    {
        public const string ContractName = "Disc.DiscBrowsingViewModel";
        /// <summary>
        /// The playback view model is resolved from the composition container on first access of
        /// Value, not when this object is constructed.
        /// </summary>
        readonly Lazy<DiscPlaybackViewModel> lazyDiscPlaybackViewModel = CompositionHelper.Default.Container.GetExport<DiscPlaybackViewModel>();
        /// <summary>
        /// Returns null while no disc is selected, so the region-code members below also report
        /// empty or false results until a supported disc is chosen.
        /// </summary>
        public DiscPlaybackViewModel ViewModel
        {
            get
            {
                if (SelectedDiscItemContext == null)
                {
                    return null;
                }
                return lazyDiscPlaybackViewModel.Value;
            }
        }

        /// <summary>
        /// Scans the drives in enumeration order and returns the root name of the first CD-ROM-type
        /// drive whose disc is recognized as a video disc. Returns an empty string when no drive
        /// qualifies or when drive access throws; the exception is only traced.
        /// </summary>
        public string GetDefaultDiscPath()
        {
            try
            {
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    if (drive.DriveType == DriveType.CDRom)
                    {
                        var info = new DiscInfo(drive.Name);

                        if (info.ApplicationType.IsVideodisc())
                        {
                            return drive.Name;
                        }
                    }
                }
            }
            catch (Exception e)
            {

                MHStackTrace.Instance.Trace(e);
            }

            return "";
        }

        public string Message { get; set; }
        public DiscItemViewModel SelectedDiscItemContext
        {
            get; set;
        }

        /// <summary>
        /// Unlike the empty-path branch of SetSelectedDiscItemContext, this path raises the change
        /// notifications itself, because SetSelectedDiscItemContext is not called when no disc is
        /// found.
        /// </summary>
        public void SetDefaultSelectedDiscItemContext()
        {
            var path = GetDefaultDiscPath();
            if (path.IsNullOrEmpty())
            {
                SelectedDiscItemContext = null;
                Message = Strings.IDS_NODISC;
                ReportPropertyChanged("SelectedDiscItemContext");
                ReportPropertyChanged("Message");
            }
            else
            {
                SetSelectedDiscItemContext(path);
            }
        }
        /// <summary>
        /// Accepts either a drive root or a folder/image path. A supported video disc becomes both
        /// SelectedDiscItemContext and ItemContext. An unsupported disc clears the selection and
        /// sets the unsupported message, but leaves ItemContext as it was. isAutoPlay starts
        /// playback right after a successful selection.
        /// </summary>
        public void SetSelectedDiscItemContext(string path, bool isAutoPlay = false)
        {
            if (path.IsNullOrEmpty())
            {
                SelectedDiscItemContext = null;
                Message = Strings.IDS_NODISC;
            }
            else
            {
                var path2 = path;

                var i = new DiscItemViewModel(path2);
                var info = new DiscInfo(path2);
                if (info.ApplicationType.IsVideodisc())
                {
                    i.DiscInfo = info;
                    i.DevicePath = path2;
                    // DriveInfo throws ArgumentException for paths it cannot treat as a drive; d
                    // then stays null and the path is handled as a folder or image.
                    DriveInfo d = null;
                    try { d = new DriveInfo(path2); } catch (ArgumentException) { }

              
                    // For anything other than an optical drive, the title becomes the last path
                    // segment without its extension. For example, "D:\Movies\MyDisc\" loses its
                    // trailing separator and yields "MyDisc", and "E:\rips\MyDisc.iso" also yields
                    // "MyDisc".
                    if (d == null || d.DriveType != DriveType.CDRom)
                    {
                        info.Title =Path.GetFileNameWithoutExtension( info.DiscPath.RemoveTrailingDirectorySeparator());
                    }
                    // Set before ItemContext because OnItemContextChanged reads
                    // SelectedDiscItemContext to derive the disc type, name and logos.
                    SelectedDiscItemContext = i;

                    ItemContext = i; 
                    Message = string.Empty;

                    if (isAutoPlay)
                    {
                        PlayDisc();
                    }
                }
                else
                {
                    SelectedDiscItemContext = null;
                    Message = Strings.IDS_NOSUPPORTED_DISC;
                }

                ReportPropertyChanged("SelectedDiscItemContext");
                ReportPropertyChanged("Message");

            }
        }

        /// <summary>
        /// Subscribes to device and license events for the lifetime of the object. It then wraps
        /// the five view-mode strings in a collection view positioned on the first one,
        /// "DiscItemViewMode.Normal". CurrentChanged is hooked only after MoveCurrentToFirst, so
        /// that initial move raises no notification.
        /// </summary>
        public DiscBrowsingViewModel()
        {
            DeviceAdapter.DeviceRemoved += DeviceAdapter_DeviceRemoved;
            DeviceAdapter.LoadingDiscFinished += DeviceAdapter_LoadingDiscFinished;
            DiscType = MediaDiscType.Undefined;
            discItemViewModes = CollectionViewSource.GetDefaultView(DiscItemViewModes);
            discItemViewModes.MoveCurrentToFirst();
            discItemViewModes.CurrentChanged += discItemViewModes_CurrentChanged;
            StoreLicenseHelper.Instance.initialized += Instance_initialized;
            StoreLicenseHelper.Instance._purchaseDone += Instance__purchaseDone;
        }

        public static readonly DependencyProperty DiscNameProperty =
            DependencyProperty.Register("DiscName", typeof(string),
                                         typeof(DiscBrowsingViewModel));
        public string DiscName
        {
            get { return (string)GetValue(DiscNameProperty); }
            set { SetValue(DiscNameProperty, value); }
        }
        public static readonly DependencyProperty RegionCodeErrorVideoLogoProperty =
            DependencyProperty.Register("RegionCodeErrorVideoLogo", typeof(ImageSource),
                                         typeof(DiscBrowsingViewModel));

        public ImageSource RegionCodeErrorVideoLogo
        {
            get { return (ImageSource)GetValue(RegionCodeErrorVideoLogoProperty); }
            set { SetValue(RegionCodeErrorVideoLogoProperty, value); }
        }

        public static readonly DependencyProperty BigVideoLogoProperty =
            DependencyProperty.Register("BigVideoLogo", typeof(ImageSource),
                                         typeof(DiscBrowsingViewModel));
        public ImageSource BigVideoLogo
        {
            get { return (ImageSource)GetValue(BigVideoLogoProperty); }
            set { SetValue(BigVideoLogoProperty, value); }
        }

        public static readonly DependencyProperty BigAudioLogoProperty =
            DependencyProperty.Register("BigAudioLogo", typeof(ImageSource),
                                         typeof(DiscBrowsingViewModel));
        public ImageSource BigAudioLogo
        {
            get { return (ImageSource)GetValue(BigAudioLogoProperty); }
            set { SetValue(BigAudioLogoProperty, value); }
        }

        public static readonly DependencyProperty IsDiscErrorViewItemProperty = DependencyProperty.Register("IsDiscErrorViewItem", typeof(bool), typeof(DiscBrowsingViewModel));
        public bool IsDiscErrorViewItem
        {
            get { return (bool)GetValue(IsDiscErrorViewItemProperty); }
            set { SetValue(IsDiscErrorViewItemProperty, value); }
        }

        /// <summary>
        /// Recomputed from the selected item on each read, unlike IsBD, which reads the DiscType
        /// cached in OnItemContextChanged.
        /// </summary>
        public bool IsBDDisc
        {
            get
            {

                return DiscViewModelHelper.IsBDDisc(DiscViewModelHelper.AppTypesToDiscType(SelectedDiscItemContext));
            }
        }

        public bool IsBDOrAVCHDDisc
        {
            get
            {
                var mediaDiscType = DiscViewModelHelper.AppTypesToDiscType(SelectedDiscItemContext);
                return DiscViewModelHelper.IsAVCHDDisc(mediaDiscType) || DiscViewModelHelper.IsBDDisc(mediaDiscType);
            }
        }
        public MediaDiscType DiscType { get; set; }

        /// <summary>
        /// Returns the controller's DriveRegionCounter as text, or an empty string when no disc or
        /// controller is available.
        /// </summary>
        public string RemainingTime
        {
            get
            {
                var time = "";
                if (ViewModel != null)
                {
                    DiscPlaybackController pbController = (DiscPlaybackController)ViewModel.Controller;
                    if (pbController != null)
                    {
                        time = time + pbController.DriveRegionCounter;
                    }
                }

                return time;
            }
        }

        /// <summary>
        /// Formats the region codes the disc reports as a list of region names, using GetRegions.
        /// </summary>
        public string SupportedRegion
        {
            get
            {
                string region = "";

                if (ViewModel != null)
                {
                    DiscPlaybackController pbController = (DiscPlaybackController)ViewModel.Controller;
                    if (pbController != null)
                    {
                        region = GetRegions(pbController.DiscRegionCodes);
                    }
                }

                return region;
            }
        }

        /// <summary>
        /// Formats the drive's current region codes. An empty list means no region has been set
        /// yet, so a dedicated message is returned instead of an empty string.
        /// </summary>
        public string CurrentRegion
        {
            get
            {
                string region = "";

                if (ViewModel != null)
                {
                    DiscPlaybackController pbController = (DiscPlaybackController)ViewModel.Controller;
                    if (pbController != null)
                    {
                        var driveRegionCodes = pbController.DriveRegionCodes;

                        if (driveRegionCodes.Count == 0)
                        {
                            return Strings.IDS_REGION_NOT_SELECTED;
                        }
                        region = GetRegions(driveRegionCodes);
                    }
                }

                return region;
            }
        }

        /// <summary>
        /// True only when a controller exists and its DriveRegionCounter is above zero;
        /// ChangeRegionCodeCommand uses this as its CanExecute.
        /// </summary>
        public bool CanChangeRegionCode
        {
            get
            {
                if (ViewModel == null)
                {
                    return false;
                }

                DiscPlaybackController pbController = (DiscPlaybackController)ViewModel.Controller;

                return pbController != null && pbController.DriveRegionCounter > 0;
            }

        }

        /// <summary>
        /// Holds the region code chosen in the change dialog. It is preset by
        /// OpenChangeRegionCodeDialogCommand, updated by RegionCodeItemCommand, and consumed by
        /// ChangeRegionCode.
        /// </summary>
        public static readonly DependencyProperty SelectedRegionCodeProperty =
            DependencyProperty.Register("SelectedRegionCode", typeof(RegionCodeId), typeof(DiscBrowsingViewModel));

        public RegionCodeId SelectedRegionCode
        {
            get { return (RegionCodeId)GetValue(SelectedRegionCodeProperty); }
            set { SetValue(SelectedRegionCodeProperty, value); }
        }

        /// <summary>
        /// Default collection view over DiscItemViewModes. Its current item is the active view mode
        /// that the UI binds to.
        /// </summary>
        private ICollectionView discItemViewModes;

        public string CurrentItemViewMode
        {
            get
            {
                return (string)discItemViewModes.CurrentItem;
            }
            // Skips values that are already current. Moving to another value raises
            // CurrentChanged, which in turn raises the property notification and updates
            // IsDiscErrorViewItem.
            set
            {
                if (discItemViewModes.CurrentItem.Equals(value))
                {
                    return;
                }

                discItemViewModes.MoveCurrentTo(value);
            }
        }

        /// <summary>
        /// A fixed sequence of view-mode keys. The string literals elsewhere in this class must
        /// match these entries exactly for comparisons and MoveCurrentTo to work.
        /// </summary>
        private static IEnumerable<string> DiscItemViewModes
        {
            get
            {
                yield return "DiscItemViewMode.Normal";
                yield return "DiscItemViewMode.RegionCodeError";
                yield return "DiscItemViewMode.ReadDiscError";
                yield return "DiscItemViewMode.InstantiationError";
                yield return "DiscItemViewMode.BDCoreMessage";
            }
        }


        public static readonly DependencyProperty IsRetryButtonVisibleProperty =
             DependencyProperty.Register("IsRetryButtonVisible", typeof(bool),
                     typeof(DiscBrowsingViewModel));

        public bool IsRetryButtonVisible
        {
            get { return (bool)GetValue(IsRetryButtonVisibleProperty); }
            set { SetValue(IsRetryButtonVisibleProperty, value); }
        }

        public static readonly DependencyProperty IsOpenEllemexControlCenterButtonVisibleProperty =
            DependencyProperty.Register("IsOpenEllemexControlCenterButtonVisible", typeof(bool),
                    typeof(DiscBrowsingViewModel));
        public bool IsOpenEllemexControlCenterButtonVisible
        {
            get { return (bool)GetValue(IsOpenEllemexControlCenterButtonVisibleProperty); }
            set { SetValue(IsOpenEllemexControlCenterButtonVisibleProperty, value); }
        }

        public static readonly DependencyProperty ErrorMessageProperty =
            DependencyProperty.Register("ErrorMessage", typeof(string),
                    typeof(DiscBrowsingViewModel));
        public string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }

        public static readonly DependencyProperty IsUnknownIconVisibleProperty =
           DependencyProperty.Register("IsUnknownIconVisible", typeof(bool),
                   typeof(DiscBrowsingViewModel));
        public bool IsUnknownIconVisible
        {
            get { return (bool)GetValue(IsUnknownIconVisibleProperty); }
            set { SetValue(IsUnknownIconVisibleProperty, value); }
        }
        /// <summary>
        /// Kept so ChangeRegionCodeCommand can close the modal change dialog before applying the
        /// new code.
        /// </summary>
        private ObvoRio.Dialogs.ChangeRegionCodeDialog regionCodeDialog;
        /// <summary>
        /// Non-null only while the modal error dialog is open; ShowRegionCodeErrorDialog and
        /// CloseRegionCodeErrorDialog rely on this.
        /// </summary>
        private DiscRegionCodeErrorDialog regionCodeErrorDialog;

        /// <summary>
        /// Reports true until the store license helper is initialized. The trial properties below
        /// report false or empty in that state, so no expiry state is shown before license data is
        /// available.
        /// </summary>
        public bool UserOwnsSubscription
        {
            get
            {
                if (!StoreLicenseHelper.Instance.IsInitialized)
                {
                    return true;
                }
                return StoreLicenseHelper.Instance.UserOwnsSubscription;
            }
        }

        public bool Is7DayFreeExpired
        {
            get
            {
                if (!StoreLicenseHelper.Instance.IsInitialized)
                {
                    return false;
                }
                return StoreLicenseHelper.Instance.Is7DayFreeExpired;
            }
        }

        /// <summary>
        /// TimeSpan.Days truncates toward zero, and the result is then increased by one. A shown
        /// count must fall in the range 0 to 7. For example, 3.5 days left gives 3+1=4. Half a day
        /// past expiry gives 0+1=1. 1.5 days past gives -1+1=0, which is still shown. 2 days past
        /// gives -1, which returns an empty string.
        /// </summary>
        public string Remaining7DayToExpired
        {
            get
            {
                if (!StoreLicenseHelper.Instance.IsInitialized)
                {
                    return "";
                }

                double days = (StoreLicenseHelper.Instance.Free7DayExpiredDate - DateTime.Now).Days;

                int intdays = (int)days + 1;
                if (intdays < 8 && intdays > -1)
                    return string.Format(ObvoRio.Resources.Strings.IDS_STRING_TRIAL_PERIOD, intdays);
                else
                    return "";
            }
        }

        public bool IsTrialExpired
        {
            get
            {
                if (!StoreLicenseHelper.Instance.IsInitialized)
                {
                    return false;
                }
                return StoreLicenseHelper.Instance.IsTrialExpired;
            }
        }



        /// <summary>
        /// Keeps IsDiscErrorViewItem true only while the region-code error mode is current.
        /// </summary>
        void discItemViewModes_CurrentChanged(object sender, EventArgs e)
        {
            ReportPropertyChanged("CurrentItemViewMode");
            IsDiscErrorViewItem = CurrentItemViewMode == "DiscItemViewMode.RegionCodeError";
        }


        /// <summary>
        /// Only reacts when the removed drive matches the selected disc's device path, compared
        /// case-insensitively. Read or region error views are reset to Normal, and the selection
        /// then falls back to the first video disc still present, or to the no-disc message.
        /// </summary>
        void DeviceAdapter_DeviceRemoved(object sender, DeviceEventArgs e)
        {
            if (SelectedDiscItemContext != null && string.Compare(SelectedDiscItemContext.DevicePath, e.Drive, StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                if (CurrentItemViewMode == "DiscItemViewMode.ReadDiscError" || CurrentItemViewMode == "DiscItemViewMode.RegionCodeError")
                {
                    CurrentItemViewMode = "DiscItemViewMode.Normal";
                }
                SetDefaultSelectedDiscItemContext();

            }

        }

        /// <summary>
        /// The event may arrive off the UI thread, so handling is posted to the dispatcher. When
        /// IsOpenNrgFailed is set, the drive is selected and autoplayed, because the flag's value
        /// true is passed as isAutoPlay. The drive is then recorded and the flag cleared. Otherwise
        /// the drive is selected without autoplay, but only if the playback view is not currently
        /// shown.
        /// </summary>
        void DeviceAdapter_LoadingDiscFinished(object sender, DiscChangeEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (DVDPlayerHelper.IsOpenNrgFailed)
                {
                    SetSelectedDiscItemContext(e.Drive, DVDPlayerHelper.IsOpenNrgFailed);
                    DVDPlayerHelper.DvdEnumDiscDrive = e.Drive;
                    DVDPlayerHelper.IsOpenNrgFailed = false;
                }
                else if (!(Locator.GetCurrentView() is DiscPlaybackView))
                {
                    SetSelectedDiscItemContext(e.Drive, DVDPlayerHelper.IsOpenNrgFailed);
                }
            }));
        }

        /// <summary>
        /// Unsubscribes on the first notification, so the subscription properties are refreshed
        /// once per instance for initialization.
        /// </summary>
        private void Instance_initialized(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                StoreLicenseHelper.Instance.initialized -= Instance_initialized;
                UpdateSubscription();
            }));

        }
        /// <summary>
        /// Likewise detaches after the first purchase notification, so later purchases do not
        /// trigger another refresh through this handler.
        /// </summary>
        private void Instance__purchaseDone(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                StoreLicenseHelper.Instance._purchaseDone -= Instance__purchaseDone;
                UpdateSubscription();
            }));
        }


        /// <summary>
        /// Raises change notifications for the four license-derived properties so bindings re-read
        /// the store helper.
        /// </summary>
        public void UpdateSubscription()
        {
            ReportPropertyChanged("Is7DayFreeExpired", "Remaining7DayToExpired", "UserOwnsSubscription", "IsTrialExpired");
        }

        public string Title
        {
            get
            {
                return Strings.IDS_MAIN_VIEW_TITLE_DISCBROWSING;
            }
        }

        protected void OnActivated()
        {
        }

        /// <summary>
        /// Clearing ItemContext runs OnItemContextChanged again with whatever
        /// SelectedDiscItemContext still holds.
        /// </summary>
        protected void OnDeactivated()
        {
            ItemContext = null;
        }

        /// <summary>
        /// Order matters: DiscType is cached first because IsBD reads it, then the view mode is
        /// reset, and finally the name and logos are refreshed from the current selection.
        /// </summary>
        protected override void OnItemContextChanged(object oldValue, object newValue)
        {
            DiscType = DiscViewModelHelper.AppTypesToDiscType(SelectedDiscItemContext);
            ReportPropertyChanged("IsBD");
            UpdateItemView();

            SetDiscName();
            SetVideoLogo();
        }

        /// <summary>
        /// Maps each code to a localized region name and joins the names with "; ". Codes outside
        /// RegionCode1 to RegionCode6 are skipped silently. For example, a list whose codes cast to
        /// RegionCode1 and RegionCode3 gives the USA text, then "; ", then the Asia text. An empty
        /// list gives an empty string.
        /// </summary>
        private static string GetRegions(IList<int> regionList)
        {
            var region = "";
            foreach (int regionCode in regionList)
            {
                switch ((RegionCodeId)regionCode)
                {
                    case RegionCodeId.RegionCode1:
                        region = region + AppendSplitString(region) + Strings.IDS_REGION_USA;
                        break;
                    case RegionCodeId.RegionCode2:
                        region = region + AppendSplitString(region) + Strings.IDS_REGION_WESTERNEUROPE;
                        break;
                    case RegionCodeId.RegionCode3:
                        region = region + AppendSplitString(region) + Strings.IDS_REGION_ASIA;
                        break;
                    case RegionCodeId.RegionCode4:
                        region = region + AppendSplitString(region) + Strings.IDS_REGION_AUSTRALIA;
                        break;
                    case RegionCodeId.RegionCode5:
                        region = region + AppendSplitString(region) + Strings.IDS_REGION_EASTERN_EUROPE;
                        break;
                    case RegionCodeId.RegionCode6:
                        region = region + AppendSplitString(region) + Strings.IDS_REGION_CHINA;
                        break;
                }
            }
            return region;
        }

        /// <summary>
        /// Returns a separator only once something has been appended, so the joined text never
        /// starts with "; ".
        /// </summary>
        private static string AppendSplitString(string region)
        {
            if (!string.IsNullOrEmpty(region))
            {
                return "; ";
            }

            return "";
        }


        /// <summary>
        /// With a disc selected, any error view is replaced by the normal view. With no selection,
        /// the current mode is left unchanged.
        /// </summary>
        private void UpdateItemView()
        {
            if (SelectedDiscItemContext != null)
            {
                if (CurrentItemViewMode != "DiscItemViewMode.Normal")
                {
                    CurrentItemViewMode = "DiscItemViewMode.Normal";
                }
            }

        }

        /// <summary>
        /// Chooses the large disc icon and the region-error device icon by application type, and
        /// clears the audio logo in each handled branch. Types not listed leave all three logos as
        /// they were. Relies on DiscInfo having been set in SetSelectedDiscItemContext.
        /// </summary>
        private void SetVideoLogo()
        {
            if (SelectedDiscItemContext != null)
            {
                ApplicationType appType = SelectedDiscItemContext.DiscInfo.ApplicationType;

                if (appType == ApplicationType.DVD_Video || appType == ApplicationType.DVD_Audio
                     || appType == ApplicationType.DVD_Dash_VR || appType == ApplicationType.DVD_Plus_VR)
                {
                    this.BigVideoLogo = ImageProvider.CreateImageSource(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/disc_DVD.png"), true);

                    BigAudioLogo = null;
                    this.RegionCodeErrorVideoLogo = ImageProvider.CreateImageSource(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/DVD_Device.png"), true);
                }
                else if (appType == ApplicationType.BDAV || appType == ApplicationType.BDROM)
                {
                    this.BigVideoLogo = ImageProvider.CreateImageSource(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/BD_Device.png"), true);

                    BigAudioLogo = null;
                    this.RegionCodeErrorVideoLogo = ImageProvider.CreateImageSource(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/BD_Device.png"), true);
                }
                else if (appType == ApplicationType.AVCHD)
                {
                    this.BigVideoLogo = ImageProvider.CreateImageSource(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/disc_AVCHD.png"), true);

                    BigAudioLogo = null;
                    this.RegionCodeErrorVideoLogo = ImageProvider.CreateImageSource(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/BD_Device.png"), true);
                }
                else if (appType == ApplicationType.AVCREC)
                {
                    this.BigVideoLogo = ImageProvider.CreateImageSource(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/disc_AVCHD.png"), true);

                    BigAudioLogo = null;
                    this.RegionCodeErrorVideoLogo = ImageProvider.CreateImageSource(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/BD_Device.png"), true);
                }
                else if (appType == ApplicationType.VCD)
                {
                    this.BigVideoLogo = ImageProvider.CreateImageSource(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/disc_VCD.png"), true);

                    BigAudioLogo = null;
                    this.RegionCodeErrorVideoLogo = ImageProvider.CreateImageSource(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/VCD_Device.png"), true);
                }
                else if (appType == ApplicationType.SVCD)
                {
                    this.BigVideoLogo = ImageProvider.CreateImageSource(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/disc_SVCD.png"), true);

                    BigAudioLogo = null;
                    this.RegionCodeErrorVideoLogo = ImageProvider.CreateImageSource(new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/VCD_Device.png"), true);
                }

            }
        }
        /// <summary>
        /// Falls back to the localized unknown text when nothing is selected.
        /// </summary>
        private void SetDiscName()
        {
            if (SelectedDiscItemContext != null)
            {
                DiscName = SelectedDiscItemContext.DiscInfo.Title;
            }
            else
            {
                DiscName = Strings.IDS_UNKNOWN;
            }
        }

        public bool CanPlayDisc()
        {
            return SelectedDiscItemContext != null && SelectedDiscItemContext.CanExecutePlayDisc();
        }

        public void PlayDisc()
        {
            if (SelectedDiscItemContext != null)
            {
                SelectedDiscItemContext.ExecutePlayDisc();
            }
        }

        public bool CanEjectDisc()
        {
            return SelectedDiscItemContext != null && SelectedDiscItemContext.CanEjectDisc();
        }

        public void EjectDisc()
        {
            if (SelectedDiscItemContext != null)
            {
                SelectedDiscItemContext.EjectDisc();
            }
        }

        public void OpenOptionDialog()
        {
            if (ViewModel != null)
            {
                ViewModel.OpenOptionDialog();
            }
        }

        /// <summary>
        /// Passes the drive's first current region code, or -1 when it has none, together with the
        /// code chosen in the dialog. It then returns to the normal view and restarts playback of
        /// the selected item so the new region takes effect. A non-null ViewModel implies that
        /// SelectedDiscItemContext is set.
        /// </summary>
        public void ChangeRegionCode()
        {
            if (ViewModel != null)
            {
                DiscPlaybackController pbController = (DiscPlaybackController)ViewModel.Controller;

                if (pbController != null)
                {
                    int rcVolLabel = (int)SelectedRegionCode;
                    int rcFile1 = -1;

                    if (pbController.DriveRegionCodes.Count > 0)
                    {
                        rcFile1 = pbController.DriveRegionCodes[0];
                    }

                    pbController.ChangeRegionCode(rcFile1, rcVolLabel);

                    CurrentItemViewMode = "DiscItemViewMode.Normal";
                    ViewModel.StopCurrentPlayback();
                    ViewModel.StartPlayback(SelectedDiscItemContext.Item, false);
                }
            }
        }

        /// <summary>
        /// Chooses the Blu-ray read message for the BD25, BD50 and BD100 types and the DVD read
        /// message for every other type, including Undefined. It then shows the retry button and
        /// unknown icon and hides the other button.
        /// </summary>
        public void SetErrorMessage()
        {
            if (DiscType == MediaDiscType.BD25
            || DiscType == MediaDiscType.BD50
            || DiscType == MediaDiscType.BD100)
            {
                this.ErrorMessage = Strings.IDS_BD_READ_INVALID;
            }
            else
            {
                this.ErrorMessage = Strings.IDS_DVD_READ_ERROR;
            }

            IsRetryButtonVisible = true;
            IsOpenEllemexControlCenterButtonVisible = false;
            IsUnknownIconVisible = true;
        }
        /// <summary>
        /// ShowDialog blocks until the dialog closes, so the field is cleared afterwards. A
        /// repeated call while the dialog is open does nothing.
        /// </summary>
        public void ShowRegionCodeErrorDialog()
        {
            if (regionCodeErrorDialog == null)
            {

                regionCodeErrorDialog = new DiscRegionCodeErrorDialog();
                regionCodeErrorDialog.Owner = Application.Current.FindActiveWindow();
                regionCodeErrorDialog.ShowDialog();
                regionCodeErrorDialog = null;
            }
        }

        /// <summary>
        /// Lets code running while the modal error dialog is open, such as
        /// OpenChangeRegionCodeDialogCommand, dismiss it.
        /// </summary>
        public void CloseRegionCodeErrorDialog()
        {
            if (regionCodeErrorDialog != null)
            {
                regionCodeErrorDialog.Close();
                regionCodeErrorDialog = null;
            }
        }

        /// <summary>
        /// Each command getter builds a new GenericCommand on every read. This one has no callbacks
        /// assigned.
        /// </summary>
        public ICommand OpenLicenseSetupCommand
        {
            get
            {
                return new GenericCommand();
            }
        }

        public ICommand PlayDiscCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = a => CanPlayDisc(),
                    ExecuteCallback = a =>
                    {
                        PlayDisc();
                    }
                };
            }
        }

        public ICommand EjectDiscCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = a => CanEjectDisc(),
                    ExecuteCallback = a =>
                    {
                        EjectDisc();
                        GAnalyticsHelper.TrackLevelTwoEvent("Main screen", "General", "Eject");
                    }
                };
            }
        }

        /// <summary>
        /// The command parameter is a RegionCodeId. An option is enabled only if the disc's region
        /// list contains that code, and executing it just records the selection.
        /// </summary>
        public ICommand RegionCodeItemCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = parameter =>
                    {
                        if (ViewModel != null)
                        {
                            var regionCodeId = (RegionCodeId)parameter;
                            DiscPlaybackController pbController = (DiscPlaybackController)ViewModel.Controller;
                            return pbController.DiscRegionCodes.Contains((int)regionCodeId);
                        }

                        return false;
                    },
                    ExecuteCallback = parameter =>
                    {
                        this.SelectedRegionCode = (RegionCodeId)parameter;
                    }
                };
            }
        }

        /// <summary>
        /// Delegates to the playback view model's retry command, or returns null while no disc is
        /// selected.
        /// </summary>
        public ICommand RetryPlaybackCommand
        {
            get
            {
                if (ViewModel == null)
                {
                    return null;
                }
                return ViewModel.RetryCommand;
            }
        }

        /// <summary>
        /// Preselects the disc's first region code, closes any open region error dialog, and then
        /// shows the change dialog modally.
        /// </summary>
        public ICommand OpenChangeRegionCodeDialogCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = a => true,
                    ExecuteCallback = a =>
                    {
                        DiscPlaybackController pbController = (DiscPlaybackController)ViewModel.Controller;

                        if (pbController != null)
                        {
                            var driveRegionCodes = pbController.DiscRegionCodes;

                            if (driveRegionCodes.Count > 0)
                            {
                                SelectedRegionCode = (RegionCodeId)driveRegionCodes[0];
                            }
                        }

                        CloseRegionCodeErrorDialog();
                        regionCodeDialog = new ChangeRegionCodeDialog();
                        regionCodeDialog.Owner = Application.Current.FindActiveWindow();
                        regionCodeDialog.ShowDialog();
                    }
                };
            }
        }

        /// <summary>
        /// Closes the change dialog before applying the code, because ChangeRegionCode restarts
        /// playback.
        /// </summary>
        public ICommand ChangeRegionCodeCommand
        {
            get
            {
                return new GenericCommand()
                {

                    CanExecuteCallback = a => this.CanChangeRegionCode,
                    ExecuteCallback = a =>
                    {
                        if (regionCodeDialog != null)
                        {
                            regionCodeDialog.Close();
                            regionCodeDialog = null;
                        }
                        ChangeRegionCode();
                    }
                };
            }
        }

        public ICommand OpenOptionsDialogCommand
        {
            get
            {
                return new GenericCommand()
                {
                    ExecuteCallback = a => OpenOptionDialog()
                };
            }
        }

        /// <summary>
        /// Reads the DiscType cached in OnItemContextChanged, so it reflects the selection as of
        /// the last item-context change.
        /// </summary>
        public bool IsBD
        {
            get
            {
                return DiscType == MediaDiscType.BD25 || DiscType == MediaDiscType.BD50 || DiscType == MediaDiscType.BD100;
            }
        }
    }
}

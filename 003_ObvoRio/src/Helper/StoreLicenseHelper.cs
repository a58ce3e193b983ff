using ObvoRio.Controls;
using ObvoRio.Helper;
using ObvoRio.Resources;
using EvdaZa.Helper;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace ObvoRio.Helper
{
    public class StoreLicenseHelper
    {
        private static StoreLicenseHelper _instance = new StoreLicenseHelper();

        public const bool IsAllowSubtitles = true;

        private bool _isStoreLicenseValid = true;
        private bool _isTrialExpired = false;
        private bool _is7DayFreeExpired = false;
        private string _oldSubscriptionStoreId = "OLD_SUBSCRIPTION_STORE_ID";
        private string _subscriptionStoreId = "SUBSCRIPTION_STORE_ID";
        private bool _userOwnsSubscription = true;
        

        private StoreLicenseHelper()
        {
        }

        public static StoreLicenseHelper Instance
        {
            get { return _instance; }
        }

        #region Properties

        const string KEY_SETTINGS = @"Software\Ellemex\Windows Store\Ellemex DVD Player\Settings";
        const string KEY_INSTALL_TIME = "Installation";  // REG_SZ
        const int TRIAL_DAYS = 30;
        const int FREE_DAYS = 7;

        public bool Is7DayFreeExpired
        {
            set { _is7DayFreeExpired = value;}
            get { return _is7DayFreeExpired; }
        }

        public DateTimeOffset Free7DayExpiredDate
        {
            get;
            set;
        }

        public bool IsTrialExpired
        {
            get { return _isTrialExpired; }
            set
            {
                _isTrialExpired = value;
            }
        }

        public DateTimeOffset ExpirationDate
        {
            set; 
            get;
        }
        
        public bool IsStoreLicenseValid
        {
            get { return _isStoreLicenseValid; }
            set
            {
                _isStoreLicenseValid = value;
            }
        }

        public bool UserOwnsSubscription
        {
            get { return _userOwnsSubscription; }
            set
            {
                _userOwnsSubscription = value;
            }
        }

        public bool IsGetSubscriptionInfoDone { get; set; }

        #endregion

        #region Events

        public event EventHandler<EventArgs> _purchaseDone;

        public event EventHandler<EventArgs> _storeLicenseChecked;

        public event EventHandler<EventArgs> initialized;

        public event EventHandler<EventArgs> _getSubscriptionInfoDone;

        #endregion

        #region Public String

        public String Price
        {
            get;
            set;
        }

        public int FreeTrialDays
        {
            get;
            set;
        }

        #endregion

        public bool IsInitialized { get; set; }

        public bool IsNoInternet { get; set; }

        System.Windows.Threading.DispatcherTimer timer;

        private void Init()
        {            
        }

        public void CheckStoreLicense()
        {  
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
            IsNoInternet = true;
            GetLocalExpirationDate();
            IsInitialized = true;
            if (initialized != null)
            {
                MHStackTrace.Instance.TraceMessage("store initialized failed: time out");
                initialized(this, EventArgs.Empty);
            }
            else
            {
                DisplayNoInternetDialog();
            }
        }

        /// <summary>
        /// Test network connection
        /// </summary>
        public bool TestNetwork()
        {
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create("https://www.microsoft.com/store/apps");
            request.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.Reload);
            request.Timeout = 10 * 1000;
            request.KeepAlive = false;
            try
            {
                request.GetResponse();
            }
            catch (System.Net.WebException ex)
            {
                MHStackTrace.Instance.TraceMessage(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the install time from the registry and computes the local expiration dates
        /// </summary>
        private void GetLocalExpirationDate()
        {
            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(KEY_SETTINGS))
                {
                    object o = key.GetValue(KEY_INSTALL_TIME);
                    if (o != null)
                    {
                        string st = Convert.ToString(key.GetValue(KEY_INSTALL_TIME));
                        if (!String.IsNullOrEmpty(st))
                        {
                            MHStackTrace.Instance.TraceMessage("Install time: " + st);
                            DateTime installed = Convert.ToDateTime(st);
                            ExpirationDate = installed + new TimeSpan(TRIAL_DAYS, 0, 0, 0);
                            IsTrialExpired = ExpirationDate > DateTimeOffset.Now ? false : true;

                            Free7DayExpiredDate = installed + new TimeSpan(FREE_DAYS, 0, 0, 0);
                            Is7DayFreeExpired = Free7DayExpiredDate > DateTimeOffset.Now ? false : true ;
                        }                        
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        void DisplayNoInternetDialog()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                UXMessageBox.Show(Strings.IDS_NO_CONNECTION + "\r\n" + Strings.IDS_NO_CONNECTION_MESSAGE, Strings.IDS_NO_CONNECTION, MessageBoxButton.OK);
            }));
        }

        private async System.Threading.Tasks.Task CheckLicense()
        {
            
        }

        public async void PurchaseFullLicense()
        {     
        }

        public async System.Threading.Tasks.Task GetAppInfo()
        {
            
        }

        /// <summary>
        /// Setup the subscription info
        /// </summary>
        public async System.Threading.Tasks.Task SetupSubscriptionInfoAsync()
        {
            await GetAppInfo();
        }

        private async System.Threading.Tasks.Task<bool> CheckIfUserHasSubscriptionAsync()
        {
            MHStackTrace.Instance.TraceMessage("The customer does not have a license to the subscription.");
            return false;
        }

        public bool IsExpired()
        {
            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(KEY_SETTINGS))
                {
                    object o = key.GetValue(KEY_INSTALL_TIME);
                    if (o != null)
                    {
                        string st = Convert.ToString(key.GetValue(KEY_INSTALL_TIME));
                        if (!String.IsNullOrEmpty(st))
                        {
                            MHStackTrace.Instance.TraceMessage("Install time: " + st);
                            DateTime installed = Convert.ToDateTime(st);
                            ExpirationDate = installed + new TimeSpan(TRIAL_DAYS, 0, 0, 0);
                            Free7DayExpiredDate = installed + new TimeSpan(FREE_DAYS, 0, 0, 0);
                            Is7DayFreeExpired = Free7DayExpiredDate > DateTimeOffset.Now ? false : true;
                            return ExpirationDate > DateTimeOffset.Now ? false : true;
                        }
                        else
                        {
                            Free7DayExpiredDate = DateTime.Now + new TimeSpan(FREE_DAYS, 0, 0, 0);
                            Is7DayFreeExpired = false;
                            return false;
                        }
                    }
                    else
                    {
                        MHStackTrace.Instance.TraceMessage("Cannot find install time");
                        key.SetValue(KEY_INSTALL_TIME, DateTime.Now);
                        ExpirationDate = DateTime.Now + new TimeSpan(TRIAL_DAYS, 0, 0, 0);
                        Free7DayExpiredDate = DateTime.Now + new TimeSpan(FREE_DAYS, 0, 0, 0);
                        Is7DayFreeExpired = false;
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

#region PurchaseTrial window class WinRT in desktop app
[ComImport]
[Guid("3E68D4BD-7135-4D10-8018-9FB6D9F33FA1")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IInitializeWithWindow
{
    void Initialize(IntPtr hwnd);
}
#endregion

    }
}

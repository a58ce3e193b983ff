/*
 * Works out the app's licence state from the Windows Store and from a locally stored install time,
 * and publishes it through properties and events on one shared instance. CheckStoreLicense starts
 * an async run that reads the licence and the subscription add-ons, then the subscription price,
 * raising _storeLicenseChecked, _getSubscriptionInfoDone and then initialized. A dispatcher timer
 * races those store calls. If they take longer than the timeout, the timer marks the app as
 * offline, takes the trial dates from the registry and raises initialized itself. The 30-day trial
 * and the 7-day free period are both counted from the install time, which IsExpired writes when it
 * finds none.
 */
using ObvoRio.Controls;
using ObvoRio.Helper;
using ObvoRio.Resources;
using EvdaZa.Helper;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Windows.Services.Store;

namespace ObvoRio.Helper
{
    public class StoreLicenseHelper
    {
        /// <summary>
        /// Created when the type is first used; the private constructor keeps this the only
        /// instance.
        /// </summary>
        private static StoreLicenseHelper _instance = new StoreLicenseHelper();

        public const bool IsAllowSubtitles = true;

        /// <summary>
        /// These start out as licence valid and subscription owned, so code that reads them before
        /// CheckLicense has run sees a licensed app.
        /// </summary>
        private bool _isStoreLicenseValid = true;
        private bool _isTrialExpired = false;
        private bool _is7DayFreeExpired = false;
        /// <summary>
        /// CheckLicense matches active add-on SKU ids against this id and the next one by prefix,
        /// while purchase and price lookup use only _subscriptionStoreId.
        /// </summary>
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

        /// <summary>
        /// This per-user registry key holds the install time; CreateSubKey below opens it, or
        /// creates it when it is missing.
        /// </summary>
        const string KEY_SETTINGS = @"Software\Ellemex\Windows Store\Ellemex DVD Player\Settings";
        /// <summary>
        /// The time is written as the text of a DateTime and parsed back with Convert.ToDateTime.
        /// </summary>
        const string KEY_INSTALL_TIME = "Installation";  // REG_SZ
        /// <summary>
        /// Both periods are counted from the install time. An install at noon on day 0 gives
        /// ExpirationDate at noon on day 30 and Free7DayExpiredDate at noon on day 7.
        /// </summary>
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

        /// <summary>
        /// GetAppInfo sets this when it finishes, whether or not it found a price.
        /// </summary>
        public bool IsGetSubscriptionInfoDone { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// PurchaseFullLicense raises this after every call, including failed and thrown purchases.
        /// </summary>
        public event EventHandler<EventArgs> _purchaseDone;

        /// <summary>
        /// This is raised at the end of each CheckLicense run, both at start-up and after a
        /// successful purchase.
        /// </summary>
        public event EventHandler<EventArgs> _storeLicenseChecked;

        /// <summary>
        /// Whichever of Timer_Tick and Init finishes first raises this. Init skips it once
        /// IsInitialized is already set.
        /// </summary>
        public event EventHandler<EventArgs> initialized;

        public event EventHandler<EventArgs> _getSubscriptionInfoDone;

        #endregion

        #region Public String

        /// <summary>
        /// This is the subscription product's formatted price. It stays null until GetAppInfo finds
        /// the product with a price.
        /// </summary>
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

        /// <summary>
        /// Only Timer_Tick sets this, meaning the store did not answer within
        /// STORE_TIMEOUT_SECONDS, and nothing here clears it.
        /// </summary>
        public bool IsNoInternet { get; set; }

        /// <summary>
        /// This is the timeout timer for a pending Init run. Whichever of Init and Timer_Tick stops
        /// it first also sets it to null.
        /// </summary>
        System.Windows.Threading.DispatcherTimer timer;

        /// <summary>
        /// The licence, purchase and product calls share this store context. Init creates it, and
        /// PurchaseFullLicense and GetAppInfo create it when they run first.
        /// </summary>
        private StoreContext context;

        /// <summary>
        /// Seconds the store may take to answer before the local trial dates are used.
        /// </summary>
        const int STORE_TIMEOUT_SECONDS = 10;

        /// <summary>
        /// Asks the store for the licence and the subscription info; the timer falls back to the
        /// local trial dates when the store does not answer in time.
        /// </summary>
        private async void Init()
        {
            context = StoreContext.GetDefault();

            // Without a WPF Application there is no dispatcher to tick on. In that case no timeout
            // fallback exists, and only the store calls end the run.
            if (Application.Current != null)
            {
                timer = new DispatcherTimer(DispatcherPriority.Normal, Application.Current.Dispatcher) { Interval = TimeSpan.FromSeconds(STORE_TIMEOUT_SECONDS) };
                timer.Tick += Timer_Tick;
                timer.Start();
            }

            // If CheckLicense throws, GetAppInfo is skipped. The steps below still stop the timer
            // and report initialisation.
            try
            {
                await CheckLicense();
                await GetAppInfo();
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }

            // Stopping the timer here keeps a late Timer_Tick from overwriting the store result
            // with local dates.
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }

            // This is skipped when Timer_Tick has already raised initialized, so subscribers get
            // the event once per run.
            if (!IsInitialized)
            {
                IsInitialized = true;
                if (initialized != null)
                {
                    initialized(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Starts the store check: the licence (then _storeLicenseChecked), the subscription info
        /// (then _getSubscriptionInfoDone) and at last initialized.
        /// </summary>
        public void CheckStoreLicense()
        {
            Init();
        }

        /// <summary>
        /// This is the fallback for a slow store. It marks the app offline and takes the trial
        /// state from the registry alone, without writing a missing install time. It then raises
        /// initialized, or shows the no-connection message when nobody subscribes.
        /// </summary>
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
            // This returns true only if a request to a store web page answers within 10 seconds,
            // bypassing the cache. A WebException, including a timeout or an HTTP error status,
            // gives false. The call blocks the calling thread while it waits.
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
            // This is the read-only counterpart of IsExpired. It sets both dates and both expired
            // flags from an existing install time. When the value is missing, empty or unparsable,
            // it leaves them all unchanged.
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
                            // Reaching ExpirationDate exactly already counts as expired.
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

        /// <summary>
        /// The message box is queued onto the UI dispatcher, so the timer tick returns before the
        /// modal dialog opens.
        /// </summary>
        void DisplayNoInternetDialog()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                UXMessageBox.Show(Strings.IDS_NO_CONNECTION + "\r\n" + Strings.IDS_NO_CONNECTION_MESSAGE, Strings.IDS_NO_CONNECTION, MessageBoxButton.OK);
            }));
        }

        /// <summary>
        /// Reads the application's licence: whether it is valid, whether a subscription add-on is
        /// owned, and, for a trial without subscription, whether the trial days are over.
        /// </summary>
        private async System.Threading.Tasks.Task CheckLicense()
        {
            // This relies on context already being set by Init or PurchaseFullLicense, because
            // CheckLicense does not create it.
            StoreAppLicense license = await context.GetAppLicenseAsync();

            IsStoreLicenseValid = license.IsActive;
            // An add-on SKU id begins with its product's store id, so a prefix match recognises
            // any SKU of the current or old subscription. Only active add-ons count.
            UserOwnsSubscription = license.AddOnLicenses.Values.Any(addOn => addOn.IsActive &&
                (addOn.SkuStoreId.StartsWith(_subscriptionStoreId, StringComparison.Ordinal) ||
                 addOn.SkuStoreId.StartsWith(_oldSubscriptionStoreId, StringComparison.Ordinal)));

            // IsExpired also sets the expiration dates and the 7-day free period from the install date.
            bool expired = IsExpired();
            // A full (non-trial) licence or an owned subscription is never reported as
            // trial-expired, whatever the local dates say.
            IsTrialExpired = license.IsTrial && !UserOwnsSubscription && expired;
            MHStackTrace.Instance.TraceMessage(string.Format("Store licence: valid={0}, trial={1}, subscription={2}, trial expired={3}",
                IsStoreLicenseValid, license.IsTrial, UserOwnsSubscription, IsTrialExpired));

            if (_storeLicenseChecked != null)
            {
                _storeLicenseChecked(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Asks the store for the subscription; ownership is read again from the licence afterwards.
        /// </summary>
        public async void PurchaseFullLicense()
        {
            try
            {
                // This lets a purchase run even when CheckStoreLicense never ran.
                if (context == null)
                {
                    context = StoreContext.GetDefault();
                }

                StorePurchaseResult result = await context.RequestPurchaseAsync(_subscriptionStoreId);
                MHStackTrace.Instance.TraceMessage("Purchase: " + result.Status);
                // AlreadyPurchased re-reads the licence as well, so the properties reflect the
                // subscription in both cases. Other statuses leave them as they were.
                if (result.Status == StorePurchaseStatus.Succeeded || result.Status == StorePurchaseStatus.AlreadyPurchased)
                {
                    await CheckLicense();
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }

            // This is also raised after failures and exceptions, so listeners should read the
            // properties rather than assume success.
            if (_purchaseDone != null)
            {
                _purchaseDone(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reads the subscription's price from the store; it stays empty when the store cannot be reached.
        /// </summary>
        public async System.Threading.Tasks.Task GetAppInfo()
        {
            if (context == null)
            {
                context = StoreContext.GetDefault();
            }

            // Only associated products of these two kinds are returned. The subscription is then
            // picked by its exact store id.
            StoreProductQueryResult result = await context.GetAssociatedStoreProductsAsync(new[] { "Durable", "Subscription" });
            // On a store error the price keeps its previous value, but the done flag and the event
            // below are still set and raised.
            if (result.ExtendedError != null)
            {
                MHStackTrace.Instance.TraceMessage("Store products: " + result.ExtendedError.Message);
            }
            else
            {
                StoreProduct subscription = result.Products.Values.FirstOrDefault(product => product.StoreId == _subscriptionStoreId);
                if (subscription != null && subscription.Price != null)
                {
                    Price = subscription.Price.FormattedPrice;
                }
            }

            IsGetSubscriptionInfoDone = true;
            if (_getSubscriptionInfoDone != null)
            {
                _getSubscriptionInfoDone(this, EventArgs.Empty);
            }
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

        /// <summary>
        /// Returns whether the 30-day trial, counted from the registry install time, is over, and
        /// sets the two dates and Is7DayFreeExpired along the way. A missing value starts the trial
        /// now by writing the current time. An empty value leaves ExpirationDate unchanged. Any
        /// exception, such as an unparsable date, returns false. For an install ten days ago,
        /// Is7DayFreeExpired becomes true and the result is false.
        /// </summary>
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
                        // SetValue stores the DateTime as its string form, which later runs read
                        // back through Convert.ToDateTime.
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

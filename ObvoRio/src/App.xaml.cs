/*
 * Runs the WPF application. The constructor takes a per-user named mutex so that only one instance
 * runs; a second instance sends its command line to the first over a named pipe, switches to it
 * and shuts down. OnStartup builds the MEF container, upgrades and resets the saved settings,
 * picks the UI culture and the default video language, hooks exception logging, sets up licensing
 * and the store check, and starts analytics. When it finishes, OnStartup signals _startupPassed,
 * and OnExit waits on that signal before it saves settings and releases the disc and thumbnail
 * work. The class also provides advertising sessions, which are created and disposed on one shared
 * STA thread.
 */
using Ellemex;
using ObvoRio.Helper;
using Ellemex.DVDPlayerManager;
using Ellemex.Framework.Policy;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.Wpf;
using EvdaZa;
using EvdaZa.Helper;
using EvdaZa.Extensions;
using Ellemex.License;
using SolutionExplorerCLI;
using System;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Security;
using UserConfigValidation;

namespace ObvoRio
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : EllemexApplication, IAdvertisingSessionProvider
    {
        #region SplashScreen API
        //Import Splash Module
        [DllImport("WindowsLibrary.dll", EntryPoint = "NDMShowSplashScreen", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDMShowSplashScreen();

        //hide for separate process
        [DllImport("WindowsLibrary.dll", EntryPoint = "NDMHideSplashScreen" , CallingConvention =CallingConvention.Cdecl)]
        public static extern int NDMHideSplashScreen();
        #endregion

        #region Constructor & Initialization

        /// <summary>
        /// Prevent instance App Mutex
        /// </summary>
        readonly String _InstanceMutex = "ObvoRioInstanceMutex";
        /// <summary>
        /// Created with initial ownership. The name includes the user name, so each Windows user
        /// can run one instance. A second process gets a handle to the existing mutex but does not
        /// own it.
        /// </summary>
        Mutex _mutex;
        /// <summary>
        /// Set only in the constructor when the mutex already existed. OnExit reads it so that a
        /// duplicate process neither waits on _startupPassed nor saves settings.
        /// </summary>
        bool _instanceIsAlreadyRunning = false;

        /// <summary>
        /// Events used to inform WPF threads that it is safe to access the below properties
        /// </summary>
        readonly System.Threading.ManualResetEvent _startupPassed = new System.Threading.ManualResetEvent(false);
        
        /// <summary>
        /// Passed both to the base policy and to the SolutionExplorer factory, so licensing and
        /// install lookups use the same application id.
        /// </summary>
        const EllemexApplicationId EllemexAppId = EllemexApplicationId.NAI_DVD; //from registration id
        const int GenerationN10 = 10;
        const int GenerationN11 = 11;
        const int GenerationN12 = 12;
        const int GenerationN15 = 15;
        /// <summary>
        /// GenerationN16 is read in GetApplicationPath, where it is cast to an EllemexApplicationId
        /// to pick the registry fallback.
        /// </summary>
        const int GenerationN16 = 16;
        const int GenerationN2016 = 2016;
        public const int GenerationN2017 = 2017;
		public const int GenerationN2018 = 2018;
        public const int GenerationN2019 = 2019;
        public const int GenerationN2020 = 2020;
        public const int GenerationN2021 = 2021;
        public static string ApplicationName
        {
            // Read from the localized resources on each access, so the value follows the current
            // UI culture.
            get { return ObvoRio.Resources.Strings.IDS_APP_NAME; }
        }

        /// <summary>
        /// Set by OnStartupFailed. In that case _startupPassed is never set, so OnExit must not
        /// wait on it.
        /// </summary>
        bool _startupFailed;
        /// <summary>
        /// Exposed through SessionLock for callers that coordinate access to the advertising
        /// session.
        /// </summary>
        private readonly Object sessionLock = new Object();

        #region AdvertisingSessionProvider
        /// <summary>
        /// Static and created lazily by AdvertisingThread. Every advertising session call on any
        /// App instance runs on this one thread.
        /// </summary>
        private static ThreadWithDispatcher advertisingThread = null;
        #endregion

        static List<string> supportedLanguages = new List<string>()
                                           {
                                               "zh-TW", "cs-CZ", "da-DK", "de-DE", "el-GR", "en-US", "es-ES", "fi-FI", 
                                               "fr-FR", "hu-HU", "it-IT", "ja-JP", "ko-KR", "nl-NL", "nb-NO", "pl-PL", 
                                               "pt-BR", "pt-PT", "ru-RU", "sv-SE", "th-TH", "tr-TR", "zh-CN"
                                           };

        /// <summary>
        /// Runs before OnStartup. The single-instance check happens here so that a duplicate
        /// process shuts down before MEF, settings or licensing are touched.
        /// </summary>
        private App()
            : base(new Ellemex11Policy(EllemexAppId, true))
        {

            bool createNew;
            // For a user named "u" the name is "ObvoRioInstanceMutex.u". It is a local name, so it
            // is not shared across terminal sessions.
            String appMutex = _InstanceMutex + "." + Environment.UserName;
            try
            {
                // createNew is false when another process already holds this name. In that case
                // this process continues as a duplicate.
                _mutex = new Mutex(true, appMutex, out createNew);

                if (!createNew)
                {
                    _instanceIsAlreadyRunning = true;
                }

                if (_instanceIsAlreadyRunning)
                {
                    // Forwards this process's arguments to the running instance first, and only
                    // then brings that instance's window forward. The return value of the call is
                    // ignored here.
                    TryConnectDuplicate();
                    NativeMethods.SwitchToAlreadyRunningInstance();

                    // Shuts the duplicate down. The event is set after this, so that any code
                    // waiting on _startupPassed is released and does not block.
                    Ellemex.Framework.Wpf.EllemexApplication.Current.Shutdown();
                    _startupPassed.Set();

                    return;
                }
            }
            catch (Exception exp)
            {                
                // If the mutex cannot be created, the failure is traced and the application shuts
                // down without any startup work.
                MHStackTrace.Instance.Trace(exp);
                Application.Current.Shutdown();                
                return;
            }             
        }
        
        /// <remarks>
        ///     Where assemblies shared across platforms are stored
        ///     in directories specific to a platform, we need to
        ///     generate specific names for each platform so that
        ///     the catalog won't consider them as errors.
        /// </remarks>
        static void InitializeMef()
        {
            EvdaZa.Diagnostics.Trace.SetMark("App.InitializeMef (started)");
            
            // The aggregate catalog holds one assembly catalog, built for the executing assembly
            // through CatalogHelper.
            var catalog = new AggregateCatalog
                (new[] { Assembly.GetExecutingAssembly() }
                    .Distinct()
                    .Select(assembly => CatalogHelper.GetAssemblyCatalog(assembly)).ToArray());

            try
            {
                // The failure is logged twice and then rethrown. Because of the rethrow, OnStartup
                // does not continue once composition fails.
                CompositionHelper.Default.CreateContainer(catalog);
            }
            catch (Exception exp)
            {
                Trace.TraceError(exp.Message);
                MHStackTrace.Instance.Trace(exp);
                throw;
            }

            EvdaZa.Diagnostics.Trace.SetMark("App.InitializeMef (finished)");

        }

        protected override void OnFirstWindowShow(FirstWindowShowEventArgs e)
        {
            base.OnFirstWindowShow(e);
        }

        #endregion

        #region License & Application Meta Data

        /// <summary>
        /// Gets the license object using the specified object name.
        /// On error returns the default value.
        /// </summary>
        /// <typeparam name="T"> The return type </typeparam>
        /// <param name="objectName"> The name of the license object. </param>
        /// <returns> An instance. </returns>
        T GetLicenseObject<T>(string objectName) where T : class

        {
            // default(T) is null because of the class constraint. The method therefore returns
            // null when the lookup throws, and also when the object is not a T, through the as
            // cast.
            T returnValue = default(T);
            try
            {
                returnValue = this.ApplicationPolicy.GetUnderlyingObject(objectName) as T;
            }
            catch (System.Exception)
            {
                Locator.Logger.WriteLine("Failed to retrieve License object");
            }

            return returnValue;
        }

        public IEllemexApplication EllemexApplication
        {
            // Each get asks the policy again; the result is not cached.
            get { return this.GetLicenseObject<IEllemexApplication>("EllemexApplication"); }
        }

        /// <summary>
        /// Gets the app licence.
        /// </summary>
        public IApplicationLicense License
        {
            get { return this.GetLicenseObject<IApplicationLicense>("ApplicationLicense"); }
        }

		/// <summary>
		/// OnStartup accepts this value and the "-liveguide" form, both compared ordinally and
		/// ignoring case.
		/// </summary>
		public static string LiveGuideArgument 
		{
            get { return "/liveguide"; }
        }


		public static string LiveGuideArgumentExtension
		{
			get { return "-liveguide"; }
		}
		/// <summary>
		/// Becomes true when either live guide argument is on the command line. Nothing in this
		/// class sets it back to false.
		/// </summary>
		public bool ForceEnableLiveGuide { get; set; }

        /// <summary>
        /// Wraps a value in double quotes only if it contains a space. For example, C:\My
        /// Videos\a.mp4 becomes "C:\My Videos\a.mp4", while /open is returned unchanged. Embedded
        /// quotes are not escaped.
        /// </summary>
        private static string QuoteSpaces(string value)
        {
            if (!value.Contains(' '))
            {
                return value;
            }
            return "\"" + value + "\"";
        }

        /// <summary>
        /// Searches the 32-bit view of HKLM under the installer key for a subkey whose
        /// ELLEMEX.APPID equals appId, and returns the INSTALLDIR value from its UserProperties. If
        /// the key is missing, nothing matches, or any exception occurs, the result is an empty
        /// string.
        /// </summary>
        private static string GetN10ApplicationInstallDir(EllemexApplicationId appId)
        {
            string key = @"SOFTWARE\Ellemex\Ellemex 10\Installer\Applications";

            try
            {
                using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                using (RegistryKey applicationRegKey = hklm.OpenSubKey(key))
                {
                    if (applicationRegKey == null)
                    {
                        return string.Empty;
                    }

                    // no descriptive sub key - use instead AppId value
                    foreach (string subKeyName in applicationRegKey.GetSubKeyNames())
                    {
                        using (RegistryKey appData = applicationRegKey.OpenSubKey(subKeyName))
                        {
                            if (appData == null)
                            {
                                continue;
                            }

                            // The registry value is unboxed as an int. If it is absent or of
                            // another type, the cast throws, and the outer catch ends the whole
                            // scan with an empty result.
                            if ((int)appData.GetValue("ELLEMEX.APPID") != (int)appId)
                            {
                                continue;
                            }

                            using (RegistryKey subKey = appData.OpenSubKey("UserProperties"))
                            {
                                if (subKey == null)
                                {
                                    continue;
                                }

                                // The first matching subkey that has UserProperties decides the
                                // result, even if INSTALLDIR is null there.
                                return (string)subKey.GetValue("INSTALLDIR");
                            }
                        }
                    }

                }
            }catch(Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
            }                            
            return string.Empty;
        }

        /// <summary>
        /// Probes two folder layouts under the install directory: first the nested "Ellemex 10"
        /// layout, then the direct one. It returns the first executable that exists, or an empty
        /// string.
        /// </summary>
        private static string GetN10ApplicationPath(EllemexApplicationId appId)
        {
            string installDir = GetN10ApplicationInstallDir(appId);
            if (!string.IsNullOrEmpty(installDir))
            {
                string s = Path.Combine(installDir, @"Ellemex 10\Ellemex Vision\EllemexVision.exe");
                if (File.Exists(s))
                {
                    return s;
                }

                const string applicationFile = "EllemexVision.exe";

                s = Path.Combine(installDir, @"Ellemex Vision\" + applicationFile);
                if (File.Exists(s))
                {
                    return s;
                }
                else
                {
                    return string.Empty;
                }
            }
            return string.Empty;
        }

        static SolutionExplorerCLI.SolutionExplorer SolutionExplorerInstance
        {
            get
            {
                // The factory is called on every access; nothing is cached here, so one call to
                // GetApplicationPath may invoke it twice.
                return SolutionExplorerCLI.SEFactory.CreateSolutionExplorerInstance((int)(EllemexAppId));
            }
        }

        /// <summary>
        /// Resolves a path in this order: the SolutionExplorer install path if the application is
        /// registered there; otherwise the registry search, but only when appId equals
        /// GenerationN16; otherwise an empty string. All exceptions also produce an empty string,
        /// and only the general catch traces them.
        /// </summary>
        private static string GetApplicationPath(EllemexApplicationId appId)
        {
            try
            {
                if (SolutionExplorerInstance.IsInstalledApp((int)appId))
                {
                    return SolutionExplorerInstance[(int)appId].InstallationPath;
                }
                else if (appId == (EllemexApplicationId)GenerationN16)
                {
                    return GetN10ApplicationPath(appId);
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (SEGenericException)
            {

            }
            catch (System.TypeInitializationException)
            {
                // No SEFactory available
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            catch (Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns false instead of throwing, which includes the case where the SolutionExplorer
        /// factory cannot be loaded.
        /// </summary>
        private static bool IsApplicationInstalled(EllemexApplicationId ellemexApplicationId)
        {
            try
            {
                return SolutionExplorerInstance.IsInstalledApp((int)ellemexApplicationId);
            }
            catch (Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
            }
            return false;
        }

        public static bool IsEllemexKnownHowInstalled()
        {
            return IsApplicationInstalled(EllemexApplicationId.NAI_Documentate);
        }

        /// <summary>
        /// An empty path from GetApplicationPath makes Start throw. The error is traced and the
        /// method returns false. Disposing the Process object only releases the handle; the started
        /// program keeps running.
        /// </summary>
        private static bool LaunchApplication(EllemexApplicationId appId, IEnumerable<string> arguments)
        {
            using (Process process = new Process())
            {
                process.StartInfo.FileName = GetApplicationPath(appId);
                // The arguments are joined with spaces, after quoting. For example, {"/open",
                // "C:\a b.txt"} becomes /open "C:\a b.txt".
                process.StartInfo.Arguments = string.Join(" ", arguments.Select(QuoteSpaces).ToArray());

                try
                {
                    process.Start();
                }catch(Exception exp)
                {
                    MHStackTrace.Instance.Trace(exp);
                    return false;
                }
            }
            return true;
        }

        private static bool LaunchEllemexApplication(EllemexApplicationId appId, IEnumerable<string> arguments)
        {
            return LaunchApplication(appId, arguments);
        }

        public static bool LaunchEllemexKnownHow(params string[] arguments)
        {
            // Because of the short circuit, a launch is attempted only when the application is
            // reported as installed.
            return IsApplicationInstalled(EllemexApplicationId.NAI_Documentate)
                   && LaunchApplication(EllemexApplicationId.NAI_Documentate, arguments);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            MHStackTrace.Instance.TraceInformation("App start", null);

            // Sets the live guide flag if any argument matches either live guide spelling. A null
            // or empty argument list leaves the flag unchanged.
            if(e != null && !e.Args.IsNullOrEmpty() && (e.Args.Any(ar =>
                   string.Compare(ar, LiveGuideArgument, StringComparison.OrdinalIgnoreCase) == 0
                   || string.Compare(ar, LiveGuideArgumentExtension, StringComparison.OrdinalIgnoreCase) == 0)))
			{
				ForceEnableLiveGuide = true;
			}

            // Composition runs first, because later startup steps and the base class may resolve
            // exports from the container.
            InitializeMef();

            //for application upgrade
            string configFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Ellemex\ObvoRio365\", ApplicationName + ".config");
            // If the user config file does not exist yet, the full Upgrade runs. If it exists,
            // only the common settings are upgraded.
            bool configExists = File.Exists(configFile);
            if (!configExists)
            {
                UserConfigValidation.UserConfigValidation.Upgrade();
            }
            if (configExists)
            {
                UserConfigValidation.UserConfigValidation.UpgradeCommonSettings();
            }

            var version = Assembly.GetExecutingAssembly().GetName().Version;            
            // These values are written and saved on every start, whatever the previous session
            // left behind.
            ObvoRio.Properties.Settings.Default.ShowPromotion = false;
            ObvoRio.Properties.Settings.Default.LastVersion = version.ToString();
            ObvoRio.Properties.Settings.Default.Save();

            ObvoRio.Properties.CommonSettings.Instance.Version = version.ToString();
            ObvoRio.Properties.CommonSettings.Instance.IsClosed = false;
            ObvoRio.Properties.CommonSettings.Instance.Price = "";
            ObvoRio.Properties.CommonSettings.Instance.IsPurchasedInFilePlayback = false;
            ObvoRio.Properties.CommonSettings.Instance.Is7DayFreeExpired = true;
            ObvoRio.Properties.CommonSettings.Instance.IsAlwaysOnTop = false;

            // Saves the reset common settings at once, before base.OnStartup runs.
            ObvoRio.Properties.CommonSettings.Instance.Save(false);

            // The UI culture is captured here and restored after base.OnStartup, so that any
            // change the base class makes does not stick.
            CultureInfo uiCulture = CultureInfo.CurrentUICulture; 

            base.OnStartup(e);

            CultureInfo.CurrentUICulture = uiCulture;

            // Read default culture from the system and use it as the UI culture to be able to follow Ellemex default language setting
            try
            {
                // The registry default language wins if there is one. Any error leaves the culture
                // restored above in place.
                CultureInfo defaultEllemexLanguage = RegistryHelper.GetDefaultEllemexLanguage();

                if (defaultEllemexLanguage != null)
                {
                    Thread.CurrentThread.CurrentUICulture = defaultEllemexLanguage;
                }
                else
                {
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentUICulture;
                }
            }
            catch (System.Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
            
            // Set default video language according to the culture
            try
            {
                CultureInfo culture = Thread.CurrentThread.CurrentUICulture;

                // The default video language follows the UI culture only when this setting is
                // enabled.
                if (ObvoRio.Properties.Settings.Default.UseCultureLanguageForSubtitle)
                {
                    SetDefaultVideoLanguage(culture);
                }
            }
            catch (System.Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }

            // Puts the name into the application resources, so XAML can look it up by key.
            SetApplicationName();

            // The handlers are attached only when no debugger is attached, so that a debugger
            // still sees exceptions first.
            if (!Debugger.IsAttached)
            {
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(this.CurrentDomain_UnhandledException);
                this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(this.Application_DispatcherUnhandledException);
            }

            // The license must be set before Init runs, and the application object is passed after
            // both.
            LicenseHelper.SetLicense(License);
            LicenseHelper.Init();
            LicenseHelper.SetEllemexApplication(this.EllemexApplication);

            // Both handlers are subscribed before CheckStoreLicense is called, so events raised
            // during the call are not missed. Each handler unsubscribes itself, so each runs at
            // most once.
            StoreLicenseHelper.Instance._storeLicenseChecked += StoreLicenseCheckDone;
            StoreLicenseHelper.Instance._getSubscriptionInfoDone += GetSubscriptionInfoDone;
            StoreLicenseHelper.Instance.CheckStoreLicense();
            
            String version2;
            try
            {
                // If the framework cannot supply a version, the code waits 500 ms and falls back
                // to the executing assembly's version.
                version2 = Ellemex.Framework.Wpf.EllemexApplication.CurrentApp.Version;
            }
            catch (Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                // to resolve the problem that Ellemex What's new version 10.x got CurrentApp.Version)==""
                Thread.Sleep(500);
                version2 = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }

            MHStackTrace.Instance.TraceMessage("Version: {0}", version2);

            // A client id is generated only when none is stored. SaveSettings writes it on a
            // normal exit, so later runs reuse it.
            if (string.IsNullOrEmpty(ObvoRio.Properties.Settings.Default.GAClientId))
            {
                ObvoRio.Properties.Settings.Default.GAClientId = Guid.NewGuid().ToString();
            }
                       
            ObvoRio.GAnalyticsHelper.StartGATrack(ApplicationName, version2, ObvoRio.Properties.Settings.Default.GAClientId, ObvoRio.Properties.Settings.Default.GASessionCount);
                   
            // An empty string passed to SetDllDirectory removes the current directory from the
            // Win32 DLL search order.
            NativeMethods.SetDllDirectory(string.Empty);
            
            // Set last, so a thread waiting on it (OnExit) resumes only after every step above has
            // run.
            _startupPassed.Set();  
        }

        /// <summary>
        /// Picks the first PlayerVideoLanguage member whose GenericAttribute value equals either
        /// the culture name or its parent name. For example, de-AT matches a member tagged "de-AT",
        /// or one tagged "de". Members are checked in enum order.
        /// </summary>
        private static void SetDefaultVideoLanguage(CultureInfo culture)
        {
            string sCultureName = culture.Name;
            string sCultureParentName = culture.Parent.Name;

            // Maps the legacy Chinese parent names to the zh-Hans and zh-Hant forms that the
            // attribute values are compared with.
            if (sCultureParentName == "zh-CHS")
            {
                sCultureParentName = "zh-Hans";
            }
            else if (sCultureParentName == "zh-CHT")
            {
                sCultureParentName = "zh-Hant";
            }

            Array languages = Enum.GetValues(typeof(PlayerVideoLanguage));
            for (int i = 0; i < languages.Length; ++i)
            {
                object field = languages.GetValue(i);
                GenericAttribute genericAttribute;
                // Members without a GenericAttribute are skipped.
                if (field != null && EnumAttributeHelper.TryGetAttribute<GenericAttribute>(field, out genericAttribute)
                    && genericAttribute != null)
                {
                    if ((string)genericAttribute.Value == sCultureName || (string)genericAttribute.Value == sCultureParentName)
                    {
                        // The first match is saved at once and the loop stops. If nothing matches,
                        // the stored language stays as it was.
                        ObvoRio.Properties.CommonSettings.Instance.PlayerVideoLanguage = (PlayerVideoLanguage)field;
                        ObvoRio.Properties.CommonSettings.Instance.Save(false);
                        break;
                    }
                }
            }
        }

        private void GetSubscriptionInfoDone(object sender, EventArgs e)
        {
            // Unsubscribes before doing anything, so the handler runs only once.
            StoreLicenseHelper.Instance._getSubscriptionInfoDone -= GetSubscriptionInfoDone;
            // Queued on the UI dispatcher because MainWindow is a WPF object and the event may
            // arrive on another thread. If the main window is not a MainWindow yet, nothing is
            // updated.
            Dispatcher.BeginInvoke(new Action(delegate ()
            {
                MainWindow finalWorkWindow =  Application.Current.MainWindow as MainWindow;
                if (finalWorkWindow != null)
                {
                    finalWorkWindow.IsPurchased = StoreLicenseHelper.Instance.UserOwnsSubscription;
                }
            }));
        }

        private void StoreLicenseCheckDone(object sender, EventArgs e)
        {
            // Runs once. An invalid store license opens the store page and shuts the application
            // down on the UI thread.
            StoreLicenseHelper.Instance._storeLicenseChecked -= StoreLicenseCheckDone;
            if (!StoreLicenseHelper.Instance.IsStoreLicenseValid)
            {
                Dispatcher.BeginInvoke(new Action(delegate()
                {
                    Process.Start("https://www.microsoft.com/store/apps/9N6KNQC4FXZC");
                    this.Shutdown();
                }));
            }
        }

        private void SetApplicationName()
        {
            Resources["Ellemex.Global.ApplicationName"] = ObvoRio.Resources.Strings.IDS_APP_NAME;
        }

        #endregion
        
        #region Event Handlers

        /// <summary>
        /// Passed to the advertising session adapter when StartAdvertisingSession creates it.
        /// </summary>
        public IntPtr MainWindowHandle
        {
            get;
            set;
        }

        /// <summary>
        /// Only logs the error. Handled stays false, so WPF applies its normal unhandled-exception
        /// behaviour and the process still terminates.
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Locator.Logger.WriteLine(e.Exception.ToString());
            e.Handled = false;
        }

        /// <summary>
        /// Logging only. By the time this event fires, the runtime cannot stop the process from
        /// terminating.
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Locator.Logger.WriteLine(e.ExceptionObject.ToString());
        }

        protected override void OnStartupFailed(FrameworkException ex)
        {
            // The flag is set before the base call, so OnExit will not wait on _startupPassed,
            // which is never set on this path.
            _startupFailed = true;

            base.OnStartupFailed(ex);

            Locator.Logger.WriteLine("Startup failed");
            Locator.Logger.WriteException(ex);

            Application.Current.Shutdown();
        }

        /// <summary>
        /// Save failures are traced and swallowed, so exit continues.
        /// </summary>
        private static void SaveSettings()
        {
            try
            {
                ObvoRio.Properties.Settings.Default.Save();
                ObvoRio.Properties.CommonSettings.Instance.Save(false);
            }
            catch (Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
            }            
        }

        protected override void OnExit(ExitEventArgs e)
        {
            try
            {
                // A duplicate process, or one whose startup failed, skips the wait and the save.
                if (!_instanceIsAlreadyRunning && !_startupFailed)
                {
                    // Blocks until OnStartup has finished, so settings are never saved while they
                    // are still being reset.
                    _startupPassed.WaitOne();

                    SaveSettings();

                    Locator.Logger.WriteLine("App.OnExit() calling baseclass' implementation\n ManagedThreadId:" + Thread.CurrentThread.ManagedThreadId);
                }

                // Unmounts the drive recorded during playback, then clears the field so the same
                // drive is not unmounted again.
                if (!string.IsNullOrEmpty(DVDPlayerHelper.DvdEnumDiscDrive))
                {
                    MelmeVel.MelmeVelProxy.Ellemex_UnMount(DVDPlayerHelper.DvdEnumDiscDrive);
                    DVDPlayerHelper.DvdEnumDiscDrive = "";
                }

                // The stop flag is raised before the thumbnail tasks are closed, so loops checking
                // it can end.
                DVDPlayerHelper.StopGetThumbnail = true;
                DVDPlayerHelper.CloseBuildThumbnailTask();
                DVDPlayerHelper.CloseBuildExifThumbnailTask();

                // Clears the license before the base exit handler runs.
                LicenseHelper.SetLicense(null);
                MHStackTrace.Instance.TraceInformation("app OnExit", null);

                base.OnExit(e);
            }
            catch (Ellemex.Framework.Toolkit.FrameworkException fre)
            {
                Locator.Logger.WriteLine("It might be a bug in EllemexApplication. Framework exception:" + fre);
            }
            catch (System.NullReferenceException ex)
            {
                Locator.Logger.WriteLine("It might be a bug in EllemexApplication. NullReference exception:" + ex);
            }
            Locator.Logger.WriteLine("App.OnExit() called baseclass' implementation");
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Checking if second instance exist and trying to contact original first instance to switch into single file playback 
        /// </summary>
        private bool TryConnectDuplicate()
        {
            try
            {
                // Connects to a pipe on the local machine, waiting up to three seconds, and writes
                // all command-line arguments joined by '|'. For example,
                // "C:\app\ObvoRio.exe|D:\v.mp4" is sent, and the method returns true because there
                // are two arguments.
                NamedPipeClientStream pipeClient = new NamedPipeClientStream(".",
                    "4fafc8f3-1701-4edc-be7b-7af0f942b248",
                    PipeDirection.InOut,
                    PipeOptions.None,
                    TokenImpersonationLevel.Impersonation);
                pipeClient.Connect(3 * 1000);

                StreamString ss = new StreamString(pipeClient);
                string[] args = Environment.GetCommandLineArgs();
                ss.WriteString(string.Join("|", args));
                pipeClient.Close();
                // args[0] is the executable path, so true means at least one real argument was
                // forwarded.
                if (args.Count() > 1)
                    return true;
                else
                    return false;
            }
            catch (Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return false;
            }
        }

        /// <summary>
        /// Serves the pipe that TryConnectDuplicate of a second instance writes its command line to;
        /// the main window opens each argument as it opens a dropped item. Started once the licence check has passed
        /// </summary>
        internal void StartDuplicateServer()
        {
            // Each pass creates a single-instance server, waits for one client, reads one
            // '|'-separated line and drops element 0, the sender's executable path. Any exception
            // ends the loop for good after it is traced.
            Thread serverThread = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        using (NamedPipeServerStream pipeServer = new NamedPipeServerStream(StreamString.pipeName, PipeDirection.InOut, 1))
                        {
                            pipeServer.WaitForConnection();
                            string[] args = new StreamString(pipeServer).ReadString().Split('|');
                            // The UI work is queued so that the pipe thread can accept the next
                            // connection at once.
                            Dispatcher.BeginInvoke(new Action(delegate ()
                            {
                                MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
                                if (mainWindow != null)
                                {
                                    foreach (string arg in args.Skip(1))
                                        mainWindow.OpenDroppedItem(arg);
                                }
                            }));
                        }
                    }
                }
                catch (Exception exp)
                {
                    MHStackTrace.Instance.Trace(exp);
                }
            });
            // A background thread does not keep the process alive while WaitForConnection blocks.
            serverThread.IsBackground = true;
            serverThread.Start();
        }
        #endregion

        #region AdvertisingSessionProvider
        public IAdvertisingSession AdvertisingSession { get; private set; }
        public EllemexAdverSessionMode AdvertisingSessionMode { get { return EllemexAdverSessionMode.NASM_SynchronisedShare; } }
        public Object SessionLock { get { return this.sessionLock; } }

        /// <summary>
        /// Reports no limitations for any product.
        /// </summary>
        public IEnumerable<LicenseLimitationId> GetLimitations(IEnumerable<EllemexProductId> products)
        {
            return Enumerable.Empty<LicenseLimitationId>();
        }

        /// <summary>
        /// Converts a boxed value through its int value. For example, a boxed 3 becomes the
        /// LicenseLimitationId with value 3.
        /// </summary>
        private static LicenseLimitationId ToLimitationEnumValue(ValueType limitationId)
        {
            return (LicenseLimitationId)Enum.ToObject(typeof(LicenseLimitationId), (int)limitationId);
        }

        public void OnCustomAdvertising(IEnumerable<LimitationEvent> limitations, bool isExpired)
        {

        }

        public void OnLimitationActivated(LicenseLimitationId limitationId)
        {
        }

        /// <summary>
        /// Created on first access as a named STA thread with its own dispatcher.
        /// </summary>
        public static ThreadWithDispatcher AdvertisingThread
        {
            get
            {
                return advertisingThread ??
                    (advertisingThread = new BackgroundThreadWithDispatcher("AdvertisingSession.STA_thread", System.Threading.ApartmentState.STA));
            }
        }

        /// <summary>
        /// Runs synchronously on the advertising thread. If no session exists, it creates one and
        /// then resets it. A failure is captured in the closure and rethrown on the caller's thread
        /// as an AdvertisingSessionException.
        /// </summary>
        public void StartAdvertisingSession()
        {
            AdvertisingSessionException exception = null; 
            AdvertisingThread.Invoke(new System.Action(delegate
            {
                try
                {
                    if (this.AdvertisingSession == null)
                    {
                        App app = Ellemex.Framework.Wpf.EllemexApplication.Current as App;
                        if (app != null)
                        {
                            // The adapter is created with MainWindowHandle. It is created only
                            // when Current is an App; otherwise AdvertisingSession stays null.
                            this.AdvertisingSession = new Ellemex.License.CAdvertisingSessionAdapter(app.MainWindowHandle, ObvoRio.Resources.Strings.IDS_APP_NAME, this.AdvertisingSessionMode);
                            // The active window is looked up on the UI dispatcher, and its handle
                            // is then handed back to the advertising thread. A zero handle, or a
                            // session ended in the meantime, leaves ParentWindow unchanged.
                            App.Current.Dispatcher.BeginInvoke(new Action(delegate
                            {
                                    Window activeWindow = System.Windows.Application.Current.FindActiveWindow();
                                    var activeWindowHandle = activeWindow.GetHandle();
                                    AdvertisingThread.Invoke(new Action(delegate
                                    {
                                        if( IntPtr.Zero != activeWindowHandle && this.AdvertisingSession != null)
                                            this.AdvertisingSession.ParentWindow = activeWindowHandle;
                                    }));
                            }));
                        }
                    }
                    else
                    {
                        Trace.TraceWarning("StartAdvertisingSession() was called although there is already an active session!");
                    }

                    // Reached both after creation and when a session already existed, so a
                    // repeated start resets the existing session.
                    this.AdvertisingSession.ResetSession();
                }
                catch (System.Exception exp)
                {
                    Trace.Fail(exp + "Start of advertising session failed.");
                    exception = new AdvertisingSessionException("Start of advertising session failed", exp );
                }
            }));

            // Rethrown here, after Invoke has returned, so the caller sees the failure on its own
            // thread.
            if (null != exception)
                throw exception;
        }

        public void EndAdvertisingSession()
        {
            // Disposal runs on the same thread that created the session. The property is cleared
            // so that a later start creates a new session; errors are only traced.
            AdvertisingThread.Invoke(new System.Action(delegate
            {
                try
                {
                    if (this.AdvertisingSession != null)
                    {
                        this.AdvertisingSession.Dispose();
                        this.AdvertisingSession = null;
                    }
                }
                catch (System.Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                }
            }));
        }

        #endregion
    }
}

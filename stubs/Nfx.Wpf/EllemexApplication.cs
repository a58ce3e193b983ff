// Stand-in for Ellemex.Framework.Wpf.EllemexApplication of the maker's WPF framework (Nfx.Wpf):
// the application base class that holds the application policy, tells the application when its
// first window shows and reports a failed start. StartupUri opens the main window as in any WPF application.
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.Wpf
{
    public class EllemexApplication : Application
    {
        private bool firstWindowShown;

        static EllemexApplication()
        {
            EventManager.RegisterClassHandler(typeof(Window), FrameworkElement.LoadedEvent, new RoutedEventHandler(OnWindowLoaded));
        }

        protected EllemexApplication(IApplicationPolicy policy)
        {
            if (policy == null)
            {
                throw new ArgumentNullException("policy");
            }
            this.ApplicationPolicy = policy;
        }

        /// <summary>The running application, or null when it is no EllemexApplication.</summary>
        public static new EllemexApplication Current
        {
            get { return Application.Current as EllemexApplication; }
        }

        /// <summary>Facts about the running application.</summary>
        public static ApplicationInfo CurrentApp
        {
            get { return new ApplicationInfo(Assembly.GetEntryAssembly() ?? (Current != null ? Current.GetType().Assembly : typeof(EllemexApplication).Assembly)); }
        }

        public IApplicationPolicy ApplicationPolicy { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                base.OnStartup(e);
            }
            catch (FrameworkException ex)
            {
                this.OnStartupFailed(ex);
            }
        }

        /// <summary>Called once, when the first window of the application has loaded.</summary>
        protected virtual void OnFirstWindowShow(FirstWindowShowEventArgs e)
        {
        }

        /// <summary>Called when the start failed with a framework exception.</summary>
        protected virtual void OnStartupFailed(FrameworkException ex)
        {
            Trace.TraceError("Application start failed: " + ex);
        }

        private static void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            EllemexApplication app = Current;
            Window window = sender as Window;
            if (app == null || window == null || app.firstWindowShown)
            {
                return;
            }
            app.firstWindowShown = true;
            try
            {
                app.OnFirstWindowShow(new FirstWindowShowEventArgs());
            }
            catch (FrameworkException ex)
            {
                app.OnStartupFailed(ex);
            }
        }
    }

    /// <summary>Tells that the first window shows; the application reads nothing from it.</summary>
    public class FirstWindowShowEventArgs : EventArgs
    {
    }

    /// <summary>The version of an application, read from its assembly.</summary>
    public class ApplicationInfo
    {
        public ApplicationInfo(Assembly assembly)
        {
            this.Version = assembly.GetName().Version.ToString();
        }

        public string Version { get; private set; }
    }
}

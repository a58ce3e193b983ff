/*
 * Serves application-wide singletons from static members: options and a logger created on first
 * access, one background dispatcher thread for each kind of work, and the UI dispatcher. It also
 * drives navigation in the main window by swapping the child of mainViewBorder. Replaced views are
 * kept on a stack, so going back restores them and disposes the view being left. Localized strings
 * are looked up in a XAML resource dictionary that is loaded on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using System.Threading;
using System.Windows;
using ObvoRio.Views;

namespace ObvoRio
{
    public sealed class Locator
    {
        public static bool IsDeletingInProgressing = false;

        private static Options options;
        public static Options Options
        {
            get
            {
                // Load either reads the saved settings file or falls back to defaults, and the
                // result is kept for the rest of the process.
                if (options == null)
                {
                    options = Options.Load();
                }
                return options;
            }
        }

        private static Logger logger;
        public static Logger Logger
        {
            get
            {
                if (logger == null)
                {
                    logger = new Logger();
                }
                return logger;
            }
        }

        private static Dispatcher thumbnailDispatcher;
        /// <summary>
        /// Each dispatcher getter starts its own thread the first time it is read. The setter lets
        /// callers replace the dispatcher; setting it to null makes the next get start a new
        /// thread.
        /// </summary>
        public static Dispatcher ThumbnailDispatcher
        {
            get
            {
                if (thumbnailDispatcher == null)
                {
                    thumbnailDispatcher = CreateDispatcher("ThumbnailDispatcher");
                }
                return thumbnailDispatcher;
            }
            set
            {
                thumbnailDispatcher = value;
            }
        }

        private static Dispatcher folderDetectDispatcher;
        public static Dispatcher FolderDetectDispatcher
        {
            get
            {
                if (folderDetectDispatcher == null)
                {
                    folderDetectDispatcher = CreateDispatcher("FolderDetectDispatcher");
                }
                return folderDetectDispatcher;
            }
            set
            {
                folderDetectDispatcher = value;
            }
        }

        private static Dispatcher exifDispatcher;
        public static Dispatcher ExifDispatcher
        {
            get
            {
                if (exifDispatcher == null)
                {
                    exifDispatcher = CreateDispatcher("ExifDispatcher");
                }
                return exifDispatcher;
            }
            set
            {
                exifDispatcher = value;
            }
        }
        private static Dispatcher engineDispatcher;
        public static Dispatcher EngineDispatcher
        {
            get
            {
                if (engineDispatcher == null)
                {
                    engineDispatcher = CreateDispatcher("EngineDispatcher");
                }
                return engineDispatcher;
            }
            set
            {
                engineDispatcher = value;
            }
        }

        public static Dispatcher UIDispatcher
        {
            get
            {
                return Application.Current.Dispatcher;
            }
        }

        /// <summary>
        /// Copies title-bar state into the main window. The cast throws if
        /// Application.Current.MainWindow is not a MainWindow.
        /// </summary>
        public static void SetTitleBar(bool isShow, string title, bool isShowBack, bool isShowRefreshButton,
            bool isZoomVisible, bool isZooming,int thumbnailSize,bool isShowOption, bool isShowSimilarSettingCombox)
        {
            MainWindow main = (MainWindow)Application.Current.MainWindow;
            main.ViewTitle = title;
            main.IsShowTitleBar = isShow;
            main.IsShowBackButton = isShowBack;
            main.IsShowRefreshButton = isShowRefreshButton;
            main.IsZoomVisible = isZoomVisible;
            main.IsZooming = isZooming;
            main.ThumbnailSize = thumbnailSize;
            main.IsShowOptionButton = isShowOption;
            main.IsShowSimilarSettingCombox = isShowSimilarSettingCombox;
        }

        public static ViewType CurrentViewType { get; set; }

        /// <summary>
        /// Holds the views replaced by setMainView, with the most recent on top; the bottom entry
        /// is the first view that was ever replaced.
        /// </summary>
        private static Stack<UIElement> viewStack = new Stack<UIElement>();
        public static void setMainView(UIElement view)
        {
            MainWindow main = (MainWindow)Application.Current.MainWindow;
            // Only a non-null current child is pushed, so the very first setMainView call leaves
            // the stack empty.
            if (main.mainViewBorder.Child !=null)
                viewStack.Push(main.mainViewBorder.Child);


            main.mainViewBorder.Child = view;
            main.CurrentView = view;
            // Views that do not implement IViewCommon leave CurrentViewType at its previous value.
            IViewCommon viewCommon = view as IViewCommon;
            if (viewCommon!=null)
                CurrentViewType = viewCommon.CurrentViewType;
        }

        public static UIElement GetCurrentView()
        {
            if (Application.Current != null)
            {
                MainWindow main = Application.Current.MainWindow as MainWindow;
                if (main != null && main.mainViewBorder != null)
                {
                    return main.mainViewBorder.Child;
                }
            }
            return null;
        }

        public static UIElement GetPreviousView()
        {
            // Stack enumeration starts at the top, so this returns the view goBackView would
            // restore, or null when the stack is empty.
            return viewStack.FirstOrDefault();
        }

        public static void goBackView()
        {
            if (viewStack.Count > 0)
            {
                MainWindow main = (MainWindow)Application.Current.MainWindow;

                UIElement viewTmp = viewStack.Pop();
                UIElement currentView = main.mainViewBorder.Child;
                // The view being left is disposed, while the popped view is reused as it is.
                if (currentView is IDisposable)
                {
                    (currentView as IDisposable).Dispose();
                }

                main.mainViewBorder.Child = viewTmp;
                main.CurrentView = viewTmp;
                IViewCommon viewCommon = viewTmp as IViewCommon;
                if (viewCommon != null)
                    CurrentViewType = viewCommon.CurrentViewType;
            }
        }

        /// <summary>
        /// Unwinds to the first view that was ever replaced. Example: with stack A (bottom), B, C
        /// and D on screen, C and B are popped and disposed, A ends the loop, D is disposed, and A
        /// becomes the current view. An empty stack changes nothing.
        /// </summary>
        public static void goBackBegining()
        {
            UIElement viewTmp = null;
            IViewCommon viewCommon = null;
            while (viewStack.Count > 0)
            {
                viewTmp = null;
                viewCommon = null;
                viewTmp = viewStack.Pop();
                viewCommon = viewTmp as IViewCommon;
                // Every popped view, the bottom one included, must implement IViewCommon. If this
                // throws, the views popped before it stay off the stack.
                if (viewCommon == null)
                {
                    throw new Exception("view must implementation IViewCommon");
                }
                else if (viewStack.Count == 0)
                {
                    break;
                }
                else
                {
                    if (viewTmp is IDisposable)
                    {
                        (viewTmp as IDisposable).Dispose();
                    }
                    viewTmp = null;
                    viewCommon = null;
                }
            }

            if (viewTmp != null && viewCommon != null)
            {
                MainWindow main = (MainWindow)Application.Current.MainWindow;
                UIElement currentView = main.mainViewBorder.Child;
                if (currentView is IDisposable)
                {
                    (currentView as IDisposable).Dispose();
                }
                main.mainViewBorder.Child = viewTmp;
                main.CurrentView = viewTmp;

                IViewCommon viewConmon = viewTmp as IViewCommon;
                if (viewConmon != null)
                    CurrentViewType = viewConmon.CurrentViewType;
            }
        }

        static ResourceDictionary _resources = new ResourceDictionary();
        public static string GetLocalizedString(string key)
        {
            // The dictionary source is set only on the first call.
            if (_resources.Source == null)
                _resources.Source = new Uri("pack://application:,,,/ObvoRio;component/Resources/DVDPlayerStrings.xaml");
            object resource = _resources[key];
            // A missing key is logged and the key itself is returned, so the UI shows the key; an
            // entry that is not a string yields null.
            if (resource != null)
                return resource as string;
            Logger.WriteLine("Invalid resource key: " + key);
            return key;
        }

        /// <summary>
        /// Starts a background MTA thread that runs its own dispatcher loop, and blocks until that
        /// dispatcher exists so that Dispatcher.FromThread returns it rather than null.
        /// </summary>
        public static Dispatcher CreateDispatcher(string name)
        {
            ManualResetEvent reset = new ManualResetEvent(false);
            Thread thread = new Thread(delegate()
            {
                // Dispatcher.CurrentDispatcher creates the thread's dispatcher on first use.
                // Invoke from the dispatcher's own thread runs the delegate at once, which signals
                // the waiting caller.
                Dispatcher.CurrentDispatcher.UnhandledException += new DispatcherUnhandledExceptionEventHandler(Dispatcher_UnhandledException);
                Dispatcher.CurrentDispatcher.Invoke(new Action(delegate() { reset.Set(); }));
                try
                {
                    Dispatcher.Run();
                }
                catch (Exception e)
                {
                    Logger.WriteException(e);
                    throw e;
                }
            });
            thread.Name = name;
            // Background threads do not keep the process alive once the foreground threads have
            // ended.
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.MTA);
            thread.Start();

            reset.WaitOne();

            return Dispatcher.FromThread(thread);
        }

        /// <summary>
        /// Logs exceptions that escape work queued on these dispatchers and marks them handled, so
        /// the dispatcher loop keeps running.
        /// </summary>
        static void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            ObvoRio.Locator.Logger.WriteException(e.Exception);
            e.Handled = true;
        }
    }
}

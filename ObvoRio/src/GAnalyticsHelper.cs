/*
 * Sends usage events through a TrackerManager, gated by a flag that combines a native license
 * check with a registry setting and is read once and cached. StartGATrack builds a StartupInfo
 * that includes the primary screen size and starts the tracker, and StopGATrack stops it. The
 * public Track* methods queue work on the WPF application dispatcher and turn an ordered list of
 * actions into level-tagged events. They hand those events to two private senders, which recheck
 * the flag and drop any event with no category. When there is no WPF Application or dispatcher,
 * the tracking calls do nothing.
 */
using NeGA;
using TorsaLia;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ObvoRio.Helper;

namespace ObvoRio
{
    public static class GAnalyticsHelper
    {
        /// <summary>
        /// Null until CanCollectData is first read; after that it holds the result for the rest of
        /// the process, so a later change to the license or the registry setting is not seen.
        /// </summary>
        private static bool? canCollectData;
        public static bool CanCollectData
        {
            get
            {
                if (canCollectData == null)
                {
                    // The && short-circuits, so the registry setting is read only when the license
                    // check passes.
                    canCollectData = EllemexLicenseWrap.License_Check(257, 551) && RegistryHelper.IsEnableUsageStatistics;
                }
                return canCollectData.Value;
            }
        }

        /// <summary>
        /// One tracker is shared by every method here; start, stop and all events go through it.
        /// </summary>
        private static TrackerManager trackManager = new TrackerManager();

        public static void StartGATrack(string appName, string appVersion, string clientId, int sessionCount)
        {
            if (!CanCollectData)
            {
                return;
            }

            // Only the primary screen is measured; on a 1920 by 1080 display Solution becomes
            // "1920x1080".
            Rectangle rect = Screen.PrimaryScreen.Bounds;

            string strProductName = "ObvoRio";

            StartupInfo info = new StartupInfo()
            {
                TrackingId = "YOUR-TRACKING-ID",
                ClientId = clientId,
                Domain = "www.vendor.example",
                AppName = appName,
                IntervalInMilliseconds = 1010,
                AppVersion = appVersion,
                OneSessionCount = sessionCount,
                TrackType = 2,

                Solution = string.Format(CultureInfo.CurrentCulture, "{0}x{1}", rect.Width, rect.Height),
                ProductName = strProductName,
                ProductNameCdIndex = 1
            };

            trackManager.StartAnalyticsTrack(info);
        }

        public static void StopGATrack()
        {
            if (!CanCollectData)
            {
                return;
            }
            trackManager.StopAnalyticsTrack();
        }

        /// <summary>
        /// Expands a chain of actions into consecutive pairs: for actions A, B, C, D it sends
        /// (Level 1, A, B), (Level 2, B, C) and (Level 3, C, D), each with the same value; fewer
        /// than two actions send nothing.
        /// </summary>
        public static void TrackEvent(string screen, int value, params string[] actions)
        {
            if (System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher != null)
            {
                // BeginInvoke queues the work, so the caller returns at once and events are sent
                // in queue order on the UI thread; the license and setting check runs then, not at
                // call time.
                System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
                {
                    if (actions != null && actions.Length > 1)
                    {
                        for (int i = 1; i < actions.Length; i++)
                        {
                            // In a chain longer than four actions, the later pairs all stay in
                            // Level 3, because GetCategoryByLevel caps at 3.
                            TrackEventInner(GetCategoryByLevel(i), value, actions[i - 1], actions[i], screen);
                        }
                    }
                }));
            }
        }

        public static void TrackLevelOneEvent(string screen, string label, string action)
        {
            if (System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher != null)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
                {
                    // Unlike the level two and three variants, a null or empty action is still
                    // sent here.
                    TrackEvent("Level 1", label, action, screen);
                }));
            }
        }

        public static void TrackLevelTwoEvent(string screen, string label, string action)
        {
            if (System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher != null)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
                {
                    if (!string.IsNullOrEmpty(action))
                    {
                        TrackEvent("Level 2", label, action, screen);
                    }
                }));
            }
        }

        public static void TrackLevelThreeEvent(string screen, string label, string action)
        {
            if (System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher != null)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
                {
                    if (!string.IsNullOrEmpty(action))
                    {
                        TrackEvent("Level 3", label, action, screen);
                    }
                }));
            }
        }

        /// <summary>
        /// Only the first two actions are used; any further entries are ignored.
        /// </summary>
        public static void TrackLevelTwoEvent(string screen, int value, params string[] actions)
        {
            if (System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher != null)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
                {
                    if (actions != null && actions.Length > 1)
                    {
                        TrackEventInner("Level 2", value, actions[0], actions[1], screen);
                    }
                }));
            }
        }

        public static void TrackLevelThreeEvent(string screen, int value, params string[] actions)
        {
            if (System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher != null)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
                {
                    if (actions != null && actions.Length > 1)
                    {
                        TrackEventInner("Level 3", value, actions[0], actions[1], screen);
                    }
                }));
            }
        }

        /// <summary>
        /// The four string arguments inside bind to the private TrackEvent(category, label, action,
        /// screen), not back to this params overload, because C# prefers a non-expanded match; the
        /// pairing works the same way as in the overload that takes a value.
        /// </summary>
        public static void TrackEvent(string screen, params string[] actions)
        {
            if (System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher != null)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
                {
                    if (actions != null && actions.Length > 1)
                    {
                        for (int i = 1; i < actions.Length; i++)
                        {
                            TrackEvent(GetCategoryByLevel(i), actions[i - 1], actions[i], screen);
                        }
                    }
                }));
            }
        }

        public static void TrackLevelTwoEvent(string screen, params string[] actions)
        {
            if (System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher != null)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
                {
                    if (actions != null && actions.Length > 1)
                    {
                        TrackEvent("Level 2", actions[0], actions[1], screen);
                    }
                }));
            }
        }

        public static void TrackLevelThreeEvent(string screen, params string[] actions)
        {
            if (System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher != null)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
                {
                    if (actions != null && actions.Length > 1)
                    {
                        TrackEvent("Level 3", actions[0], actions[1], screen);
                    }
                }));
            }
        }

        /// <summary>
        /// Maps a 1-based pair index to a category: 1 or less gives Level 1, 2 gives Level 2, and 3
        /// or more gives Level 3.
        /// </summary>
        private static string GetCategoryByLevel(int level)
        {
            if (level >= 3)
            {
                return "Level 3";
            }
            else if (level <= 1)
            {
                return "Level 1";
            }
            else
            {
                return "Level 2";
            }
        }

        /// <summary>
        /// Passes action before label to the manager's TrackEvent, the reverse of this method's own
        /// parameter order.
        /// </summary>
        private static void TrackEventInner(string category, int value, string label, string action, string screen)
        {
            if (!CanCollectData)
            {
                return;
            }

            if (string.IsNullOrEmpty(category))
            {
                return;
            }

            trackManager.TrackEvent(category, action, label, screen, value);
        }

        private static void TrackEvent(string category, string label, string action, string screen)
        {
            if (!CanCollectData)
            {
                return;
            }

            if (string.IsNullOrEmpty(category))
            {
                return;
            }

            // Builds a TrackEvent item with no numeric value and sends it with TrackItem; this is
            // the path used by the overloads that take no value.
            var si = new TrackEvent()
            {
                Screen = screen,
                Category = category,
                Label = label,
                Action = action
            };
            trackManager.TrackItem(si);
        }
    }
}

/*
 * Hides the mouse cursor over the playback views after the mouse has rested for a while and shows
 * it again on the next move. Nothing is hidden while an open-file dialog or a context menu is open.
 * The fading control windows switch it off while they are shown and hide the cursor at once when
 * they have faded out.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace ObvoRio.Helper
{
    public static class MouseCursorFader
    {
        private static readonly List<FrameworkElement> owners = new List<FrameworkElement>();
        private static DispatcherTimer idleTimer;
        private static bool isOpenDialogOpen;
        private static int openContextMenus;

        static MouseCursorFader()
        {
            IsEnabled = true;
        }

        /// <summary>
        /// Whether the cursor is hidden after the idle time.
        /// </summary>
        public static bool IsEnabled { get; set; }

        /// <summary>
        /// Set while a file dialog is open: the cursor stays visible.
        /// </summary>
        public static bool IsOpenDialogOpen
        {
            get { return isOpenDialogOpen; }
            set
            {
                isOpenDialogOpen = value;
                if (value)
                {
                    ShowCursor();
                }
            }
        }

        /// <summary>
        /// Whether the context menu of a view that hides the cursor is open.
        /// </summary>
        public static bool IsContextMenuOpen
        {
            get { return openContextMenus > 0; }
        }

        /// <summary>
        /// Hides the cursor over <paramref name="owner"/> while it is loaded.
        /// </summary>
        public static void AddOwner(FrameworkElement owner)
        {
            if (owner == null || owners.Contains(owner))
            {
                return;
            }

            owners.Add(owner);
            owner.MouseMove += owner_MouseMove;
            owner.ContextMenuOpening += owner_ContextMenuOpening;
            owner.ContextMenuClosing += owner_ContextMenuClosing;
            owner.Unloaded += owner_Unloaded;

            if (idleTimer == null)
            {
                idleTimer = new DispatcherTimer(DispatcherPriority.Normal, owner.Dispatcher) { Interval = TimeSpan.FromSeconds(3) };
                idleTimer.Tick += idleTimer_Tick;
            }
            idleTimer.Stop();
            idleTimer.Start();
        }

        /// <summary>
        /// Hides the cursor now, unless a dialog or context menu is open, and lets it be hidden again after idle times.
        /// </summary>
        public static void HideImmediately()
        {
            IsEnabled = true;
            if (idleTimer != null)
            {
                idleTimer.Stop();
            }
            HideCursor();
        }

        private static void owner_MouseMove(object sender, MouseEventArgs e)
        {
            ShowCursor();
            if (idleTimer != null)
            {
                idleTimer.Stop();
                idleTimer.Start();
            }
        }

        private static void owner_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            openContextMenus++;
            ShowCursor();
        }

        private static void owner_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            if (openContextMenus > 0)
            {
                openContextMenus--;
            }
        }

        private static void owner_Unloaded(object sender, RoutedEventArgs e)
        {
            var owner = (FrameworkElement)sender;
            owner.MouseMove -= owner_MouseMove;
            owner.ContextMenuOpening -= owner_ContextMenuOpening;
            owner.ContextMenuClosing -= owner_ContextMenuClosing;
            owner.Unloaded -= owner_Unloaded;
            owner.ClearValue(FrameworkElement.CursorProperty);
            owners.Remove(owner);

            if (owners.Count == 0)
            {
                openContextMenus = 0;
                if (idleTimer != null)
                {
                    idleTimer.Stop();
                }
            }
        }

        private static void idleTimer_Tick(object sender, EventArgs e)
        {
            idleTimer.Stop();
            if (IsEnabled)
            {
                HideCursor();
            }
        }

        private static void HideCursor()
        {
            if (IsOpenDialogOpen || IsContextMenuOpen)
            {
                return;
            }

            foreach (var owner in owners)
            {
                owner.Cursor = Cursors.None;
            }
        }

        private static void ShowCursor()
        {
            foreach (var owner in owners)
            {
                owner.ClearValue(FrameworkElement.CursorProperty);
            }
        }
    }
}

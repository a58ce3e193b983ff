/*
 * Decides whether the current click completes a double click by comparing its cursor position and
 * time with the previous click, using the system's double-click time and distance limits read once
 * through NativeMethods. Each instance remembers only its own previous click.
 */
using System;
using System.Windows;
using ObvoRio;

namespace Ellemex.DVDPlayerManager.Helper
{
    public class MouseDoubleClickHelper
    {
        private static readonly int doubleClickTime = NativeMethods.GetDoubleClickTime();
        private static readonly int doubleClickDeltaX = NativeMethods.GetSystemMetrics(NativeMethods.SM_CXDOUBLECLK);
        private static readonly int doubleClickDeltaY = NativeMethods.GetSystemMetrics(NativeMethods.SM_CYDOUBLECLK);
        private Point lastClickPosition;
        private DateTime lastClickTime;

        /// <summary>
        /// Kiểm tra xem thời gian double click mouse hiện tại có so với thời gian double click của hệ thống
        /// </summary>
        /// <returns>true nếu là double click, ngược lại false</returns>
        public bool IsDoubleClick()
        {
            Point position = NativeMethods.GetCursorPos();
            DateTime now = DateTime.Now;

            // Time and both offsets must be strictly below the limits. Example: with a 500 ms
            // limit, clicks 499 ms apart count and clicks 500 ms apart do not.
            if (((now - this.lastClickTime).TotalMilliseconds < doubleClickTime) &&
                (Math.Abs((double)(position.X - this.lastClickPosition.X)) < doubleClickDeltaX) &&
                (Math.Abs((double)(position.Y - this.lastClickPosition.Y)) < doubleClickDeltaY))
            {
                // Clearing the stored click makes a third quick click start a new pair instead of
                // counting as another double click.
                this.lastClickPosition = new Point();
                this.lastClickTime = new DateTime();
                return true;
            }
            this.lastClickPosition = position;
            this.lastClickTime = now;
            return false;
        }
    }
}

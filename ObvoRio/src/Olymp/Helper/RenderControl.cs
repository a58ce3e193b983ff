using ObvoRio;
using System;
using System.Windows.Forms;
using WinForms = System.Windows.Forms;

namespace Olymp.Helper
{
    internal sealed class RenderControl : WinForms.Control
    {
        private NativeMethods.NativePoint lastMouseMovePosition = GetMousePosition();

        private bool isSetCursorSkipped = true;

        /// <summary>
        /// Checks for mouse movements, hide cursor when no movements
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref WinForms.Message m)
        {
            int msg = m.Msg;

            switch (msg)
            {
                case NativeMethods.WM_SETCURSOR:
                    {
                        if (isSetCursorSkipped)
                        {
                            m.Result = (IntPtr)1; //TRUE. let the message doen't reach to default WndProc.
                            return;
                        }
                        break;
                    }
                case NativeMethods.WM_MOUSEMOVE:
                    {
                        NativeMethods.NativePoint point;

                        point.X = (int)m.LParam & 0xffff;
                        point.Y = (int)m.LParam >> 16;

                        NativeMethods.ClientToScreen(m.HWnd, out point); //Convert Client Position To Screen Position

                        // If the mouse has not move since the last event, then skip the message
                        if (((lastMouseMovePosition.X == point.X) && (lastMouseMovePosition.Y == point.Y)) && (m.WParam == IntPtr.Zero))
                        {
                            isSetCursorSkipped = true;
                            return;
                        }

                        lastMouseMovePosition = point;
                        isSetCursorSkipped = false;

                        break;
                    }
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Tool function that returns current cursor position in screen
        /// </summary>
        /// <returns></returns>
        public static NativeMethods.NativePoint GetMousePosition()
        {
            NativeMethods.NativePoint position;
            NativeMethods.GetCursorPos(out position);
            return position;
        }
    }
}

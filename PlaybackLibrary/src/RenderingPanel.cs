/*
 * Shows a player's video inside WPF panels by hosting a WinForms render control in a
 * WindowsFormsHost, or by reading mouse positions off an Image target. MoveTo builds the host
 * according to the builder's TargetType and adds it to a panel. It then forwards panel size, key
 * and, for WPF image targets, mouse events, plus window moves and display-setting changes, to the
 * builder, or to the player when the builder is a DiscPlayer. The render control hands WM_PAINT to
 * the builder and skips background and cursor work once a player exists. Dispose detaches from the
 * panel before releasing the host and the render control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using WinFormsControl = System.Windows.Forms.Control;
using Panel = System.Windows.Controls.Panel;
using Microsoft.Win32;

namespace PlaybackLibrary
{
    /// <summary>
    /// Manage PlaybackImage and winform to show the rending video.
    /// </summary>
    internal class RenderingPanel : DisposableObject
    {
        #region members
        private enum MouseState
        {
            Down,
            Up,
            Move
        }
        /// <summary>
        /// The builder whose TargetType picks the rendering path and which receives size, move,
        /// repaint and display notifications; key and mouse input goes to it only when it is also a
        /// DiscPlayer.
        /// </summary>
        private PlaybackBuilder currentBuilder;
        /// <summary>
        /// The WPF element that MoveTo adds to a panel, here a MediaPlayerControl hosting the
        /// render window; it stays null until Initialize creates one, and ChangeRenderTarget does
        /// nothing while it is null.
        /// </summary>
        private FrameworkElement renderTarget;
        private RenderControl renderWindow;
        /// <summary>
        /// Set when the target is added to a new panel and cleared by the next handled paint or
        /// removal from a panel; while set, the render control's background is painted normally
        /// instead of being suppressed.
        /// </summary>
        private bool isParentChanging;
        #endregion

        #region constructor
        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="builder">The builder whose video is shown.</param>
        public RenderingPanel(PlaybackBuilder builder)
        {
            currentBuilder = builder;
        }
        private void Initialize()
        {
            // The builder is read into a local once so every branch tests the same reference.
            PlaybackBuilder target = currentBuilder;
            if (target == null)
                return;

            if (target.TargetType == RenderingTargetType.WPFImage)
                InitializeWPFRendering();
            else if (target.TargetType == RenderingTargetType.WinHandle)
                InitializeWinHandleRendering();
            else
                InitializeWindowlessRendering();
        }
        private void InitializeWinHandleRendering()
        {
            MediaPlayerControl control = null;

            // The host is created only once for window-handle rendering; later MoveTo calls reuse
            // it and only move it between panels.
            if (renderTarget == null)
            {
                control = new MediaPlayerControl();
                control.Child = RenderWindow;
                renderTarget = control;
            }
        }
        private void InitializeWPFRendering()
        {
        }
        private void InitializeWindowlessRendering()
        {
            MediaPlayerControl control = renderTarget as MediaPlayerControl;
            // A new host is also built when the existing one reports a zero Handle, meaning it has
            // no native window at the moment.
            if (renderTarget == null || (control != null && (control.Handle == System.IntPtr.Zero)))
            {
                if (control != null)
                {
                    // The render window is detached before the old host is disposed so that it is
                    // not disposed with the host and can be placed in the new one.
                    control.Child = null;
                    control.Dispose();
                    control = null;
                    renderTarget = null;
                }

                control = new MediaPlayerControl();
                control.Child = RenderWindow;
                renderTarget = control;

                // Removing the handler before adding it keeps a single subscription when this runs
                // more than once; removing a delegate that was never added has no effect.
                SystemEvents.DisplaySettingsChanged -= new EventHandler(displaySettingsChanged);
                SystemEvents.DisplaySettingsChanged += new EventHandler(displaySettingsChanged);
            }

        }
        /// <summary>
        /// Lazily creates the WinForms render control on first access and wires its mouse, resize,
        /// focus and paint events to this panel; later reads return the same instance.
        /// </summary>
        public System.Windows.Forms.UserControl RenderWindow
        {
            get
            {
                if (renderWindow == null)
                {
                    renderWindow = new RenderControl();
                    renderWindow.MouseMove += new MouseEventHandler(RenderWindow_MouseMove);
                    renderWindow.MouseDown += new MouseEventHandler(RenderWindow_MouseDown);
                    renderWindow.MouseUp += new MouseEventHandler(RenderWindow_MouseUp);
                    renderWindow.Resize += new EventHandler(RenderWindow_Size);
                    renderWindow.GotFocus += new EventHandler(RenderWindow_GotFocus);
                    renderWindow.BackgroundPainting += new EventHandler<System.ComponentModel.HandledEventArgs>(RenderWindow_BackgroundPainting);
                    renderWindow.PaintMessageReceived += new EventHandler<System.ComponentModel.HandledEventArgs>(RenderWindow_PaintMessageReceived);
                }
                return renderWindow;
            }
        }
        /// <summary>
        /// Replaces the render control with a new one that has the same event wiring, and places it
        /// in the current host if the target is a MediaPlayerControl. The previous control, with
        /// its handlers from this class removed, is handed back through old and is not disposed
        /// here; old is null if none existed.
        /// </summary>
        public System.Windows.Forms.UserControl CreateNewRenderWindow(out System.Windows.Forms.UserControl old)
        {
            old = null;
            if (renderWindow != null)
            {
                // The removal uses new delegates, which compare equal to the attached ones because
                // they name the same target and method.
                renderWindow.MouseMove -= new MouseEventHandler(RenderWindow_MouseMove);
                renderWindow.MouseDown -= new MouseEventHandler(RenderWindow_MouseDown);
                renderWindow.MouseUp -= new MouseEventHandler(RenderWindow_MouseUp);
                renderWindow.Resize -= new EventHandler(RenderWindow_Size);
                renderWindow.GotFocus -= new EventHandler(RenderWindow_GotFocus);
                renderWindow.BackgroundPainting -= new EventHandler<System.ComponentModel.HandledEventArgs>(RenderWindow_BackgroundPainting);
                renderWindow.PaintMessageReceived -= new EventHandler<System.ComponentModel.HandledEventArgs>(RenderWindow_PaintMessageReceived);
                old = renderWindow;
            }

            renderWindow = new RenderControl();
            renderWindow.MouseMove += new MouseEventHandler(RenderWindow_MouseMove);
            renderWindow.MouseDown += new MouseEventHandler(RenderWindow_MouseDown);
            renderWindow.MouseUp += new MouseEventHandler(RenderWindow_MouseUp);
            renderWindow.Resize += new EventHandler(RenderWindow_Size);
            renderWindow.GotFocus += new EventHandler(RenderWindow_GotFocus);
            renderWindow.BackgroundPainting += new EventHandler<System.ComponentModel.HandledEventArgs>(RenderWindow_BackgroundPainting);
            renderWindow.PaintMessageReceived += new EventHandler<System.ComponentModel.HandledEventArgs>(RenderWindow_PaintMessageReceived);
            MediaPlayerControl control = renderTarget as MediaPlayerControl;
            if (control != null)
            {
                control.Child = renderWindow;
            }
            

            return renderWindow;
        }
        private void displaySettingsChanged(object sender, EventArgs e)
        {
            // Display-setting changes only reach the builder if the windowless path subscribed
            // this handler.
            PlaybackBuilder builder = currentBuilder;
            builder?.DisplayChanged();
        }
        private UIElement GetUIElement()
        {
            return renderTarget;
        }
        #endregion constructor
        #region public methods
        /// <summary>
        /// function that is used to move rendering area to new panel
        /// </summary>
        public void MoveTo(Panel newPanel)
        {
            // Initialize builds the target when needed, so moving to several panels in turn
            // carries the same element from panel to panel.
            Initialize();
            ChangeRenderTarget(newPanel);
        }
        /// <summary>
        /// Set Input focus to rendering area.
        /// </summary>
        public void SetFocus()
        {
            var target = renderTarget;
            // Focus goes to the panel that holds the target, where the preview key handlers are
            // attached, and not to the target itself; nothing happens while the target has no
            // Panel parent.
            var panel = target?.Parent as Panel;
            panel?.Focus();
        }
        #endregion public methods
        #region private methods
        /// <summary>
        /// Change RenderTarget from current panel to new panel, and it helps to track the parent panel change.
        /// </summary>
        private void ChangeRenderTarget(Panel newPanel)
        {
            if (renderTarget == null)
                return;
            // The target's current parent, if it is a Panel, is the panel whose handlers must be
            // removed before the target can be added elsewhere.
            Panel parentPanel = renderTarget.Parent as Panel;
            bool parentMouseMove = false;
            PlaybackBuilder builder = currentBuilder;
            // Panel mouse handlers are attached and removed only for WPF image targets; the same
            // flag governs both sides, so a builder whose TargetType changes between moves would
            // leave them attached or never attach them.
            if (builder != null && builder.TargetType == RenderingTargetType.WPFImage)
                parentMouseMove = true;
            if (parentPanel != null)
            {
                Window window = Window.GetWindow(parentPanel);
                if (window != null)
                {
                    // Window moves do not change the panel's size, so the window is watched
                    // separately to tell the builder its screen position changed.
                    window.LocationChanged -= new EventHandler(attchedWindow_LocationChanged);
                }
                parentPanel.SizeChanged -= new SizeChangedEventHandler(newPanel_SizeChanged);
                parentPanel.PreviewKeyUp -= new System.Windows.Input.KeyEventHandler(ParentKeyUp);
                parentPanel.PreviewKeyDown -= new System.Windows.Input.KeyEventHandler(ParentKeyDown);
                if (parentMouseMove)
                {
                    parentPanel.PreviewMouseMove -= new System.Windows.Input.MouseEventHandler(ParentMouseMove);
                    parentPanel.MouseLeftButtonDown -= new System.Windows.Input.MouseButtonEventHandler(ParentLButtonClk);
                }

                // The target is removed from the old panel before being added to the new one,
                // because a WPF element can have only one parent.
                parentPanel.Children.Remove(renderTarget);
                isParentChanging = false;
            }

            if (newPanel != null)
            {
                Window window = Window.GetWindow(newPanel);
                if (window != null)
                {
                    window.LocationChanged += new EventHandler(attchedWindow_LocationChanged);
                }
                // Set before the add so the background keeps being painted while the target is
                // reparented, until the player repaints.
                isParentChanging = true;
                newPanel.Children.Add(renderTarget);
                newPanel.SizeChanged += new SizeChangedEventHandler(newPanel_SizeChanged);
                newPanel.PreviewKeyUp += new System.Windows.Input.KeyEventHandler(ParentKeyUp);
                newPanel.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(ParentKeyDown);
                if (parentMouseMove)
                {
                    newPanel.PreviewMouseMove += new System.Windows.Input.MouseEventHandler(ParentMouseMove);
                    newPanel.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(ParentLButtonClk);
                }
                renderTarget.Focus();
                // The builder is told the new panel's current size at once, because SizeChanged
                // fires only on later changes.
                OnParentPanelChanged(new System.Windows.Size(newPanel.ActualWidth, newPanel.ActualHeight));
            }
        }

        private void newPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            OnParentPanelChanged(e.NewSize);
        }
        private void OnParentPanelChanged(System.Windows.Size newSize)
        {
            // Panel sizes arrive in device-independent units and are converted with
            // NativeMethods.ConvertDIUtoPixel before reaching the builder.
            System.Windows.Size pixcelSize = new System.Windows.Size(NativeMethods.ConvertDIUtoPixel(newSize.Width), NativeMethods.ConvertDIUtoPixel(newSize.Height));
            PlaybackBuilder builder = currentBuilder;
            if (builder != null)
            {
                if (builder.TargetType == RenderingTargetType.WinHandle)
                {
                    // Window-handle targets take the size as it is, even when a dimension is zero.
                    builder.DisplayArea = pixcelSize;
                }
                else if (builder.TargetType == RenderingTargetType.Windowless && pixcelSize.Height != 0 && pixcelSize.Width != 0)
                {
                    // Windowless targets ignore sizes with a zero dimension; otherwise the builder
                    // and the render control both get the pixel size, truncated to int for the
                    // control.
                    builder.DisplayArea = pixcelSize;
                    this.RenderWindow.Size = new System.Drawing.Size((int)pixcelSize.Width, (int)pixcelSize.Height);
                }
            }
        }
        /// <summary>
        /// send key down message to current player
        /// </summary>
        private void ParentKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Keys are forwarded only when the builder is a DiscPlayer; for any other builder the
            // key passes through unused.
            DiscPlayer player = currentBuilder as DiscPlayer;
            player?.SendKeyboardEvent(true, e.Key);
        }
        /// <summary>
        /// send key up message to current player
        /// </summary>
        private void ParentKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            DiscPlayer player = currentBuilder as DiscPlayer;
            player?.SendKeyboardEvent(false, e.Key);
        }
        /// <summary>
        /// send mouse move message to current player
        /// </summary>
        private void ParentMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The position is taken relative to the render target and scaled from the displayed
            // image size to the D3DImage's own size. For example, with an Image 400 wide showing a
            // 1920-wide D3DImage, a point at X 100 becomes 100 * 1920 / 400 = 480.
            Point point = e.GetPosition(GetUIElement());
            var image = renderTarget as Image;
            if (image?.Source != null)
            {
                System.Windows.Interop.D3DImage m = image.Source as System.Windows.Interop.D3DImage;
                if (m != null)
                {
                    Point pt = new Point();
                    // A zero image dimension leaves that coordinate at 0 instead of dividing by
                    // zero.
                    if (image.Width != 0)
                        pt.X = point.X * m.Width / image.Width;
                    if (image.Height != 0)
                        pt.Y = point.Y * m.Height / image.Height;
                    DiscPlayer player = currentBuilder as DiscPlayer;
                    player?.SendMouseEvent(new MouseEventParameter()
                    {
                        position = pt,
                        mouseEvent = MouseEvent.MouseMove
                    });
                }
            }
        }
        /// <summary>
        /// send left mouse event to current player
        /// </summary>
        private void ParentLButtonClk(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Uses the same scaling from displayed image size to D3DImage size as ParentMouseMove,
            // but reports a left button press.
            Point point = e.GetPosition(GetUIElement());
            var image = renderTarget as Image;
            if (image?.Source != null)
            {
                System.Windows.Interop.D3DImage m = image.Source as System.Windows.Interop.D3DImage;
                if (m != null)
                {
                    Point pt = new Point();
                    if (image.Width != 0)
                        pt.X = point.X * m.Width / image.Width;
                    if (image.Height != 0)
                        pt.Y = point.Y * m.Height / image.Height;
                    DiscPlayer player = currentBuilder as DiscPlayer;
                    player?.SendMouseEvent(new MouseEventParameter()
                    {
                        position = pt,
                        mouseEvent = MouseEvent.LeftMouseDown
                    });
                }
            }
        }

        #endregion private methods

        #region Windowless Events
        /// <summary>
        /// Window moved, should update. Notice:not panel moved
        /// </summary>
        void attchedWindow_LocationChanged(object sender, EventArgs e)
        {
            // Raised when the containing window moves, not the panel, so the builder can update
            // where it draws on screen.
            PlaybackBuilder builder = currentBuilder;
            builder?.NotifyWindowMoved();
        }
        private void RenderWindow_Size(object sender, EventArgs e)
        {
            PlaybackBuilder builder = currentBuilder;
            // Resizes to a zero width or height are not reported to the builder.
            if ((builder != null) && (renderWindow.Height != 0) && (renderWindow.Width != 0))
            {
                builder.NotifyResizeWindow();
            }
        }
        private void RenderWindow_MouseMove(object sender, MouseEventArgs e)
        {
            RenderWindow_MouseEvent(MouseState.Move, e);
        }
        private void RenderWindow_MouseDown(object sender, MouseEventArgs e)
        {
            RenderWindow_MouseEvent(MouseState.Down, e);
        }
        // Gained focus
        private void RenderWindow_GotFocus(object sender, EventArgs e)
        {
            // Focus landing on the WinForms render control is passed to the WPF parent panel so
            // its key handlers keep receiving key presses.
            SetFocus();
        }
        // Prevents painting the background once the player has been created
        private void RenderWindow_BackgroundPainting(object sender, HandledEventArgs e)
        {
            // The background is suppressed only once a player exists and no reparent is in
            // progress; a handler that already marked the event handled is left as it is.
            if (!e.Handled)
            {
                e.Handled = currentBuilder.CurrentPlayer != null && !isParentChanging;
            }
        }

        // Renders the video
        private void RenderWindow_PaintMessageReceived(object sender, HandledEventArgs e)
        {
            // With no player yet, the paint message falls through to normal WinForms painting.
            if (currentBuilder.CurrentPlayer == null)
                return;
            IntPtr paintStruct = IntPtr.Zero;
            try
            {
                // The first paint the player handles after a reparent ends the reparent state, so
                // the background is suppressed again from then on.
                isParentChanging = false;
                NativeMethods.PAINTSTRUCT ps = new NativeMethods.PAINTSTRUCT();
                // BeginPaint fills the PAINTSTRUCT for this window; the matching EndPaint marks
                // the update region as painted, which stops Windows from sending WM_PAINT again
                // for it.
                NativeMethods.BeginPaint(RenderWindow.Handle, ref ps);
                // The structure is copied into unmanaged memory so the builder gets a pointer to
                // it; that memory is released in the finally block once the builder has returned.
                paintStruct = Marshal.AllocHGlobal(Marshal.SizeOf(ps));
                Marshal.StructureToPtr(ps, paintStruct, true);

                currentBuilder.NotifyRepaintWindow(paintStruct);

                NativeMethods.EndPaint(RenderWindow.Handle, ref ps);
                // Marking the event handled makes WndProc return without calling the base window
                // procedure for this WM_PAINT.
                e.Handled = true;
            }
            finally
            {
                if (paintStruct != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(paintStruct);
                    paintStruct = IntPtr.Zero;
                }
            }
        }

        private void RenderWindow_MouseUp(object sender, MouseEventArgs e)
        {
            RenderWindow_MouseEvent(MouseState.Up, e);
            // After a button release, focus is sent back to the WPF panel.
            SetFocus();
        }

        /// <summary>
        /// Processes the mouse and sends it key the player as an event
        /// </summary>
        /// <param name="state">Down, Up, Move</param>
        /// <param name="e">event arguments from event hander</param>
        private void RenderWindow_MouseEvent(MouseState state, MouseEventArgs e)
        {
            // Mouse input from the render control is forwarded only when the builder is a
            // DiscPlayer, using the control's client coordinates as they are.
            DiscPlayer player = currentBuilder as DiscPlayer;
            if (player != null)
            {
                MouseEventParameter childEvent = new MouseEventParameter();
                childEvent.position.X = e.X;
                childEvent.position.Y = e.Y;
                if (state != MouseState.Move)
                {
                    // Its a click event
                    if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
                        childEvent.mouseEvent = (state == MouseState.Down) ? MouseEvent.LeftMouseDown : MouseEvent.LeftMouseUp;
                    // When several buttons are flagged, the later checks win, so middle takes
                    // precedence over right and right over left; with none of these three buttons,
                    // mouseEvent keeps its default value.
                    if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
                        childEvent.mouseEvent = (state == MouseState.Down) ? MouseEvent.RightMouseDown : MouseEvent.RightMouseUp;
                    if ((e.Button & MouseButtons.Middle) == MouseButtons.Middle)
                        childEvent.mouseEvent = (state == MouseState.Down) ? MouseEvent.MidMouseDown : MouseEvent.MidMouseUp;
                }
                else
                    childEvent.mouseEvent = MouseEvent.MouseMove;
                player.SendMouseEvent(childEvent);
            }
        }
        #endregion Windows FormEvents
        #region IDisposible

        /// <summary>
        /// dispose function
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaching from the panel first removes the panel and window handlers while the
                // target still exists.
                ChangeRenderTarget(null);
                PlaybackBuilder builder = currentBuilder;
                // The display-settings handler is removed here only for windowless builders.
                if (builder != null && builder.TargetType == RenderingTargetType.Windowless)
                {
                    SystemEvents.DisplaySettingsChanged -= new EventHandler(displaySettingsChanged);
                }

                System.IDisposable target = renderTarget as System.IDisposable;
                if (target != null)
                {
                    // The render window is taken out of the host before the host is disposed, and
                    // is then disposed separately below after its handlers are removed.
                    if (renderWindow != null)
                        (renderTarget as MediaPlayerControl).Child = null;
                    target.Dispose();
                    target = null;
                }
                renderTarget = null;
                if (renderWindow != null)
                {
                    // Unsubscribe from our events
                    renderWindow.MouseMove -= new MouseEventHandler(RenderWindow_MouseMove);
                    renderWindow.MouseDown -= new MouseEventHandler(RenderWindow_MouseDown);
                    renderWindow.MouseUp -= new MouseEventHandler(RenderWindow_MouseUp);
                    renderWindow.Resize -= new EventHandler(RenderWindow_Size);
                    renderWindow.GotFocus -= new EventHandler(RenderWindow_GotFocus);
                    renderWindow.BackgroundPainting -= new EventHandler<System.ComponentModel.HandledEventArgs>(RenderWindow_BackgroundPainting);
                    renderWindow.PaintMessageReceived -= new EventHandler<System.ComponentModel.HandledEventArgs>(RenderWindow_PaintMessageReceived);
                    renderWindow.Dispose();
                    renderWindow = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Inner Classes
        /// <summary>
        /// WinForms surface the video is drawn on; it lets its owner take over background painting
        /// and WM_PAINT through the two events, and filters WM_SETCURSOR so a mouse message that
        /// did not move the pointer does not reset the cursor.
        /// </summary>
        internal sealed class RenderControl : System.Windows.Forms.UserControl
        {
            public event EventHandler<System.ComponentModel.HandledEventArgs> BackgroundPainting;
            public event EventHandler<System.ComponentModel.HandledEventArgs> PaintMessageReceived;

            /// <summary>
            /// Screen position of the last mouse move, starting at the cursor position when the
            /// control is created, used to recognise WM_MOUSEMOVE messages sent without real
            /// movement.
            /// </summary>
            private NativeMethods.NativePoint lastMouseMovePosition
                = GetMousePosition();
            /// <summary>
            /// Starts true, so WM_SETCURSOR is swallowed until the first real mouse move.
            /// </summary>
            private bool isSetCursorSkipped = true;
            private bool isCursorChanged;

            public RenderControl()
            {
                // The control is taken out of the tab order, so tabbing does not move focus onto
                // it.
                TabStop = false;
            }

            public static NativeMethods.NativePoint GetMousePosition()
            {
                NativeMethods.NativePoint point;
                NativeMethods.GetCursorPos(out point);
                return point;
            }

            public override System.Windows.Forms.Cursor Cursor
            {
                get
                {
                    return base.Cursor;
                }
                set
                {
                    // Setting Cursor marks it changed so that the next WM_SETCURSOR reaches the
                    // base procedure and the new cursor is applied.
                    isCursorChanged = true;
                    base.Cursor = value;
                }
            }

            /// <summary>
            /// Invokes the <see cref="BackgroundPainting"/> event before calling
            /// the base class' <see cref="OnPaintBackground"/>. This allows
            /// overriding the background painting to prevent the black video background.
            /// </summary>
            /// <param name="pevent">The <see cref="PaintEventArgs"/>.</param>
            protected override void OnPaintBackground(PaintEventArgs pevent)
            {
                EventHandler<System.ComponentModel.HandledEventArgs> handler = BackgroundPainting;
                if (handler != null)
                {
                    HandledEventArgs args = new HandledEventArgs(false);
                    handler(this, args);

                    // A handler that marks the event handled stops the base class from painting
                    // the background.
                    if (args.Handled)
                        return;
                }
                base.OnPaintBackground(pevent);
            }

            protected override void WndProc(ref Message m)
            {
                var msg = m.Msg;
                switch (msg)
                {
                    case NativeMethods.WM_PAINT:
                        {
                            EventHandler<System.ComponentModel.HandledEventArgs> handler = PaintMessageReceived;
                            if (handler != null)
                            {
                                HandledEventArgs args = new HandledEventArgs(false);
                                handler(this, args);
                                // When the owner handled the paint, the base window procedure is
                                // not called for this message.
                                if (args.Handled)
                                    return;
                            }
                        }
                        break;
                    case NativeMethods.WM_SETCURSOR:
                        // Returning 1 tells Windows the cursor has been set, so default cursor
                        // handling is skipped; this happens only after a mouse message with no
                        // movement and no pending Cursor change.
                        if (isSetCursorSkipped && !isCursorChanged)
                        {
                            m.Result = (IntPtr)1;
                            return;
                        }
                        isCursorChanged = false;
                        break;
                    case NativeMethods.WM_MOUSEMOVE:
                        {
                            NativeMethods.NativePoint currentPosition = new NativeMethods.NativePoint();
                            // WM_MOUSEMOVE carries the client X in the low 16 bits of LParam and Y
                            // in the high bits.
                            currentPosition.X = (int)m.LParam & 0xffff;
                            currentPosition.Y = (int)m.LParam >> 16;
                            NativeMethods.ClientToScreen(m.HWnd, out currentPosition);
                            // A message at the last position with WParam zero, meaning no buttons
                            // or modifier keys held, is dropped and arms the cursor skip; any
                            // other move is recorded and clears it.
                            if ((lastMouseMovePosition.X == currentPosition.X)
                                && (lastMouseMovePosition.Y == currentPosition.Y)
                                && (IntPtr.Zero == m.WParam))
                            {
                                // Don't call SetCursor because the mouse wasn't moved but the key associated to the mouse changed
                                isSetCursorSkipped = true;
                                return;
                            }
                            lastMouseMovePosition = currentPosition;
                            isSetCursorSkipped = false;
                        }
                        break;
                    default:
                        // Do nothing
                        break;
                }
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// WindowsFormsHost with a black background that re-raises its WinForms child's mouse
        /// moves, presses and releases as WPF routed events on the host, and raises a
        /// ButtonBase.Click event when a left press is followed by a release inside the child.
        /// </summary>
        internal sealed class MediaPlayerControl : System.Windows.Forms.Integration.WindowsFormsHost
        {
            /// <summary>
            /// Set by a left press and cleared on every release, so a Click needs a left press
            /// followed by a release.
            /// </summary>
            bool leftButtonDown;
            public MediaPlayerControl()
            {
                Background = System.Windows.Media.Brushes.Black;
                ChildChanged += new EventHandler<System.Windows.Forms.Integration.ChildChangedEventArgs>(MediaPlayerControl_ChildChanged);
            }
            /// <summary>
            /// Message when the child is changed. Subscribe to its changes
            /// </summary>
            void MediaPlayerControl_ChildChanged(object sender, System.Windows.Forms.Integration.ChildChangedEventArgs e)
            {
                // Handlers move with the child: they are removed from the previous child and added
                // to the new one, so a replaced render window stops raising events on this host.
                WinFormsControl previous = e.PreviousChild as WinFormsControl;
                if (previous != null)
                {
                    // Unsubsribe
                    previous.MouseMove -= Child_MouseMove;
                    previous.MouseDown -= Child_MouseDown;
                    previous.MouseUp -= Child_MouseUp;
                }

                if (Child != null)
                {
                    // Subscribe
                    Child.MouseMove += Child_MouseMove;
                    Child.MouseDown += Child_MouseDown;
                    Child.MouseUp += Child_MouseUp;
                }
            }

            private void Child_MouseMove(object sender, MouseEventArgs e)
            {
                // Convert WinForms event to WPF event
                this.RaiseEvent(new System.Windows.Input.MouseEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0)
                {
                    RoutedEvent = System.Windows.Input.Mouse.MouseMoveEvent
                });
            }
            private void Child_MouseDown(object sender, MouseEventArgs e)
            {
                // Convert WinForms event to WPF event
                if (e.Button == MouseButtons.None)
                    return;
                System.Windows.Input.MouseButton name = e.Button.ToWpf();
                if (name == System.Windows.Input.MouseButton.Left)
                {
                    leftButtonDown = true;
                }
                this.RaiseEvent(new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0, name)
                {
                    RoutedEvent = System.Windows.Input.Mouse.MouseDownEvent
                });
            }
            private void Child_MouseUp(object sender, MouseEventArgs e)
            {
                // Convert WinForms event to WPF event
                if (e.Button == MouseButtons.None)
                    return;
                System.Windows.Input.MouseButton name = e.Button.ToWpf();
                // The release is raised before the click so WPF handlers see MouseUp first.
                this.RaiseEvent(new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0, name)
                {
                    RoutedEvent = System.Windows.Input.Mouse.MouseUpEvent
                });
                if (leftButtonDown)
                {
                    RaiseEventClick(e);
                }
                leftButtonDown = false;
            }
            private void RaiseEventClick(MouseEventArgs e)
            {
                // The click is raised only when the release lies within the child's client bounds,
                // edges included; a press that is dragged off the control and released outside
                // gives no click.
                if (e.X >= 0 && e.X <= Child.Width && e.Y >= 0 && e.Y <= Child.Height)
                {
                    this.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, this));
                }
            }
        }
        #endregion Inner Classes
    }
}

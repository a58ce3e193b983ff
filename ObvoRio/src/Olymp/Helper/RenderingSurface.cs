/*
 * Owns the single element a Player renders into and moves it between WPF panels. The element is
 * created on the first MoveTo, based on the player's TargetType: an Image showing the player's
 * RenderingSurfaceSource, or a MediaPlayerControl whose child window handle is given to the player
 * as TargetWindow. While the element is attached, size changes of its panel are converted to
 * pixels and pushed to the player as its reference resolution and, for one target type, as its
 * display area. Dispose detaches and disposes the element and drops the player.
 */
using ObvoRio;
using ObvoRio.Playback;
using PlaybackLibrary;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using WinForms = System.Windows.Forms;

namespace Olymp.Helper
{
    public class RenderingSurface : IDisposable
    {
        private FrameworkElement renderTarget;
        private Player mediaPlayer;

        public RenderingSurface(Player player)
        {
            this.mediaPlayer = player;
        }

            
        public Size ParentSize { get; private set; }

        /// <summary>
        /// When false, panel resizes still update ParentSize but no longer call
        /// SetReferenceResolution.
        /// </summary>
        private bool isReferenceResolutionEnabled = true;
        public bool IsReferenceResolutionEnabled
        {
            get { return this.isReferenceResolutionEnabled; }
            set { this.isReferenceResolutionEnabled = value; }
        }

        /// <summary>
        /// Runs on every MoveTo but builds only once, because both initializers return early once
        /// renderTarget is set; the TargetType seen on that first call decides the element for
        /// good.
        /// </summary>
        void Initialize()
        {
            if (mediaPlayer.TargetType == RenderingTargetType.WpfImageSource)
            {
                InitializeWPFRendering();
            }
            else
            {
                InitializeWinHandleRendering();
            }
        }

        void InitializeWinHandleRendering()
        {
            if (this.renderTarget == null)
            {
                MediaPlayerControl control = new MediaPlayerControl();
                // Reading Handle creates the child's native window, so the player gets a valid
                // window before the host is placed in any panel.
                mediaPlayer.TargetWindow = control.Child.Handle;
                this.renderTarget = control;
            }
        }

        void InitializeWPFRendering()
        {
            if (this.renderTarget == null)
            {
                Image image = new Image
                {
                    Source = mediaPlayer.RenderingSurfaceSource,
                    Stretch = System.Windows.Media.Stretch.Uniform
                };
                this.renderTarget = image;
            }
        }

        public void MoveTo(Panel newPanel)
        {
            this.Initialize();
            Panel panel = this.renderTarget.Parent as Panel;
            // Moving to the current panel returns early, so the size handler is never subscribed
            // twice.
            if (panel == newPanel)
            {
                return;
            }
            if (panel != null)
            {
                // Removing with a new delegate instance works because delegates compare equal by
                // target and method.
                panel.SizeChanged -= new SizeChangedEventHandler(this.renderingPanel_SizeChanged);
                panel.Children.Remove(this.renderTarget);
            }
            if (newPanel != null)
            {
                newPanel.Children.Add(this.renderTarget);
                newPanel.SizeChanged += new SizeChangedEventHandler(this.renderingPanel_SizeChanged);
                // The size is pushed right away, since SizeChanged only fires on a later change; a
                // panel that has not been laid out yet reports 0 by 0.
                this.OnParentPanelChanged(new Size(newPanel.ActualWidth, newPanel.ActualHeight));
            }
            // Raised only when the element goes from no panel to a panel, that is on the first
            // attach and after MoveTo(null); it is never raised on a move from one panel to
            // another.
            if (panel == null && newPanel != null && this.RenderTargetAvailable != null)
            {
                this.RenderTargetAvailable(this, new EventArgs());
            }
        }

        private void renderingPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.OnParentPanelChanged(e.NewSize);
        }

        private void OnParentPanelChanged(Size newSize)
        {
            this.ParentSize = new System.Windows.Size((double)NativeMethods.ConvertDIUToPixel(newSize.Width), (double)NativeMethods.ConvertDIUToPixel(newSize.Height));
            if (this.isReferenceResolutionEnabled)
            {
                this.mediaPlayer.SetReferenceResolution(this.ParentSize);
            }
            if (this.mediaPlayer.TargetType == RenderingTargetType.AVStretchToFilturedOutputRect)
            {
                this.mediaPlayer.DisplayArea = this.ParentSize;
            }
        }

        public event EventHandler<EventArgs> RenderTargetAvailable;

        /// <summary>
        /// True from the first MoveTo until Dispose, even while the element is detached.
        /// </summary>
        public bool IsRenderTargetAvailable => this.renderTarget != null;

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Panel panel = this.renderTarget?.Parent as Panel;
                if (panel != null)
                {
                    panel.SizeChanged -= new SizeChangedEventHandler(this.renderingPanel_SizeChanged);
                    panel.Children.Remove(this.renderTarget);
                }
                // A MediaPlayerControl is disposable as a WindowsFormsHost and is disposed here;
                // an Image is not disposable and is simply dropped.
                IDisposable disposable = this.renderTarget as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                this.renderTarget = null;
                // Once the player is cleared, the surface cannot be moved again after disposal.
                this.mediaPlayer = null;
            }
        }

        #endregion
    }
}

/*
 * Declares an attached Mode property of type PopupRenderMode, with get and set accessors that
 * throw on a null target. It also has a handler for a popup's Opened event that switches the
 * window hosting the popup's child to software-only rendering. The handler looks the HwndSource up
 * only after opening, because the popup's own window exists only then.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using PlaybackLibrary;

namespace ObvoRio.Helper
{
    public static class PopupSoftwareModeHelper
    {
        #region Public

        #region Mode

        public static PopupRenderMode GetMode(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return (PopupRenderMode)obj.GetValue(ModeProperty);
        }

        public static void SetMode(DependencyObject obj, PopupRenderMode value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            obj.SetValue(ModeProperty, value);
        }

        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.RegisterAttached(
                "Mode",
                typeof(PopupRenderMode),
                typeof(PopupSoftwareModeHelper),
                new UIPropertyMetadata(ModeChanged));       

        #endregion

        #endregion

        #region EventHandler

        private static void ModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        private static void popup_Opened(object sender, EventArgs e)
        {
            Popup popup = sender as Popup;
            if (popup != null)
            {
                HwndSource source = PresentationSource.FromVisual(popup.Child) as HwndSource;
                // The composition target belongs to the popup's whole window, so everything in
                // that popup is then drawn by the CPU.
                source.CompositionTarget.RenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
            }            
        }

        #endregion
    }
}

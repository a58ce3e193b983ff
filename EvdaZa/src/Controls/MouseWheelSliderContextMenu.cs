/*
 * Base context menu for subclasses that set WheelControlledSlider: on opening the slider gets
 * focus, and wheel input anywhere over the menu moves it by a step based on its range, clamped to
 * its limits. Handlers are attached on Loaded and removed on Unloaded, so a menu that was never
 * loaded ignores the wheel. A custom automation peer reports the menu as a window and exposes
 * peers gathered from its logical children.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Windows.Input;

namespace EvdaZa.Controls
{
    public abstract class MouseWheelSliderContextMenu : ContextMenu
    {
        #region Globals
        #region Constants


        #endregion


        #region Defaults

        #endregion


        #region Delegates


        #endregion


        #region Statics


        #endregion
        #endregion


        #region Events and Properties
        /// <summary>
        /// Set by subclasses; null leaves the menu working as a plain context menu.
        /// </summary>
        public Slider WheelControlledSlider { get; protected set; }
        #endregion


        #region Constructors
        protected MouseWheelSliderContextMenu()
        {
            Loaded += MouseWheelSliderContextMenu_Loaded;
            Unloaded += MouseWheelSliderContextMenu_Unloaded;
        }
        #endregion


        #region override
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new CustomAutomationPeer(this);
        }
        #endregion


        #region Event Handlers
        void MouseWheelSliderContextMenu_Loaded(object sender, RoutedEventArgs e)
        {
            Opened += self_Opened;
            PreviewMouseWheel += self_PreviewMouseWheel;
        }
        void MouseWheelSliderContextMenu_Unloaded(object sender, RoutedEventArgs e)
        {
            Opened -= self_Opened;
            PreviewMouseWheel -= self_PreviewMouseWheel;
        }
        /// <summary>
        /// Focus on the slider lets keyboard arrows adjust it as soon as the menu opens.
        /// </summary>
        private void self_Opened(object sender, EventArgs e)
        {
            if (WheelControlledSlider != null)
            {
                WheelControlledSlider.Focus();
            }
        }
        private void self_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (WheelControlledSlider == null)
            {
                return;
            }

            if (WheelControlledSlider.IsVisible)
            {
                // Step is 6 times the range divided by one notch's delta, scaled by the wheel delta
                // in notches; for a 0 to 100 slider, a delta of 120 gives +5 and -120 gives -5.
                double sliderRange = WheelControlledSlider.Maximum - WheelControlledSlider.Minimum;
                double delta = e.Delta;

                double change = 6 * sliderRange / Mouse.MouseWheelDeltaForOneLine * (delta / Mouse.MouseWheelDeltaForOneLine);

                WheelControlledSlider.Value += change;
                // Clamps into Minimum..Maximum and marks the event handled so the menu itself does
                // not scroll.
                WheelControlledSlider.Value = Math.Min(Math.Max(WheelControlledSlider.Value, WheelControlledSlider.Minimum), WheelControlledSlider.Maximum);

                e.Handled = true;
            }
            else
            {
                System.Diagnostics.Trace.TraceInformation("No wheel");
            }
        }
        #endregion


        #region Automation Peer
        /// <summary>
        /// Reports the menu as a window with this base class's name so automation tools see one
        /// stable type for all subclasses.
        /// </summary>
        private class CustomAutomationPeer : ContextMenuAutomationPeer
        {
            public CustomAutomationPeer(MouseWheelSliderContextMenu owner) : base(owner) { }

            protected override AutomationControlType GetAutomationControlTypeCore()
            {
                return AutomationControlType.Window;
            }
            protected override string GetClassNameCore()
            {
                return typeof(MouseWheelSliderContextMenu).Name;
            }
            protected override List<AutomationPeer> GetChildrenCore()
            {
                List<AutomationPeer> retVal = new List<AutomationPeer>();

                // collect from logical children
                AddLogicalChildrenPeers(Owner, retVal);

                return retVal;
            }
            /// <summary>
            /// Walks the logical tree: each UIElement child contributes its existing or newly
            /// created peer; a child without any peer is searched through for its own children;
            /// non-UIElement children are skipped.
            /// </summary>
            private static void AddLogicalChildrenPeers(UIElement parent, List<AutomationPeer> automationChildren)
            {
                foreach (object childObj in LogicalTreeHelper.GetChildren(parent))
                {
                    UIElement uiChild = childObj as UIElement;
                    if (uiChild == null)
                    {
                        continue;
                    }

                    AutomationPeer automationPeer = UIElementAutomationPeer.FromElement(uiChild);
                    if (automationPeer == null)
                    {
                        automationPeer = UIElementAutomationPeer.CreatePeerForElement(uiChild);
                    }

                    if (automationPeer != null)
                    {
                        automationChildren.Add(automationPeer);
                    }
                    else
                    {
                        AddLogicalChildrenPeers(uiChild, automationChildren);
                    }
                }
            }
        }
        #endregion
    }
}

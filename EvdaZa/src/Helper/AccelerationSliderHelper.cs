/*
 * Defines an attached bool property, IsCenterMarkerVisible, that defaults to true and inherits
 * down the element tree, with the static get and set accessors that attached properties need.
 */
using System;
using System.Windows;

namespace EvdaZa.Helper
{
    public static class AccelerationSliderHelper
    {
        /// <summary>
        /// With the Inherits option, setting the value on a container makes every descendant
        /// without its own local value read the same value.
        /// </summary>
        public static readonly DependencyProperty IsCenterMarkerVisibleProperty =
            DependencyProperty.RegisterAttached(
                        "IsCenterMarkerVisible",
                        typeof(bool),
                        typeof(AccelerationSliderHelper),
                        new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));


        public static bool GetIsCenterMarkerVisible(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return (bool)obj.GetValue(IsCenterMarkerVisibleProperty);
        }

        public static void SetIsCenterMarkerVisible(DependencyObject obj, bool value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            obj.SetValue(IsCenterMarkerVisibleProperty, value);
        }
    }
}

using EvdaZa.Extensions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace EvdaZa.Helper
{
    /// <summary>
    /// Calculates the minimal required combobox width according to items. Attach this property to the combobox.
    /// </summary>
    /// <example>
    /// Width of the combobox is not glued to the applied content, so we have to calculate the width manually.
    /// Simply attach the ComboBoxAutoWidth property to the combobox, the logic will be called after the combobox is loaded and its items are created.
    /// <code>
    /// &lt;ComboBox IsEditable="True" ItemsSource="{Binding Items, Mode=OneWay}" SelectedItem="{Binding SelectedEnvironment}"
    ///       helper:ComboBoxAutoWidth.ComboBox="{Binding RelativeSource={RelativeSource Self}}" /&gt;
    /// </code>
    /// </example>
    public static class ComboBoxAutoWidth
    {
        /// <summary>
        /// The dependency property.
        /// </summary>
        public static readonly DependencyProperty ComboBoxProperty = DependencyProperty.RegisterAttached(
          "ComboBox",
          typeof(ComboBox),
          typeof(ComboBoxAutoWidth),
          new FrameworkPropertyMetadata(OnComboBoxChanged));

        /// <summary>
        /// Padding between itemcontent (text) and dropdown-button (width, height)
        /// </summary>
        public static readonly DependencyProperty PaddingProperty = DependencyProperty.RegisterAttached(
          "Padding",
          typeof(Size),
          typeof(ComboBoxAutoWidth),
          new UIPropertyMetadata(new Size(6, 0)));
        
        /// <summary>
        /// Gets the reference to the combobox to calculate its minimum width.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>The combobox.</returns>
        public static ComboBox GetComboBox(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return obj.GetValue(ComboBoxProperty) as ComboBox;
        }

        /// <summary>
        /// Sets a reference to the combobox to calculate its minimum width.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">The combobox.</param>
        public static void SetComboBox(DependencyObject obj, ComboBox value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            obj.SetValue(ComboBoxProperty, value);
        }

        /// <summary>
        /// Gets the padding between the text and the dropdown-button.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns><see cref="Size"/> (Width, Height) of the padding.</returns>
        public static Size GetPadding(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return (Size)obj.GetValue(PaddingProperty);
        }

        /// <summary>
        /// Sets the padding between the text and the dropdown-button.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">The <see cref="Size"/> (Width, Height)</param>
        public static void SetPadding(DependencyObject obj, Size value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            obj.SetValue(PaddingProperty, value);
        }

        // Private attached event OnComboBoxChanged to the combobox.
        private static void OnComboBoxChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs args)
        {
            ComboBox old = (ComboBox)args.OldValue;
            if (old != null)
            {
                old.Loaded -= ComboBox_Loaded;
            }

            ComboBox new_ = (ComboBox)args.NewValue;
            if (new_ != null)
            {
                new_.Loaded += ComboBox_Loaded;
            }
        }

        private static void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            ComboBox combo = (ComboBox)e.OriginalSource;
            if (combo == null)
            {
                return;
            }

            // Get the combobox StackPanel
            Panel stackpanel = combo.TryFindAncestor<Panel>();

            if (stackpanel == null)
            {
                return;
            }
            
            double width = 0;
            double height = 0;

            IItemContainerGenerator generator = combo.ItemContainerGenerator;
            GeneratorPosition position = generator.GeneratorPositionFromIndex(0);
            using (generator.StartAt(position, GeneratorDirection.Forward, true))
            {
                // Set the available size to max to get the desired size!
                Size available = new Size(Double.MaxValue, Double.MaxValue);
                for (int i = 0; i < combo.Items.Count; ++i)
                {
                    FrameworkElement item = generator.GenerateNext() as FrameworkElement;
                    if (item != null)
                    {
                        item.Visibility = Visibility.Hidden;

                        // We need this hack (temporarily add to the stackpanel children) to calculate each item width.
                        stackpanel.Children.Add(item);
                        generator.PrepareItemContainer(item);
                        item.Measure(available);
                        width = Math.Max(width, item.DesiredSize.Width);
                        height = Math.Max(height, item.DesiredSize.Height);
                        stackpanel.Children.Remove(item);
                    }
                }
            }

            generator.RemoveAll();

            // Get Padding (Defaults to 6, 0)
            Size padding = GetPadding(combo);

            // Set MinHeight and MinWidth
            combo.MinHeight = height + padding.Height;     // Padding between text and button
            combo.MinWidth = width + height + padding.Width; // width + height of the button + padding width
            combo.Loaded -= ComboBox_Loaded;
        }
    }
}

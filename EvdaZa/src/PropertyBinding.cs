using System;
using System.Windows;
using System.Windows.Data;

namespace EvdaZa
{
    /// <summary>
    /// Carries the old and the new value of a watched property.
    /// </summary>
    public class PropertyChangedEventArgs<T> : EventArgs
    {
        public PropertyChangedEventArgs(T oldValue, T newValue)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        public T OldValue { get; private set; }

        public T NewValue { get; private set; }
    }

    /// <summary>
    /// Watches a property path of a source object through a one-way WPF binding and reports each
    /// change of its value. A path that cannot be resolved, or a value of another type, reads as default(T).
    /// </summary>
    public class PropertyBinding<T> : IDisposable
    {
        private BindingTarget target;

        public PropertyBinding(object source, string propertyPath)
        {
            this.target = new BindingTarget(this.OnTargetValueChanged);
            Binding binding = new Binding(propertyPath) { Source = source, Mode = BindingMode.OneWay };
            BindingOperations.SetBinding(this.target, BindingTarget.ValueProperty, binding);
        }

        public event EventHandler<PropertyChangedEventArgs<T>> ValueChanged;

        public T Value
        {
            get { return this.target == null ? default(T) : ToValue(this.target.GetValue(BindingTarget.ValueProperty)); }
        }

        public void Dispose()
        {
            if (this.target != null)
            {
                BindingOperations.ClearBinding(this.target, BindingTarget.ValueProperty);
                this.target = null;
            }
        }

        private static T ToValue(object value)
        {
            return value is T ? (T)value : default(T);
        }

        private void OnTargetValueChanged(object oldValue, object newValue)
        {
            EventHandler<PropertyChangedEventArgs<T>> handler = this.ValueChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs<T>(ToValue(oldValue), ToValue(newValue)));
            }
        }

        private sealed class BindingTarget : DependencyObject
        {
            public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(BindingTarget),
                new PropertyMetadata(null, (d, e) => ((BindingTarget)d).changed(e.OldValue, e.NewValue)));

            private readonly Action<object, object> changed;

            public BindingTarget(Action<object, object> changed)
            {
                this.changed = changed;
            }
        }
    }
}

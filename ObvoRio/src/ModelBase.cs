/*
 * Base class for bindable models. Subclasses call NotifyPropertyChanged with a property name to
 * raise PropertyChanged, and may tag properties with PropertyDependencyAttribute to list other
 * property names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ObvoRio
{
    public class ModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            // Does nothing when no handler is subscribed.
            if (PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
        protected sealed class PropertyDependencyAttribute : Attribute
        {
            public PropertyDependencyAttribute(params string[] dependencies)
            {
                // The params array is copied into a new list.
                Dependencies = new List<string>(dependencies);
            }

            public IList<string> Dependencies { get; private set; }
        }
    }
}

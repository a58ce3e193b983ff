using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace ObvoRio.Models
{
    public abstract class ViewModelBase : DependencyObject, INotifyPropertyChanged, IDisposable
    {
        public static readonly DependencyProperty ItemContextProperty = DependencyProperty.Register("ItemContext", typeof(object), typeof(ViewModelBase));

        private readonly PropertyInfo[] propertyInfos;

        // This property is only used for debugging purposes
        private DependencyProperty[] attachedDependencyProperties = new DependencyProperty[0];

        private readonly ExitEventHandler exitHandler;

        protected ViewModelBase()
        {
            propertyInfos = GetType().GetProperties(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);

            exitHandler = (o, e) => Dispose();
            Application.Current.Exit += exitHandler;
        }

        // This method finds all accessable dependency properties which are declared
        // (i.e. everything visible to the rest of the world is included, but only those
        // fields which are declared by the type of 'this' instance, this excludes inherited
        // fields).
        // 
        // We need this for checking inherited dependency properties registered via
        // DependencyProperty.RegisterAttached(…) to get the notified of
        // the OnPropertyChanged event.
        [Conditional("DEBUG")]
        private void ScanAttachedProperties()
        {
            Type type = GetType();

            attachedDependencyProperties = (

                from fi in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly)
                where fi.FieldType == typeof(DependencyProperty)

                let p = ((Func<Tuple<DependencyProperty, DependencyPropertyDescriptor>>)(() =>
                {
                    try
                    {
                        var value = (DependencyProperty)fi.GetValue(null);
                        var desc = DependencyPropertyDescriptor.FromProperty(value, type);
                        return Tuple.Create(value, desc);
                    }
                    catch (Exception e)
                    {
                        Trace.TraceInformation("ScanAttachedProperties failed: {0}", e);
                        return Tuple.Create((DependencyProperty)null, (DependencyPropertyDescriptor)null);
                    }
                }))()

                where p.Item1 != null && p.Item2 != null && p.Item2.IsAttached
                select p.Item1
            ).ToArray();
        }


        /// <summary>
        /// Executes the specified delegate on the dispatcher thread the <see cref="DispatcherObject"/>s 
        /// created on.
        /// </summary>
        /// <param name="method">A delegate to a method that takes no arguments and does not return a value, which is pushed onto the Dispatcher event queue.</param>
        /// <returns>An object, which is returned immediately after <see cref="BeginInvoke"/> is called, that represents the <see cref="DispatcherOperation"/>
        /// to be executed.</returns>
        protected System.Windows.Threading.DispatcherOperation BeginInvoke(Action method)
        {
            return BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, method);
        }

        /// <summary>
        /// Executes the specified delegate on the dispatcher thread the <see cref="DispatcherObject"/>s 
        /// created on with the specified <paramref name="priority"/>.
        /// </summary>
        /// <param name="priority"></param>
        /// <param name="method"></param>
        /// <returns>An object, which is returned immediately after <see cref="BeginInvoke"/> is called, that represents the <see cref="DispatcherOperation"/>
        /// to be executed.</returns>
        protected System.Windows.Threading.DispatcherOperation BeginInvoke(System.Windows.Threading.DispatcherPriority priority, Action method)
        {
            return Dispatcher.BeginInvoke(priority, method);
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties
        /// <summary>
        /// Raises this object's PropertyChanged event and updates CommandManager.
        /// </summary>
        /// <param name="propertyName">The name of the property that generate the event..</param>
        protected void ReportPropertyChanged(string propertyName)
        {
            ReportPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises this object's PropertyChanged event and updates CommandManager.
        /// </summary>
        /// <param name="e">Argument sent with PropertyChanged event describing the property name.</param>
        protected void ReportPropertyChanged(PropertyChangedEventArgs e)
        {
            InternalReportPropertyChanged(e);
            CommandManager.InvalidateRequerySuggested();
        }

        // Checks dependencies of the is property
        private void InternalReportPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, e);

                // Now check if there are properties which depend on the changed property
                ReportPropertyChangedForDependencies(e.PropertyName);
            }
        }

        // Checks dependencies recursively
        private void ReportPropertyChangedForDependencies(string propertyName)
        {
            PropertyInfo current = propertyInfos.FirstOrDefault(property => (property.Name == propertyName));
            DependencyProperty currentDep = attachedDependencyProperties.FirstOrDefault(property => (property.Name == propertyName));
            foreach (var p in propertyInfos)
            {
                if (p != current)
                {
                    var attrib = p.GetCustomAttributes(typeof(PropertyDependencyAttribute), false).FirstOrDefault() as PropertyDependencyAttribute;
                    if (attrib != null && attrib.Dependencies.Contains(propertyName))
                    {
                        // Found dependency, send property change
                        InternalReportPropertyChanged(new PropertyChangedEventArgs(p.Name));
                    }
                }
            }
        }

        /// <summary>
        /// Raises this object's PropertyChanged event for each of the properties and updates CommandManager.
        /// </summary>
        /// <param name="propertyNames">Array with property names.</param>
        protected void ReportPropertyChanged(params string[] propertyNames)
        {
            if (propertyNames == null)
            {
                throw new ArgumentNullException("propertyNames");
            }
            foreach (string propertyName in propertyNames) 
            {
                InternalReportPropertyChanged(new PropertyChangedEventArgs(propertyName));
            }
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Raises this object's PropertyChanged event for all properties
        /// </summary>
        protected void ReportAllPropertiesChanged()
        {
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                foreach(var p in propertyInfos)
                {
                    propertyChanged(this, new PropertyChangedEventArgs(p.Name));
                }
            }
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Checks the type of the dependency propety in order to be able to report
        /// dependent changes, even in inherited dependency property scenarios.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (GetType() == e.Property.OwnerType || GetType().IsSubclassOf(e.Property.OwnerType))
            {
                ReportPropertyChangedForDependencies(e.Property.Name);
            }

            if (e.Property == ItemContextProperty)
            {
                OnItemContextChanged(e.OldValue, e.NewValue);
            }

            CommandManager.InvalidateRequerySuggested();
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Returns or sets the value of the ItemContext dependency property
        /// </summary>
        /// <value>The item context.</value>
        public object ItemContext
        {
            get { return GetValue(ItemContextProperty); }
            set { SetValue(ItemContextProperty, value); }
        }

        protected virtual void OnItemContextChanged(object oldValue, object newValue)
        {
        }

        /// <summary>
        /// Overridden method, which is called by <see cref="M:Dispose()"/> for cleanup
        /// </summary>
        /// <param name="disposing">If <code>true</code> Dispose is called from user code, otherwise Dispose is called from within the finalizer</param>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Called from user code to properly dispose unmanaged resources
        /// </summary>
        public virtual void Dispose()
        {
            if (Application.Current != null)
            {
                Application.Current.Exit -= exitHandler;
            }

            Dispose(true);

            // increase the chance of running the destructor
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Private class for defining dependencies between properies


        /// <summary>
        /// Attribute class for defining dependencies between properies
        /// </summary>
        [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
        protected sealed class PropertyDependencyAttribute : Attribute
        {
            // See the attribute guidelines at 
            //  http://go.microsoft.com/fwlink/?LinkId=85236
            public PropertyDependencyAttribute(params string[] dependencies)
            {
                Dependencies = new List<string>(dependencies);
            }

            public IList<string> Dependencies { get; private set; }
        }
        #endregion
    }
}

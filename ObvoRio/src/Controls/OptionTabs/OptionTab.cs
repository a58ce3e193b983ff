/*
 * Base tab for option pages. It places extra framework elements in a Panel named ExtensionsHost
 * from its template. It collects the IOptionsDialog objects to apply: first its own DataContext,
 * then the DataContexts of those elements.
 */
using ObvoRio.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;

namespace ObvoRio.Controls.OptionTabs
{
    public abstract class OptionTab : TabItem
    {
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // FindName searches the tab's name scope; without a Panel of that name, the elements
            // are not shown.
            var extensionsHost = FindName("ExtensionsHost") as Panel;
            if (extensionsHost != null)
            {
                // Cleared first so that applying the template again does not add the elements
                // twice.
                extensionsHost.Children.Clear();
                if (Extensions != null)
                {
                    foreach (var element in Extensions)
                    {
                        extensionsHost.Children.Add(element);
                    }
                }
            }
        }

        IEnumerable<FrameworkElement> Extensions;
        /// <summary>
        /// An iterator: the DataContexts are read only when the result is enumerated. Elements
        /// whose DataContext is not an IOptionsDialog are skipped.
        /// </summary>
        public IEnumerable<IOptionsDialog> GetOptionInterfaces()
        {
            var defaultOne = GetOptionInterface();
            if (defaultOne != null)
            {
                yield return defaultOne;
            }

            if (Extensions != null)
            {
                var others = Extensions.Select(i => i.DataContext).OfType<IOptionsDialog>();
                foreach (var other in others)
                {
                    yield return other;
                }
            }
        }

        public virtual IOptionsDialog GetOptionInterface()
        {
            return DataContext as IOptionsDialog;
        }

        public virtual bool IsDefaultSelected{
            get {
                return false;
            }
        }

        public String  OptionTabId {
            get; 
            set; 
        }

        public virtual bool IsLimited
        {
            get{
                return true;
            }
        }
    }
}

using System;
using System.ComponentModel;
using System.Windows;

namespace EvdaZa.Helper
{
    /// <summary>
    /// A description given by the key of a string resource (IDS_...). The text is looked up in the
    /// resources of the running WPF application; without one, or without the key, the key is the text.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class LocalizableDescriptionAttribute : DescriptionAttribute
    {
        public LocalizableDescriptionAttribute(string resourceKey)
            : base(resourceKey)
        {
        }

        public override string Description
        {
            get
            {
                Application application = Application.Current;
                string text = application == null ? null : application.TryFindResource(base.Description) as string;
                return text ?? base.Description;
            }
        }
    }
}

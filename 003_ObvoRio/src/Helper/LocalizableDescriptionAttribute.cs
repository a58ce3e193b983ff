/*
 * A description of an enum value read from the program's string resources: the attribute holds
 * the IDS key, Description gives the string the key stands for.
 */
using System;
using System.ComponentModel;
using ObvoRio.Resources;

namespace EvdaZa.Helper
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class LocalizableDescriptionAttribute : DescriptionAttribute
    {
        public LocalizableDescriptionAttribute(string resourceKey)
            : base(resourceKey)
        {
            ResourceKey = resourceKey;
        }

        public string ResourceKey { get; private set; }

        public override string Description
        {
            get { return StringLoader.LoadString(ResourceKey); }
        }
    }
}

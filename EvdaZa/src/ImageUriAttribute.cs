using System;

namespace EvdaZa
{
    /// <summary>Class for creating 'ImageUri' attributes.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class ImageUriAttribute : Attribute
    {
        /// <summary>Custom constructor.</summary>
        /// <param name="value">The URI value.</param>
        public ImageUriAttribute(string value)
        {
            Value = new Uri(value);
        }

        /// <summary>Gets the URI value.</summary>
        public Uri Value { get; private set; }
    }
}

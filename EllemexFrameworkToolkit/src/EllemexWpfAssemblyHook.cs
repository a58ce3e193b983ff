using System;

namespace Ellemex.Framework.Toolkit
{
    /// <summary>
    /// Provides an entry point, configuration data, etc of a WPF application
    /// </summary>
    /// <remarks>
    /// It's just like a CecUI assembly hook but with more fine-grained specification.
    /// The custom attribute allows to specify the types of some interfaces that will be instantiated
    /// on demand.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class EllemexWpfAssemblyHook : Attribute
    {
        /// <summary>
        /// Gets or sets the function to be called instead of results of <see cref="System.Windows.Application.OnStartup(EventArgs)">System.Windows.Application.OnStartup()</see>). 
        /// </summary>
        /// <value>On app start.</value>
        public Type OnAppStart { get; set; }

        /// <summary>
        /// Gets or sets type of the on app exit function.
        /// </summary>
        /// <value>On app exit</value>
        public Type OnAppExit { get; set; }

        /// <summary>
        /// Gets or sets the global dictionary (<see cref="IGlobalDictionary"/>) used to 
        /// share global resources among different dialogs and windows
        /// </summary>
        /// <value>The global dictionary.</value>
        public Type GlobalDictionary { get; set; }


    }
}

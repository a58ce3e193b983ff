namespace ObvoRio.Helper
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition.Hosting;
    using System.ComponentModel.Composition.Primitives;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Extensions to MEF catalogs.
    /// </summary>
    public static class CatalogHelper
    {
        #region Constants and Fields

        /// <summary>The export definitions file suffix.</summary>
        private const string ExportDefinitionsFileSuffix = ".exports";

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Gets the <see cref="ComposablePartCatalog"/> for part discovery for the specified assembly.
        /// </summary>
        /// <param name="assembly">The assembly to discover parts in.</param>
        /// <returns>Returns the <see cref="ComposablePartCatalog"/> for the specified assembly.</returns>
        public static ComposablePartCatalog GetAssemblyCatalog(this Assembly assembly)
        {
           return GetAssemblyCatalog(assembly, null);
        }

        public static ComposablePartCatalog GetAssemblyCatalog(this Assembly assembly, string filter)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException("assembly");
            }

            var exportDefinitionsFilePath = assembly.GetExportDefinitionsFilePath();
            try
            {
                if (File.Exists(exportDefinitionsFilePath))
                {
                    IEnumerable<Type> types =
                        File.ReadAllLines(exportDefinitionsFilePath).Where(
                            typeName => !string.IsNullOrEmpty(typeName)).Select(assembly.GetType).ToArray();
                    if (!string.IsNullOrWhiteSpace(filter))
                    {
                        types = types.Where(type=>type == null || type.FullName.Contains(filter));
                    }
                    return new TypeCatalog(types);
                }
            }
            catch (ArgumentException)
            {
                Trace.Fail("Invalid exports file: " + exportDefinitionsFilePath
                                     + "\r\nFallback to full assembly catalog.");
            }

            // Fallback
            return new AssemblyCatalog(assembly);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the file path of the exports definitions.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <returns>The export definitions file path.</returns>
        private static string GetExportDefinitionsFilePath(this Assembly assembly)
        {
            return assembly.Location + ExportDefinitionsFileSuffix;
        }

        #endregion
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;

namespace ObvoRio.Helper
{
    public static class CompositionContainerExtensions
    {
        /// <summary>
        /// Returns true if a provider of the specified contract is currently available in the container.
        /// </summary>
        /// <param name="compositionContainer">The AggregateCatalog container instance to search.</param>
        /// <param name="contract">The string representation of the contract to search for.</param>
        /// <param name="importCardinality">Defines the cardinality to use when constructing the ContractBasedImportDefinition</param>
        /// <returns>true if the contract is present; otherwise false.</returns>
        public static bool HasContract(this CompositionContainer compositionContainer, string contract, ImportCardinality importCardinality)
        {      
            ImportDefinition definition = new ContractBasedImportDefinition(contract, string.Empty, null, importCardinality, true, true, CreationPolicy.Any);

            IEnumerable<Export> exports = Enumerable.Empty<Export>();

            return compositionContainer.TryGetExports(definition, null, out exports);
        }
    }

    public class CompositionHelper
    {
        #region Singleton implementation
        
        // Store a reference to the default CompositionHelper instance
        private static CompositionHelper defaultInstance;

        private const string MefContainerDumpPrefix = "MEF Container: ";
        
        /// <summary>
        /// Singleton implementation
        /// 
        /// Each ViewModel base class uses an instance of the CompositionHelper class to satisfy the required imports it might have. 
        /// Since I wrote it as a Singleton, the first thing that each method does is check if its helper instance is null and, if so, 
        /// creates it and then satisfies it's imports/
        /// </summary>
        public static CompositionHelper Default
        {
            get
            {
                return defaultInstance ?? (defaultInstance = new CompositionHelper());
            }
        }

        /// <summary>
        /// Singleton implementation
        /// </summary>
        /// <param name="newDefaultInstance"></param>
        /// <returns></returns>
        public static CompositionHelper OverrideDefault(CompositionHelper newDefaultInstance)
        {
            CompositionHelper prevDefaultInstance = defaultInstance;

            defaultInstance = newDefaultInstance;

            return prevDefaultInstance;
        }
        #endregion
         
        /// <summary>
        /// Composition Container to resolve imports with. It's stored in the Managed Extensibility Framework.
        /// MEF is the set of extensibility services offered by .NET 4. 
        /// </summary>
        public CompositionContainer Container { get; set; }

        /// <summary>
        /// Composition Catalog to resolve imports with. It's stored in the Managed Extensibility Framework.
        /// MEF is the set of extensibility services offered by .NET 4. 
        /// </summary>
        private AggregateCatalog Catalog => (AggregateCatalog)Container.Catalog;

        /// <summary>
        /// This method adds the provided catalog to the Catalogs of the AggregateCatalog if it is valid, and also makes a trace if not.
        /// </summary>
        /// <param name="catalog"></param>
        public void AddCatalog(ComposablePartCatalog catalog)
        {
            try
            {
                if (Catalog != null && Catalog.Catalogs != null)
                {
                    Catalog.Catalogs.Add(catalog);
                }
                else
                {
                    Trace.Fail("Catalog == null || Catalog.Catalogs == null");
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(e.Message);
            }
        }

        /// <summary>
        /// This method dumps the content for debugging
        /// </summary>
        /// <param name="catalog"></param>
        /// <param name="message"></param>
        [Conditional("DUMP_CONTAINER")]
        private static void DebugAdd(ComposablePartCatalog catalog, string message)
        {
            
        }

        /// <summary>
        /// This method Creates the CompositionContainer instance and subscribes to its ExportChanging and ExportChanged events.
        /// </summary>
        /// <param name="catalog"></param>
        public void CreateContainer(AggregateCatalog catalog)
        {
            Container = new CompositionContainer(catalog, true);
            Container.ExportsChanging += container_ExportsChanging;
            Container.ExportsChanged += container_ExportsChanged;
            AttributedModelServices.ComposeExportedValue(Container, catalog);
        }

        /// <summary>
        /// The SatisfyImports method resolves the required imports on a given object instance.
        /// We need to use SatisfyImports in run-time to resolve dependencies for new object instances,
        /// rather than using it just once when the object was initially constructed.  
        ///
        /// An important difference between SatisfyImports(ComposablePart) and SatisfyImports(Object) is that 
        /// you cannot call SatisfyImports(ComposablePart) on instances with [Export] attributes. This is because 
        /// ComposablePart is about satisfying imports, whereas [Export] is about publishing exports. 
        /// So, if you really need to call SatisfyImports on objects which export other objects themselves, 
        /// use SatisfyImports(Object).
        /// </summary>
        public void SatisfyImports(ComposablePart part)
        {
            if (part == null)
            {
                throw new ArgumentNullException("part");
            }

            CompositionBatch batch = new CompositionBatch();
            batch.AddPart(part);

            if (part.ExportDefinitions.Any())
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                                                          "Cannot call SatisfyImports on a object of type '{0}' because it is marked with one or more ExportAttributes.",
                                                          part.ToString()),
                                                          "part");
            }

            Container.Compose(batch);
        }

        /// <summary>
        /// The SatisfyImports method resolves the required imports on a given object instance.
        /// We need to use SatisfyImports in run-time to resolve dependencies for new object instances,
        /// rather than using it just once when the object was initially constructed.  
        ///
        /// An important difference between SatisfyImports(ComposablePart) and SatisfyImports(Object) is that 
        /// you cannot call SatisfyImports(ComposablePart) on instances with [Export] attributes. This is because 
        /// ComposablePart is about satisfying imports, whereas [Export] is about publishing exports. 
        /// So, if you really need to call SatisfyImports on objects which export other objects themselves, 
        /// use SatisfyImports(Object).
        /// </summary>
        public void SatisfyImports(object attributedPart)
        {
            if (attributedPart == null)
            {
                throw new ArgumentNullException("attributedPart");
            }

            AttributedModelServices.SatisfyImportsOnce(Container, attributedPart);
        }

        /// <summary>
        /// Event handler when an export has been changed
        /// </summary>
        private void container_ExportsChanged(object sender, ExportsChangeEventArgs e)
        {
        }

        /// <summary>
        /// Event handler before an export is changed
        /// </summary>
        private static void container_ExportsChanging(object sender, ExportsChangeEventArgs e)
        {
        }

        /// <summary>
        /// This methods dumps the container content before updating
        /// </summary>
        /// <returns></returns>
        [Conditional("DUMP_CONTAINER")]
        private static void DumpContainerUpdating()
        {
           
        }

        /// <summary>
        /// This methods dumps the container content for debug output
        /// </summary>
        /// <returns></returns>
        [Conditional("DUMP_CONTAINER")]
        private void DumpContainerContent()
        {
            if (Container == null)
            {
                return;
            }

            StringBuilder sb = new StringBuilder();

            foreach (var part in Container.Catalog.Parts)
            {
                sb.AppendLine();
                sb.AppendFormat("{0}PartName={1}\n", MefContainerDumpPrefix, part);

                sb.AppendFormat("{0}  Exports: {1}\n", MefContainerDumpPrefix, part.ExportDefinitions.Count());

                foreach (ExportDefinition exportDefinition in part.ExportDefinitions)
                {
                    sb.AppendFormat("{0}    ContractName={1}\n", MefContainerDumpPrefix, exportDefinition.ContractName);
                }

                sb.AppendFormat("{0}  Imports: {1}\n", MefContainerDumpPrefix, part.ImportDefinitions.Count());

                foreach (ImportDefinition importDefinition in part.ImportDefinitions)
                {
                    sb.AppendFormat("{0}    ContractName={1}\n", MefContainerDumpPrefix, importDefinition.ContractName);
                    sb.AppendFormat("{0}      Cardinality={1}\n", MefContainerDumpPrefix, importDefinition.Cardinality);
                    sb.AppendFormat("{0}      IsPrerequisite={1}\n", MefContainerDumpPrefix, importDefinition.IsPrerequisite);
                    sb.AppendFormat("{0}      IsRecomposable={1}\n", MefContainerDumpPrefix, importDefinition.IsRecomposable);
                    sb.AppendFormat("{0}      HasConstraint={1}\n", MefContainerDumpPrefix, importDefinition.Constraint != null);

                    var currentPart = part;

                    var matching = Container.Catalog.Parts.Where(p => p != currentPart).SelectMany(p => p.ExportDefinitions);

                    var matchCount = 0;
                    var sbMatches = new StringBuilder();

                    foreach (var genericExportDefinition in matching)
                    {
                        if (importDefinition.IsConstraintSatisfiedBy(genericExportDefinition))
                        {
                            sbMatches.AppendFormat("{0}        {1}. {2}\n", MefContainerDumpPrefix, ++matchCount, genericExportDefinition.ContractName);
                        }
                    }

                    sb.AppendFormat("{0}      IsConstraintsSatisfiedBy={1}\n", MefContainerDumpPrefix, matchCount > 0);
                    sb.Append(sbMatches.ToString());
                }
            }

       
        }

        /// <summary>
        /// This method dumps the content after container update
        /// </summary>
        /// <returns></returns>
        [Conditional("DUMP_CONTAINER")]
        private static void DumpContainerUpdated()
        {
           

        }

        /// <summary>
        /// This method dumps all Meta Data passed in as argument.
        /// </summary>
        /// <returns></returns>
        [Conditional("DUMP_CONTAINER")]
        private static void DumpMetaData(ref StringBuilder sb, string indent, IEnumerable<KeyValuePair<string, object>> metadata)
        {
            sb.AppendFormat("{0}{1}Metadata:{2}\n", MefContainerDumpPrefix, indent, metadata.Count());

            foreach (KeyValuePair<string, object> metadatum in metadata)
            {
                sb.AppendFormat("{0}{1}  {2}=", MefContainerDumpPrefix, indent, metadatum.Key);

                sb.Append(DumpMetaDataEntryValue(metadatum.Value));
                
                sb.Append(Environment.NewLine);
            }
        }

        private static string DumpMetaDataEntryValue(object value)
        {
            IEnumerable enumerable = value as IEnumerable;

            if (enumerable != null && !(value is string))
            {
                string result = "[";

                foreach (object o in enumerable)
                {
                    if( result != "[")
                    {
                        result += ",";
                    }

                    result += DumpMetaDataEntryValue(o);
                }

                return result + "]";
            }

            return value != null ? value.ToString() : String.Empty;
        }
    }
}

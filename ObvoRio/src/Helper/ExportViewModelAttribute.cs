/*
 * Marks a class as a MEF export under the given contract name, with ViewModelBase as the exported
 * type; one class may carry several.
 */
using System;
using System.ComponentModel.Composition;
using ObvoRio.Models;

namespace ObvoRio.Helper
{
    [MetadataAttribute, AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ExportViewModelAttribute : ExportAttribute
    {
        public ExportViewModelAttribute(string contractName) : base(contractName, typeof(ViewModelBase))
        {
        }
    }
}

/*
 * Adds a typed read step to ColumnMapping: subclasses implement ReadValues to build a list of T
 * from a DataTable, given the import view model and a maxIndex bound.
 */
using System.Collections.Generic;
using System.Data;
using CYVIVEX.SmartStudio.Modules.OleDBModelImport.ViewModels;
using CYVIVEX.Kernel;
using CYVIVEX.SmartModelling.Common.SmartModels.Models;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Import
{
    public abstract class GenericColumnMapping<T> : ColumnMapping
    {
        public GenericColumnMapping() : base() { }
        public GenericColumnMapping(string targetIdentifier) : base(targetIdentifier) { }

        public abstract List<T> ReadValues(DataTable dataTable, OleDBModelImportViewModel vm, int maxIndex);
    }
}

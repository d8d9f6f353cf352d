/*
 * Reads one spreadsheet column as strings, one cell per row. It ignores the previously parsed
 * values and the view model it is passed.
 */
using System.Collections.Generic;
using System.Data;
using CYVIVEX.Kernel;
using CYVIVEX.SmartStudio.Modules.OleDBModelImport.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Import
{
    public class StringColumnMapping : SimpleColumnMapping<string>
    {
        public StringColumnMapping(string targetIdentifier, string columnName, int? columnIndex = null, bool noHeader = false) :
             base(targetIdentifier, columnName, columnIndex, noHeader)
        {

        }
        /// <summary>
        /// Gets the selected string from Excel.
        /// </summary>
        public override string Parse(DataTable dataTable, int rowIndex, int colIdx, List<string> alreadyParsed, OleDBModelImportViewModel vm)
        {
            // The null-conditional only guards against a null reference. Empty cells held as
            // DBNull produce an empty string. An out-of-range row or column index throws, and the
            // base ReadValues catches that and skips the row.
            return dataTable.Rows[rowIndex].ItemArray[colIdx]?.ToString();
        }
    }
}

using System.Collections.Generic;
using System.Data;
using System.Windows;
using CYVIVEX.SmartStudio.Modules.OleDBModelImport.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.Kernel;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Import
{
    /// <summary>
    /// Reads the selective-list sheet through column mappings. CheckAndApplyConfiguration must run
    /// first; until then the mapping list is empty and nothing is read.
    /// </summary>
    public class SelectiveListReader
    {
        /// <summary>
        /// The value stored under this key must be a bool. A missing key throws
        /// KeyNotFoundException and a non-bool value throws InvalidCastException.
        /// </summary>
        public const string IS_SIMPLE_MAPPING_SETTING = "SimpleSelectiveListConfiguration";

        /// <summary>
        /// Passed as maxIndex, which is inclusive. With a header row, rows 1 to 200 are read, so at
        /// most 200 values per column.
        /// </summary>
        private const int MAX_INDEX = 200;

        #region INITIALIZATION
        /// <summary>
        /// Null until first read through SelectiveListColumnMappings, or after a reset by
        /// CheckAndApplyConfiguration.
        /// </summary>
        private List<SelectiveListColumnMapping> _selectiveListMappings;
        public SelectiveListReader(OleDBModelImportViewModel worksheet)
        {
            Worksheet = worksheet;
        }
        #endregion INITIALIZATION

        #region RUN
        /// <summary>
        /// The values each ReadValues call returns are not kept here.
        /// </summary>
        public void ReadSelectiveListSheet(DataTable table)
        {
            foreach (SelectiveListColumnMapping mapping in SelectiveListColumnMappings)
            {
                // Read the column defined in mapping
                mapping.ReadValues(table, Worksheet, MAX_INDEX);
            }
        }
        #endregion RUN

        #region CHECK AND APPLY

        /// <summary>
        /// Checks and applies the configuration used to know how the selective list shall be readen.
        /// </summary>
        /// <param name="configuration">Dictionary for selective list sheet settings.</param>
        public void CheckAndApplyConfiguration(DataTable table, Dictionary<string, object> configuration)
        {
            // Reset so that a repeated call replaces the mappings instead of appending to them.
            _selectiveListMappings = null;

            IsSimpleMapping = (bool)configuration[IS_SIMPLE_MAPPING_SETTING];
            // The only exits are the breaks below, taken when an identifier built from the counter
            // ("0", "1", ...) resolves to no column.
            for (int i = 0; true; i++)
            {
                // Created before its column is checked and dropped on break. In advanced mode the
                // counter steps by three, so mappings get indices 0, 3, 6, ...
                SelectiveListColumnMapping newMapping = CreateSelectiveListColumnMapping(i, IsSimpleMapping);
                ColumnIdentifier colId = new ColumnIdentifier(i.ToString());
                colId.CheckColumnIndex(table);

                if (colId.ColumnIndex == null || colId.ColumnIndex < 0)
                {
                    // No column left => Done
                    break;
                }

                // Advanced mode uses three consecutive identifiers per mapping. If the setting or
                // unit column is missing, the main column just found is dropped too.
                if (!IsSimpleMapping)
                {
                    // If it is not a simple mapping but an advanced one, there will be two other mapping columns per mapping column, one for settings, one for units

                    // Setting column:
                    i++;
                    ColumnIdentifier settingColId = new ColumnIdentifier(i.ToString());
                    settingColId.CheckColumnIndex(table);
                    if (settingColId.ColumnIndex == null || settingColId.ColumnIndex < 0)
                    {
                        // No column left => Done
                        break;
                    }

                    // Unit column: 
                    i++;
                    ColumnIdentifier unitColId = new ColumnIdentifier(i.ToString());
                    unitColId.CheckColumnIndex(table);
                    if (unitColId.ColumnIndex == null || unitColId.ColumnIndex < 0)
                    {
                        // No column left => Done
                        break;
                    }
                }

                // Added only after every column of this mapping has resolved.
                SelectiveListColumnMappings.Add(newMapping);
            }


        }
        #endregion CHECK AND APPLY

        public OleDBModelImportViewModel Worksheet { get; set; }

        public bool IsSimpleMapping { get; set; }

        /// <summary>
        /// The name is built from the index, e.g. index 3 gives "SelectiveList.Mapping3".
        /// </summary>
        public SelectiveListColumnMapping CreateSelectiveListColumnMapping(int index, bool simpleMapping)
        {
            return new SelectiveListColumnMapping("SelectiveList.Mapping" + index, simpleMapping, null, index);
        }

        /// <summary>
        /// Never returns null; the list is created on first access.
        /// </summary>
        public List<SelectiveListColumnMapping> SelectiveListColumnMappings
        {
            get
            {
                return _selectiveListMappings ?? (_selectiveListMappings = new List<SelectiveListColumnMapping>());
            }
        }
    }
}

using System.Collections.Generic;
using System.Data;
using CYVIVEX.Kernel;
using CYVIVEX.SmartStudio.Modules.OleDBModelImport.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Import
{
    /// <summary>
    /// Reads PropertyTypes values from cell text.
    /// </summary>
    public class PropertyTypeColumnMapping : SimpleColumnMapping<PropertyTypes>
    {
        public PropertyTypeColumnMapping(string targetIdentifier, string columnName, int? columnIndex = null, bool noHeader = false) :
            base(targetIdentifier, columnName, columnIndex, noHeader)
        {

        }
        /// <summary>
        /// Parses a property type from the given row and column. If the value is not a known property type, the default type will be returned.
        /// </summary>
        public override PropertyTypes Parse(DataTable dataTable, int rowIndex, int colIdx, List<PropertyTypes> alreadyParsed, OleDBModelImportViewModel vm)
        {
            PropertyTypes type;
            string item = dataTable.Rows[rowIndex].ItemArray[colIdx]?.ToString();
            // Case is ignored. Numeric text such as "3" is also accepted as the underlying value.
            if (!PropertyTypes.TryParse(item, true, out type))
            {
                // An empty or unknown cell falls back to the member with value 0.
                type = default(PropertyTypes);
            }
            return type;
        }
    }
}

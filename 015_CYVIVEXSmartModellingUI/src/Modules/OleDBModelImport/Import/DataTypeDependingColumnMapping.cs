/*
 * Converts one cell of an imported table into a value of the mapping's PropertyTypes data type.
 * Parse reads the cell as text and applies the TryParse matching the type. Missing or unparsable
 * text yields null instead of throwing. Types without their own branch return the text unchanged.
 * The alreadyParsed list and view model arguments are not used by this conversion.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using CYVIVEX.SmartStudio.Modules.OleDBModelImport.ViewModels;
using CYVIVEX.Kernel;
using CYVIVEX.SmartModelling.Common.SmartModels.Models;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Import
{
    public class DataTypeDependingColumnMapping : SimpleColumnMapping<object>
    {
        PropertyTypes _dataType;
        public DataTypeDependingColumnMapping(string targetIdentifier, string columnName, PropertyTypes dataType, int? columnIndex = null, bool noHeader = false)
            : base(targetIdentifier, columnName, columnIndex, noHeader)
        {
            _dataType = dataType;
        }
        public PropertyTypes DataType
        {
            get => _dataType;
            set => _dataType = value;
        }

        /// <summary>
        /// The column comes from colIdx, not from the mapping's own identifier, so the caller
        /// decides which column is read.
        /// </summary>
        public override object Parse(DataTable dataTable, int rowIndex, int colIdx, List<object> alreadyParsed, OleDBModelImportViewModel vm)
        {
            // A null cell gives null. A DBNull cell gives an empty string, which fails every
            // TryParse below and comes back as "" in the final branch.
            string input = dataTable.Rows[rowIndex].ItemArray[colIdx]?.ToString();
            if (DataType == PropertyTypes.BOOLEAN)
            {
                bool output;
                // bool.TryParse accepts only "true" or "false" in any letter case, so "1" or "yes"
                // becomes null.
                if (bool.TryParse(input, out output))
                {
                    return output;
                }
                else
                {
                    return null;
                }
            }
            else if (DataType == PropertyTypes.BLOB)
            {
                // Stored as UTF-16 big-endian, two bytes per character: "AB" becomes 00 41 00 42.
                return input == null ? null : Encoding.BigEndianUnicode.GetBytes(input);
            }
            else if (DataType == PropertyTypes.DATETIME)
            {
                DateTime output;
                // Parsing uses the current culture, so the same date text can parse differently,
                // or fail, on another locale.
                if (DateTime.TryParse(input, out output))
                {
                    return output;
                }
                else
                {
                    return null;
                }
            }
            else if (DataType == PropertyTypes.DOUBLE)
            {
                double output;
                // Culture-dependent as well: "1,5" is 1.5 under a comma-decimal culture but parses
                // differently under an English culture.
                if (double.TryParse(input, out output))
                {
                    return output;
                }
                else
                {
                    return null;
                }
            }
            else if (DataType == PropertyTypes.INT)
            {
                int output;
                // Text such as "3.0" or values beyond the Int32 range fail and yield null.
                if (int.TryParse(input, out output))
                {
                    return output;
                }
                else
                {
                    return null;
                }
            }
            else if (DataType == PropertyTypes.GUID)
            {
                Guid output;
                if (Guid.TryParse(input, out output))
                {
                    return output;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return input;
            }
        }
    }
}

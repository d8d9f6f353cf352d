using System;
using System.Collections.Generic;
using System.Data;
using CYVIVEX.SmartStudio.Modules.OleDBModelImport.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Import
{
    /// <summary>
    /// Reads one column, one cell per row, into a list of T. Subclasses supply the per-cell Parse.
    /// </summary>
    public abstract class SimpleColumnMapping<T> : GenericColumnMapping<T>
    {
        private string _colName;
        private int _colIdx;
        private bool _idxBased, _noHeader;

        /// <summary>
        /// alreadyParsed holds the values from earlier rows. It is null when called through the
        /// single-row Parse.
        /// </summary>
        public abstract T Parse(DataTable dataTable, int rowIndex, int colIdx, List<T> alreadyParsed, OleDBModelImportViewModel vm);

        /// <summary>
        /// Creates a new simple column mapping.
        /// </summary>
        /// <param name="targetIdentifier">The index to assign parsed values to (useful for target columns with index-based readout):
        /// <c>targetIdentifier = "A"</c> is the same as <c>targetIdentifier = 0</c></param>
        /// <param name="columnName">The name of the column to be read from. If the column has no header, set this to <c>null</c>.</param>
        /// <param name="columnIndex">The index of the column to read from (5th column, index 4). Use this only when <c>HasIndex==true</c> and <c>HasName!=true</c>.</param>
        /// <param name="noHeader">Determines whether the column has a header.</param>
        public SimpleColumnMapping(string targetIdentifier, string columnName, int? columnIndex = null, bool noHeader = false) :
            base(targetIdentifier)
        {
            _colName = columnName;
            // A null index becomes -1, meaning the column is looked up by name. Any index of 0 or
            // more makes the mapping index-based, and the name is then ignored.
            _colIdx = columnIndex ?? -1;
            _idxBased = _colIdx >= 0;
            _noHeader = noHeader;
        }

        public override List<T> ReadValues(DataTable dataTable, OleDBModelImportViewModel vm, int maxIndex)
        {
            List<T> parsed = new List<T>();
            // A name that is not found yields -1, and an empty list is returned.
            int colIdx = IsIndexBased ? ColumnIndex : GetColumnIndex(dataTable, ColumnName);

            if (colIdx >= 0)
            {
                // The first data row is 0 without a header and 1 with one.
                int index = ParseHeaderAndGetFirstItemIndex(dataTable, colIdx, vm);

                // Stops at the end of the table or after row maxIndex, whichever comes first.
                while (dataTable.Rows.Count > index && index <= maxIndex)
                {
                    // A row whose Parse throws is skipped. The result can then be shorter than the
                    // row range, and positions in it no longer equal row numbers.
                    try
                    {
                        var parse = Parse(dataTable, index, colIdx, parsed, vm);
                        parsed.Add(parse);
                    }
                    catch (Exception) { }

                    index++;
                }
            }

            return parsed;
        }

        /// <summary>
        /// Parses the currently readen header info, if information comes from header, and returns 1 if a header was used or 0 if no header could have been found.
        /// </summary>
        /// <param name="dataTable">The datatable off of which should be parsed.</param>
        /// <param name="colIdx">The column index to parse for.</param>
        /// <param name="vm">View model containing worksheet information.</param>
        /// <returns>1 if header relevant column to parse for was found, otherwise 0.</returns>
        public virtual int ParseHeaderAndGetFirstItemIndex(DataTable dataTable, int colIdx, OleDBModelImportViewModel vm)
        {
            // The return value is the first data row. Overrides that read the header must keep
            // that meaning.
            return HasNoHeader ? 0 : 1;
        }

        /// <summary>
        /// Any exception, including a column that is not found (index -1) or a row out of range,
        /// gives default(T): null for reference types.
        /// </summary>
        public T Parse(DataTable dataTable, int rowIndex, OleDBModelImportViewModel vm)
        {
            try
            {
                int colIdx = IsIndexBased ? ColumnIndex : GetColumnIndex(dataTable, ColumnName);
                return Parse(dataTable, rowIndex, colIdx, null, vm);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Returns the first column, in column order, whose name or first-row value matches
        /// case-insensitively. Returns -1 for a null name.
        /// </summary>
        protected int GetColumnIndex(DataTable dataTable, string columnName)
        {
            if (columnName != null)
            {
                try
                {
                    // find col number regardless of case
                    foreach (DataColumn c in dataTable.Columns)
                    {
                        // Row 0 is checked as well, so a header held in the first row as data also
                        // matches.
                        if (c.ColumnName?.ToLower() == columnName.ToLower() || columnName.ToLower() == dataTable.Rows[0].ItemArray[c.Ordinal]?.ToString()?.ToLower())
                        {
                            return dataTable.Columns.IndexOf(c);
                        }
                    }
                }
                catch (Exception)
                {
                    // Use -1 as not present value
                }
            }

            // -1 means not found.
            return -1;
        }

        public string ColumnName
        {
            get
            {
                return _colName;
            }

            private set
            {
                _colName = value;
            }
        }

        public int ColumnIndex
        {
            get
            {
                return _colIdx;
            }

            private set
            {
                _colIdx = value;
            }
        }

        public bool IsIndexBased
        {
            get
            {
                return _idxBased;
            }

            private set
            {
                _idxBased = value;
            }
        }

        public bool HasNoHeader
        {
            get
            {
                return _noHeader;
            }

            private set
            {
                _noHeader = value;
            }
        }
    }
}

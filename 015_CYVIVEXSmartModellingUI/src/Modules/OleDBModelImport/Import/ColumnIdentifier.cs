/*
 * Identifies a source column of an imported DataTable either by position or by name, and
 * reconciles the two against a real table. The constructor treats numeric text as an index and
 * anything else as a name. CheckColumnIndex first resolves the name, falling back to matching
 * header text in the first data row. It then falls back to the index. It clears both values when
 * no column is found, or when the column has no non-blank value in its first MAX_INDEX rows.
 */
using System;
using System.Data;
using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Import
{
    //identify columns either by index or by columnName (colum _B_ or so)
    [Serializable]
    [DataContract(IsReference=true)]
    public class ColumnIdentifier
    {
        /// <summary>
        /// Number of leading rows checked for a non-blank entry.
        /// </summary>
        const int MAX_INDEX = 20;

        /// <summary>
        /// "3" gives ColumnIndex 3 and no name, "B" gives ColumnName "B" and no index, and null
        /// leaves both null.
        /// </summary>
        public ColumnIdentifier(string id)
        {
            string colName = null;
            int? colIdx = null;
            int idx;
            if (int.TryParse(id, out idx))
            {
                colIdx = idx;
            }
            else
            {
                colName = id;
            }
            ColumnName = colName;
            ColumnIndex = colIdx;
        }
        [DataMember]
        public string ColumnName { get; set; }
        [DataMember]
        public int? ColumnIndex { get; set; }

        public void CheckColumnIndex(DataTable table)
        {
            DataColumn column = null;
            if (!string.IsNullOrWhiteSpace(ColumnName))
            {
                try
                {
                    var idx = table.Columns.IndexOf(ColumnName);
                    // When the name is found and the stored index differs, only the index is
                    // updated here. The column itself is fetched in the index step below, which
                    // also rewrites ColumnName.
                    if (idx >= 0 && ColumnIndex != idx)
                    {
                        ColumnIndex = idx;
                    }
                    else
                    {
                        // Handles tables whose headers sit in row 0, compared case-insensitively.
                        // For example, ColumnName "Type" matching a first-row cell "TYPE" at
                        // position 2 sets ColumnIndex 2. On an empty table Rows[0] throws, and the
                        // catch leaves the values untouched.
                        for (int i = 0; i < table.Columns.Count; i++)
                        {
                            var colHeader = table.Rows[0].ItemArray[i]?.ToString();
                            if (colHeader != null && colHeader.ToLower() == ColumnName.ToLower())
                            {
                                column = table.Columns[i];
                                ColumnIndex = i;
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {

                }
            }
            // An out-of-range index throws, is swallowed, and leaves column null, so both values
            // are cleared below.
            if (column == null && ColumnIndex.HasValue)
            {
                try
                {
                    column = table.Columns[ColumnIndex.Value];
                    ColumnName = column.ColumnName;
                }
                catch (Exception ex)
                {

                }
            }
            if (column == null)
            {
                ColumnIndex = null;
                ColumnName = null;
            }
            else
            {
                bool hasEntries = false;
                // With 5 rows, rows 0–4 are checked; with 100 rows, only rows 0–19.
                for (int i = 0; i < MAX_INDEX && i < table.Rows.Count; i++)
                {
                    var entry = table.Rows[i].ItemArray[ColumnIndex.Value]?.ToString();
                    if (!string.IsNullOrWhiteSpace(entry))
                    {
                        hasEntries = true;
                        break;
                    }
                }
                if (!hasEntries)
                {
                    ColumnIndex = null;
                    ColumnName = null;
                }
            }
        }
    }
}

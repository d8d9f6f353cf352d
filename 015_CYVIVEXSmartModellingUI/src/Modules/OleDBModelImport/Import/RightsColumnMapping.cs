/*
 * Turns a rights cell into an SMACMStatus: blank gives null, the letters n, w and r in either case
 * give hidden, writable and visible, and any other text gives an undefined state labelled Not
 * published.
 */
using System.Collections.Generic;
using System.Data;
using CYVIVEX.SmartModelling.Common.Models.Enum;
using CYVIVEX.SmartStudio.Modules.OleDBModelImport.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Import
{
    public class RightsColumnMapping : SimpleColumnMapping<SMACMStatus>
    {
        /// <summary>
        /// Code letters and display labels; each parsed status carries the label matching its
        /// state.
        /// </summary>
        protected const string NOT_PUBLISHED = "";
        protected const string HIDDEN = "n";
        protected const string VISIBLE = "r";
        protected const string WRITABLE = "w";

        protected const string LBL_NOT_PUBLISHED = "Not published";
        protected const string LBL_HIDDEN = "Hidden";
        protected const string LBL_VISIBLE = "Visible";
        protected const string LBL_WRITABLE = "Writable";

        public RightsColumnMapping(string targetIdentifier, string columnName, int? columnIndex = null, bool noHeader = false) : base(targetIdentifier, columnName, columnIndex, noHeader) { }

        public override SMACMStatus Parse(DataTable dataTable, int rowIndex, int colIdx, List<SMACMStatus> alreadyParsed, OleDBModelImportViewModel vm)
        {
            SMACMStatus result = null;
            // Reads the cell at the caller's colIdx, not the mapping's own ColumnIndex; a null
            // cell becomes a null string and then a null status.
            string row = dataTable.Rows[rowIndex].ItemArray[colIdx]?.ToString();

            result = ParseACMStatus(row);

            return result;
        }

        /// <summary>
        /// The comparison lowercases but does not trim, so "W" gives Writable while " r" falls
        /// through to Not published.
        /// </summary>
        protected SMACMStatus ParseACMStatus(string status)
        {
            SMACMStatus result = null;

            if (string.IsNullOrWhiteSpace(status))
            {
                result = null;
            }
            else if (status.ToLower() == "n")
            {
                result = new SMACMStatus(LBL_HIDDEN, SMACMStatus.SMACMStateOption.StateIsHidden);
            }
            else if (status.ToLower() == "w")
            {
                result = new SMACMStatus(LBL_WRITABLE, SMACMStatus.SMACMStateOption.StateIsWritable);
            }
            else if (status.ToLower() == "r")
            {
                result = new SMACMStatus(LBL_VISIBLE, SMACMStatus.SMACMStateOption.StateIsVisible);
            }
            else
            {
                result = new SMACMStatus(LBL_NOT_PUBLISHED, SMACMStatus.SMACMStateOption.StateIsUndefined);
            }

            return result;
        }
    }
}

/*
 * Identifies a saved report by its file name inside the reports folder.
 */
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Utility.Reporting
{
    public class ReportHandle : IReportHandle
    {
        public string FileName { get; set; }
    }
}

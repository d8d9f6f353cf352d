using System.Collections.Generic;

namespace CYVIVEX.Utility.Reporting
{
    /// <summary>
    /// Root of a report: the object it was made for, the user who made it and the reported objects.
    /// </summary>
    public class Report
    {
        public string ReportContentParent { get; set; }

        public string ReportCreator { get; set; }

        public List<ReportContent> Objects { get; set; } = new List<ReportContent>();
    }
}

/*
 * One node of the report tree built by ReportUtils; Properties and Children stay null when the
 * content has none.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Utility.Reporting
{
    public class ReportContent
    {
        public string Type { get; set; }

        public string[] DisplayStrings { get; set; }

        public List<ReportProperty> Properties { get; set; }

        public List<ReportContent> Children { get; set; }
    }
}

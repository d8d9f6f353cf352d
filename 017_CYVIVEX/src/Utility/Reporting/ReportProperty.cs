/*
 * One property row of a report node, copied from a content property's metadata and display value.
 */
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Utility.Reporting
{
    public class ReportProperty
    {
        public PropertyTypes Type { get; set; }

        public string Name { get; set; }

        public string DisplayValue { get; set; }

        public DateTime? ValidationTS { get; set; }
    }
}

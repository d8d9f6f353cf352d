using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.WebClient.Models
{
    /// <summary>
    /// One content object as a list or page shows it: the object, what its classifications say about it (task state,
    /// reported value, status colour, child counts) and the route to it.
    /// </summary>
    public class CYVIVEXContentViewModel : ContentImageCache
    {
        public IWinXContent Content { get; set; }

        public Guid? ParentUID { get; set; }

        public bool HasTaskClassification { get; set; }

        public bool HasTaskOwnerClassification { get; set; }

        public bool HasInspectionTaskClassification { get; set; }

        public bool HasCheckTaskClassification { get; set; }

        public bool HasMeasurementTaskClassification { get; set; }

        public bool HasOptionalTaskClassification { get; set; }

        public bool HasQueryClassification { get; set; }

        public bool HasEditableProperties { get; set; }

        public bool HasStatuscolorClassification { get; set; }

        public bool HasValueReportingClassification { get; set; }

        public bool HasChildInformationProviderClassification { get; set; }

        public bool HasUrlDocumentClassification { get; set; }

        public bool TaskIsFinished { get; set; }

        public double? ReportedValue { get; set; }

        public string ReportedValueUnit { get; set; }

        public ISelectiveList<double> ValidValueReportingSelectiveList { get; set; }

        public int Statuscolor { get; set; }

        public int DocumentChildCount { get; set; }

        public int NonDocumentChildCount { get; set; }

        public IMetaDefinition RedliningChildMetaDefinition { get; set; }

        /// <summary>
        /// The value of the property the list is sorted by.
        /// </summary>
        public object SortingAttribute { get; set; }

        public IList<NavigationInfo> NavigationRouteItems { get; set; }
    }
}

/*
 * Carries one search request to the worker: where to look, which result type, the search text, and
 * optional namespace and inheritance filters.
 */
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using System;

namespace CYVIVEX.SmartModelling.UI.Services.ObjectFinder
{
    public class SearchAudit
    {
        public Source Source { get; set; }
        public Type ResultType { get; set; }
        public string Criterion { get; set; }
        public string NamespaceFilter { get; set; }
        public PickerItemViewModel InheritanceBase { get; set; }
    }
}

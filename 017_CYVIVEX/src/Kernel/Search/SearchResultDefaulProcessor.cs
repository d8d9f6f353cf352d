/*
 * Post-processes finished search results. It removes matches the hierarchy filter rejects when
 * filters are applied, drops objects that are queries themselves, and sorts the rest by descending
 * probability.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Kernel.Search;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Search
{
    public class SearchResultDefaulProcessor : SearchResultProcessor
    {
        public SearchResultDefaulProcessor(IDataProvider provider) : base(provider)
        {
        }

        public override void OnSearchFinished(SearchResult result)
        {
            IQueryClassification queryCls = QueryClassification;
            if (queryCls != null && result != null && result.Matches != null && result.Matches.Count > 0)
            {
                List<SearchMatch> matches = result.Matches.ToList();
                if (CYVIVEX.Kernel.Kernel.HierarchyFilter != null && CYVIVEX.Kernel.Kernel.HierarchyFilter.FiltersApplied)
                {
                    // A match is removed when Filter returns true, so true marks an object to
                    // hide.
                    matches.RemoveAll(m => CYVIVEX.Kernel.Kernel.HierarchyFilter.Filter(m.Object));
                }
                matches.RemoveAll(m => queryCls.FullfilledBy(m.Object));
                // Writes a new list back into the result; for example, probabilities 0.2, 0.9 and
                // 0.5 end up as 0.9, 0.5 and 0.2. Null or empty matches, or a missing query
                // classification, leave the result untouched.
                result.Matches = matches.OrderByDescending(m => m.Probability).ToList();
            }
        }

        protected virtual IQueryClassification QueryClassification => DataProvider?.GetClassificationManager().GetQueryClassification();
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Search
{
    /**
     * SearchManager for SearchMode LCS
     */
    public abstract class LCSSearchManager : BaseSearchManager
    {
        /**
         * Default LCS probability theshold = 100% - 25% = 75%
         */
        public const int DEFAULT_PROBABIILITY_THRESHOLD = 75;

        public LCSSearchManager(IDataProvider provider, int probabilityThreshold = DEFAULT_PROBABIILITY_THRESHOLD)
            : base(provider)
        {
            this.ProbabilityThreshold = probabilityThreshold;
        }

        /**
         * The probability threshold. All results with a probability below are sorted out.
         */
        public int ProbabilityThreshold { get; set; }


        /**
         * Finds objects with matchig offline
         */
        protected override IList<SearchMatch> FindOfflineMatches(SearchParameter parameter)
        {
            var matches = new List<SearchMatch>();
            var dataProvider = this.DataProvider;
            if (parameter != null && parameter.Value != null && dataProvider != null)
            {
                IWinXContent content;
                var textCandidates = this.GetTextCandidates(parameter);
                if (textCandidates != null)
                {
                    int matchPercent;
                    float alignmentOverlapFactor;
                    string candidate;
                    // Search text and candidates are lowered so comparison ignores case.
                    var searchValue = parameter.Value.ToLower();
                    foreach (var candidateElement in textCandidates)
                    {
                        if (!string.IsNullOrEmpty(candidateElement) && !string.IsNullOrEmpty(searchValue))
                        {
                            candidate = candidateElement.ToLower(); // case insensitive search
                            var lcs = LCSFinder.GetLCS(candidate, searchValue);
                            // Percentage is measured against the search value, so a short search
                            // contained in a long candidate would score 100.
                            matchPercent = LCSFinder.GetMatchPercent(searchValue, lcs);
                            // take common subsequence into consideration. Otherwise we take results
                            // into consideration that allign at one end but go nowhere from there.
                            alignmentOverlapFactor = (float)Math.Sqrt(Math.Sqrt((double)lcs.Length / candidate.Length));
                            if (alignmentOverlapFactor < 1)
                            {
                                matchPercent = (int)(matchPercent * alignmentOverlapFactor);
                            }
                            if (matchPercent >= this.ProbabilityThreshold)
                            {
                                // The original, not lowered, candidate is used for the lookup.
                                var ids = this.GetInstancesWithLCSText(candidateElement);
                                if (ids != null) // add matches to results
                                {
                                    // Every instance carrying the candidate text is added with the
                                    // same probability; one object may appear more than once if
                                    // several candidates match.
                                    foreach (var id in ids)
                                    {
                                        content = dataProvider.GetLocalContentObject(id);
                                        if (content != null)
                                        {
                                            matches.Add(new SearchMatch
                                            {
                                                Object = content,
                                                Probability = matchPercent
                                            });
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return matches;
        }

        /**
         * Reads text that should be searched based on SearchParameter
         */
        protected abstract IEnumerable<string> GetTextCandidates(SearchParameter parameter);

        /**
         * Should be implemented in concrete SearchManager. Normally get's all IWinXContent UIDs from DataProvider.
         */
        protected abstract ISet<Guid> GetInstancesWithLCSText(string candidate);
    }
}

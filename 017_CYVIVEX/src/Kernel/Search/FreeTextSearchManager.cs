/*
 * Runs free-text searches. Online, it writes the raw text into the first infrastructure object the
 * free-text query classification accepts and leaves syncing and result reading to
 * BaseSearchManager. Offline, the text is split into criteria, and each criterion is looked up in
 * the content database by display string, by property display string and by meta-property
 * description, all concurrently. The hits are merged per key, property hits are filtered through
 * the meta-property hits, and each local object receives a probability equal to the share of
 * criteria it matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Classes.Utils;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Search
{
    /**
     * SearchManager for SearchMode FreeText
     */
    public class FreeTextSearchManager : BaseSearchManager
    {
        public FreeTextSearchManager(IDataProvider provider)
            : base(provider)
        {
        }

        /**
         * Finds objects with matchig remote query
         */
        protected override IWinXContent PrepareOnlineQuery(SearchParameter parameter)
        {
            // The value is stored unsplit, unlike on the offline path; a null return makes
            // BaseSearchManager finish the online search without a query.
            var factory = FreeTextQueryClassification;
            if (factory != null && parameter != null)
            {
                var queries = this.DataProvider?.GetInfrastructureObjects();
                if (queries != null && queries.Count > 0)
                {
                    var query = queries.FirstOrDefault((i) => factory.FullfilledBy(i));
                    if (query != null)
                    {
                        factory.SetFreeText(query, parameter.Value);
                        return query;
                    }
                }
            }
            return null;
        }


        /**
         * the factory to create an IFreeTextQueryClassification
         */
        private IFreeTextQueryClassification FreeTextQueryClassification
        {
            get
            {
                return this.DataProvider?.GetClassificationManager().GetFreeTextQueryClassification();
            }
        }


        /**
         * Finds objects with matchig name offline
         */
        protected override IList<SearchMatch> FindOfflineMatches(SearchParameter parameter)
        {
            // Empty or null text gives no criteria and so an empty list without touching the
            // database.
            if (DataProvider != null && this.ContentDatabase != null && parameter != null)
            {
                FreeTextInterpreter interpreter = new FreeTextInterpreter();
                IList<SearchCriterion> criteria = interpreter.InterpretSearchText(parameter.Value);
                if (criteria.Count > 0)
                {
                    var results = SearchDatabaseByCriteria(criteria);
                    return AssembleLocalSearchResult(results, criteria);
                }
            }
            return new List<SearchMatch>();
        }

        /**
         * Collect all Content Id's that match the search criteria
         */
        private IDictionary<Guid, ISet<SearchCriterion>> SearchDatabaseByCriteria(IList<SearchCriterion> criteria)
        {

            var propertyMatches = new Dictionary<PropertyKey, ISet<SearchCriterion>>();
            var contentMatches = new Dictionary<Guid, ISet<SearchCriterion>>();
            var metaPropertyMatches = new Dictionary<Guid, ISet<SearchCriterion>>();

            // One task per criterion runs in parallel; they all write into the same three plain
            // dictionaries, under one lock on contentMatches.
            var tasks = new List<Task>();
            foreach (var criterion in criteria)
            {
                tasks.Add(SearchDatabaseByCriterion(propertyMatches, contentMatches, metaPropertyMatches, criterion));
            }
            // Each task in the list is the merge continuation, so WaitAll returns only after every
            // criterion's hits are in the dictionaries; a failed lookup surfaces here as an
            // AggregateException.
            Task.WaitAll(tasks.ToArray()); // wait until all text query tasks have finished

            return this.RefineSearchResult(propertyMatches, contentMatches, metaPropertyMatches, criteria);
        }

        /**
         * Search a criterion in a service and stores matches in related dictionaries.
         */
        private Task SearchDatabaseByCriterion(IDictionary<PropertyKey, ISet<SearchCriterion>> propertyMatches, IDictionary<Guid, ISet<SearchCriterion>> contentMatches, IDictionary<Guid, ISet<SearchCriterion>> metaPropertyMatches, SearchCriterion criterion)
        {
            var service = this.ContentDatabase;
            if (service != null)
            {
                // Any of the three lookups may return null; null tasks are dropped from WhenAll
                // and skipped in the merge.
                Task<ISet<Guid>> csTask = service.FindByDisplayString(criterion.Value);
                var psTask = service.FindByPropertyDisplayString(criterion.Value);
                var mpTask = service.FindByMetaPropertyDescription(criterion.Value);
                var tasks = new List<Task>();
                tasks.Add(csTask);
                tasks.Add(psTask);
                tasks.Add(mpTask);
                return Task.WhenAll(tasks.Where((t) => t != null)).ContinueWith((continuation) =>
                {
                    // Reading Result here does not block because WhenAll has completed; if a
                    // lookup faulted, Result throws and this continuation faults.
                    lock (contentMatches)
                    {
                        if (csTask != null)
                        {
                            AddMatches(contentMatches, csTask.Result, criterion);
                        }
                        if (psTask != null)
                        {
                            AddMatches(propertyMatches, psTask.Result, criterion);
                        }
                        if (mpTask != null)
                        {
                            AddMatches(metaPropertyMatches, mpTask.Result, criterion);
                        }
                    }
                });
            }
            // Without a content database this criterion contributes nothing, and the caller's wait
            // is not held up.
            return TaskUtils.CompletedTask;
        }

        /**
         * adds match to match dictionary.
         */
        private void AddMatches<T>(IDictionary<T, ISet<SearchCriterion>> dict, T match, IEnumerable<SearchCriterion> criteria)
        {
            AddMatches(dict, new T[] { match }, criteria);
        }

        /**
         * adds matches to match dictionary.
         */
        private void AddMatches<T>(IDictionary<T, ISet<SearchCriterion>> dict, IEnumerable<T> matches, SearchCriterion criterion)
        {
            AddMatches(dict, matches, new SearchCriterion[] { criterion });
        }

        /**
         * adds matches to match dictionary.
         */
        private void AddMatches<T>(IDictionary<T, ISet<SearchCriterion>> dict, IEnumerable<T> matches, IEnumerable<SearchCriterion> criteria)
        {
            // Creates a set for a key the first time it is seen, or when its stored set is null,
            // and adds every criterion to it; the set ignores criteria equal by Value, so each key
            // counts a given text once. Null matches or an empty criteria list change nothing.
            if (matches != null && criteria != null && criteria.Any())
            {
                ISet<SearchCriterion> temp = null;
                foreach (var match in matches)
                {
                    temp = null;
                    if (!dict.TryGetValue(match, out temp) || temp == null)
                    {
                        temp = new HashSet<SearchCriterion>();
                        dict[match] = temp;
                    }

                    foreach (var criterion in criteria)
                    {
                        temp.Add(criterion);
                    }
                }
            }
        }

        /**
         * refines results by combining criteria by property meta keys..
         */
        private IDictionary<Guid, ISet<SearchCriterion>> RefineSearchResult(IDictionary<PropertyKey, ISet<SearchCriterion>> propertyMatches, IDictionary<Guid, ISet<SearchCriterion>> contentMatches, IDictionary<Guid, ISet<SearchCriterion>> metaPropertyMatches, IList<SearchCriterion> criteria)
        {
            // When no meta-property description matched any criterion, every property match is
            // accepted; otherwise only properties whose meta property was itself matched count.
            var isKeySet = metaPropertyMatches.Count == 0;
            // Starts from the direct display-string hits; the copy holds the same criterion sets
            // as contentMatches, so additions below also appear in those sets.
            var results = new Dictionary<Guid, ISet<SearchCriterion>>(contentMatches);
            foreach (var match in propertyMatches)
            {
                ISet<SearchCriterion> matchingCriteria = null;
                // Example: criteria color and red; meta property M matched color and property (C,
                // M) matched red, so C ends with {color, red}. If some other meta property matched
                // but M did not, (C, M) adds nothing.
                if (metaPropertyMatches.TryGetValue(match.Key.MetaPropertyUid, out matchingCriteria))
                {
                    if (matchingCriteria != null)
                    {
                        AddMatches(results, match.Key.ContentClassUid, matchingCriteria);
                    }
                }

                if (isKeySet || matchingCriteria != null)
                {
                    AddMatches(results, match.Key.ContentClassUid, match.Value);
                }

            }
            return results;
        }

        /**
         * Assembles the search match results.
         */
        private IList<SearchMatch> AssembleLocalSearchResult(IDictionary<Guid, ISet<SearchCriterion>> matches, IList<SearchCriterion> criteria)
        {
            var results = new List<SearchMatch>();
            foreach (var contentUid in matches.Keys)
            {
                // Keys with no object in local storage are left out of the result.
                IWinXContent content = this.DataProvider?.GetLocalContentObject(contentUid);
                ISet<SearchCriterion> value = null;
                // Probability is matched criteria times 100 divided by all criteria, in integer
                // arithmetic: 2 of 3 gives 66, and for "red red" the set holds one criterion of
                // two, giving 50.
                if (content != null && matches.TryGetValue(contentUid, out value) && value != null)
                {
                    results.Add(new SearchMatch
                    {
                        Object = content,
                        Probability = value.Count*100/criteria.Count
                    });
                }
            }
            return results;
        }


        /**
         * helper methods
         */
        private IContentDatabaseService ContentDatabase
        {
            get
            {
                return this.DataProvider?.ContentDatabase;
            }
        }
    }
}

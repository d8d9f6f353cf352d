/*
 * Resolves an AR marker search, whose value is a marker number in text form, to content objects.
 * Online, PrepareOnlineQuery picks the first infrastructure object that the AR marker query
 * classification accepts, writes the parsed marker ID into it and hands it back to
 * BaseSearchManager, which syncs it and reads its children as results. Offline, FindOfflineMatches
 * asks the AR marker classification for the instance IDs carrying that number and loads each one
 * from local storage. Both classifications are fetched afresh through the data provider's
 * classification manager on every access, and both paths reject values that do not parse to a
 * positive integer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Search
{
    /**
     * SearchManager for AR marker search
     */
    public class ARMarkerSearchManager : BaseSearchManager
    {
        public ARMarkerSearchManager(IDataProvider provider)
            : base(provider)
        {
        }


        /// <summary>
        /// Returns null when the classification, the parameter, a suitable query object or a
        /// positive marker ID is missing; BaseSearchManager then finishes the online search without
        /// running a query.
        /// </summary>
        protected override IWinXContent PrepareOnlineQuery(SearchParameter parameter)
        {
            var factory = ARMarkerScanQueryClassification;
            if (factory != null && parameter != null)
            {
                var queries = this.DataProvider?.GetInfrastructureObjects();
                if (queries != null && queries.Count > 0)
                {
                    var query = queries.FirstOrDefault((i) => factory.FullfilledBy(i));
                    int markerID = 0;
                    // TryParse leaves markerID at 0 on failure, so "abc" and "-3" are both
                    // rejected by the check below, while "42" passes.
                    int.TryParse(parameter.Value, out markerID);
                    if (query != null && markerID > 0)
                    {
                        factory.SetARMarkerID(query, markerID);
                        return query;
                    }
                }
            }
            return null;
        }

        /**
         * the factory to create an ARMarkerScanQueryClassification
         */
        private IARMarkerQueryClassification ARMarkerScanQueryClassification
        {
            get
            {
                return this.DataProvider?.GetClassificationManager().GetARMarkerQueryClassification();
            }
        }


        /**
         * Finds objects with matchig offline
         */
        protected override IList<SearchMatch> FindOfflineMatches(SearchParameter parameter)
        {
            var matches = new List<SearchMatch>();
            var dataProvider = this.DataProvider;
            if (dataProvider != null && parameter != null)
            {
                int markerID = 0;
                int.TryParse(parameter.Value, out markerID);
                // Any value that is not a positive integer skips the lookup and yields the empty
                // list.
                if (markerID > 0)
                {
                    ISet<Guid> ids = this.ObjectWithARMarkerClassification?.GetInstancesWithARMarkerID(markerID);
                    if (ids != null)
                    {
                        IWinXContent content;
                        foreach (var id in ids)
                        {
                            // IDs whose object is not in local storage are skipped, so the list
                            // can be shorter than the ID set.
                            content = dataProvider.GetLocalContentObject(id);
                            if (content != null)
                            {
                                matches.Add(new SearchMatch { Object = content });
                            }
                        }
                    }
                }
            }
            return matches;
        }

        /**
         * the factory to create an IObjectWithARMarkerClassification
         */
        private IARMarkerClassification ObjectWithARMarkerClassification
        {
            get
            {
                return this.DataProvider?.GetClassificationManager().GetARMarkerClassification();
            }
        }
    }
}

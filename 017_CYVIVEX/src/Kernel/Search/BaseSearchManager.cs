using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel.Logging;
using CYVIVEX.Library.Enum;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Search
{
    public abstract class BaseSearchManager : IBaseSearchManager
    {
        public BaseSearchManager(IDataProvider provider)
        {
            this.DataProvider = provider;
        }

        protected IDataProvider DataProvider { get; private set; }


        /**
         * Flag indicating that the content query, matching the search request, 
         * doesn't exists in the public area of the WinfXNT system.
         */
        private bool mOnlineQueryIsMissing = false;


        /// <summary>
        /// Searches for SearchMatches. Results are provided via the callback,
        /// which is also informed when the search was started and finished.
        /// </summary>
        public void Search(SearchParameter parameter, ISearchCallback callback)
        {
            if (parameter != null && callback != null)
            {
                // Offline search always runs first; it is final only when no online search
                // follows.
                var searchOnlineToo = parameter.Mode != SearchMode.Offline && this.IncludeOnlineResults();
                this.SearchOffline(parameter, callback, !searchOnlineToo);
                if (searchOnlineToo)
                {
                    // Online search always reports as final because the single shared service
                    // query is reused and reset after each run.
                    this.SearchOnline(parameter, callback, true); // the online query must be handled as final because we have only one query at service and we are going to remove it after the end of query.
                }
            }
        }

        private void OnSearchStarted(SearchParameter parameter, SearchMode mode, ISearchCallback callback)
        {
            var searchResult = new SearchResult { Parameter = parameter, Mode = mode, Matches = null, IsFinal = false };
            CYVIVEX.Kernel.Kernel.SearchManager?.OnSearchStarted(searchResult);
            callback.OnSearchStarted(searchResult);
        }

        private void OnSearchFinished(SearchParameter parameter, SearchMode mode, ISearchCallback callback, IList<SearchMatch> matches, bool isFinal)
        {
            var searchResult = new SearchResult { Parameter = parameter, Mode = mode, Matches = matches, IsFinal = isFinal };
            CYVIVEX.Kernel.Kernel.SearchManager?.OnSearchFinished(searchResult);
            callback.OnSearchFinished(searchResult);
        }

        private readonly object queryLock = new object();


        /**
         * helper methods
         */
        private ISyncManager SyncManager
        {
            get
            {
                return CYVIVEX.Kernel.Kernel.GetSyncManager(DataProvider?.SessionId);
            }
        }

        /**
         * Override in concrete implementation to indicate whether online results should be included. Default is true unless the sync mode is offline.
         */
        protected virtual bool IncludeOnlineResults()
        {
            // No sync manager for this session means online results are never included.
            if (SyncManager == null)
            {
                return false;
            }
            return SyncManager.SyncMode != SyncMode.Offline;
        }


        /**
         * Searches matching objects online.
         */
        private void SearchOnline(SearchParameter parameter, ISearchCallback callback, bool isFinal)
        {
            this.OnSearchStarted(parameter, SearchMode.Online, callback);

            // Serialises online searches because all of them write into the same shared query
            // object.
            lock (queryLock)
            {
                var query = this.PrepareOnlineQuery(parameter);
                if (query != null)
                {
                    this.mOnlineQueryIsMissing = false;
                    // The callback reads the query's children only after the update completes; the
                    // Wait blocks the caller so the request is sent only once the query has been
                    // prepared.
                    this.SyncManager.Update(query.UID, 1, 0, () =>
                    {
                        IList<IWinXContent> result = DataProvider.GetLocalChildren(query.UID, false);
                        OnSearchFinished(parameter, SearchMode.Online, callback, result.Select(o => new SearchMatch { Object = o }).ToList(), isFinal);
                    }, false).Wait(); // wait to trigger sending request to server after query is prepared
                }
                else
                {
                    LoggingHub.Log(this, $"Online query for {parameter.Type.ToString()} search is missing.", LogLevel.DEBUG);
                    // The first miss reports an empty list; repeated misses report null matches,
                    // letting callers tell a persisting missing query apart.
                    this.OnSearchFinished(parameter, SearchMode.Online, callback, this.mOnlineQueryIsMissing ? null : new List<SearchMatch>(), isFinal);
                    this.mOnlineQueryIsMissing = true;
                }

            }

        }

        /**
         * Prepares the online query for the search. Override in concrete implementations.
         */
        protected virtual IWinXContent PrepareOnlineQuery(SearchParameter parameter)
        {
            return null;
        }

        protected abstract IList<SearchMatch> FindOfflineMatches(SearchParameter parameter);


        /**
         * Searches matching objects locally.
         */
        private void SearchOffline(SearchParameter parameter, ISearchCallback callback, bool isFinal)
        {
            this.OnSearchStarted(parameter, SearchMode.Offline, callback);
            IList<SearchMatch> matches = this.FindOfflineMatches(parameter);
            this.OnSearchFinished(parameter, SearchMode.Offline, callback, matches, isFinal);
        }
    }
}

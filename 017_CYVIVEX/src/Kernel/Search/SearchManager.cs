using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CYVIVEX.Kernel.Search
{
    /// <summary>
    /// Routes a search to the manager registered for its SearchType, and passes search events to
    /// processors first and then to handlers.
    /// </summary>
    public class SearchManager : ISearchManager, IBaseSearchManager, ISearchCallback
    {
        /// <summary>
        /// Dictionary of search managers.
        /// With search type as the key and the managers as values.
        /// </summary>
        private IDictionary<SearchType, IBaseSearchManager> managers;

        /// <summary>
        /// List of handlers registered for search events.
        /// </summary>
        private ISet<ISearchCallback> handlers;

        /// <summary>
        /// List of search result processor that intercept search results.
        /// </summary>
        private ISet<SearchResultProcessor> processors;

        public SearchManager()
        {
            this.managers = new Dictionary<SearchType, IBaseSearchManager>();
            this.handlers = new HashSet<ISearchCallback>();
            this.processors = new HashSet<SearchResultProcessor>();
        }

        /// <summary>
        /// Processors and plain handlers go into separate sets, so event order does not depend on
        /// registration order. Both are sets, so registering the same instance twice has no effect,
        /// and null is ignored.
        /// </summary>
        public void RegisterHandler(ISearchCallback handler)
        {
            if (handler is SearchResultProcessor)
            {
                this.processors.Add(handler as SearchResultProcessor);
            }
            else if (handler != null)
            {
                this.handlers.Add(handler);
            }
        }

        /// <summary>
        /// Processors go first so that handlers see any changes they make to the result.
        /// </summary>
        public virtual void OnSearchStarted(SearchResult result)
        {
            foreach (SearchResultProcessor processor in processors)
            {
                processor?.OnSearchStarted(result);
            }
            foreach (ISearchCallback c in handlers)
            {
                c?.OnSearchStarted(result);
            }
        }

        /// <summary>
        /// Processors finish first, so handlers receive matches that are already filtered and
        /// sorted.
        /// </summary>
        public virtual void OnSearchFinished(SearchResult result)
        {
            foreach (SearchResultProcessor processor in processors)
            {
                processor?.OnSearchFinished(result);
            }
            foreach (ISearchCallback c in handlers)
            {
                c?.OnSearchFinished(result);
            }
        }

        /// <summary>
        /// Register a new search manager/type combo.
        /// </summary>
        /// <param name="type">Type of manager.</param>
        /// <param name="manager">Search manager instance.</param>
        public void RegisterManager(SearchType type, IBaseSearchManager manager)
        {
            if (manager != null)
            {
                // A second registration for the same type replaces the earlier manager.
                this.managers[type] = manager;
            }
        }

        /// <summary>
        /// Execute the search with the manager for the given type.
        /// </summary>
        public void Search(SearchParameter parameter, ISearchCallback callback)
        {
            // An empty search value, a missing callback or an unregistered type returns without
            // calling the callback, so the caller gets no finished event.
            if (parameter != null && callback != null && !string.IsNullOrEmpty(parameter.Value))
            {
                IBaseSearchManager manager = null;
                if (this.managers.TryGetValue(parameter.Type, out manager) && manager != null)
                {
                    RunAsync(() => manager.Search(parameter, callback));
                }
            }
        }

        /// <summary>
        /// Runs the search on the thread pool, so callbacks can arrive on a background thread. The
        /// task is not observed, so exceptions from it do not reach the caller. Subclasses can
        /// override this to run synchronously.
        /// </summary>
        protected virtual void RunAsync(Action toRun)
        {
            Task.Run(toRun);
        }
    }
}

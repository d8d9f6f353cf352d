/*
 * Base for search callbacks that receive the data provider at construction. Subclasses must handle
 * finished searches, while a search start is ignored unless they override it.
 */
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Search
{
    public abstract class SearchResultProcessor : ISearchCallback
    {
        public abstract void OnSearchFinished(SearchResult result);

        public SearchResultProcessor(IDataProvider provider)
        {
            DataProvider = provider;
        }

        protected IDataProvider DataProvider { get; private set; }

        public virtual void OnSearchStarted(SearchResult result)
        {
        }
    }
}

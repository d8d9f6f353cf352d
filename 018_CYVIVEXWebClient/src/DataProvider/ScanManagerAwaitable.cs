namespace CYVIVEX.WebClient.DataProvider
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using CYVIVEX.Kernel.Search;
    using CYVIVEX.Library.Interfaces;

    /// <summary>
    /// The scan searches of the web client as awaitable calls on the session's search manager.
    /// </summary>
    public class ScanManagerAwaitable
    {
        private readonly ISearchManager m_searchManager;

        public ScanManagerAwaitable(ISearchManager searchManager)
        {
            this.m_searchManager = searchManager;
        }

        /// <summary>
        /// The objects carrying the ID marker given as text, as the session's marker search finds them (those the
        /// session knows, then what the service's marker query finds). Completes on the search's final result; empty
        /// for an empty text.
        /// </summary>
        public Task<IList<IWinXContent>> SearchObjectsByIDMarkerAwaitable(string criterion)
        {
            if (this.m_searchManager == null || string.IsNullOrEmpty(criterion))
            {
                return Task.FromResult<IList<IWinXContent>>(new List<IWinXContent>());
            }

            var callback = new Callback();
            this.m_searchManager.Search(new SearchParameter { Type = SearchType.ARMarker, Value = criterion }, callback);
            return callback.Found.Task;
        }

        /// <summary>
        /// Gathers the matches of each finished part of a search (offline, then online) and hands them on with the
        /// final one.
        /// </summary>
        private class Callback : ISearchCallback
        {
            private readonly List<IWinXContent> m_matches = new List<IWinXContent>();

            public readonly TaskCompletionSource<IList<IWinXContent>> Found = new TaskCompletionSource<IList<IWinXContent>>();

            public void OnSearchStarted(SearchResult result)
            {
            }

            public void OnSearchFinished(SearchResult result)
            {
                lock (this.m_matches)
                {
                    foreach (var match in result.Matches ?? new List<SearchMatch>())
                    {
                        if (!this.m_matches.Any(m => m.UID == match.Object.UID))
                        {
                            this.m_matches.Add(match.Object);
                        }
                    }
                }

                if (result.IsFinal)
                {
                    this.Found.TrySetResult(this.m_matches);
                }
            }
        }
    }
}

/*
 * Pairs a found content with a match probability and defines equality by the content's UID. The
 * search manager relies on this to avoid adding the same object twice.
 */
using Lib = CYVIVEX.WinX.Library.Interfaces;

using System;
using CYVIVEX.Abstract.Content;
namespace CYVIVEX.Kernel.Scanning
{
    public class SearchResult : ISearchResult, IEquatable<SearchResult>
    {
        public SearchResult(Lib.IWinXContent content, int probability)
        {
            this.Content = content;
            this.Probability = probability;
        }

        #region ISearchResult

        public int Probability
        {
            get;
            private set;
        }

        public Lib.IWinXContent Content
        {
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// Two results are equal when both contents are non-null and share a UID, whatever their
        /// probabilities. A null content never equals anything, not even another result with null
        /// content.
        /// </summary>
        public bool Equals(SearchResult other)
        {
            if (this.Content != null)
            if (other != null)
            if (other.Content != null)
            {
                return this.Content.UID.Equals(other.Content.UID);
            }

            return false;
        }

        public override bool Equals(object other)
        {
            if (other != null)
            if (other is SearchResult)
            {
                return this.Equals((SearchResult)other);
            }

            return false;
        }
    }
}

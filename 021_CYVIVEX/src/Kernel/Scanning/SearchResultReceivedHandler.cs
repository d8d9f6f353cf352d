/*
 * Declares the search callback, which carries the list of results, a flag for the final result and
 * the searched text.
 */
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Scanning
{
    public delegate void SearchResultReceivedHandler(object sender, IList<ISearchResult> e, bool isFinalResult, string searchText);
}

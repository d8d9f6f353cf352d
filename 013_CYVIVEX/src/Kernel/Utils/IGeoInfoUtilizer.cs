/*
 * Tries to make use of a content's geo information, showing a toast by default, and checks a list
 * of search results for geo objects.
 */
using System.Collections.Generic;
using CYVIVEX.Kernel.Search;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Utils
{
    public interface IGeoInfoUtilizer
    {
        void TryUseGeoInfo(IWinXContent content, bool showToast = true);

        void CheckResultForGeoObject(IList<SearchMatch> results);
    }
}

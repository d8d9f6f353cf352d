/*
 * Receives the search matches found for a scan together with its event args, and answers whether
 * feedback should be given.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CYVIVEX.Kernel.Search;

namespace CYVIVEX.Kernel.Scanning
{
    public interface IScanResultReceiver
    {
        void OnScanSearchResult(IList<SearchMatch> list, ScanEventArgs args);

        bool GiveFeedback();
    }
}

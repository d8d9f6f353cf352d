/*
 * Declares a single search hit: the content that was found and its match probability.
 */
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.Kernel.Scanning
{
    public interface ISearchResult
    {
        IWinXContent Content { get; }
        int Probability { get; }
    }
}

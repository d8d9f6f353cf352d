/*
 * Works on queries that are themselves content objects: it computes their results asynchronously,
 * tests single candidates, and clears criteria or copies them in.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CYVIVEX.Library.Interfaces
{
    public interface IOfflineQueryManager
    {
        Task<IList<IWinXContent>> GetResultFor(IWinXContent offlineQuery);
        bool IsQueryResult(IWinXContent offlineQuery, IWinXContent resultCandidate);
        void ClearCriteria(IWinXContent offlineQuery);
        void FillOutCriteria(IWinXContent offlineQuery, IWinXContent criteriaSource);
    }
}

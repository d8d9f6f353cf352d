/*
 * Builds a report from a calling object, content objects and a user name, and returns a handle
 * with a file name that OpenReport takes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CYVIVEX.Library.Interfaces
{
    public interface IReportUtils
    {
        Task LoadStylesheet();
        Task<IReportHandle> CreateReport(IWinXContent callingObject, IEnumerable<IWinXContent> contentObjects, string username);
        Task<bool> OpenReport(IReportHandle report);
    }

    public interface IReportHandle
    {
        string FileName { get; }
    }
}

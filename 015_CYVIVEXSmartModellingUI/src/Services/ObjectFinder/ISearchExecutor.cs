/*
 * Asynchronously finds objects of an SMObject subtype T in a given Source, filtered by inheritance
 * meta class, search text and namespace.
 */
namespace CYVIVEX.SmartModelling.UI.Services.ObjectFinder
{
    using System.Threading.Tasks;
    using CYVIVEX.SmartModelling.Common.Models;
    using CYVIVEX.SmartModelling.UI.Modules.Pickers;

    public interface ISearchExecutor
    {
        Task<SMCollection<T>> FindSmartModels<T>(Source source, SMMetaClass inheritanceFilter, string searchCriteria, string namespaceFilter) where T : SMObject;
    }
}

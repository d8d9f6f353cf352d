/*
 * A project document that can be activated and holds worksheets looked up by name and type.
 * Contains checks for a worksheet; AddAsync, RemoveAsync and MergeChanges change them
 * asynchronously, and merging takes a nullable cancellation token. It also answers queries for a
 * subject's relation instances, a meta class's instances and derivates, and already loaded models.
 */
using Caliburn.Micro;
using System.Threading;
using System.Threading.Tasks;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.WPF.Gemini.Framework;

namespace CYVIVEX.SmartModelling.UI.Interfaces
{
    public interface IProjectViewModule : IDocument, IActivate
    {
        string ProjectName { get; }
        SMObject TryGetAlreadyLoadedModelFromSituation(SMObject descriptor);
        bool Contains(string name, System.Type type);
        Task AddAsync(WorksheetViewModel worksheetViewModel);
        Task RemoveAsync(string name, System.Type type);
        Task MergeChanges(CancellationToken? cancelToken, WorksheetViewModel worksheetViewModel);
        SMCollection<SMRelationInstance> GetRelationInstances(SMInstance subject);
        SMCollection<SMInstance> GetInstances(SMMetaClass smartModel);
        SMCollection<SMMetaClass> GetDerivates(SMMetaClass smartModel);
    }
}

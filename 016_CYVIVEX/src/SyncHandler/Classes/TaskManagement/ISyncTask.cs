/*
 * Sets the contract TaskExecution works through: it injects the clients, the sync manager and
 * itself, runs Task, and queues commit tasks ahead of the others.
 */
using CYVIVEX.Library.Interfaces;
using System.Threading.Tasks;

namespace CYVIVEX.SyncHandler.Classes.TaskManagement
{
    public interface ISyncTask
    {
        bool IsCommitTask { get; }

        Task Task { get; }

        IAuthenticationServiceSyncHandler AuthServiceClient { get; set; }
        IDataServiceSyncHandler WebServiceClient { get; set; }
        ISyncManager SyncManager { get; set; }
        TaskExecution TaskExecutor { get; set; }
        void Cancel();
    }
}

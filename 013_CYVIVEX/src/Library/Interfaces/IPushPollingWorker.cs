/*
 * Start and stop control for push polling; Start takes the authentication service and returns a
 * task.
 */
using System.Threading.Tasks;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Library.Interfaces
{
    public interface IPushPollingWorker
    {
        Task Start(IAuthenticationServiceSyncHandler authService);
        void Stop();
        bool IsRunning();
    }
}

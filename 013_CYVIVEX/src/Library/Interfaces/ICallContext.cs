/*
 * Remote support call state: peer id, current call state, the online users, and events for state
 * and user-list changes. Initialize and Uninitialize sit beside the async operations, which
 * register a user, call a user by id, hang up, and accept or reject a call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CYVIVEX.Library.Enum;

namespace CYVIVEX.Library.Interfaces
{
    public interface ICallContext
    {
        string PeerId { get; set; }

        CallStateType CallStateType { get; }

        List<IRemoteSupportUser> OnlineUsers { get; }

        event StateChangedHandler StateChanged;
        event UserListUpdatedHandler UserListUpdated;

        void Initialize();
        void Uninitialize();

        Task RegisterUser(IRemoteSupportLoginArgs loginArgs);

        Task Call(string userId);
        Task Hangup();
        Task AcceptCall();
        Task RejectCall();
    }
}

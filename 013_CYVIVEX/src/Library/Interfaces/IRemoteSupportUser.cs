/*
 * Read-only view of a remote support user: name, profile name and status.
 */
using CYVIVEX.Library.Enum;

namespace CYVIVEX.Library.Interfaces
{
    public interface IRemoteSupportUser
    {
        string Name { get; }
        string ProfileName { get; }
        RemoteSupportUserStatus Status { get; }
    }
}

/*
 * Declares lock checks for whole content objects and single properties, with a LockStateUpdated
 * event and Initialize and Deinitialize calls.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Library.Interfaces
{
    public interface ILockStateManager
    {
        event LockEventHandler LockStateUpdated;

        bool IsLocked(IWinXContent content);
        bool IsLocked(IProperty property);

        void Initialize();

        void Deinitialize();
    }
}

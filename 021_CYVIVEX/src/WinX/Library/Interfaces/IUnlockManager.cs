/*
 * Content locking: query a lock, unlock, set a timeout in minutes, and raise Unlocked.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.WinX.Library.Interfaces
{
    /// <summary>
    /// UnlockEventHandler passes IContent directly, not this args type.
    /// </summary>
    public interface IUnlockEventArgs
    {
        IContent Content { get; set; }
    }

    public interface IUnlockManager
    {
        bool IsLocked(IContent content);

        void Unlock(IContent content);

        void SetTimeOut(int timeOutInMinutes);

        event UnlockEventHandler Unlocked;
    }

    public delegate void UnlockEventHandler(IContent content);
}

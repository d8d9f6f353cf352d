/*
 * Lock state of content within a session: Initialize takes a session ID, then content can be
 * queried or unlocked, and LockStateChanged passes the content UID.
 */
using System;

namespace CYVIVEX.Library.Interfaces
{
    public delegate void LockEventHandler(object sender, Guid uid);

    public interface IUnlockManager
    {
        bool IsLocked(IWinXContent content);

        void Unlock(IWinXContent content);

        event LockEventHandler LockStateChanged;


        void Initialize(string sessionId);
        void Deinitialize();
    }
}

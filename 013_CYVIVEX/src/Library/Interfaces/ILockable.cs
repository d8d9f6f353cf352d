/*
 * Pairs a content object with whether it is locked.
 */
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Library.Interfaces
{
    public interface ILockable
    {
        Boolean IsLocked { get; }

        IWinXContent Content { get; }
    }
}

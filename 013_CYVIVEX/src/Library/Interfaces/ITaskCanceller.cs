/*
 * Cancellation handle with a request flag, Cancel, and a settable InterruptTask action.
 */
using System;

namespace CYVIVEX.Library.Interfaces
{
    public interface ITaskCanceller
    {
        bool IsCancelRequested { get; }
        Action InterruptTask { get; set; }
        void Cancel();
    }
}

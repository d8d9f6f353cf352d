/*
 * Receives transfer progress: transferred and failed counts, the current meta class, a status and
 * any exception.
 */
using System;

namespace CYVIVEX.Data.Utility
{
    public interface TransferProgressCallback
    {
        void ReceiveTransferProgress(int transferred, int failed, string currentMetaClass, TransferStatus status, Exception e);
    }
}

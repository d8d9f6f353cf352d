/*
 * Copies instance data from a source database: check the source connection, build a mapping, then
 * perform the transfer with that mapping, both steps reporting progress and taking a cancellation
 * token; change log entries move separately, returning read and written counts.
 */
using System.Data.SqlClient;
using System.Threading;
using CYVIVEX.Data;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.Utility
{
    public interface IInstanceDataTransferManager
    {
        bool CheckSourceDBConnection();

        DataTransferState EstablishMapping(TransferProgressCallback progressCallback, CancellationToken cancelToken);

        DataTransferState PerformTransfer(DataTransferState mapping, TransferProgressCallback progressCallback, CancellationToken cancelToken);

        bool TransferChangeLogEntries(out int nbrOfReadChangeLogs, out int nbrOfWrittenChangeLogs);
    }
}

/*
 * Export states of a proxy; UNKNOWN aliases Undefined at -1, Completed follows at 0, 4 is skipped,
 * and Error stands apart at 10.
 */
namespace CYVIVEX.Interface
{
    public enum ProxyExportStatus
    {
        Undefined = -1,
        UNKNOWN = Undefined,
        
        Completed,
        QueuedForExport,
        Handshaking,
        Conflict,
        QueuedForExternalProcessing = 5,
        

        Error = 10
    }
}

/*
 * Handles one scan result; the receiver argument is optional and defaults to null.
 */
namespace CYVIVEX.Kernel.Scanning
{
    public interface IScanResultHandler
    {
        void HandleScanResult(ScanEventArgs args, IScanResultReceiver receiver = null);
    }
}

/*
 * Scan result receiver that can also show a toast message and play beam and code detection sounds.
 */
using CYVIVEX.Kernel.Scanning;

namespace CYVIVEX.Kernel.Scanning
{
    public interface IMarkerScanResultReceiver : IScanResultReceiver
    {
        void ShowToastMessage(string toastMessage);
        void PlayBeamSound();
        void PlayCodeDetectionSound();
    }
}

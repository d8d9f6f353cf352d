/*
 * Switches NFC scanning on or off and reports scanning and device presence.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface INFCScannerManager
    {
        void scanNFC(bool scan);
        bool isScanning();
        bool isProximityDevice();
    }
}

/*
 * Turns scanning on or off and reports isScanning and isProximityDevice as bools.
 */
namespace CYVIVEX.Library.Interfaces
{
    public interface INFCScannerManager
    {
        void scanNFC(bool scan);
        bool isScanning();
        bool isProximityDevice();
    }
}

/*
 * Minimal beacon description: its identifying key, propagation factor and transmission power.
 */
namespace CYVIVEX.WinX.Positioning.Classes.Data
{
    public interface IBeaconDefinition
    {
        BeaconKey getKey();
        double getPropagationFactor();
        int getTransmissionPower();
    }
}

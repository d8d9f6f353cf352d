/*
 * Minimal beacon contract: getters for the identity key, transmit power and propagation factor.
 */
namespace CYVIVEX.Positioning.Classes.Data
{
    public interface IBeaconDefinition
    {
        BeaconKey getKey();
        int getTransmissionPower();
        double getPropagationFactor();
    }
}

/*
 * Holds a beacon's identity key, geographic position, transmit power in dBm and propagation
 * factor, and exposes them both as settable properties and through the IBeaconDefinition getters.
 * Equality and hashing depend only on the key, so two definitions for the same beacon compare
 * equal even when their position or power differ.
 */
namespace CYVIVEX.Positioning.Classes.Data
{
    public class BeaconDefinition : IBeaconDefinition, System.IEquatable<object>
    {
        BeaconKey key;
        Position geoPosition;
        int transmissionPowerInDBm;
        double propagationFactor;

        public BeaconDefinition(
            BeaconKey key,
            Position geoPosition,
            int transmissionPowerInDBm,
            double propagationFactor)
        {
            this.key = key;
            this.geoPosition = geoPosition;
            this.transmissionPowerInDBm = transmissionPowerInDBm;
            this.propagationFactor = propagationFactor;
        }

        /// <summary>
        /// The setter is internal. Changing the key, or its Uuid, while this object sits in a hash
        /// set or dictionary changes its hash, and the collection can no longer find it.
        /// </summary>
        internal BeaconKey Key
        {
            get { return key; }
            set { key = value; }
        }

        public Position GeoPosition
        {
            get { return geoPosition; }
            set { geoPosition = value; }
        }

        public int TransmissionPowerInDBm
        {
            get { return transmissionPowerInDBm; }
            set { transmissionPowerInDBm = value; }
        }

        public double PropagationFactor
        {
            get { return propagationFactor; }
            set { propagationFactor = value; }
        }


        public BeaconKey getKey()
        {
            return Key;
        }

        public double getPropagationFactor()
        {
            return PropagationFactor;
        }

        public int getTransmissionPower()
        {
            return TransmissionPowerInDBm;
        }

        /// <summary>
        /// Returns false for null or for any object that is not a BeaconDefinition, including a
        /// ProximityBeaconDefinition that wraps the same key. Otherwise it compares Uuid, Major and
        /// Minor field by field.
        /// </summary>
        public override bool Equals(object o)
        {
            BeaconDefinition p = o as BeaconDefinition;
            if (p == null)
            {
                return false;
            }
            BeaconKey other = p.getKey(), tmpkey = getKey();

            if (tmpkey.Uuid.Equals(other.Uuid) &&
                tmpkey.Major.Equals(other.Major) &&
                tmpkey.Minor.Equals(other.Minor))
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return getKey().Uuid.GetHashCode();
        }
    }
}

/*
 * Adds a proximity distance to a wrapped BeaconDefinition and forwards the key, propagation factor
 * and transmission power to it. Equality and hashing use only the wrapped key, so the proximity
 * distance never affects whether two instances match.
 */
namespace CYVIVEX.Positioning.Classes.Data
{
    public class ProximityBeaconDefinition : IBeaconDefinition, System.IEquatable<object>
    {
        private BeaconDefinition beaconDefinition;
        private double proximityDistance;

        /// <summary>
        /// The wrapped definition must be non-null before any getter, Equals or GetHashCode runs,
        /// since each of them dereferences it.
        /// </summary>
        public ProximityBeaconDefinition(BeaconDefinition beaconDefinition, double proximityDistance)
        {
            this.beaconDefinition = beaconDefinition;
            this.proximityDistance = proximityDistance;
        }

        public double ProximityDistance
        {
            get { return proximityDistance; }
            set { proximityDistance = value; }
        }

        public BeaconDefinition BeaconDefinition
        {
            get { return beaconDefinition; }
            set { beaconDefinition = value; }
        }

        public BeaconKey getKey()
        {
            return this.BeaconDefinition.Key;
        }

        public double getPropagationFactor()
        {
            return this.BeaconDefinition.PropagationFactor;
        }

        public int getTransmissionPower()
        {
            return this.BeaconDefinition.TransmissionPowerInDBm;
        }

        /// <summary>
        /// A plain BeaconDefinition with the same key is not equal here, because the cast to
        /// ProximityBeaconDefinition fails and false is returned.
        /// </summary>
        public override bool Equals(object o)
        {
            ProximityBeaconDefinition p = o as ProximityBeaconDefinition;
            if (p == null)
            {
                return false;
            }
            BeaconKey other = p.BeaconDefinition.getKey(), tmpkey = this.BeaconDefinition.getKey();
            if (tmpkey.Uuid.Equals(other.Uuid) && tmpkey.Major.Equals(other.Major) && tmpkey.Minor.Equals(other.Minor))
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return this.BeaconDefinition.getKey().Uuid.GetHashCode();
        }
    }
}

/*
 * Pairs an existing BeaconDefinition with a proximity distance and answers the IBeaconDefinition
 * getters by delegating to that wrapped definition.
 */
using System;

namespace CYVIVEX.WinX.Positioning.Classes.Data
{
    /// <summary>
    /// beacon definition extended by proximity distance (maximum iBeacon sensor radius)
    /// </summary>
    public class ProximityBeaconDefinition : IBeaconDefinition, IEquatable<object>
    {
        /// <summary>
        /// The wrapped definition is held by reference, so later changes to its key, power or
        /// factor show through this object.
        /// </summary>
        public ProximityBeaconDefinition(BeaconDefinition beaconDefinition,
                                         double proximityDistance)
        {
            this.beaconDefinition = beaconDefinition;
            this.proximityDistance = proximityDistance;
        }

        private double proximityDistance;
        public double ProximityDistance
        {
            get { return proximityDistance; }
            set { proximityDistance = value; }
        }

        private BeaconDefinition beaconDefinition;
        public BeaconDefinition BeaconDefinition
        {
            get { return beaconDefinition; }
            set { beaconDefinition = value; }
        }

        /// <summary>
        /// Reads the wrapped definition's internal Key directly; if the wrapped definition is null,
        /// this getter and the others throw.
        /// </summary>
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
        /// Equal only to another ProximityBeaconDefinition whose wrapped key matches. The proximity
        /// distance is ignored, so the same beacon with two different radii compares equal.
        /// </summary>
        public override bool Equals(object o)
        {
            ProximityBeaconDefinition other = o as ProximityBeaconDefinition;
            if (other == null) return false;
            return (this.BeaconDefinition.getKey().Equals(other.BeaconDefinition.getKey()));
        }

        public override int GetHashCode()
        {
            return this.BeaconDefinition.getKey().Uuid.GetHashCode();
        }
    }
}

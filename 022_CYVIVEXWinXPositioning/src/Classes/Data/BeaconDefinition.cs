/*
 * Holds one beacon's key, geographic position, transmission power in dBm and propagation factor,
 * and serves them through the IBeaconDefinition getters. Identity rests on the key alone: two
 * definitions with the same key are equal even when their position, power or factor differ.
 */
using System;

namespace CYVIVEX.WinX.Positioning.Classes.Data
{
    public class BeaconDefinition : IBeaconDefinition, IEquatable<object>
    {
        public BeaconDefinition(BeaconKey key,
                                Position geoPosition,
                                int transmissionPowerInDBm,
                                double propagationFactor)
        {
            this.key = key;
            this.geoPosition = geoPosition;
            this.transmissionPowerInDBm = transmissionPowerInDBm;
            this.propagationFactor = propagationFactor;
        }
        private BeaconKey key;
        /// <summary>
        /// The property is internal; code outside the assembly reads the key through getKey().
        /// </summary>
        internal BeaconKey Key
        {
            get { return key; }
            set { key = value; }
        }
        private Position geoPosition;
        public Position GeoPosition
        {
            get { return geoPosition; }
            set { geoPosition = value; }
        }
        private int transmissionPowerInDBm;
        public int TransmissionPowerInDBm
        {
            get { return transmissionPowerInDBm; }
            set { transmissionPowerInDBm = value; }
        }
        private double propagationFactor;
        public double PropagationFactor
        {
            get { return propagationFactor; }
            set { propagationFactor = value; }
        }
        public BeaconKey getKey()
        {
            return this.Key;
        }

        public double getPropagationFactor()
        {
            return this.PropagationFactor;
        }

        public int getTransmissionPower()
        {
            return this.TransmissionPowerInDBm;
        }

        /// <summary>
        /// Returns false for null and for any object that is not a BeaconDefinition, including a
        /// ProximityBeaconDefinition that wraps one with the same key.
        /// </summary>
        public override bool Equals(object o)
        {
            BeaconDefinition other = o as BeaconDefinition;
            if (other == null) return false;
            return (this.getKey().Equals(other.getKey()));
        }

        /// <summary>
        /// Uses only the key's Uuid, which stays consistent with Equals because equal keys always
        /// share a Uuid.
        /// </summary>
        public override int GetHashCode()
        {
            return getKey().Uuid.GetHashCode();
        }
    }
}

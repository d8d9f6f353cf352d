/*
 * Keeps measurement state for one beacon definition: lists of past RSSI readings and past computed
 * distances, a factor seeded from the beacon's propagation factor, and current and predicted
 * distance and sigma values. Every field is publicly settable; this class only sets starting
 * values and defines identity by the beacon's key.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.WinX.Positioning.Classes.Data
{
    public class BeaconMeasurementContainer : IEquatable<object>
    {
        /// <summary>
        /// beaconDef must not be null, because its propagation factor is read straight away.
        /// </summary>
        public BeaconMeasurementContainer(IBeaconDefinition beaconDef)
        {
            this.beaconDef = beaconDef;
            this.pastRSSIs = new List<float>();
            this.pastCalcDistances = new List<float>();
            // DynFactor starts equal to the beacon's propagation factor and can then change
            // without affecting the definition.
            this.dynFactor = beaconDef.getPropagationFactor();
            this.distance = 0;
            // Sigma starts at 1, while distance, predicted distance and predicted sigma start at
            // 0.
            this.sigma = 1;
            this.predictSigma = 0;
            this.predictDistance = 0;
        }

        private IBeaconDefinition beaconDef;
        public IBeaconDefinition BeaconDef
        {
            get { return beaconDef; }
            set { beaconDef = value; }
        }
        private List<float> pastRSSIs;
        public List<float> PastRSSIs
        {
            get { return pastRSSIs; }
            set { pastRSSIs = value; }
        }
        private List<float> pastCalcDistances;
        public List<float> PastCalcDistances
        {
            get { return pastCalcDistances; }
            set { pastCalcDistances = value; }
        }

        private double dynFactor;
        public double DynFactor
        {
            get { return dynFactor; }
            set { dynFactor = value; }
        }
        private double distance;
        public double Distance
        {
            get { return distance; }
            set { distance = value; }
        }
        private double sigma;
        public double Sigma
        {
            get { return sigma; }
            set { sigma = value; }
        }
        private double predictSigma;
        public double PredictSigma
        {
            get { return predictSigma; }
            set { predictSigma = value; }
        }
        private double predictDistance;
        public double PredictDistance
        {
            get { return predictDistance; }
            set { predictDistance = value; }
        }

        /// <summary>
        /// Two containers are equal when their beacons' keys are equal, whatever measurements they
        /// hold.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o != null)
            {
                BeaconMeasurementContainer other = o as BeaconMeasurementContainer;
                return (this.BeaconDef.getKey().Equals(other.BeaconDef.getKey()));
            }
            return false;
        }

        /// <summary>
        /// Hashes the beacon key's Uuid, which matches the key-based Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return BeaconDef.getKey().Uuid.GetHashCode();
        }
    }
}

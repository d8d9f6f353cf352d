/*
 * Keeps per-beacon measurement state: the beacon's definition, histories of raw RSSI readings and
 * of computed distances, and several running double values. Identity comes only from the beacon
 * key, so a set or dictionary of containers holds at most one entry per beacon, whatever its
 * measurements.
 */
using System.Collections.Generic;

namespace CYVIVEX.Positioning.Classes.Data
{
    public class BeaconMeasurementContainer : System.IEquatable<object>
    {
        private object thisLock = new object();

        private IBeaconDefinition beaconDef;
        private LinkedList<float> pastRSSIs;
        private List<float> pastCalcDistances;
        private double dynFactor;
        private double distance;
        private double sigma;
        private double predictSigma;
        private double predictDistance;

        /// <summary>
        /// beaconDef must be non-null because its propagation factor seeds DynFactor. Sigma starts
        /// at 1, Distance, PredictSigma and PredictDistance start at 0, and both histories start
        /// empty.
        /// </summary>
        public BeaconMeasurementContainer(IBeaconDefinition beaconDef)
        {
            this.beaconDef = beaconDef;
            pastRSSIs = new LinkedList<float>();
            pastCalcDistances = new List<float>();
            dynFactor = beaconDef.getPropagationFactor();
            distance = 0;
            sigma = 1;
            predictSigma = 0;
            predictDistance = 0;
        }

        public IBeaconDefinition BeaconDef
        {
            get { return beaconDef; }
            set { beaconDef = value; }
        }

        public LinkedList<float> PastRSSIs
        {
            // The lock covers only reading or replacing the list reference. Adding to or
            // enumerating the returned list happens outside it, and the other properties take no
            // lock at all.
            get { lock (thisLock) { return pastRSSIs; } }
            set { lock (thisLock) { pastRSSIs = value; } }
        }

        public List<float> PastCalcDistances
        {
            get { return pastCalcDistances; }
            set { pastCalcDistances = value; }
        }

        public double DynFactor
        {
            get { return dynFactor; }
            set { dynFactor = value; }
        }

        public double Distance
        {
            get { return distance; }
            set { distance = value; }
        }

        public double Sigma
        {
            get { return sigma; }
            set { sigma = value; }
        }

        public double PredictSigma
        {
            get { return predictSigma; }
            set { predictSigma = value; }
        }

        public double PredictDistance
        {
            get { return predictDistance; }
            set { predictDistance = value; }
        }

        /// <summary>
        /// Null and non-container arguments give false. Otherwise two containers match when their
        /// definitions' keys agree on Uuid, Major and Minor.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o != null)
            {
                BeaconMeasurementContainer p = o as BeaconMeasurementContainer;
                if (p == null)
                {
                    return false;
                }
                BeaconKey other = p.BeaconDef.getKey(), tmpkey = beaconDef.getKey();
                if (tmpkey.Uuid.Equals(other.Uuid) && tmpkey.Major.Equals(other.Major) && tmpkey.Minor.Equals(other.Minor))
                {
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Uses only the UUID, which matches Equals because equal keys share a UUID.
            return BeaconDef.getKey().Uuid.GetHashCode();
        }
    }
}

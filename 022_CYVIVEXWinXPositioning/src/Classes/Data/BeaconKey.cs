/*
 * Identifies a beacon by a Guid plus major and minor numbers; two keys are equal only when all
 * three match.
 */
using System;

namespace CYVIVEX.WinX.Positioning.Classes.Data
{
    public class BeaconKey : IEquatable<object>
    {
        public BeaconKey(Guid uuid, long major, long minor)
        {
            this.uuid = uuid;
            this.major = major;
            this.minor = minor;
        }

        private Guid uuid;
        public Guid Uuid
        {
            get { return uuid; }
            set { uuid = value; }
        }
        private long major;
        public long Major
        {
            get { return major; }
            set { major = value; }
        }
        private long minor;
        public long Minor
        {
            get { return minor; }
            set { minor = value; }
        }

        public override bool Equals(object o)
        {
            BeaconKey other = o as BeaconKey;
            if (other == null) return false;
            return (this.Uuid.Equals(other.Uuid)
                && this.Major.Equals(other.Major)
                && this.Minor.Equals(other.Minor));
        }

        /// <summary>
        /// Hashes the Uuid alone, so equal keys hash alike, while keys that share a Uuid but differ
        /// in major or minor, such as (U, 1, 1) and (U, 1, 2), land on the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return uuid.GetHashCode();
        }
    }
}

/*
 * Identifies a beacon by a UUID plus two long numbers, Major and Minor; all three are mutable and
 * all must match for equality.
 */
using System;

namespace CYVIVEX.Positioning.Classes.Data
{
    public class BeaconKey : IEquatable<object>
    {
        Guid uuid;
        long major, minor;

        public BeaconKey(Guid uuid, long major, long minor)
        {
            this.uuid = uuid;
            this.major = major;
            this.minor = minor;
        }

        public Guid Uuid
        {
            get { return uuid; }
            set { uuid = value; }
        }

        public long Major
        {
            get { return major; }
            set { major = value; }
        }

        public long Minor
        {
            get { return minor; }
            set { minor = value; }
        }

        public override bool Equals(object o)
        {
            BeaconKey p = o as BeaconKey;
            if (p == null)
            {
                return false;
            }
            if (Uuid.Equals(p.Uuid) && Major.Equals(p.Major) && Minor.Equals(p.Minor))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hashes only the UUID, which stays consistent with Equals because equal keys share a
        /// UUID. Keys with the same UUID but different Major or Minor land in the same bucket and
        /// are told apart by Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return uuid.GetHashCode();
        }
    }
}

/*
 * Holds a string identifier with an optional display name and reports itself as an identification
 * marker. Equality and hashing look only at the ID, so two markers with the same ID and different
 * names count as equal.
 */
using System;

namespace CYVIVEX.Kernel.Scanning.Marker
{
    /// <summary>
    /// Class for ID marker
    /// </summary>
    public class IdMarker : IIdentificationMarker<String>
    {
        /// <summary>
        /// Name of marker
        /// </summary>
        private String mName;
        /// <summary>
        /// ID of marker
        /// </summary>
        private String mID;

        /// <summary>
        /// Constructor
        /// </summary>
        public IdMarker()
        {
        }

        public IdMarker(String ID)
        {
            this.mID = ID;
        }

        public IdMarker(String name, String ID)
            :this(ID)
        {
            this.mName = name;
        }

        /// <summary>
        /// MarkerType
        /// </summary>
        public MarkerTypes Type
        {
            get
            {
                return MarkerTypes.Identification;
            }
        }

        /// <summary>
        /// Name of marker
        /// </summary>
        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }

        public String ID
        {
            get
            {
                return mID;
            }
            set
            {
                mID = value;
            }
        }

        public override string ToString()
        {
            // A null ID gives an empty string even when a name is set.
            if (mID == null) return "";

            // For name "Door" and ID "42" this returns "Door: 42"; with a null or empty name it
            // returns only "42".
            if (!String.IsNullOrEmpty(mName))
                return mName + ": " + mID.ToString();

            return mID.ToString();
        }

        public override bool Equals(object obj)
        {
            IdMarker idMarker = obj as IdMarker;
            // A marker with a null ID never compares equal, not even to itself. The ID comparison
            // is case-sensitive.
            if (idMarker != null && idMarker.ID != null && ID != null)
            {
                return idMarker.ID.Equals(this.ID);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Equal markers share the hash of their ID. A null ID falls back to the object hash,
            // which fits because such markers are never equal. Changing ID changes the hash.
            return mID == null ? base.GetHashCode() : mID.GetHashCode();
        }
    }
}

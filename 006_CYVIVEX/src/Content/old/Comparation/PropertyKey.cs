/*
 * Composite key pairing a content class Guid with a meta-property Guid, compared by value so equal
 * pairs match as keys in hash-based collections.
 */
using System;

namespace CYVIVEX.Content.old.Comparation
{
    public class PropertyKey
    {
        public PropertyKey(Guid contentClassUid, Guid metaPropertyUid)
        {
            this.ContentClassUid = contentClassUid;
            this.MetaPropertyUid = metaPropertyUid;
        }
        public Guid ContentClassUid { get; private set; }
        public Guid MetaPropertyUid { get; private set; }
        public override int GetHashCode()
        {
            int hash = 23;
            int factor = 7;
            // The two Guid hashes are summed before scaling, so keys with the Guids swapped hash
            // alike and only Equals tells them apart; overflow wraps in the default unchecked
            // context.
            hash = hash + factor * (this.ContentClassUid.GetHashCode() + MetaPropertyUid.GetHashCode());
            return hash;
        }
        public override bool Equals(object o)
        {
            if (o == null) return false;
            if (!(o is PropertyKey)) return false;
            PropertyKey Key = (PropertyKey)o;

            if (!this.ContentClassUid.Equals(Key.ContentClassUid)) return false;
            if (!this.MetaPropertyUid.Equals(Key.MetaPropertyUid)) return false;
            return true;
        }
    }
}

/*
 * Identifies a property by content class UID and meta property UID, with value equality so equal
 * keys match in dictionaries and sets.
 */
using System;

namespace CYVIVEX.Content
{
	//PropertyKey beschreibt einen Schluessel für die Properties eines Content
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
			// Adding both hashes makes the hash symmetric: swapping the two GUIDs gives the same
			// hash, which Equals still tells apart. Overflow wraps in the default unchecked
			// context.
			hash = hash + 7 * (ContentClassUid.GetHashCode() + MetaPropertyUid.GetHashCode());
			return hash;
		}

		public override bool Equals(object o)
		{
			// The is check also accepts subclasses of PropertyKey.
			if (o == null || !(o is PropertyKey))
				return false;

			PropertyKey neu = (PropertyKey)o;

			if (ContentClassUid.Equals(neu.ContentClassUid) == false)
				return false;

			if (MetaPropertyUid.Equals(neu.MetaPropertyUid) == false)
				return false;

			return true;
		}
	}
}

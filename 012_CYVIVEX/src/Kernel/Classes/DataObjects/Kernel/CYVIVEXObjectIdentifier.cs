/*
 * Pairs a meta identifier with an object identifier, and bases equality and hashing only on the
 * object identifier ID.
 */
using System;

namespace CYVIVEX.Kernel.Classes.DataObjects.Kernel
{
    public class CYVIVEXObjectIdentifier
    {
        public CYVIVEXObjectIdentifier(Guid metaId, Guid id)
        {
            this.MetaID = metaId;
            this.ID = id;
        }

        public Guid MetaID { get; set; }
        public Guid ID { get; set; }

        /// <summary>
        /// Derived from ID alone to match Equals, so two identifiers that differ only in MetaID are
        /// equal and hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return 3 + this.ID.GetHashCode() * 13;
        }

        public override bool Equals(object obj)
        {
            if(obj is CYVIVEXObjectIdentifier)
            {
                if( ((CYVIVEXObjectIdentifier)obj).ID.Equals(this.ID))
                {
                    return true;
                }
            }
            return false;
        }
    }
}

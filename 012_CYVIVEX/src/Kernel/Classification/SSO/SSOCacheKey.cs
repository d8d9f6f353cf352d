using System;

namespace CYVIVEX.Kernel.Classification.SSO
{
    /// <summary>
    /// Value-type key made of an operation and a metaclass id; Equals and GetHashCode agree, so two
    /// keys with the same pair find the same dictionary entry.
    /// </summary>
    public class SSOCacheKey
    {
        public SSOCacheKey(IOOperation op, Guid mcId)
        {
            Operation = op;
            MetaClassID = mcId;
        }
        public IOOperation Operation { get; set; }
        public Guid MetaClassID { get; set; }


        public override bool Equals(object obj)
        {
            // The exact type comparison means an instance of a subclass never equals an
            // SSOCacheKey, even with the same operation and metaclass id.
            if(obj != null && obj.GetType() == typeof(SSOCacheKey))
            {
                SSOCacheKey other = (SSOCacheKey)obj;
                if (other.Operation != this.Operation)
                    return false;
                if (other.MetaClassID != this.MetaClassID)
                    return false;
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            //Mit Primzahl multiplizieren. Opcode + Offset. Mit MCId Hashcode addieren
            int prime = 13;
            // Example: an operation whose enum value is 0 gives slot 5 and adds 65 to the
            // metaclass id's hash.
            int opcodeslot = 5 + (int)Operation;
            return prime * opcodeslot + MetaClassID.GetHashCode();
        }


    }
}

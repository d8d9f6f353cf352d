/*
 * Starting point without a UID that stands for the hierarchy root. All instances are equal to each
 * other and hash to the constant 299.
 */
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V211
{
    [DataContract]
    public class HierarchyRoot : HierarchyStartingPoint
    {
        public HierarchyRoot() : base(null) { }

        public override int GetHashCode()
        {
            return 299;
        }

        public override bool Equals(object obj)
        {
            HierarchyRoot toCompare = obj as HierarchyRoot;
            // Type alone decides equality here; the inherited UID comparison is not used.
            if (toCompare != null) { return true; }
            else return false;
        }

        public override string ToString()
        {
            return "Root";
        }
    }
}

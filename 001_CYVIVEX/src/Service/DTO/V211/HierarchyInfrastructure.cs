/*
 * Starting point without a UID that stands for the infrastructure hierarchy. Every instance equals
 * every other instance and shares the fixed hash 91.
 */
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V211
{
    [DataContract]
    public class HierarchyInfrastructure : HierarchyStartingPoint
    {
        public HierarchyInfrastructure() : base(null) { }

        public override int GetHashCode()
        {
            return 91;
        }

        public override bool Equals(object obj)
        {
            HierarchyInfrastructure toCompare = obj as HierarchyInfrastructure;
            // Any HierarchyInfrastructure, subclasses included, is equal to this one; the UID is
            // not consulted.
            if (toCompare != null) { return true; }
            else return false;
        }

        public override string ToString()
        {
            return "Infrastructure";
        }
    }
}

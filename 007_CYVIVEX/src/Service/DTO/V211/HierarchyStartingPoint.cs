/*
 * Starting point identified by an optional UID that is set once through the constructor.
 * HierarchyRoot and HierarchyInfrastructure pass null.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.Service;

namespace CYVIVEX.Service.DTO.V211
{
    /// <summary>
    /// Defines a specific point within a hierarchy.
    /// </summary>
    [DataContract]
    public class HierarchyStartingPoint : HierarchyStartingPointBase
    {
        [DataMember]
        public virtual Guid? UID
        {
            // The private setter still lets the data contract serializer fill UID.
            get; private set;
        }

        public HierarchyStartingPoint(Guid? uid) : base()
        {
            this.UID = uid;
        }
    }
}

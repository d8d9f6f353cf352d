using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V211
{
    /// <summary>
    /// A specialilzed HierarchyStartingPoint to request "higher order" aggregation levels.
    /// </summary>
    [DataContract]
    public class HierarchyRoot : HierarchyStartingPoint
    {
        /// <summary>
        /// The UID is always null; the type itself marks the request.
        /// </summary>
        public HierarchyRoot() : base(null) { }
    }
}

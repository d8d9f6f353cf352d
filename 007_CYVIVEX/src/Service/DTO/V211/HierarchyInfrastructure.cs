using System;
using System.Runtime.Serialization;
using System.Linq;
using CYVIVEX.Service;

namespace CYVIVEX.Service.DTO.V211
{
    /// <summary>
    /// Special form of a HierarchyStartingPoint, to request infrastructure content directly.
    /// Infrastructure content is content independent from the selected context, and often
    /// directly needed to display environment information like maps, logos, etc.
    /// </summary>
    [DataContract]
    public class HierarchyInfrastructure : HierarchyStartingPoint
    {
        /// <summary>
        /// The UID is null, as for HierarchyRoot, so only the subtype tells an infrastructure
        /// request apart from a root request.
        /// </summary>
        public HierarchyInfrastructure() : base(null) { }
    }
}

/*
 * Declares the V0260 service level by inheriting every operation of the V250 class unchanged and
 * overriding only ServiceVersion, so version-dependent behaviour in the base classes sees V0260.
 */
using System.ServiceModel.Web;
using System.ServiceModel;

// DTO (Data Transfer Shipments)
using BroadcastEnvelope = CYVIVEX.Service.BroadcastEnvelope;
using ErrorContainer = CYVIVEX.Service.ErrorContainer;
using BroadcastErrorCodes = CYVIVEX.Service.BroadcastErrorCodes;

using BCHierarchyDeltaShipments = CYVIVEX.Service.DTO.V211.BCHierarchyDeltaShipments;




using OSTypes = CYVIVEX.Service.DTO.V220.OSTypes;

using HierarchyDeltaArguments = CYVIVEX.Service.DTO.V211.HierarchyDeltaArguments;
using HierarchyStartingPoint = CYVIVEX.Service.DTO.V211.HierarchyStartingPoint;
using HierarchyStartingPointBase = CYVIVEX.Service.DTO.V211.HierarchyStartingPointBase;




using CYVIVEX.Kernel;
using CYVIVEX.Content.ACM;
using CYVIVEX.Content;
using CYVIVEX.Data;
using CYVIVEX.Document;
using CYVIVEX.Kernel.Logging;

using com.evrerel.Utilities;

using CYVIVEX.Display;
using System.Xml.XPath;



namespace CYVIVEX.Service
{
    // ################################################################################
    // ################################################################################
    /// <summary>
    /// CYVIVEXContent_V260
    /// </summary>
    // ################################################################################
    // ################################################################################
 
    public class CYVIVEXContent_V260 : CYVIVEXContent_V250
    {

        /// <summary>
        /// The only member this class adds; callers that read the service version receive V0260
        /// while all operations behave as in V250.
        /// </summary>
        protected override ServiceVersions ServiceVersion()
        {
            return CYVIVEX.Service.ServiceVersions.V0260;
        }

    }
}

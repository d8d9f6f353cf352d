using System.ServiceModel.Web;
using System.ServiceModel;

// DTO (Data Transfer Shipments)
using BroadcastEnvelope = CYVIVEX.Service.DTO.BroadcastEnvelope;
using ErrorContainer = CYVIVEX.Service.DTO.ErrorContainer;
using BroadcastErrorCodes = CYVIVEX.Service.DTO.BroadcastErrorCodes;

using BCReference = CYVIVEX.Service.DTO.V210.BCReference;
using BCReferenceList = CYVIVEX.Service.DTO.V210.BCReferenceList;
using BCMetaProperties = CYVIVEX.Service.DTO.V210.BCMetaProperties;
using BCSession = CYVIVEX.Service.DTO.BCSession;
using BCUpdateDiagnostics = CYVIVEX.Service.DTO.V210.BCUpdateDiagnostics;
using BCOpenReferences = CYVIVEX.Service.DTO.V210.BCOpenReferences;
using CyvivexDocumentStreamHeaderNames = CYVIVEX.Service.DTO.CyvivexDocumentStreamHeaderNames;
using BCHierarchyDeltaShipments = CYVIVEX.Service.DTO.V211.BCHierarchyDeltaShipments;
using BCQueryDeltaShipment = CYVIVEX.Service.DTO.V210.BCQueryDeltaShipment;

using BCMenuBarItems = CYVIVEX.Service.DTO.V240.BCMenuBarItems;
using BCMenuBarDeltaItems = CYVIVEX.Service.DTO.V240.BCMenuBarDeltaItems;
using BCApplicationInformation = CYVIVEX.Service.DTO.V240.BCApplicationInformation;
using MenuBarArguments = CYVIVEX.Service.DTO.V240.MenuBarArguments;
using BCReportLaunchConfiguration = CYVIVEX.Service.DTO.V240.BCReportLaunchConfiguration;

using BCSystemDiagnosis = CYVIVEX.Service.DTO.V243.BCSystemDiagnosis;

using BCFilteredOpenReferences = CYVIVEX.Service.DTO.V250.BCFilteredOpenReferences;
using BCFilteredReferenceList = CYVIVEX.Service.DTO.V250.BCFilteredReferenceList;
using BCReferenceQueryableList = CYVIVEX.Service.DTO.V250.BCReferenceQueryableList;
using BCPropertyList = CYVIVEX.Service.DTO.V250.BCPropertyList;

using ImageArguments = CYVIVEX.Service.DTO.V220.ImageArguments;
using OSTypes = CYVIVEX.Service.DTO.V220.OSTypes;
using QueryArguments = CYVIVEX.Service.DTO.V220.QueryArguments;

using HierarchyQueryArguments = CYVIVEX.Service.DTO.V211.HierarchyQueryArguments;
using HierarchyDeltaArguments = CYVIVEX.Service.DTO.V211.HierarchyDeltaArguments;
using HierarchyStartingPoint = CYVIVEX.Service.DTO.V211.HierarchyStartingPoint;
using HierarchyStartingPointBase = CYVIVEX.Service.DTO.V211.HierarchyStartingPointBase;

using ContentStructureData = CYVIVEX.Service.DTO.V202.ContentStructureData;

using BCQueryFormList = CYVIVEX.Service.DTO.V220.BCQueryFormList;

using CyvivexContentWrapper = CYVIVEX.Service.WCFTests.CyvivexContentWrapper;

using CYVIVEX.Kernel;
using CYVIVEX.Content.ACM;
using CYVIVEX.Content;
using CYVIVEX.ContentStructure;
using CYVIVEX.Data;
using CYVIVEX.Content.CMView;
using CYVIVEX.Document;
using CYVIVEX.Checklist;
using CYVIVEX.Kernel.Logging;

using com.evrerel.Utilities;
using com.evrerel.Repository;

using CYVIVEX.Display;
using System.Xml.XPath;

using CYVIVEX.Content.ChangeManager;
using CYVIVEX.SSO;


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
        /// This version only changes the reported version number. All behaviour comes from V250.
        /// </summary>
        protected override ServiceVersions ServiceVersion()
        {
            return CYVIVEX.Service.ServiceVersions.V0260;
        }

    }
}

/*
 * Implements the 2.10, 2.11 and 2.12 content contracts by forwarding every operation to the
 * inherited overload that takes a trailing integer model version. The 2.10 and 2.11 operations
 * pass the fixed version constant of their own contract, so their answers do not depend on any
 * version value the client sends. The 2.12 operations take the version as text from the URI and
 * turn it into a number through ConvertVersion before forwarding. The class keeps no fields of its
 * own; sessions, lookups and content handling all happen in the called overloads.
 */
using System.Collections.Generic;
using System.IO;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel;
using CYVIVEX.Service.DTO.V211;

namespace CYVIVEX.Service
{
    /// <summary>
    /// CYVIVEXContent_V212: the first published content service. It answers the operations of the 2.10 and 2.11
    /// contracts in the model version of the contract that declares them, and the 2.12 operations in the model
    /// version the client names (a missing or unreadable version means the service's own).
    /// </summary>
    public class CYVIVEXContent_V212 : CyvivexServiceImplementation_V211, IUBIKContent_V212
    {
        /// <summary>
        /// Overrides the base's version hook so this class reports itself as 2.12.
        /// </summary>
        protected override ServiceVersions ServiceVersion()
        {
            return ServiceVersions.V212;
        }

        /// <summary>
        /// The model version a client names in the URI; a missing or unreadable one gives the service's own.
        /// </summary>
        protected int ConvertVersion(string version)
        {
            int result;
            // int.TryParse fails on null, empty or non-numeric text such as "abc", and then the
            // service's own GetVersion() is used; "5" gives 5. Surrounding whitespace and a sign
            // are accepted, so " 7 " gives 7 and "-1" is passed on as -1, with no range check
            // here.
            if (!int.TryParse(version, out result))
            {
                result = GetVersion();
            }
            return result;
        }

        /// <summary>
        /// Looks up application and context without reporting a failure.
        /// </summary>
        protected bool GetApplicationAndContext(string appName, string contextName, out ApplicationContext application, out Context context)
        {
            // Delegates to the five-argument overload with null in the last position; the out
            // values come straight from that call.
            return GetApplicationAndContext(appName, contextName, out application, out context, null);
        }

        protected static IObjectUpdateInformation CreateObjectUpdateInfo(CYVIVEXSession session, CyvivexContent content)
        {
            // Forwards unchanged to the static CYVIVEXContent helper, so derived services can call
            // it without naming that class.
            return CYVIVEXContent.CreateObjectUpdateInfo(session, content);
        }

        #region IUBIKContent_V210
        /// <summary>
        /// Each 2.10 operation forwards to the inherited overload of the same name with the 2.10
        /// version fixed; only that trailing argument is added to the contract's parameters.
        /// </summary>
        public BCMetaDefinitions GetMetaDefinitions(string appName, string contextName, string authentication)
        {
            // The session the overload returns is not used; the 2.10 contract answers only the
            // definitions.
            CYVIVEXSession session;
            return GetMetaDefinitions(appName, contextName, authentication, (int)ServiceVersions.V210, out session);
        }

        public BCDataShipment GetContent(string appName, string contextName, string id, string lockContent, string authentication)
        {
            return GetContent(appName, contextName, id, lockContent, authentication, (int)ServiceVersions.V210);
        }

        public BCDataShipments GetInfrastructure(string appName, string contextName, string authentication)
        {
            return GetInfrastructure(appName, contextName, authentication, (int)ServiceVersions.V210);
        }

        public BCDataShipments GetRootObjects(string appName, string contextName, string authentication)
        {
            return GetRootObjects(appName, contextName, authentication, (int)ServiceVersions.V210);
        }

        public BCDataShipments GetNextContentLevel(string appName, string contextName, string ownerID, string authentication)
        {
            return GetNextContentLevel(appName, contextName, ownerID, authentication, (int)ServiceVersions.V210);
        }

        public BCDataShipments GetPreviousContentLevel(string appName, string contextName, string childID, string authentication)
        {
            return GetPreviousContentLevel(appName, contextName, childID, authentication, (int)ServiceVersions.V210);
        }

        public Stream DownloadDocument(string appName, string contextName, string documentId, string authentication)
        {
            return DownloadDocument(appName, contextName, documentId, authentication, (int)ServiceVersions.V210);
        }

        /// <summary>
        /// toCompare and depth are passed on as received; the depth text is not parsed here.
        /// </summary>
        public BCContentDeltaShipments GetContentDeltas(string appName, string contextName, string ownerID, List<TreeItem<CyvivexContent>> toCompare, string depth, string authentication)
        {
            return GetContentDeltas(appName, contextName, ownerID, toCompare, depth, authentication, (int)ServiceVersions.V210);
        }

        public BCContentDeltaShipments GetRootContentDeltas(string appName, string contextName, List<TreeItem<CyvivexContent>> toCompare, string depth, string authentication)
        {
            return GetRootContentDeltas(appName, contextName, toCompare, depth, authentication, (int)ServiceVersions.V210);
        }

        public BCContentDeltaShipments GetInfrastructureContentDeltas(string appName, string contextName, List<TreeItem<CyvivexContent>> toCompare, string depth, string authentication)
        {
            return GetInfrastructureContentDeltas(appName, contextName, toCompare, depth, authentication, (int)ServiceVersions.V210);
        }
        #endregion

        #region IUBIKContent_V211
        /// <summary>
        /// The 2.11 operations pin the 2.11 version in the same way, including the three write
        /// operations below.
        /// </summary>
        public BCHierarchyDeltaShipments GetHierarchyDeltas(string appName, string contextName, HierarchyDeltaArguments args, string authentication)
        {
            return GetHierarchyDeltas(appName, contextName, args, authentication, (int)ServiceVersions.V211);
        }

        public BCDataShipments UpdateContentList(string appName, string contextName, string authentication, CyvivexContent[] dataShipments)
        {
            return UpdateContentList(appName, contextName, authentication, dataShipments, (int)ServiceVersions.V211);
        }

        public BCDataShipment UpdateSingleContent(string appName, string contextName, string authentication, CyvivexContent dataShipment)
        {
            return UpdateSingleContent(appName, contextName, authentication, dataShipment, (int)ServiceVersions.V211);
        }

        public BCDataShipment CreateSingleContent(string appName, string contextName, string ownerID, string authentication, CyvivexContent dataShipment)
        {
            return CreateSingleContent(appName, contextName, ownerID, authentication, dataShipment, (int)ServiceVersions.V211);
        }
        #endregion

        #region IUBIKContent_V212
        /// <summary>
        /// The 2.12 operations are virtual, so a derived service can override them; each runs the
        /// client's version text through ConvertVersion first, so a missing or non-numeric value
        /// falls back to the service's own version instead of failing the call.
        /// </summary>
        public virtual Stream DownloadDocumentV212(string appName, string contextName, string documentId, string authentication, string version)
        {
            return DownloadDocument(appName, contextName, documentId, authentication, ConvertVersion(version));
        }

        public virtual BCMetaDefinitions GetMetaDefinitionsV212(string appName, string contextName, string authentication, string version)
        {
            // As in GetMetaDefinitions, the returned session is discarded.
            CYVIVEXSession session;
            return GetMetaDefinitions(appName, contextName, authentication, ConvertVersion(version), out session);
        }

        public virtual BCHierarchyDeltaShipments GetHierarchyDeltasV212(string appName, string contextName, HierarchyDeltaArguments args, string authentication, string version)
        {
            return GetHierarchyDeltas(appName, contextName, args, authentication, ConvertVersion(version));
        }

        /// <summary>
        /// The version text is converted before the list is forwarded; a null or empty array is
        /// passed on without a check here.
        /// </summary>
        public virtual BCDataShipments UpdateContentListV212(string appName, string contextName, string authentication, CyvivexContent[] dataShipments, string version)
        {
            return UpdateContentList(appName, contextName, authentication, dataShipments, ConvertVersion(version));
        }

        public virtual BCDataShipment UpdateSingleContentV212(string appName, string contextName, string authentication, CyvivexContent dataShipment, string version)
        {
            return UpdateSingleContent(appName, contextName, authentication, dataShipment, ConvertVersion(version));
        }

        public virtual BCDataShipment CreateSingleContentV212(string appName, string contextName, string ownerID, string authentication, CyvivexContent dataShipment, string version)
        {
            return CreateSingleContent(appName, contextName, ownerID, authentication, dataShipment, ConvertVersion(version));
        }
        #endregion
    }
}

namespace CYVIVEX.Service
{
    using System.IO;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    using CYVIVEX.Kernel;
    using CYVIVEX.Kernel.Content;
    using CYVIVEX.Service;
    using CYVIVEX.Service.DTO.V211;

    /// <summary>
    /// Defines the contract for version 2.12.
    /// Adding the URLs of the operations.
    /// </summary>
    [ServiceContract]
    public interface IUBIKContent_V212 : IUBIKContent_V211
    {
        /// <summary>
        /// Download a document based on its URL, this is using streaming for the file and not the regular bindings because of the size.
        /// This is adding the versioning of the models.
        /// </summary>
        /// <param name="appName">the application name</param>
        /// <param name="contextName">name of the context</param>
        /// <param name="documentId">the document id</param>
        /// <param name="authentication">authentication token provided in authenticate</param>
        /// <param name="version">string version of the model form uri based on protocol version</param>
        /// <returns>the file stream for the document</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "DownloadDocumentV212/{appName}/{contextName}/{documentId}/{authentication}/{version}", Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        Stream DownloadDocumentV212(string appName, string contextName, string documentId, string authentication, string version);

        /// <summary>
        /// Return the model meta defintion as String. On the client side just use the class Meta and method save as JSon
        /// to create a local file. This is adding the versioning of the models.
        /// </summary>
        /// <param name="appName">The name of the application.</param>
        /// <param name="contextName">the context name to have the subset of definitions.</param>
        /// <param name="authentication">the session token</param>
        /// <param name="version">the version</param>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetMetaDefinitionsV212/{appName}/{contextName}/{authentication}/{version}", Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        BCMetaDefinitions GetMetaDefinitionsV212(string appName, string contextName, string authentication, string version);

        /// <summary>
        /// Get the delta between the provided hierarchy and the one in teh system using the specified depth
        /// setting. All metaclasses not specified will not bring delta information. This function return the
        /// corresponding children too. This is adding the versioning of the models.
        /// </summary>
        /// <param name="appName">the aplication name</param>
        /// <param name="contextName">name of the context</param>
        /// <param name="args">the hierarchy compare definition</param>
        /// <param name="authentication">authentication token provided in authenticate</param>
        /// <param name="version">string version of the model form uri based on protocol version</param>
        /// <returns>the hierarchy information with delta and children cyvivex model</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetHierarchyDeltasV212/{appName}/{contextName}/{authentication}/{version}", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        BCHierarchyDeltaShipments GetHierarchyDeltasV212(string appName, string contextName, HierarchyDeltaArguments args, string authentication, string version);

        /// <summary>
        /// Allow to update values, knowing which base and workining content are necessary for conflicts resolution and
        /// result reporting. This is adding the versioning of the models.
        /// </summary>
        /// <param name="appName">the application name</param>
        /// <param name="contextName">name of the context</param>
        /// <param name="authentication">authentication token provided in authenticate</param>
        /// <param name="dataShipments">the datashipments to perform the update on</param>
        /// <param name="version">string version of the model form uri based on protocol version</param>
        /// <returns>the result of all the update operations</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "UpdateContentListV212/{appName}/{contextName}/{authentication}/{version}", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        BCDataShipments UpdateContentListV212(string appName, string contextName, string authentication, CyvivexContent[] dataShipments, string version);

        /// <summary>
        /// Alow to updated the selected shipment and return the shipment as known by the server including server side
        /// modification such as timestamps. This is adding the versioning of the models.
        /// </summary>
        /// <param name="appName">the application name</param>
        /// <param name="contextName">name of the context</param>
        /// <param name="authentication">authentication token provided in authenticate</param>
        /// <param name="dataShipment">the datashipment to perform the update on</param>
        /// <param name="version">string version of the model form uri based on protocol version</param>
        /// <returns>the result of all the update operations including server side</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "UpdateSingleContentV212/{appName}/{contextName}/{authentication}/{version}", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        BCDataShipment UpdateSingleContentV212(string appName, string contextName, string authentication, CyvivexContent dataShipment, string version);

        /// <summary>
        /// Create a new content vas regards of a given element. The parent Id is in case we want to implement
        /// some access right management. This is adding the versioning of the models.
        /// </summary>
        /// <param name="appName">the application name</param>
        /// <param name="contextName">name of the context</param>
        /// <param name="ownerID">the owner ID.</param>
        /// <param name="authentication">authentication token provided in authenticate</param>
        /// <param name="dataShipment">the datashipment to perform the update on</param>
        /// <param name="version">string version of the model form uri based on protocol version</param>
        /// <returns>the result of all the update operations</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "CreateSingleContentV212/{appName}/{contextName}/{ownerID}/{authentication}/{version}", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        BCDataShipment CreateSingleContentV212(string appName, string contextName, string ownerID, string authentication, CyvivexContent dataShipment, string version);
    }
}

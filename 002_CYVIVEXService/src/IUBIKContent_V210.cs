namespace CYVIVEX.Service
{
    using System.IO;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    using CYVIVEX.Kernel;
    using CYVIVEX.Kernel.Content;
    
    /// <summary>
    /// Defines the contract for version 210.
    /// Adding the URLs of the operations.
    /// </summary>
    [ServiceContract]
    public interface IUBIKContent_V210
    {
        /// <summary>
        /// Allows to create a session. The session being private and also identified by the caller it used to hold
        /// user specific information. Authentication is the only implmenetation available at the moment.
        /// Several identification could be used the returning token is a key used to identify the session for any
        /// following request. This interface targets the mobile clients and not the browser case. So the session is
        /// manager by the caller (this should be review for the browser case...
        /// </summary>
        /// <returns>The session token.</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "Authenticate", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        string Authenticate();
        
        /// <summary>
        /// Return the model meta defintion as String. On the client side just use the class Meta and method save as JSon
        /// to create a local file.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetMetaDefinitions/{appName}/{contextName}/{authentication}", Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        BCMetaDefinitions GetMetaDefinitions(string appName, string contextName, string authentication);
        
        /// <summary>
        /// Returns data shipment based on the stream token provided.
        /// </summary>
        /// <param name="appName">name of the application</param>
        /// <param name="id">content id</param>
        /// <param name="lockContent">whether to lock the content or not</param>
        /// <param name="authentication">the session token</param>
        /// <returns>single data shipment</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetContent/{appName}/{contextName}/{id}/{lockContent}/{authentication}", Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        BCDataShipment GetContent(string appName, string contextName, string id, string lockContent, string authentication);

        /// <summary>
        /// Gets all infrastructure objects, for instance the areas.
        /// </summary>
        /// <param name="appName">Name of the application.</param>
        /// <param name="contextName">Name of the content context.</param>
        /// <param name="authentication">The session token</param>
        /// <returns>All leaf dataShipments</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetInfrastructure/{appName}/{contextName}/{authentication}", Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        BCDataShipments GetInfrastructure(string appName, string contextName, string authentication);

        /// <summary>
        /// Gets all root objects.
        /// </summary>
        /// <param name="appName">Name of the application.</param>
        /// <param name="contextName">Name of the content context.</param>
        /// <param name="authentication">The session token</param>
        /// <returns>All root dataShipments</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetRootObjects/{appName}/{contextName}/{authentication}", Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        BCDataShipments GetRootObjects(string appName, string contextName, string authentication);
       
        /// <summary>
        /// Gets the meta definition for the children of the owner element.
        /// </summary>
        /// <param name="appName">Name of the application.</param>
        /// <param name="contextName">Name of the content context.</param>
        /// <param name="ownerID">The owner ID.</param>
        /// <param name="authentication">The session token</param>
        /// <returns>the meta definition for the next level</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetNextContentLevelDefinitions/{appName}/{contextName}/{ownerID}/{authentication}", Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        BCContentDefinition GetNextContentLevelDefinitions(string appName, string contextName, string ownerID, string authentication);

        /// <summary>
        /// Gets the children of the owner element.
        /// </summary>
        /// <param name="appName">Name of the application.</param>
        /// <param name="contextName">Name of the content context.</param>
        /// <param name="ownerID">The owner ID.</param>
        /// <param name="authentication">The session token</param>
        /// <returns>the data shipments for the next level</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetNextContentLevel/{appName}/{contextName}/{ownerID}/{authentication}", Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        BCDataShipments GetNextContentLevel(string appName, string contextName, string ownerID, string authentication);

        /// <summary>
        /// Gets the parents of the child element.
        /// </summary>
        /// <param name="appName">Name of the application.</param>
        /// <param name="contextName">Name of the content context.</param>
        /// <param name="childID">The child ID.</param>
        /// <param name="authentication">The session token</param>
        /// <returns>the data shipments for the parent level</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetPreviousContentLevel/{appName}/{contextName}/{childID}/{authentication}", Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        BCDataShipments GetPreviousContentLevel(string appName, string contextName, string childID, string authentication);

        /// <summary>
        /// Allow to update values.
        /// </summary>
        /// <param name="appName">the application name</param>
        /// <param name="contextName">name of the context</param>
        /// <param name="authentication">authentication token provided in authenticate</param>
        /// <param name="dataShipment">the datashipment to perform the update on</param>
        /// <returns>the result of all the update operations</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "UpdateContent/{appName}/{contextName}/{authentication}", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        BCUpdateContentResult UpdateContent(string appName, string contextName, string authentication, CyvivexContent dataShipment);

        /// <summary>
        /// Allow to update values, knowing which base and workining content are necessary for conflicts resolution and
        /// result reporting.
        /// </summary>
        /// <param name="appName">the application name</param>
        /// <param name="contextName">name of the context</param>
        /// <param name="authentication">authentication token provided in authenticate</param>
        /// <param name="dataShipments">the datashipments to perform the update on</param>
        /// <returns>the result of all the update operations</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "UpdateContents/{appName}/{contextName}/{authentication}", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        BCUpdateContentsResult UpdateContents(string appName, string contextName, string authentication, CyvivexContent[] dataShipments);

        /// <summary>
        /// Create a new content vas regards of a given element. The parent Id is in case we want to implement
        /// some access right management.
        /// </summary>
        /// <param name="appName">the application name</param>
        /// <param name="contextName">name of the context</param>
        /// <param name="ownerID">the owner ID.</param>
        /// <param name="authentication">authentication token provided in authenticate</param>
        /// <param name="dataShipment">the datashipment to perform the update on</param>
        /// <returns>the result of all the update operations</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "CreateContent/{appName}/{contextName}/{ownerID}/{authentication}", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        BCCreateContentResult CreateContent(string appName, string contextName, string ownerID, string authentication, CyvivexContent dataShipment);

        /// <summary>
        /// Download a document based on its URL, this is using streaming for the file and not the regular bindings because of the size.
        /// </summary>
        /// <param name="appName">the application name</param>
        /// <param name="contextName">name of the context</param>
        /// <param name="documentId">the document id</param>
        /// <param name="authentication">authentication token provided in authenticate</param>
        /// <returns>the file stream for the document</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "DownloadDocument/{appName}/{contextName}/{documentId}/{authentication}", Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        Stream DownloadDocument(string appName, string contextName, string documentId, string authentication);

        /// <summary>
        /// uploading a file, this is using streaming for the file and not the regular bindings because of the size.
        /// </summary>
        /// <param name="stream">the file stream</param>
        /// <returns>the broadcast envelope with the upload url</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "UploadDocument", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        BroadcastEnvelope UploadDocument(Stream stream);

        /// <summary>
        /// Drops all application memory including singleton instances.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "DestroyAll", Method = "GET")]
        void DestroyAll();

        /// <summary>
        /// Gets all the delta between 2 objects in the CyvivexContent hierarchy. Each level of hierarchy can
        /// be considered optionnal and are based on the metaclass which you specify in TreeItem. All hierarchy
        /// containing a child is not sent, this is creating a deep hierarchy of the objects.
        /// </summary>
        /// <param name="appName">Name of the application.</param>
        /// <param name="contextName">the name of the content context.</param>
        /// <param name="ownerID">The ID of the owner to start the comparison from.</param>
        /// <param name="toCompare">the root element to compare, always a TreeItem since we use our hierarchy mecanism. The root element is not taken into accout only its children</param>
        /// <param name="depth">level of comparison: 0 full comparison,  1 properties comparison, 2 comparison on properties and children</param>
        /// <param name="authentication">the session token</param>
        /// <returns>the delta between the 2</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetContentDeltas/{appName}/{contextName}/{ownerID}/{depth}/{authentication}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, Method = "POST")]
        BCContentDeltaShipments GetContentDeltas(string appName, string contextName, string ownerID, List<TreeItem<CyvivexContent>> toCompare, string depth, string authentication);

        /// <summary>
        /// Gets all the delta between 2 objects in the CyvivexContent hierarchy. Each level of hierarchy can be considered optionnal
        /// and are based on the metaclass which you specify in TreeItem. All hierarchy containing a child is not sent, this is
        /// creating a deep hierarchy of the objects.
        /// </summary>
        /// <param name="appName">Name of the application.</param>
        /// <param name="contextName">the name of the content context.</param>
        /// <param name="toCompare">the root element to compare, always a TreeItem since we use our hierarchy mecanism. The root element is not taken into accout only its children</param>
        /// <param name="depth">level of comparison: 0 full comparison,  1 properties comparison, 2 comparison on properties and children</param>
        /// <param name="authentication">the session token</param>
        /// <returns>the delta between the 2</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetRootContentDeltas/{appName}/{contextName}/{depth}/{authentication}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, Method = "POST")]
        BCContentDeltaShipments GetRootContentDeltas(string appName, string contextName, List<TreeItem<CyvivexContent>> toCompare, string depth, string authentication);

        /// <summary>
        /// Gets all the delta between 2 objects in the CyvivexContent hierarchy. Each level of hierarchy can be considered optionnal
        /// and are based on the metaclass which you specify in TreeItem. All hierarchy containing a child is not sent, this is
        /// creating a deep hierarchy of the objects.
        /// </summary>
        /// <param name="appName">Name of the application.</param>
        /// <param name="contextName">the name of the content context.</param>
        /// <param name="toCompare">the root element to compare, always a TreeItem since we use our hierarchy mecanism. The root element is not taken into accout only its children</param>
        /// <param name="depth">level of comparison: 0 full comparison,  1 properties comparison, 2 comparison on properties and children</param>
        /// <param name="authentication">the session token</param>
        /// <returns>the delta between the 2</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetInfrastructureContentDeltas/{appName}/{contextName}/{depth}/{authentication}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, Method = "POST")]
        BCContentDeltaShipments GetInfrastructureContentDeltas(string appName, string contextName, List<TreeItem<CyvivexContent>> toCompare, string depth, string authentication);
    }
}

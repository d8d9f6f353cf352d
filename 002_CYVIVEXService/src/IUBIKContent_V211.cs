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
    /// Defines the contract for version 2.11.
    /// Adding the URLs of the operations.
    /// </summary>
    [ServiceContract]
    public interface IUBIKContent_V211 : IUBIKContent_V210
    {
        /// <summary>
        /// Get the delta between the provided hierarchy and the one in teh system using the specified depth
        /// setting. All metaclasses not specified will not bring delta information. This function return the
        /// corresponding children too.
        /// </summary>
        /// <param name="appName">the aplication name</param>
        /// <param name="contextName">name of the context</param>
        /// <param name="args">the hierarchy compare definition</param>
        /// <param name="authentication">authentication token provided in authenticate</param>
        /// <returns>the hierarchy information with delta and children cyvivex model</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetHierarchyDeltas/{appName}/{contextName}/{authentication}", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        BCHierarchyDeltaShipments GetHierarchyDeltas(string appName, string contextName, HierarchyDeltaArguments args, string authentication);

        /// <summary>
        /// uploading a file, this is using streaming for the file and not the regular bindings because of the size.
        /// </summary>
        /// <param name="stream">the file stream</param>
        /// <returns>the data shipment of the uploaded file</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "UploadFile", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        BCDataShipment UploadFile(Stream stream);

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
        [WebInvoke(UriTemplate = "UpdateContentList/{appName}/{contextName}/{authentication}", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        BCDataShipments UpdateContentList(string appName, string contextName, string authentication, CyvivexContent[] dataShipments);

        /// <summary>
        /// Alow to updated the selected shipment and return the shipment as known by the server including server side
        /// modification such as timestamps.
        /// </summary>
        /// <param name="appName">the application name</param>
        /// <param name="contextName">name of the context</param>
        /// <param name="authentication">authentication token provided in authenticate</param>
        /// <param name="dataShipment">the datashipment to perform the update on</param>
        /// <returns>the result of all the update operations including server side</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "UpdateSingleContent/{appName}/{contextName}/{authentication}", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        BCDataShipment UpdateSingleContent(string appName, string contextName, string authentication, CyvivexContent dataShipment);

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
        [WebInvoke(UriTemplate = "CreateSingleContent/{appName}/{contextName}/{ownerID}/{authentication}", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        BCDataShipment CreateSingleContent(string appName, string contextName, string ownerID, string authentication, CyvivexContent dataShipment);
    }
}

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
    /// Defines the contract for version 2.13.
    /// Adding the URLs of the operations.
    /// </summary>
    [ServiceContract]
    public interface IUBIKContent_V213 : IUBIKContent_V212, IUBIKContent_V211
    {
        /// <summary>
        /// Download custom images for the corresponding device type, the method used is to have all image in one resource,
        /// allowing only one call. Using the device ID, we will be able to update on second launche and do something only if
        /// the content associated has changed
        /// </summary>
        /// <param name="appName">the name of the application</param>
        /// <param name="contextName">the name of the context in craft case used to differentiate between visits and craft</param>
        /// <param name="authentication">authentication token provided in authenticate</param>
        /// <param name="deviceID">the device ID, this will be checked with the last time a device called so we can identify the need to update on client side</param>
        /// <returns>the stream of the custom images resource</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "DownloadCustomImages/{appName}/{contextName}/{authentication}/{deviceID}", Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        System.IO.Stream DownloadCustomImages(string appName, string contextName, string authentication, string deviceID);
    }
}

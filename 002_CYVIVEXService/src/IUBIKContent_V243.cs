namespace CYVIVEX.Service
{
    using System.IO;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    using CYVIVEX.Kernel;
    using CYVIVEX.Kernel.Content;
    using CYVIVEX.Service;
    using CYVIVEX.Service.DTO.V211;
    using CYVIVEX.Service.DTO.V243;

    /// <summary>
    /// Defines the contract for version 2.43.
    /// Adding the URLs of the operations.
    /// </summary>
    [ServiceContract]
    public interface IUBIKContent_V243 : IUBIKContent_V240, IUBIKContent_V212, IUBIKContent_V211, IUBIKContent_V213
    {
        /// <summary>
        /// Diagnostic method that return a complete diagnosis of the server use to check for setup errors.
        /// </summary>
        /// <param name="authentication">authentication token provided in authenticate</param>
        /// <param name="version">string version of the model form uri based on protocol version</param>
        /// <returns>SystemDiagnosisResult the diagnosis containing all informations.</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "SystemDiagnosis/{authentication}/{version}", Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CYVIVEX.Service.DTO.V243.SystemDiagnosisResult SystemDiagnosis(string authentication, string version);

        /// <summary>
        /// Uploading a document, this is using streaming for the file and not the regular bindings because of the size. Uploading
        /// to a specific path named "diagnostic" allowing to diagnose the file upload and download.
        /// </summary>
        /// <param name="stream">the file stream</param>
        /// <returns>the broadcast envelope with the upload url</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "UploadDocumentDiagnosis", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        BroadcastEnvelope UploadDocumentDiagnosis(Stream stream);

        /// <summary>
        /// Download a document based on its URL, this is using streaming for the file and not the regular bindings because of the size.
        /// Only used by diagnostics to work with  the "diagnostic" directory.
        /// </summary>
        /// <param name="fileExtension">the name of the file to be downlaoded in the diagnostic directory</param>
        /// <param name="authentication">authentication token provided in authenticate</param>
        /// <param name="version">string version of the model form uri based on protocol version</param>
        /// <returns>the file stream for the document</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "DownloadDocumentDiagnosis/{fileExtension}/{authentication}/{version}", Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        Stream DownloadDocumentDiagnosis(string fileExtension, string authentication, string version);

        /// <summary>
        /// Diagnostic method array of the urls described by the diagnosis that can be accessed on the server. This is the same as the ServiceURLDiagnosis in
        /// the diagnosis structure.
        /// </summary>
        /// <param name="authentication">authentication token provided in authenticate</param>
        /// <param name="version">string version of the model form uri based on protocol version</param>
        /// <returns>the informations on the service urls</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "ServiceURLDiagnosis/{authentication}/{version}", Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CYVIVEX.Service.DTO.V243.ServiceURLInformation[] ServiceURLDiagnosis(string authentication, string version);
    }
}

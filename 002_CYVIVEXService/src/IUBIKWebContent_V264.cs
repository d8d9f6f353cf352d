/*
 * Declares a WCF contract that lets web clients create, delete, read and update content, with
 * every operation exposed as an HTTP GET whose arguments come from URL path segments and whose
 * result is returned as JSON. Every route ends with authentication and version segments, so
 * callers send both on each call.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using CYVIVEX.Service.DTO;

namespace CYVIVEX.Service
{
    [ServiceContract]
    public interface IUBIKWebContent_V264
    {

        [OperationContract]
        [WebInvoke(
            Method = "GET",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "WebCreateContent/{app}/{context}/{metaClassUID}/{parentUID}/{authentication}/{version}"
        )]
        Guid WebCreateContent(string app, string context, string metaClassUID, string parentUID, string authentication, string version);

        [OperationContract]
        [WebInvoke(
            Method = "GET",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "WebDeleteContent/{app}/{context}/{uid}/{authentication}/{version}"
        )]
        bool WebDeleteContent(string app, string context, string uid, string authentication, string version);

        [OperationContract]
        [WebInvoke(
            Method = "GET",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "WebGetDisplayValues/{app}/{context}/{uid}/{authentication}/{version}"
        )]
        string[] WebGetDisplayValues(string app, string context, string uid, string authentication, string version);

        /// <summary>
        /// The index is a string because WCF binds UriTemplate path variables only to string
        /// parameters, and a request matches this route only when all seven segments are present.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "WebGetPropertyDisplayValue/{app}/{context}/{uid}/{metaProperty}/{index}/{authentication}/{version}"
        )]
        string WebGetPropertyDisplayValue(string app, string context, string uid, string metaProperty, string index, string authentication, string version);

        /// <summary>
        /// The {vts} segment binds to the VTS parameter because UriTemplate variable names match
        /// case-insensitively. Since value travels in the path, a slash inside it must be
        /// URL-encoded or the nine-segment route will not match.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "WebUpdatePropertyValue/{app}/{context}/{uid}/{metaProperty}/{index}/{value}/{vts}/{authentication}/{version}"
        )]
        bool WebUpdatePropertyValue(string app, string context, string uid, string metaProperty, string index, string value, string VTS, string authentication, string version);

    }
}

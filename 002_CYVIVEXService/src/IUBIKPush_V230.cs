/*
 * Declares a WCF REST contract for push data in which every operation takes a token from the URI
 * path and exchanges JSON. The POST operations read a bare JSON body into their last parameter.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using CYVIVEX.Service.DTO.V223;

namespace CYVIVEX.Service
{
    [ServiceContract]
    public interface IUBIKPush_V230
    {
        /// <summary>
        /// token and knownPushStatus bind by name from path segments as strings. With Bare style,
        /// the whole request body deserializes straight into arguments, with no wrapping object.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetPushData/{token}/{knownPushStatus}", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        PushEnvelope GetPushData(string token, string knownPushStatus, PushDataArguments arguments);

        [OperationContract]
        [WebInvoke(UriTemplate = "GetActivatedPushParameters/{token}", Method = "GET", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        PushParameterInformation GetActivatedPushParameters(string token);

        /// <summary>
        /// The unwrapped JSON body becomes data, and the bool reply is likewise unwrapped.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "AddPushData/{token}", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        bool AddPushData(string token, PushUpdateDefinition data);

        [OperationContract]
        [WebInvoke(UriTemplate = "Reset/{token}", Method = "GET", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        void Reset(string token);

        [OperationContract]
        [WebInvoke(UriTemplate = "DebugInfo/{token}", Method = "GET", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        string DebugInfo(string token);
    }
}

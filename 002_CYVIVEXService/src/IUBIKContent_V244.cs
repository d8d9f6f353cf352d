using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using CYVIVEX.Service.DTO.V244;
using CYVIVEX.Service.DTO.V243;

namespace CYVIVEX.Service
{
    /// <summary>
    /// Extends the 2.43 contract, so every earlier content route stays reachable on the same
    /// endpoint. This version only adds live-value reading and a status check on the live-value
    /// checker.
    /// </summary>
    [ServiceContract]
    public interface IUBIKContent_V244 : IUBIKContent_V243
    {
        /// <summary>
        /// With the bare body style, args is the only parameter not bound from the URI template, so
        /// the request body must be just the JSON array of property keys.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetLiveValues/{appName}/{contextName}/{authentication}/{version}", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        BCLiveValues GetLiveValues(string appName, string contextName, PropertyKey[] args, string authentication, string version);

        /// <summary>
        /// Return the JSON string serverized from the serverside live value checker status to get a diagnosis of the live
        /// value setup, this is cloud style message, moving to web type information.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetLiveValueServerStatus/{token}", Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string GetLiveValueServerStatus(string token);
    }
}

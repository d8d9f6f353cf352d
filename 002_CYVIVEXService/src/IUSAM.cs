/*
 * Defines three versioned WCF REST session contracts, each extending the earlier ones, so a
 * service implementing the newest also serves every older route. V220 covers authentication,
 * session registration, token checks and termination. V223 adds a version query and authentication
 * variants that return a structured result. V250 adds tenant-aware registration. Path segments
 * bind to same-named string parameters, and replies are JSON.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using CYVIVEX.Service.DTO.V220;
using CYVIVEX.Service.DTO.V223;

namespace CYVIVEX.Service
{
    [ServiceContract]
    public interface IUSAM_V220
    {
        [OperationContract]
        [WebInvoke(UriTemplate = "Restart", Method = "GET", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        void Restart();

        [OperationContract]
        [WebInvoke(UriTemplate = "SessionInformation", Method = "GET", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        SessionInformation[] SessionInformation();

        /// <summary>
        /// This POST binds nothing from the route or the body to the method. InternalAuthenticate,
        /// by contrast, takes all five of its values from path segments.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "Authenticate", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        string Authenticate();

        [OperationContract]
        [WebInvoke(UriTemplate = "InternalAuthenticate/{satellite}/{login}/{password}/{appName}/{context}", Method = "GET", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        string InternalAuthenticate(string satellite, string login, string password, string appName, string context);

        /// <summary>
        /// satellite and login come from the path, and with Bare style the request body
        /// deserializes directly into clientInfo.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "RegisterSession/{satellite}/{login}", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        RegisterSessionInformation RegisterSession(string satellite, string login, ClientInformation clientInfo);

        [OperationContract]
        [WebInvoke(UriTemplate = "DeRegisterSession/{sessionID}", Method = "GET", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        bool DeRegisterSession(string sessionID);

        [OperationContract]
        [WebInvoke(UriTemplate = "TokenValidity/{token}", Method = "GET", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        SessionInformation TokenValidity(string token);

        [OperationContract]
        [WebInvoke(UriTemplate = "TerminateSession/{sessionToken}/{authentication}", Method = "GET", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        bool TerminateSession(string sessionToken, string authentication);

        [OperationContract]
        [WebInvoke(UriTemplate = "TerminateAllSession/{authentication}", Method = "GET", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        bool TerminateAllSession(string authentication);
    }

    /// <summary>
    /// Because this contract inherits every V220 operation, an implementing class must supply both
    /// the string-returning Authenticate and Authenticate_V223.
    /// </summary>
    [ServiceContract]
    public interface IUSAM_V223 : IUSAM_V220
    {
        [OperationContract]
        [WebInvoke(UriTemplate = "GetVersion", Method = "GET", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        int GetVersion();

        /// <summary>
        /// Its distinct route lets it coexist with the V220 Authenticate route, since templates
        /// must differ within one contract.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "Authenticate_V223", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        AuthenticationResult Authenticate_V223();

        [OperationContract]
        [WebInvoke(UriTemplate = "InternalAuthenticate_V223/{satellite}/{login}/{password}/{appName}/{context}", Method = "GET", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        AuthenticationResult InternalAuthenticate_V223(string satellite, string login, string password, string appName, string context);
    }

    /// <summary>
    /// Inheriting IUSAM_V220 both directly and through IUSAM_V223 still yields one copy of each
    /// operation. The contract therefore holds all earlier routes plus RegisterSessionV250.
    /// </summary>
    [ServiceContract]
    public interface IUSAM_V250 : IUSAM_V220, IUSAM_V223
    {
        /// <summary>
        /// Path variables bind by name, not position, so the template's
        /// satellite/domain/login/tenantUID order maps onto the differently ordered parameters.
        /// tenantUID arrives as a string, and the bare body fills clientInfo.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "RegisterSessionV250/{satellite}/{domain}/{login}/{tenantUID}", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        RegisterSessionInformation RegisterSessionV250(string satellite, string login, string domain, string tenantUID, ClientInformation clientInfo);
    }
}

/*
 * Wraps one USAM web-service client and turns its replies into this layer's session, token and
 * session-information objects. The constructors build the client once. Every public call first
 * checks that the client exists and swallows exceptions, so failures reach callers only as null or
 * false. Token creation sends credentials as HTTP headers inside an operation-context scope.
 * Session queries copy service DTOs field by field through ConvertToSession and
 * ConvertToSessionInformation. Terminate calls go through only for a session flagged as admin.
 */
using CYVIVEX.Kernel.Content.USAMService;
using System;
using CYVIVEX.Kernel;
using CYVIVEX.Service.DTO.V220;
using CYVIVEX.Service.DTO.V223;
using CYVIVEX.Service.DTO;
using System.Collections.Generic;
using CYVIVEX.Content;
using CyvivexSession = CYVIVEX.Service.DTO.V220.CyvivexSession;
using SessionInformation = CYVIVEX.Service.DTO.V220.SessionInformation;

namespace CYVIVEX.Service
{
    public class USAMInvoker
    {
        #region Constructor
        /// <summary>
        /// Endpoint configuration name used by the single-argument constructor.
        /// </summary>
        public const string WS_ENDPOINT_NAME = "WSHttpBinding_IUSAM";
        public USAMInvoker(string webServiceUrl)
        {
            client = CreateClient(WS_ENDPOINT_NAME,webServiceUrl);
        }
      
        public USAMInvoker(string endPoint, string webServiceUrl )
        {
            client = CreateClient(endPoint, webServiceUrl);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Null when CreateClient failed; each public method tests it first and returns its failure
        /// value instead of throwing.
        /// </summary>
        private USAMClient client;     
        #endregion

        #region Virtual
        public virtual string WebServiceUrl { get; set ; }
        #endregion
     
        #region helper
        /// <summary>
        /// The URL is stored before the client is built, so WebServiceUrl keeps it even when
        /// creation throws. Any exception yields a null client, and the instance then answers every
        /// call with null or false.
        /// </summary>
        private USAMClient CreateClient(string endPoint, string webServiceUrl)
        {
            try
            {
                WebServiceUrl = webServiceUrl;
                USAMClient usamClient = USAMClient_Secure.CreateClient(endPoint, webServiceUrl);
                return usamClient;
            }
            catch(Exception)
            {}
            return null;
        }

        /// <summary>
        /// Null input yields null, which is passed on to the service as is. Versions are sent as
        /// their ToString() text and stay unset when the getter returns null.
        /// </summary>
        private ClientInformation ConvertToWebServiceParam(IClientInformation clientInformation)
        {
            if (clientInformation != null)
            {
                ClientInformation webServiceInfo = new ClientInformation();
                webServiceInfo.ClientName = clientInformation.ClientName;
                if (clientInformation.GetKernelVersion() != null)
                {
                    webServiceInfo.KernelVersion = clientInformation.GetKernelVersion().ToString();
                }
                if (clientInformation.GetCustomizingVersion() != null)
                {
                    webServiceInfo.CustomizingVersion = clientInformation.GetCustomizingVersion().ToString();
                }
                return webServiceInfo;
            }
            return null;
        }
        #endregion

        #region public
        /// <summary>
        /// The returned session carries only UID, satellite ID and login ID from the reply. The
        /// result is null when there is no client, when the reply has no session, or when the call
        /// throws.
        /// </summary>
        public virtual IUBIKSession RegisterSession(
                                    string satellite, 
                                    string login, 
                                    string domain,
                                    string tenantUID,
                                    IClientInformation clientInformation)
        {
            if(client != null)
            {
                try
                {
                    RegisterSessionInformation registerSessionInfo = client.RegisterSessionV250(satellite, login, domain, tenantUID, ConvertToWebServiceParam(clientInformation));
                    if (registerSessionInfo != null && registerSessionInfo.CyvivexSession != null)
                    {  
                        // method is used from within the kernel... i use Session directly (and not TransferModel)
                        CyvivexSession uSession = new CyvivexSession(null);
                        uSession.UID        = registerSessionInfo.CyvivexSession.UID;
                        uSession.SatelliteID = registerSessionInfo.CyvivexSession.SatelliteID;
                        uSession.LoginID    = registerSessionInfo.CyvivexSession.LoginID;

                        return uSession;
                    }
                }
                catch (Exception)
                {};
            }
            return null;
        }

        /// <summary>
        /// The ID travels as its string form; an exception gives false, the same as a refusal by
        /// the service.
        /// </summary>
        public virtual bool DeRegisterSession(Guid sessionID)
        {
            if (client != null)
            {
                try
                {
                    return client.DeRegisterSession(sessionID.ToString());
                }
                catch (Exception)
                {};
            }

            return false;
        }
  
        /// <summary>
        /// Keeps only the token's text from CreateTokenV223 and drops the error code; null when no
        /// token came back.
        /// </summary>
        public virtual string CreateToken(
                                string satelliteName, 
                                string loginName, 
                                string password, 
                                string applicationName,
                                string contextName,
                                GeoInformation geo, 
                                string serviceVersion)
        {
            DTO.V223.AuthenticationResult authResult = CreateTokenV223(satelliteName, loginName, password, applicationName, contextName,geo, serviceVersion);

            if (authResult != null && authResult.Token!=null)
            {
                return authResult.Token.ToString();
            }
             
            return null;
        }

        /// <summary>
        /// Credentials go as HTTP request headers, not as operation arguments.
        /// </summary>
        public virtual DTO.V223.AuthenticationResult CreateTokenV223(
                                string satelliteName,
                                string loginName,
                                string password,
                                string applicationName,
                                string contextName,
                                GeoInformation geo,
                                string serviceVersion)
        {
            CYVIVEX.Kernel.Content.USAMService.AuthenticationResult authResult = null;
            if (client != null)
            {
                try
                {
                    // The scope makes OperationContext.Current refer to this client's channel. The
                    // header property must be added, and Authenticate_V223 called, inside it for
                    // the headers to travel with that call.
                    using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                    {
                        System.ServiceModel.Channels.HttpRequestMessageProperty httpRequestProperty 
                            = new System.ServiceModel.Channels.HttpRequestMessageProperty();
                        httpRequestProperty.Headers.Add("deviceName",     satelliteName);                       
                        httpRequestProperty.Headers.Add("loginName",      loginName);                        
                        httpRequestProperty.Headers.Add("password",       password);                       
                        httpRequestProperty.Headers.Add("serviceVersion", "");                        
                        httpRequestProperty.Headers.Add("appName",        applicationName);                       
                        httpRequestProperty.Headers.Add("contextName",    contextName);
                        System.ServiceModel.OperationContext.Current.OutgoingMessageProperties.Add(System.ServiceModel.Channels.HttpRequestMessageProperty.Name, httpRequestProperty);
                        authResult = client.Authenticate_V223();    

                    }
      
                }
                catch (Exception)
                { };
            }

            // A result is built only when a token came back, so a reply with an error code but no
            // token is returned as null, like a failed call.
            if (authResult != null && authResult.Token != null)
            {
                DTO.V223.AuthenticationResult result = new DTO.V223.AuthenticationResult();
                result.Token = authResult.Token;
                result.ErrorCode = authResult.ErrorCode;
                return result;
            }

            return null;
        }

        /// <summary>
        /// Copies only the identity fields; the argument must be non-null, or the dereference
        /// throws.
        /// </summary>
        private CyvivexSession ConvertToSession(CYVIVEX.Kernel.Content.USAMService.CyvivexSession session)
        {
            CyvivexSession ses = new CyvivexSession(null);
            ses.UID = session.UID;
            ses.LoginID = session.LoginID;
            ses.SatelliteID = session.SatelliteID;
            return ses;
        }

        /// <summary>
        /// Copies field by field; geo data is rebuilt from latitude, longitude and altitude only
        /// when the reply has it. A null Session in the reply throws inside ConvertToSession.
        /// </summary>
        private SessionInformation ConvertToSessionInformation(CYVIVEX.Kernel.Content.USAMService.SessionInformation info)
        {
            SessionInformation sInfo = new SessionInformation();
            sInfo.Session = ConvertToSession(info.Session);
            sInfo.Application = info.Application;
            sInfo.Context = info.Context;
            sInfo.OnlineSince = info.OnlineSince;
            sInfo.LastPing = info.LastPing;
            sInfo.Disconnecting = info.Disconnecting;
            sInfo.ClientKernelVersion = info.ClientKernelVersion;
            sInfo.ClientCustomizingVersion = info.ClientCustomizingVersion;
            sInfo.ClientName = info.ClientName;
            sInfo.TokenValidity = info.TokenValidity;
            if (info.GeoData != null)
            { 
                sInfo.GeoData = new GeoData(new GeoInformation(info.GeoData.Lat, info.GeoData.Lon, info.GeoData.Alt));
            }
            return sInfo;
        }

        /// <summary>
        /// main method to validate available tokens 
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public virtual SessionInformation TokenValidity(string token)
        {
            // Null covers both an unknown token and a failed call; the two are not told apart.
            if(client != null)
            {
                try
                {
                    CYVIVEX.Kernel.Content.USAMService.SessionInformation info = client.TokenValidity(token);
                    if (info != null)
                    {
                        return ConvertToSessionInformation(info);
                    }
                }
                catch (Exception)
                {}
            }

            return null;
        }

        /// <summary>
        /// Needs a non-empty token and a session whose AdminSession flag is true; the admin's UID
        /// is sent as a string alongside the token.
        /// </summary>
        public virtual bool TerminateCyvivexSession(string token, IUBIKSession adminSession)
        {
            if (!String.IsNullOrEmpty(token))
            {
                if (adminSession != null && adminSession.AdminSession == true)
                {
                    if (client != null)
                    {
                        try
                        {
                            return client.TerminateSession(token, adminSession.UID.ToString());
                        }
                        catch (Exception)
                        { }
                    }
                }
            }
            return false;
        }

        public virtual bool TerminateAllCyvivexSession(IUBIKSession adminSession)
        {
            // Same admin-flag check as the single-session termination, without a token.
            if (adminSession != null && adminSession.AdminSession == true)
            {
                if (client != null)
                {
                    try
                    {
                        return client.TerminateAllSession(adminSession.UID.ToString());
                    }
                    catch (Exception)
                    { }
                }
            }
            return false;
        }

        public virtual SessionInformation[] SessionInformation()
        {
            if (client != null)
            {
                try
                {
                    // A null reply gives an empty array, while a missing client or an exception
                    // gives null.
                    CYVIVEX.Kernel.Content.USAMService.SessionInformation[] infos = client.SessionInformation();
                    List<SessionInformation> list = new List<SessionInformation>();
                    if (infos != null)
                    {
                        foreach (CYVIVEX.Kernel.Content.USAMService.SessionInformation info in infos)
                        {
                            // If converting one entry throws (for example one without a Session),
                            // control goes to the catch and the whole call returns null rather
                            // than a partial array.
                            SessionInformation sesInfo = ConvertToSessionInformation(info);
                            if (sesInfo != null)
                            {
                                list.Add(sesInfo);
                            }
                        }
                    }
                    return list.ToArray();
                }
                catch (Exception)
                { }
            }
            return null;
        }
        #endregion
    }
}

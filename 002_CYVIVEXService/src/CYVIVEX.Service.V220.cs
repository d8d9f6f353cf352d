/*
 * Exposes session and authentication operations over WCF web endpoints, all backed by one static
 * CYVIVEXSessionManager that InitializeService creates and DeInitializeService tears down. Clients
 * send device, application, context and credentials in HTTP headers. ExtractHeaderData builds a
 * header-data object through the overridable CreateHeaderDataIntance. The authentication methods
 * pass its fields to GetSessionInformation, which splits domain logins and asks the session
 * manager for a token. Registration, validity checks and termination also go straight to the
 * shared manager, and each returns null, false or an empty array while that manager is absent.
 * DetermineErrorCode turns a session result into the numeric codes that the versioned subclasses
 * report.
 */
namespace CYVIVEX.Service
{
  using System;
  using System.Net;
  using System.Runtime.Serialization.Json;
  using System.ServiceModel;
  using System.ServiceModel.Activation;
  using System.ServiceModel.Web;
  using System.Collections.Generic;
  using System.Configuration;
  using CYVIVEX.Archon;
  using CYVIVEX.Kernel;
  using CYVIVEX.Service.DTO.V220;  
  using SessionInformation = CYVIVEX.Service.DTO.V220.SessionInformation;

  /// <summary>
  /// There is a single service instance and the session manager is static, so every caller works
  /// against the same set of sessions and tokens.
  /// </summary>
  [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
  public class USAM_V220 : CYVIVEXManagementService, IUSAM_V220
  {
    //************************************************************************
    // Constants

    public const string DEVICE_NAME_HEADER = "deviceName";
    /// <summary>
    /// An absent header comes back from the collection as null, so the matching header-data field
    /// stays null.
    /// </summary>
    public const string LOGIN_NAME_HEADER  = "loginName";
    public const string PASSWORD_HEADER    = "password";
    public const string SERVICE_VERSION_HEADER = "serviceVersion";
    public const string APP_HEADER = "appName";
    public const string CONTEXT_HEADER = "contextName";
    public const string OS_HEADER = "os";
    public const string VERSION_CODE_HEADER = "versioncode";
    public const string Model_HEADER = "model";
    public const string MANUFACTURER_HEADER = "manufacturer";

    /// <summary>The service setting holding the licence server's address.</summary>
    public const string ARCHON_SERVER_URL_SETTING = "ArchonServerUrl";

    //************************************************************************
    // Authentication constants

    protected const string DIAGNOSE_SATELLITE = @"test_satellite";
    /// <summary>
    /// These three values only take effect when the environment's DiagnoseLoginEnabled is set.
    /// GetSessionInformation requires satellite, login and password to match them exactly, with
    /// case-sensitive string.Equals.
    /// </summary>
    protected const string DIAGNOSE_LOGIN     = @"test_login";
    protected const string DIAGNOSE_PASSWORD  = @"<diagnose-password>";

    /// <summary>
    /// Static, so it is shared with the static token helpers. Null means it was never initialised
    /// or has been reset, and every operation checks for that.
    /// </summary>
    private static CYVIVEXSessionManager sessionManager = null;

    public USAM_V220() : base ()
    {    
      Initialize();      
    }

    //----------------------------------------------------------------------------
    protected override bool InitializeService()
    {		
      // Only the first initialisation builds the manager; later calls keep the existing one along
      // with its open sessions.
      if(sessionManager == null)
      {
        // The device, user and token restriction flags are fixed at construction. The token
        // validity duration is assigned right after, before any token can be issued.
        sessionManager = new CYVIVEXSessionManager(Environment, Environment.DeviceRestrictive, Environment.UserRestrictive, Environment.TokenRestrictive);
        if(sessionManager != null)
        {
          sessionManager.TokenValidityPeriode = Environment.TokenValidityDuration;
        }
        else
        {
          CYVIVEXKernel.LogDebugOutput(System.Reflection.MethodBase.GetCurrentMethod(), EventID.INJECTION_Error, "Initialize - ERROR: Sessionmanager instance failed.");
        }
      } 

      // Initialisation reports failure only when no manager is available.
      return sessionManager != null;
    }

             
    //----------------------------------------------------------------------------
    protected override void DeInitializeService()
    {
      base.DeInitializeService();

      // Runs after the base de-initialisation; dropping all open sessions here means the next
      // InitializeService starts with a fresh manager.
      ResetSessionManager();      
    }

    //----------------------------------------------------------------------------
    internal CYVIVEXSessionManager SessionManager
    {
      get { return sessionManager; }
    }

    /// <summary>
    /// Virtual; this class reports Unknown, and a subclass can override it to name its own version.
    /// </summary>
    protected virtual ServiceVersions ServiceVersion()
    {
      return ServiceVersions.Unknown;
    }

    /// <summary>
    /// The processor for a login from the request's headers (login name and password).
    /// </summary>
    internal virtual AuthenticationProcessor CreateAuthenticationProcessor(out DTO.V223.AuthenticationErrorCode errorCode)
    {
      CYVIVEX.Service.AuthenticationWebHeaderData data;
      // A processor is created only when the request headers yield credentials data. It receives
      // this service and a licence client, which may be null.
      if(CYVIVEX.Service.AuthenticationWebHeaderData.TryInitializeInstance(WebOperationContext.Current.IncomingRequest.Headers, out data))
      {
        errorCode = DTO.V223.AuthenticationErrorCode.AUTHENTICATION_SUCCESSFUL;
        return new WebAuthenticationProcessor(this, data) { ArchonHandler = CreateArchonHandler() };
      }
      // Without usable headers the caller gets MissingCredentials and no processor.
      errorCode = DTO.V223.AuthenticationErrorCode.MissingCredentials;
      return null;
    }

    /// <summary>
    /// The licence client of the authentication processors: the licence server at the service's ArchonServerUrl
    /// setting, asked with the environment's ArchonKey system setting; null without an address or environment.
    /// </summary>
    internal ArchonHandler CreateArchonHandler()
    {
      string url = ConfigurationManager.AppSettings[ARCHON_SERVER_URL_SETTING];
      if(string.IsNullOrEmpty(url) || Environment == null)
      {
        return null;
      }
      string key;
      // The key is passed on whether or not the setting lookup succeeds.
      Environment.TryGetSystemSetting(SystemSettings.ArchonKey, out key);
      return new ArchonHandler(url, key);
    }

    //----------------------------------------------------------------------------
    internal virtual void ResetSessionManager()
    {
      if(sessionManager != null)
      {
        // Sessions are cancelled before the reference is dropped, and the inherited ID is reset to
        // Guid.Empty together with the manager.
        sessionManager.CancelAllOpenSessions();
        sessionManager = null;
        ID = Guid.Empty;
      }
    }

    

    //************************************************************************
    // Authentication

    protected class BaseAuthenticationWebHeaderData
    {
      /// <summary>
      /// FillBaseAuthenticationData fills this client description from the headers. A missing os
      /// header gives OSTypes.Unknown, and a missing or non-numeric version leaves ServiceVersion
      /// at 0.
      /// </summary>
      public string DeviceName;
      public string Application;
      public string Context;
      public int ServiceVersion;
      public OSTypes osType;
      public string osVersionCode;
      public string Model;
      public string Manufacturer;
    }

    protected class AuthenticationWebHeaderData : BaseAuthenticationWebHeaderData
    {      
      /// <summary>
      /// Only the credentials variant has these fields; ExtractHeaderData copies them from the
      /// loginName and password headers.
      /// </summary>
      public string LoginName;
      public string Password;
    }    

    protected virtual BaseAuthenticationWebHeaderData ExtractHeaderData(WebHeaderCollection headers)
    {
      // The virtual factory decides the subclass, so a derived service can supply other
      // header-data types. Login name and password are copied only into the credentials type.
      var data = CreateHeaderDataIntance(headers);
      if(data != null)
      {
        FillBaseAuthenticationData(data, headers);
        if(data is AuthenticationWebHeaderData)
        {
          ((AuthenticationWebHeaderData)data).LoginName = headers[LOGIN_NAME_HEADER];
          ((AuthenticationWebHeaderData)data).Password = headers[PASSWORD_HEADER];
        }
      }

      return data;
    }

    protected void FillBaseAuthenticationData(BaseAuthenticationWebHeaderData result, WebHeaderCollection headers)
    {
      // With a null target or a null header collection, nothing is filled.
      if((result != null) && (headers != null))
      {
        result.DeviceName = headers[DEVICE_NAME_HEADER];
        result.Application = headers[APP_HEADER];
        result.Context = headers[CONTEXT_HEADER];
        result.Model = headers[Model_HEADER];
        result.osVersionCode = headers[VERSION_CODE_HEADER];
        result.Manufacturer = headers[MANUFACTURER_HEADER];
        result.osType = ConvertToOSType(headers[OS_HEADER]);
        var service = headers[SERVICE_VERSION_HEADER];
        if(string.IsNullOrEmpty(service) == false)
        {
          int version;
          // The version is set only when the header parses as an integer. For example, "260" gives
          // 260, while "2.6" fails TryParse and leaves the field unchanged.
          if(int.TryParse(service, out version))
          {
            result.ServiceVersion = version;
          }
        }
      }
    }
    
    private OSTypes ConvertToOSType(string info)
    {
      if(string.IsNullOrEmpty(info) == false)
      {
        // Matching is case-insensitive through ToLower, and each OS accepts names as well as a
        // digit. For example, "WIN" becomes "win" and maps to Windows, "x_ios" maps to plain iOS,
        // and "7" falls through to Unknown.
        switch(info.ToLower())
        {
          case "android":
          case "droid":
          case "and":
          case "1":
            return OSTypes.Android;
          case "windows":
          case "winx":
          case "win":
          case "2":
            return OSTypes.Windows;
          case "web":
          case "3":
            return OSTypes.Web;
          case "ios":
          case "x_ios":
          case "4":
            return OSTypes.iOS;
          case "x_and":
          case "x_droid":
          case "x_android":
          case "5":
            return OSTypes.X_Android;
          case "x_win":
          case "x_windows":
          case "6":
            return OSTypes.X_Windows;
        }
      }
      
      return OSTypes.Unknown;
    }

    protected virtual BaseAuthenticationWebHeaderData CreateHeaderDataIntance(WebHeaderCollection headers)
    {
      // The default is the credentials type; USAM_V260 overrides this to return its team type when
      // a team header is present.
      return new AuthenticationWebHeaderData();
    }

    //----------------------------------------------------------------------------
    /// <summary>
    /// new authentication method with header information
    /// input will be evaluate via the header.
    /// </summary>
    public virtual string Authenticate()
    {    
      try
      {
        // If the header data is not the credentials type, for example the team data USAM_V260
        // builds, the cast gives null and no token is returned.
        var info = ExtractHeaderData(WebOperationContext.Current.IncomingRequest.Headers) as AuthenticationWebHeaderData;
        if(info != null)
        {
          return GetAuthenticationToken(info.DeviceName, info.LoginName, info.Password, info.Application, info.Context);       
        } 
      } 
      catch(Exception ex)
      {
        // Any exception during extraction or token creation is logged and turned into a null
        // result.
        CYVIVEXKernel.LogException(EventID.INTERFACE_Authentication, null, ex);
      }

      return null;
    }
    
    //----------------------------------------------------------------------------
    public virtual string InternalAuthenticate(string satellite, string login, string password, string appName, string context)
    {
      // Follows the same token path as Authenticate, but takes the values as arguments instead of
      // reading headers.
      return GetAuthenticationToken(satellite, login, password, appName, context);
    }

    //----------------------------------------------------------------------------
    internal static string GetAuthenticationToken(string satellite, string login, string password, string appName, string context)
    {
      var info = GetSessionInformation(satellite, login, password, appName, context);
      // A failed login and a missing manager both give null here. InternalAuthenticate_V223 calls
      // GetSessionInformation directly to get the error codes.
      if((info != null) && info.OK == true)
      {
        return info.Token.ToString();
      }

      return null;
    }

    internal static CreateSessionInformation GetSessionInformation(string satellite, string login, string password, string appName, string context)
    {
      // The diagnose flag is true only when the environment enables diagnose logins and satellite,
      // login and password all equal the diagnose constants. It is then passed on to CreateToken.
      var diagnose = (CYVIVEXManagementService.m_environment.DiagnoseLoginEnabled == true) && (login.Equals(DIAGNOSE_LOGIN) && satellite.Equals(DIAGNOSE_SATELLITE)) && password.Equals(DIAGNOSE_PASSWORD);

      if(sessionManager != null)
      {
        // split login name
        string userName, domain;
        // When the login cannot be split, the whole string becomes the user name and no domain is
        // passed.
        if(DomainLogin.DeAssembleLoginNames(login, out userName, out domain) == false)
        {
          userName = login;
          domain = null;
        }

        var info = sessionManager.CreateToken(satellite, userName, domain, password, appName, context, null, diagnose);
        if(info == null)
        {
          CYVIVEXKernel.LogDebugOutput(System.Reflection.MethodBase.GetCurrentMethod(), EventID.INTERFACE_Error, "GetAuthenticationToken - ERROR: info == null");
        }
        else
        {
          // Failed results are logged but still returned, so DetermineErrorCode can derive a
          // specific code from their flags.
          if(info.OK == false)
          {
            var message = String.Format("GetAuthenticationToken - ERROR: info.ok == false, satelliteok = {0}, satelliteactive = {2}, loginok = {1}, PasswordProtectionFailed = {3}",
              info.SatelliteOK, info.LoginOK, info.SatelliteBlocked, info.PasswordProtectionFailed);
            CYVIVEXKernel.LogDebugOutput(System.Reflection.MethodBase.GetCurrentMethod(), EventID.INTERFACE_AuthenticationFailed, message);
          }
          return info;
        }
      }
      else
      {
        CYVIVEXKernel.LogDebugOutput(System.Reflection.MethodBase.GetCurrentMethod(), EventID.INTERFACE_NoSessionManager, "GetAuthenticationToken - ERROR: => sessionManager == null !!!!");
      }

      // Null comes back when there is no manager or CreateToken produced nothing.
      return null;
    }
    
    internal static CreateSessionInformation GetTeamSessionInformation(string satellite, List<DTO.V260.CredentialInformation> team, string appName, string context, Guid? oldToken)
    {
      if((sessionManager != null) && (team != null))
      {
        // Each member whose name splits into user and domain is rewritten in place, so the
        // caller's list carries the split names afterwards. Names that cannot be split stay as
        // they are.
        foreach(var user in team)
        {
          string userName, domain;
          if(DomainLogin.DeAssembleLoginNames(user.UserName, out userName, out domain))
          {
            user.UserName = userName;
            user.DomainName = domain;
          }    
        }
        CreateSessionInformation info = null;
        // Renewal is tried first when an old token is given. Whenever the refresh returns null, a
        // new team token is created instead.
        if(oldToken.HasValue)
        {
          info = sessionManager.RefreshTeamToken(oldToken.Value, satellite, team);          
        }
        if(info==null)
        {
          info = sessionManager.CreateTeamToken(satellite, team, appName, context, null);
        }
        if(info == null)
        {
          CYVIVEXKernel.LogDebugOutput(System.Reflection.MethodBase.GetCurrentMethod(), EventID.INTERFACE_Error, "GetAuthenticationToken - ERROR: info == null");
        }
        else
        {
          if(info.OK == false)
          {
            var message = String.Format("GetAuthenticationToken - ERROR: info.ok == false, satelliteok = {0}, satelliteactive = {2}, loginok = {1}, PasswordProtectionFailed = {3}",
              info.SatelliteOK, info.LoginOK, info.SatelliteBlocked, info.PasswordProtectionFailed);
            CYVIVEXKernel.LogDebugOutput(System.Reflection.MethodBase.GetCurrentMethod(), EventID.INTERFACE_AuthenticationFailed, message);
          }
          return info;
        }
      }
      else
      {
        // This branch is also reached when team is null.
        CYVIVEXKernel.LogDebugOutput(System.Reflection.MethodBase.GetCurrentMethod(), EventID.INTERFACE_NoSessionManager, "GetAuthenticationToken - ERROR: => sessionManager == null !!!!");
      }

      return null;
    }

    //************************************************************************
    // Login

    //----------------------------------------------------------------------------
    public RegisterSessionInformation RegisterSession(string satellite, string login, ClientInformation clientInfo)
    {
      // Registers without domain or tenant; RegisterSessionV250 passes both.
      return InternalRegisterSession(satellite, login, null, null, clientInfo);
    }

    protected virtual RegisterSessionInformation InternalRegisterSession(string satellite, string login, string domain, CYVIVEX.Kernel.Tenant tenant, ClientInformation clientInfo)
    {
      if(sessionManager != null)
      {
        var info = sessionManager.CreateCyvivexSession(satellite, login, domain, tenant, clientInfo);
        if(info != null)
        {  
          // Success needs both the OK flag and a session. Anything else yields a registration
          // without a session, carrying the code from DetermineErrorCode.
          if((info.OK == true) && (info.Session != null))
          {
            return new RegisterSessionInformation(info.Session);
          }
          else
          {
            var result = new RegisterSessionInformation(null);
            result.ErrorCode = DetermineErrorCode(info);
            return result;
          }
        }
      }

      // Null when there is no manager or the manager returned no information at all.
      return null;
    }

    //----------------------------------------------------------------------------
    public virtual bool DeRegisterSession(string sessionID)
    {
      if(sessionManager != null)
      {
        Guid id;
        // A session ID that is not a GUID returns false without contacting the manager.
        if(Guid.TryParse(sessionID, out id))
        {
          return sessionManager.CloseCyvivexSession(id);
        }
      }

      return false;
    }
    
    //----------------------------------------------------------------------------
    public virtual SessionInformation TokenValidity(string token)
    {
      return GetTokenValidity(token);      
    }
    
    internal static SessionInformation GetTokenValidity(string token)
    {
      if(sessionManager != null)
      {
        Guid sessionToken;      
        // Gives null for a token that is not a GUID or for which VerifyTokenValidity returns null.
        if(Guid.TryParse(token, out sessionToken))
        {
          var info = sessionManager.VerifyTokenValidity(sessionToken);
          if(info != null)
          {
            return new SessionInformation(info);
          }
        }
      }

      return null;
    }

    //----------------------------------------------------------------------------
    public virtual SessionInformation[] SessionInformation()
    {     
      // Without a manager the result is an empty array, not null.
      var result = new List<SessionInformation>();

      if(sessionManager != null)
      {      
        var infos = sessionManager.SessionInformation();
       
        foreach(var info in infos)
        {
          var si = new SessionInformation(info);
          if(si != null)
          {
            result.Add(si);
          }
        }      
      }

      return result.ToArray();    
    }

    //----------------------------------------------------------------------------
    public virtual bool TerminateSession(string sessionToken, string authentication)
    {
      if(sessionManager != null)
      {
        Guid token;      
        if(Guid.TryParse(sessionToken, out token))
        {
          // The authentication token must belong to a session flagged AdminSession. For example, a
          // valid but non-admin token makes the call return false without touching the target
          // session.
          if(string.IsNullOrEmpty(sessionToken) == false && string.IsNullOrEmpty(authentication) == false)
          {
            // test authenticator token
            var info = GetTokenValidity(authentication);
            if((info != null) && info.Session.AdminSession == true)
            {
              return sessionManager.ForceDisconnectionOfSession(token);
            }
          }
        }
      }
      return false;
    }

    //----------------------------------------------------------------------------
    public virtual bool TerminateAllSession(string authentication)
    {
      if(sessionManager != null)
      {        
        if(string.IsNullOrEmpty(authentication) == false)
        {
          // test authenticator token
          var info = GetTokenValidity(authentication);
          // Uses the same admin check as TerminateSession, but disconnects every session.
          if((info != null) && info.Session.AdminSession == true)
          {
            return sessionManager.ForceDisconnectionOfAllSessions();
          }
        }        
      }

      return false;
    }

    #region Authentication errors
    /// <summary>
    /// errors:
    ///  0 = OK
    /// 1 = login is wrong
    /// 2 = password protection failed
    /// 3  = satellite is wrong
    /// 4  = satellite is blocked
    /// 7  = wrong internal login state (Cyvivex can't evaluate this authentication information, (management service error)
    /// -99= result code is hidden
    /// No session information at all is an internal error.
    /// </summary>
    protected internal virtual int DetermineErrorCode(CreateSessionInformation info)
    {
      // This check runs first, so a null result is an internal error even when codes are hidden.
      if(info == null)
      {
        return (int)ServiceDataErrorCode.Authentication_ERROR_InternalError;
      }
      // When hiding is on, every non-null result, successful or not, gives the hidden code.
      if(HideAuthenticationErrorCode == false)
      {
        // Satellite faults take precedence over login faults; a blocked satellite combined with a
        // wrong login returns SatelliteBlocked. Only when satellite and login are both fine does
        // InternalError decide between the internal-error code and OK.
        if(info.SatelliteOK == false)
        {
          if(info.SatelliteBlocked == true)
          {
            return (int)ServiceDataErrorCode.Authentication_ERROR_SatelliteBlocked;
          }
          else
          {
            return (int)ServiceDataErrorCode.Authentication_ERROR_SatelliteNotFound;
          }
        }
        //***************************
        else if(info.LoginOK == false)
        {
          if(info.PasswordProtectionFailed == true)
          {
            return (int)ServiceDataErrorCode.Authentication_ERROR_PasswordProtectionFailed;
          }
          else
          {
            return (int)ServiceDataErrorCode.Authentication_ERROR_LoginNotFound;
          }
        }
        else if(info.InternalError)
        {
          return (int)ServiceDataErrorCode.Authentication_ERROR_InternalError;
        }
        //***************************
        return (int)ServiceDataErrorCode.Authentication_OK;
      }
      else
      {
        return (int)ServiceDataErrorCode.Authentication_HiddenResultCode;
      }
    }

    protected virtual bool HideAuthenticationErrorCode
    {
      get
      {
        // Without an environment, error codes are shown.
        if(Environment != null)
        {
          return Environment.HideAuthenticationInfo;
        }

        return false;
      }
    }
        #endregion
    }
}

/*
 * Adds a versioned authentication call that returns a token together with a numeric error code,
 * instead of a bare token. Authenticate_V223 reads the request headers through the inherited
 * ExtractHeaderData and hands them to AuthenticateLogin, while InternalAuthenticate_V223 takes the
 * same values as arguments. Both obtain session information, set the token only on success and
 * derive ErrorCode through DetermineErrorCode.
 */
namespace CYVIVEX.Service
{
  using System.Runtime.Serialization.Json;

  using System.ServiceModel;
  using System.ServiceModel.Activation;
  using System.ServiceModel.Web;
  using CYVIVEX.Kernel;

  using CYVIVEX.Service.DTO.V223;  
  using CYVIVEX.Service.Tool;


  public class USAM_V223 : USAM_V220, IUSAM_V223
  {
    private const int VERSION = 223;



    public USAM_V223() : base ()
    {    
    }

    public virtual int GetVersion()
    {
      return VERSION;
    }

    public virtual AuthenticationResult Authenticate_V223()
    {
      var result = new AuthenticationResult();

      var info = ExtractHeaderData(WebOperationContext.Current.IncomingRequest.Headers);
      // Header data of any other type gets the unknown-authentication-type code and no token.
      if((info != null) && (info is AuthenticationWebHeaderData))
      {
        AuthenticateLogin(result, info as AuthenticationWebHeaderData);
      }
      else
      {
        result.ErrorCode = (int)ServiceDataErrorCode.Authentication_HEADER_UnkownAuthenticationType;
      }
      
      return result;
    }

    protected void AuthenticateLogin(AuthenticationResult result, AuthenticationWebHeaderData data)
    {
      if(data != null && result != null)
      {
        var info = GetSessionInformation(data.DeviceName, data.LoginName, data.Password, data.Application, data.Context);
        if((info != null) && info.OK == true)
        {
          result.Token = info.Token.ToString();

          // Client OS, version code, model and manufacturer are attached only when the session
          // implements IUBIKSession_262.
          if(info.Session is IUBIKSession_262)
          {
            ((IUBIKSession_262)info.Session).SetAdditionalInformation(data.osType, data.osVersionCode, data.Model, data.Manufacturer);
          }
        }

        // ErrorCode is set even after success. With hidden error codes it holds the hidden code
        // while Token is still filled, and the error log branch runs.
        result.ErrorCode = DetermineErrorCode(info);
        if(result.ErrorCode == (int)ServiceDataErrorCode.Authentication_OK)
        {
          CYVIVEXKernel.LogDebugOutput(System.Reflection.MethodBase.GetCurrentMethod(), EventID.INTERFACE_AuthenticationOK, "Authenticate_V223: OK");
        }
        else
        {                      
          CYVIVEXKernel.LogDebugOutput(System.Reflection.MethodBase.GetCurrentMethod(), EventID.INTERFACE_AuthenticationError, "Authenticate_V223 - ERROR: ErrorCode=" + result.ErrorCode);
        }        
      }
    }

    public AuthenticationResult InternalAuthenticate_V223(string satellite, string login, string password, string appName, string context)
    {
      var result = new AuthenticationResult();
      
      var info = GetSessionInformation(satellite, login, password, appName, context);      
      if((info != null) && info.OK == true)
      {
        result.Token = info.Token.ToString();
      }
      
      result.ErrorCode = DetermineErrorCode(info);
      if(result.ErrorCode == (int)ServiceDataErrorCode.Authentication_OK)
      {
        CYVIVEXKernel.LogDebugOutput(System.Reflection.MethodBase.GetCurrentMethod(), EventID.INTERFACE_InternalAuthenticationOK, "InternalAuthenticate_V223: OK");
      }
      else
      {                      
        CYVIVEXKernel.LogDebugOutput(System.Reflection.MethodBase.GetCurrentMethod(), EventID.INTERFACE_InternalAuthenticationError, "InternalAuthenticate_V223 - ERROR: ErrorCode=" + result.ErrorCode);
      }
      return result;
    }
  }
}

/*
 * Adds team logins. When the request carries a team header, the header data becomes a
 * TeamAuthenticationWebHeaderData holding a JSON-deserialised credential list and an optional old
 * token to renew. The overridden Authenticate_V223 creates a result object matched to the header's
 * service version. It then routes team data to AuthenticateTeam and credentials data to the
 * inherited AuthenticateLogin. AuthenticateTeam obtains session information through
 * GetTeamSessionInformation and, for V260 result objects, passes on any extra error text.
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
  using CYVIVEX.Kernel;
  using CYVIVEX.Data;

  using CYVIVEX.Service.DTO.V220;  
  using CYVIVEX.Service.Tool;
  using DataFactory = CYVIVEX.Service.Tool.DataFactory;
  using CYVIVEX.Injection;
  using CYVIVEX.Cloud;

  public class USAM_V260 : USAM_V250
  {
    private const int VERSION = 260;

    public static string TEAM_HEADER = @"team";
    public static string RENEW_TOKEN_HEADER = @"oldToken";

    public static WebHeaderCollection testHeaders = new WebHeaderCollection();


    public USAM_V260() : base ()
    {    
    }

    public override int GetVersion()
    {
      return VERSION;
    }

    protected class TeamAuthenticationWebHeaderData : BaseAuthenticationWebHeaderData
    {
      public List<DTO.V260.CredentialInformation> Team { get; set; }
      public Guid? OldToken { get; set; }
    }

    public override DTO.V223.AuthenticationResult Authenticate_V223()
    {
      DTO.V223.AuthenticationResult result = null;

      var info = ExtractHeaderData(WebOperationContext.Current.IncomingRequest.Headers);
      if(info != null)
      {
        // The result object is chosen from the serviceVersion header value; without header data
        // the method returns null.
        result = DataFactory.CreateAuthenticationResult(DataEvaluator.ConvertToServiceVersion(info.ServiceVersion));
        if(info is TeamAuthenticationWebHeaderData)
        {
          AuthenticateTeam(result, ((TeamAuthenticationWebHeaderData)info));
        }
        else if(info is AuthenticationWebHeaderData)
        {
          AuthenticateLogin(result, info as AuthenticationWebHeaderData);
        }
        else
        {
          result.ErrorCode = (int)ServiceDataErrorCode.Authentication_HEADER_UnkownAuthenticationType;
        }
      }
      return result;
    }

    protected void AuthenticateTeam(DTO.V223.AuthenticationResult result, TeamAuthenticationWebHeaderData data)
    {
      if(data != null && result != null)
      {
        // A team list that could not be deserialised arrives as null. GetTeamSessionInformation
        // then returns null, which DetermineErrorCode maps to the internal-error code.
        var info = GetTeamSessionInformation(data.DeviceName, data.Team, data.Application, data.Context, data.OldToken);
        if((info != null) && info.OK == true)
        {
          result.Token = info.Token.ToString();
        }
               
        result.ErrorCode = DetermineErrorCode(info);
        // The extra text is attached only to the V260 result type, so any other result type
        // carries the code alone.
        if(info != null && result is DTO.V260.AuthenticationResult && string.IsNullOrEmpty(info.AdditionalErrorText)==false)
        {
          ((DTO.V260.AuthenticationResult)result).ErrorInformation = info.AdditionalErrorText;
        }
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

    protected override BaseAuthenticationWebHeaderData ExtractHeaderData(WebHeaderCollection headers)
    {      
      var info = base.ExtractHeaderData(headers);
      if(info is TeamAuthenticationWebHeaderData)
      {
        FillBaseAuthenticationData(info, headers);
        // An oldToken header that is not a GUID leaves OldToken null, so a new team token is
        // created instead of a refresh.
        var oldToken = headers[RENEW_TOKEN_HEADER];
        if(string.IsNullOrEmpty(oldToken) == false)
        {
          Guid id;
          if(Guid.TryParse(oldToken, out id))
          {
            ((TeamAuthenticationWebHeaderData)info).OldToken = id;
          }
        }
        var team = headers[TEAM_HEADER];
        if(string.IsNullOrEmpty(team) == false)
        {
          try
          {
            // A team header that cannot be deserialised leaves Team null, while the data object
            // remains the team type.
            var list = CYVIVEXSerializer.DeSerializeObject<List<DTO.V260.CredentialInformation>>(team);
            if(list != null)
            {
              ((TeamAuthenticationWebHeaderData)info).Team = list;
            }
          }
          catch(Exception)
          {
          }
        }
        return info;
      }
      else
      {
        return info;
      }
    }

    protected override BaseAuthenticationWebHeaderData CreateHeaderDataIntance(WebHeaderCollection headers)
    {
      // A non-empty team header alone selects the team type, so the loginName and password headers
      // are then not read.
      var team = headers[TEAM_HEADER];
      if(string.IsNullOrEmpty(team) == false)
      {
        return new TeamAuthenticationWebHeaderData();
      };

      return base.CreateHeaderDataIntance(headers);
    }
  }
}

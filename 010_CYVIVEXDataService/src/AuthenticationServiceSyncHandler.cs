/*
 * Authenticates a client against a USAM SOAP service and keeps the token it issues. Initialize
 * builds the endpoint URL and the binding choice from settings, and drops any cached client.
 * Authenticate stores its arguments, creates a secure or non-secure client on first use, and
 * blocks on an event-based call whose HTTP headers carry device data, app, context, the previous
 * token and either one login pair or a serialized credential list. A successful reply updates the
 * token, which is static and so shared by every instance, and RenewToken replays the last stored
 * arguments. Initialize must run before the first Authenticate, because creating the client reads
 * its settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using CYVIVEX.DataService.USAMServiceReference;
using CYVIVEX.Kernel;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Classes.Utils;
using CYVIVEX.Library.Enum;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.DataService
{
	public class AuthenticationServiceSyncHandler : ServiceSyncHandlerBase, IAuthenticationServiceSyncHandler
	{
		/// <summary>
		/// Last outcome, starting as Fail until an authentication attempt replaces it.
		/// </summary>
		private LoginResult m_authenticationStatus = new LoginResult { Type = LoginResultType.Fail };
		/// <summary>
		/// Static, so the token is shared across all instances rather than held per handler.
		/// </summary>
		private static string m_token;

		private ClientInfo ClientInfo { get; set; }
		private bool IsTeam { get; set; }
		private IList<CredentialInformation> Credentials { get; set; }
		private string Application { get; set; }
		private string Context { get; set; }
		private int AuthPortNumber { get; set; }
		private string AuthProtocol { get; set; }
		private string AuthServerName { get; set; }
		private string CYVIVEXAuthContentService { get; set; }
		private USAMClient m_usamClient;
		private USAMClient.EndpointConfiguration EndpointConfig { get; set; }
		private string EndPointURL { get; set; }


		public AuthenticationServiceSyncHandler()
		{
			// Clears the shared token, so constructing any new handler also discards a token
			// obtained by another instance.
			m_token = null;

			// Initializes the sync handler.
			TaskUtils.RunSync(InitAsync);
		}
		/// <summary>
		///     Called by the constructor to initialize the sync handler.
		/// </summary>
		/// <returns></returns>
		public virtual async Task InitAsync()
		{
			await Task.Delay(1);
		}

		/// <summary>
		/// Builds the client once and reuses it until Initialize resets m_usamClient to null.
		/// </summary>
		private void InitUSAMClient()
		{
			if (m_usamClient == null)
			{

				// Either a non-secure protocol setting or a non-secure URL prefix is enough to
				// pick the non-secure client.
				if (AuthProtocol.ToLower() == NONSECURE_PROTOCOL || EndPointURL.ToLower().StartsWith(NONSECURE_URLPREFIX))
				{
					m_usamClient = new USAMClient_NonSecure(EndpointConfig);
				}
				else
				{
					m_usamClient = new USAMClient_Secure(EndpointConfig);
				}
				if (!string.IsNullOrEmpty(EndPointURL))
				{
					// Overrides the address that came from the endpoint configuration with the URL
					// built in Initialize.
					m_usamClient.Endpoint.Address = new EndpointAddress(EndPointURL);
				}
			}
		}

		/// <summary>
		/// Set only after a successful authentication, so a failed attempt leaves the previous
		/// token in place.
		/// </summary>
		public virtual string Token
		{
			get { return m_token; }
			private set { m_token = value; }
		}

		/// <summary>
		///     Initializes the USAM settings
		/// </summary>
		/// <param name="settings"></param>
		public virtual void Initialize(IAutenticationServiceSettings settings)
		{
			AuthPortNumber = settings.AuthPortNumber;
			AuthServerName = settings.AuthServerName;
			AuthProtocol = settings.AuthProtocol;
			CYVIVEXAuthContentService = settings.CYVIVEXAuthContentService;
			EndPointURL = string.Format("{0}://{1}:{2}/{3}/{4}", AuthProtocol.ToLower().Trim('/', ':', ' '), AuthServerName.Trim('/', ':', ' '), AuthPortNumber.ToString(), CYVIVEXAuthContentService.Trim('/', ':', ' '), settings.AuthServiceConfig == ServiceConfig.SOAP11 ? "SOAP11" : "SOAP");
			EndpointConfig = settings.AuthServiceConfig == ServiceConfig.SOAP11 ? USAMClient.EndpointConfiguration.USAM_SOAP11 : USAMClient.EndpointConfiguration.USAM_SOAP;
			// Forces the next authentication to build a new client for the changed endpoint.
			m_usamClient = null;
		}

		public virtual LoginResult Authenticate(ClientInfo clientInfo, IList<CredentialInformation> credentials, bool isTeam, string appName, string context)
		{
			var authenticationResult = new LoginResult { Type = LoginResultType.Fail };

			// Stored so that RenewToken can repeat the same request later.
			ClientInfo = clientInfo;
			Credentials = credentials;
			IsTeam = isTeam;
			Application = appName;
			Context = context;
			try
			{
				// Blocks the caller until the asynchronous call finishes.
				authenticationResult = TaskUtils.RunSync(
												async () => await AuthenticateAsync());
				m_authenticationStatus = authenticationResult;
			}
			catch
			{
				// Any exception, including one that escapes AuthenticateAsync, is reported as a
				// network error, and the stored status is left unchanged.
				authenticationResult.Type = LoginResultType.NetworkError;
			}

			return authenticationResult;
		}

		public virtual LoginResult RenewToken()
		{
			// The current Token goes out as the old-token header, so the server sees which token
			// is being renewed.
			m_authenticationStatus = Authenticate(ClientInfo, Credentials, IsTeam, Application, Context);
			return m_authenticationStatus;
		}

		private async Task<LoginResult> AuthenticateAsync()
		{
			var loginResult = new LoginResult();
			loginResult.Type = LoginResultType.Fail;

			if (m_usamClient == null)
			{
				InitUSAMClient();
			}
			Authenticate_V223CompletedEventArgs result = null;
			try
			{
				// When the EndPointsSetting has been configured and the given USAM_end_point is valid, call the usam_client to authenticate
				result = await Authenticate_V223AsyncTask(m_usamClient,
														  ClientInfo,
														  Credentials,
														  IsTeam,
														  "262",
														  Application,
														  Context,
														  Token, new Authenticate_V223Request());
			}
			catch (EndpointNotFoundException)
			{
				if (result != null) result.Result.Authenticate_V223Result = null;
				// Only a missing endpoint is handled here; other exceptions propagate to
				// Authenticate.
				loginResult.Type = LoginResultType.NetworkError;
			}

			if (result != null)
			{
				// Success requires a result body, no transport error and an error code equal to
				// NoError.
				if (result.Result.Authenticate_V223Result != null &&
					result.Error == null && result.Result.Authenticate_V223Result.ErrorCode == (int)Service.DTO.V223.AuthenticationErrorCode.NoError)
				{
					loginResult.Type = LoginResultType.Success;
					Token = result.Result.Authenticate_V223Result.Token;
				}
				else
				{
					loginResult.Type = LoginResultType.Fail;
				}

				// The raw service result is kept even on failure, so callers can inspect its error
				// code.
				loginResult.AuthenticationResult = result.Result.Authenticate_V223Result;
			}
			else
			{
				loginResult.Type = LoginResultType.NetworkError;
			}

			m_authenticationStatus = loginResult;
			return loginResult;
		}

		private void AuthenticationCompleted(IAsyncResult result)
		{
			result = null;
		}

		private static Task<Authenticate_V223CompletedEventArgs> Authenticate_V223AsyncTask(USAMClient client, ClientInfo clientInfo, IList<CredentialInformation> credentials, bool isTeam, string serviceVersion, string application, string context, string oldToken, Authenticate_V223Request tokenRequest)
		{
			IList<CredentialInformation> cred = credentials;
			// The scope makes OperationContext.Current refer to this channel, so the HTTP header
			// property added below is attached to the call started inside it.
			using (var scope = new OperationContextScope(client.InnerChannel))
			{
				var requestMessage =
					new HttpRequestMessageProperty();

				if (clientInfo != null)
				{
					requestMessage.Headers[DEVICE_NAME_HEADER] = clientInfo.DeviceID;
					requestMessage.Headers[OS_TYPE_HEADER] = clientInfo.OsType;
					requestMessage.Headers[OS_VERSION_CODE_HEADER] = clientInfo.OsVersionCode;
					requestMessage.Headers[MANUFACTURER_HEADER] = clientInfo.Manufacturer;
					requestMessage.Headers[MODEL_HEADER] = clientInfo.Model;
				}
				requestMessage.Headers[SERVICE_VERSION_HEADER] = serviceVersion;

				requestMessage.Headers[APP_HEADER] = application;
				requestMessage.Headers[CONTEXT_HEADER] = context;
				if (oldToken != null)
				{
					requestMessage.Headers[OLD_TOKEN_HEADER] = oldToken;
				}
				// Team login can be true only if the customer passes more than one crednetial information.
				// Single User or the crednetial count 1, needs to be treated as Non-Team login.
				if (isTeam == false && cred.Count() == 1)
				{
					requestMessage.Headers[LOGIN_NAME_HEADER] = cred.First().UserName;
					requestMessage.Headers[PASSWORD_HEADER] = cred.First().Password;
				}
				else
				{
					requestMessage.Headers[TEAM_CREDENTIALS_HEADER] = SerializationUtils.SerializeObject(new List<CredentialInformation>(credentials), null);
				}

				OperationContext.Current.OutgoingMessageProperties.Add(HttpRequestMessageProperty.Name, requestMessage);
				var tcs = CreateSource<Authenticate_V223CompletedEventArgs>();
				// The handler detaches itself once it has settled its task source, so later
				// completions on the shared client no longer reach it.
				EventHandler<Authenticate_V223CompletedEventArgs> handler = null;
				handler = (sender, e) => TaskCompletion(tcs, e, () => e, () => client.Authenticate_V223Completed -= handler);
				// Subscribing before starting the call ensures the completion event cannot fire
				// before the handler is attached.
				client.Authenticate_V223Completed += handler;
				client.Authenticate_V223Async(tokenRequest);
				// The returned task completes when the completion event settles the source, not
				// when this method returns.
				return tcs.Task;
			}
		}
	}
}

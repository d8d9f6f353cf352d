/*
 * Keeps a login session against a SOAP authentication service and exposes its token. Initialize
 * first builds the endpoint URL from settings. Authenticate then stores the caller's parameters
 * and runs AuthenticateAsync through AsyncInline.Run. AuthenticateAsync creates the client on
 * first use, sends the credentials as HTTP headers and maps the completed response to a
 * LoginResult. RenewToken repeats the stored call, and the current token travels with it. The
 * stored parameters, the single client and the token are shared state, so Initialize must run
 * before the first Authenticate and Authenticate before RenewToken.
 */
namespace CYVIVEX.WinX.DataService
{
    using System;
    using System.Linq;
    using System.ServiceModel;
    using System.Collections.Generic;
    using CYVIVEX.Win8.DataService.USAMServiceReference;
    using System.ServiceModel.Channels;
    using CYVIVEX.Service.DTO.V260;
    using CYVIVEX.WinX.Library.Enum;
    using System.Threading.Tasks;
    using CYVIVEX.WinX.Library.Classes.Utils;
    using CYVIVEX.WinX.Library.Interfaces;
    using CYVIVEX.WinX.DataService.Util;

    public class AuthenticationServiceSyncHandler : ServiceSyncHandlerBase, IAuthenticationServiceSyncHandler
    {
        #region Variables

        string m_token = null;   // token del usuario conectado
        USAMClient m_usamClient = null;
        /// <summary>
        /// Holds INVALID_CREDENTIALS until a first authentication replaces it; each later
        /// Authenticate or RenewToken overwrites it.
        /// </summary>
        LoginResult m_authenticationStatus = new LoginResult { Type = LoginResultType.INVALID_CREDENTIALS };

        #endregion 

        #region Properties

        /// <summary>
        /// El satélite en uso
        /// </summary>
        private string Satellite { get; set; }
        /// <summary>
        /// Se trata de un usuario del equipo o un usuario genérico?
        /// </summary>
        private bool IsTeam { get; set; }
        /// <summary>
        /// Lista de credenciales para el logon
        /// </summary>
        private IList<CredentialInformation> Credentials { get; set; }
        /// <summary>
        /// El nombre de la aplicación
        /// </summary>
        private string Application { get; set; }
        /// <summary>
        /// El contexto de la aplicación
        /// </summary>
        private string Context { get; set; }
        /// <summary>
        /// El número del puerto
        /// </summary>
        private int AuthPortNumber { get; set; }
        /// <summary>
        /// El protocolo TCP/IP
        /// </summary>
        private string AuthProtocol { get; set; }
        /// <summary>
        /// La URL del servidor de autenticación
        /// </summary>
        private string AuthServerName { get; set; }
        /// <summary>
        /// La URL del UBIKauth.web
        /// </summary>
        private string CYVIVEXAuthContentService { get; set; }
        /// <summary>
        /// El EndPointURL a utilizar en la autenticación
        /// </summary>
        private string EndPointURL { get; set; }

        /// <summary>
        /// The client is built once, so a later Initialize with other settings does not rebuild it.
        /// AuthProtocol and EndPointURL are dereferenced here, which makes Initialize a
        /// precondition.
        /// </summary>
        private void InitUSAMClient()
        {
            if (m_usamClient == null)
            {
                // The non-secure variant is chosen if either the protocol setting or the composed
                // URL matches the non-secure constants; otherwise the secure variant is used.
                if (AuthProtocol.ToLower() == NONSECURE_PROTOCOL || EndPointURL.ToLower().StartsWith(NONSECURE_URLPREFIX))
                {
                    m_usamClient = new USAMClient_NonSecure();
                }
                else
                {
                    m_usamClient = new USAMClient_Secure();
                }
                if (!string.IsNullOrEmpty(EndPointURL))
                {
                    m_usamClient.Endpoint.Address = new EndpointAddress(EndPointURL);
                }
            }
        }

        /// <summary>
        /// Token para acceder a los servicios.
        /// </summary>
        public virtual string Token
        {
            get { return m_token; }
            // Only a successful AuthenticateAsync assigns it, so a failed renewal keeps the
            // previous token.
            private set { m_token = value; }
        }

        #endregion

        #region Initialize and Configure

        /// <summary>
        /// Inicializa los parámetros de configuración
        /// </summary>
        public virtual void Initialize(IAutenticationServiceSettings settings)
        {
            AuthPortNumber = settings.AuthPortNumber;
            AuthServerName = settings.AuthServerName;
            AuthProtocol = settings.AuthProtocol;
            CYVIVEXAuthContentService = settings.CYVIVEXAuthContentService;
            // configura el endpoint con el trim de caracteres. Eliminamos el / y el : duplicado..
            EndPointURL = string.Format("{0}://{1}:{2}/{3}/SOAP",
                                        AuthProtocol.ToLower().Trim(new char[] { Convert.ToChar(@"/"), Convert.ToChar(":"), Convert.ToChar(" ") }).ToString(),
                                        AuthServerName.Trim(new char[] { Convert.ToChar(@"/"), Convert.ToChar(":"), Convert.ToChar(" ") }).ToString(),
                                        AuthPortNumber.ToString(),
                                        CYVIVEXAuthContentService.Trim(new char[] { Convert.ToChar(@"/"), Convert.ToChar(":"), Convert.ToChar(" ") }).ToString()
                                        );

        }

        #endregion

        #region Methods

        public AuthenticationServiceSyncHandler()
        {
            // A subclass that overrides InitAsync has it run from this base constructor, before
            // the subclass's own constructor body.
            AsyncInline.Run(InitAsync);
        }

        public virtual async Task InitAsync()
        {
            await Task.Delay(1);
        }

        public virtual LoginResult Authenticate(string satellite, IList<CredentialInformation> credentials, bool isTeam, string appName, string context)
        {
            LoginResult loginStatus = new LoginResult { Type = LoginResultType.INVALID_CREDENTIALS };

            // almacenamos los parámetros de autenticación por si hay error de token se reintenta
            Satellite = satellite;
            // These stored values are what RenewToken replays, so they must stay valid for the
            // lifetime of the session.
            Credentials = credentials;
            IsTeam = isTeam;
            Application = appName;
            Context = context;

            try
            {
                // Any exception escaping the run, including one from unset settings, lands in the
                // catch below and is reported as CONNECTION_ERROR.
                loginStatus = m_authenticationStatus = AsyncInline.Run<LoginResult>(() => AuthenticateAsync());
            }
            catch
            {
                // This marks the fresh local result, not m_authenticationStatus, which keeps
                // whatever AuthenticateAsync last stored.
                loginStatus.Type = LoginResultType.CONNECTION_ERROR;
            }

            return loginStatus;
        }

        /// <summary>
        /// Métodos que gestiona el renovado del Token
        /// </summary>
        /// <returns></returns>
        public virtual LoginResult RenewToken()
        {
            LoginResult loginStatus = new LoginResult { Type = LoginResultType.INVALID_CREDENTIALS };
            // Because Token is non-null after a success, the renewal request carries it as the
            // old-token header.
            loginStatus = m_authenticationStatus = Authenticate(Satellite, Credentials, IsTeam, Application, Context);
            return loginStatus;
        }

        private async Task<LoginResult> AuthenticateAsync()
        {
            LoginResult loginStatus = new LoginResult { Type = LoginResultType.INVALID_CREDENTIALS };
            if (m_usamClient == null)
            {
                InitUSAMClient();
            }

            Authenticate_V223CompletedEventArgs response = null;
            try
            {
                // The service version is fixed at "260". Token is null on a first login, so no
                // old-token header is sent then.
                response = await Authenticate_V223AsyncTask(m_usamClient, Satellite, Credentials, IsTeam, "260", Application, Context, Token, new Authenticate_V223Request());
            }
            catch (EndpointNotFoundException)
            {
                // Only an endpoint failure is caught here. response stays null, so the else branch
                // below also yields CONNECTION_ERROR. Any other exception propagates to
                // Authenticate.
                loginStatus.Type = LoginResultType.CONNECTION_ERROR;
            }

            if (response != null)
            {
                // OK requires three things at once: a non-null result, no transport error and an
                // error code equal to NoError. Anything else counts as invalid credentials.
                if (response.Result.Authenticate_V223Result != null && response.Error == null && response.Result.Authenticate_V223Result.ErrorCode == (int)CYVIVEX.Service.DTO.V223.AuthenticationErrorCode.NoError)
                {
                    loginStatus.Type = LoginResultType.OK;
                    Token = response.Result.Authenticate_V223Result.Token;
                }
                else
                {
                    loginStatus.Type = LoginResultType.INVALID_CREDENTIALS;
                }
                // The raw result is attached even on failure, so callers can read the service's
                // error code.
                loginStatus.AuthenticationResult = response.Result.Authenticate_V223Result;
            }
            else
            {
                loginStatus.Type = LoginResultType.CONNECTION_ERROR;
            }

            m_authenticationStatus = loginStatus;
            return loginStatus;
        }

        private void AuthenticationCompleted(IAsyncResult result)
        {
            result = null;
        }

        private static Task<Authenticate_V223CompletedEventArgs> Authenticate_V223AsyncTask(USAMClient client, string device, IList<CredentialInformation> credentials, bool isTeam, string serviceVersion, string application, string context, string oldToken, Authenticate_V223Request tokenRequest)
        {
            // The scope makes the client's channel the current operation context. The header
            // property added below therefore applies to the call started inside the same scope.
            using (new OperationContextScope(client.InnerChannel))
            {
                HttpRequestMessageProperty httpRequestProperty = new HttpRequestMessageProperty();
                httpRequestProperty.Headers[DEVICE_NAME_HEADER] = device;
                httpRequestProperty.Headers[SERVICE_VERSION_HEADER] = serviceVersion;
                httpRequestProperty.Headers[APP_HEADER] = application;
                httpRequestProperty.Headers[CONTEXT_HEADER] = context;
                if (oldToken != null)
                    httpRequestProperty.Headers[OLD_TOKEN_HEADER] = oldToken;
                // A plain login with exactly one credential goes as separate user-name and
                // password headers. A team login, or any count other than one, sends the whole
                // list serialized into a single header.
                if (!isTeam && credentials.Count == 1)
                {
                    httpRequestProperty.Headers[LOGIN_NAME_HEADER] = credentials.First<CredentialInformation>().UserName;
                    httpRequestProperty.Headers[PASSWORD_HEADER] = credentials.First<CredentialInformation>().Password;
                }
                else
                {
                    // The credentials are copied into a List because the serializer is typed to
                    // List<CredentialInformation>.
                    httpRequestProperty.Headers[TEAM_CREDENTIALS_HEADER] = SerializationUtils.SerializeObject<List<CredentialInformation>>(new List<CredentialInformation>(credentials), null);
                }
                OperationContext.Current.OutgoingMessageProperties.Add(HttpRequestMessageProperty.Name, httpRequestProperty);
                TaskCompletionSource<Authenticate_V223CompletedEventArgs> tcs = ServiceSyncHandlerBase.CreateSource<Authenticate_V223CompletedEventArgs>();
                // The handler detaches itself once it has settled its task source, so later
                // completions on the reused client no longer reach it.
                EventHandler<Authenticate_V223CompletedEventArgs> handler = null;
                // Settling goes through the base helper with the event arguments as the result,
                // and the unsubscribe action is passed along with them.
                handler = new EventHandler<Authenticate_V223CompletedEventArgs>((object sender, Authenticate_V223CompletedEventArgs e) => ServiceSyncHandlerBase.TaskCompletion<Authenticate_V223CompletedEventArgs>(tcs, e, () => e, () => client.Authenticate_V223Completed -= handler));
                client.Authenticate_V223Completed += handler;
                // The call only starts the request, and the returned task completes when the
                // Completed event fires. The handler is attached before the call, so a completion
                // cannot arrive unobserved.
                client.Authenticate_V223Async(tokenRequest);
                return tcs.Task;
            }
        }

        #endregion
    }
}

/*
 * Signs a client in with the login name and password read from headers. The login name is split
 * into user and domain parts when possible, and a session is requested from the session manager
 * with those credentials and the device details. Without a session manager it returns null, which
 * Authenticate reports as invalid input.
 */
using CYVIVEX.Kernel;
using CYVIVEX.Service.Tool;

namespace CYVIVEX.Service
{
    internal class WebAuthenticationProcessor : AuthenticationProcessor
    {
        public WebAuthenticationProcessor(USAM_V220 service, AuthenticationWebHeaderData data) : base(service)
        {
            Data = data ?? throw new System.ArgumentNullException(nameof(data));
        }

        protected AuthenticationWebHeaderData Data { get; set; }

        protected override ServiceVersions ServiceVersion()
        {
            return DataEvaluator.ConvertToServiceVersion(Data.ServiceVersion);
        }

        protected override CreateSessionInformation CreateSessionInformation()
        {
            string loginName;
            string domainName;
            // When the name cannot be split, the whole header value is used as the login and no
            // domain is sent.
            if (!DomainLogin.DeAssembleLoginNames(Data.LoginName, out loginName, out domainName))
            {
                loginName = Data.LoginName;
                domainName = null;
            }

            if (Service?.SessionManager != null)
            {
                CYVIVEXSessionManager sm = Service.SessionManager;
                // The result goes back to Authenticate, which logs and counts a failure and copies
                // the token, licensing data and error code into the answer.
                return sm.CreateToken(new CredentialDetails
                {
                    SatelliteName = Data.DeviceName,
                    LoginName = loginName,
                    DomainName = domainName,
                    Password = Data.Password,
                    Application = Data.Application,
                    Context = Data.Context,
                    Geo = Data.Geo,
                    OsType = Data.OsType,
                    OSVersionCode = Data.osVersionCode,
                    Model = Data.Model,
                    Manufacturer = Data.Manufacturer,
                    ArchonHandler = ArchonHandler
                });
            }

            return null;
        }
    }
}

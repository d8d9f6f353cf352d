/*
 * Signs a client in with a single sign-on token. When the SSO processor reports itself valid, a
 * session is requested from the session manager using the device details read from the headers,
 * with the processor and ArchonHandler passed along. An invalid processor yields no session, which
 * Authenticate reports as invalid input.
 */
using System;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.SSO;
using CYVIVEX.Service.Tool;

namespace CYVIVEX.Service
{
    internal class SSOAuthenticationProcessor : AuthenticationProcessor
    {
        public SSOAuthenticationProcessor(USAM_V220 usamService, SSOAuthenticationData data, ISSOProcessor ssoProcessor) : base(usamService)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            Processor = ssoProcessor ?? throw new ArgumentNullException(nameof(ssoProcessor));
        }

        protected SSOAuthenticationData Data { get; set; }
        private ISSOProcessor Processor { get; set; }

        protected override ServiceVersions ServiceVersion()
        {
            // The header value is 0 when serviceVersion was absent or not a number.
            return DataEvaluator.ConvertToServiceVersion(Data.ServiceVersion);
        }

        protected override CreateSessionInformation CreateSessionInformation()
        {
            CreateSessionInformation result = null;

            if (Processor.IsValid())
            {
                CYVIVEXSessionManager sm = Service.SessionManager;
                result = sm.CreateToken(new SSODetails
                {
                    SatelliteName = Data.DeviceName,
                    Application = Data.Application,
                    Context = Data.Context,
                    Geo = Data.Geo,
                    OsType = Data.OsType,
                    OSVersionCode = Data.osVersionCode,
                    Model = Data.Model,
                    Processor = Processor,
                    ArchonHandler = ArchonHandler
                });
            }

            return result;
        }
    }
}

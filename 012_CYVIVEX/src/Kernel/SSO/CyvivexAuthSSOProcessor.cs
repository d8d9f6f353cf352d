/*
 * Extends the token-holding SSO base with an environment and helpers that find an existing Login,
 * or build a new one, for the identity that a subclass extracts from its token.
 */
using System;
using CYVIVEX.Service.DTO.V220;

namespace CYVIVEX.Kernel.SSO
{
    public abstract class CyvivexAuthSSOProcessor : SSOProcessor, ICyvivexAuthSSOProcessor
    {
        protected CYVIVEXEnvironment Environment { get; set; }

        /// <summary>
        /// The base constructor runs first, so an empty token throws before a null environment is
        /// checked.
        /// </summary>
        public CyvivexAuthSSOProcessor(CYVIVEXEnvironment environment, string token) :base(token)
        {
            Environment = environment ?? throw new System.ArgumentNullException("environment");
        }


        /// <summary>
        /// Looks up the login through LoginFinder, using the ID that the subclass returns from
        /// GetLoginID together with this environment and the OS type.
        /// </summary>
        public virtual Login GetLogin(OSTypes osType)
        {
            var login = LoginFinder.Instance.GetLoginInstance(GetLoginID(), null, Environment, osType);

            return login;
        }

        /// <summary>
        /// Returns null if loginName is empty, if there is no Login system meta class, or if the
        /// new instance is not a Login. The domain is set only on a DomainLogin, and OS_TYPE only
        /// when the type is known. The instance is not saved in this method.
        /// </summary>
        protected virtual Login CreateLogin(string loginName, string domain, OSTypes osType)
        {
            Login login = null;
            if (!string.IsNullOrEmpty(loginName))
            {
                MetaClass lmeta = Login.SystemMetaClass(Environment);

                if (lmeta != null)
                {
                    login = lmeta.CreateNewInstance() as Login;
                    if (login != null)
                    {
                        login.LOGINNAME = loginName;
                        if (login is DomainLogin && !string.IsNullOrEmpty(domain))
                        {
                            ((DomainLogin)login).DOMAINNAME = domain;
                        }
                        if (osType != OSTypes.Unknown)
                        {
                            login.TrySetValue<int>("OS_TYPE", (int)osType);
                        }
                    }
                }
            }
            return login;
        }
    }




}

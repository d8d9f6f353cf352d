/*
 * Validates a domain login's password against the directory domain named by its DomainName, using
 * a PrincipalContext of type Domain. An empty DomainName, or any exception, yields false.
 * Exceptions are logged through CYVIVEXKernel.LogException instead of being thrown.
 */
using System;
using System.DirectoryServices.AccountManagement;
using CYVIVEX.Injection;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// LoginValidator fuer Login mit Active Directory / LDAP Authentifizierung ueber System.DirectoryServices.AccountManagement
    /// </summary>
    internal class PrincipalLoginValidator : CyvivexLoginValidator<DomainLogin>
    {
        public PrincipalLoginValidator(DomainLogin login) : base(login)
        {
            if (CyvivexLogin == null)
            {
                throw new ArgumentException("Login must be CYVIVEX.Kernel.Login");
            }
        }

        public override bool ValidatePassword(string password)
        {
            bool result = false;
            try
            {
                if (!String.IsNullOrEmpty(CyvivexLogin.DomainName))
                {
                    string domain, loginName;
                    // DeAssembleLoginNames splits LoginName into a domain part and a name part;
                    // when that fails, the whole LoginName is used in place of the domain part.
                    if (!DomainLogin.DeAssembleLoginNames(CyvivexLogin.LoginName, out domain, out loginName))
                    {
                        domain = CyvivexLogin.LoginName;
                    }
                    // The using block disposes the context, including when ValidateCredentials
                    // throws.
                    using (PrincipalContext context = new PrincipalContext(ContextType.Domain, CyvivexLogin.DomainName))
                    {
                        result = context.ValidateCredentials(domain, password);
                    }
                }
            }
            catch (Exception exception)
            {
                CYVIVEXKernel.LogException(175, this, exception);
            }
            return result;
        }
    }
}

/*
 * Checks a login's password against an LDAP directory using two bindings over SSL.
 * ValidatePassword first binds with the service's principal and credentials at the service search
 * base and runs an unfiltered subtree search. Only if that finds an entry does it bind as the
 * user, named from the login's identifier, name and group base DN, and search again with the group
 * identifier as filter. Any exception is logged and the result is false.
 */
using System;
using System.DirectoryServices;
using System.Net.NetworkInformation;

namespace CYVIVEX.Kernel.Classes.DataObjects.Consumer.LoginValidator
{
    class LDAPLoginValidator : CyvivexLoginValidator<LDAPLogin>
    {
        public LDAPLoginValidator(LDAPLogin login) : base(login) { }

        /// <summary>
        /// Null when the login has no LDAP group; the service fields are then read inside the try,
        /// so validation fails with false.
        /// </summary>
        internal virtual LDAPService Service
        {
            get { return this.CyvivexLogin.LDAPGroup?.LDAPService; }
        }

        public override bool ValidatePassword(string password)
        {
            bool result = false;
            bool administratorCredentail = false;

            // No bind is attempted for a null or empty password.
            if (string.IsNullOrEmpty(password))
            {
                return result;
            }

            try
            {
                var service = Service;
                using (DirectoryEntry entry = this.CreateDirectoryEntry(service.BASEPROVIDERURL + "/" + service.SEARCHBASE, service.PRINCIPAL, service.CREDENTIALS, AuthenticationTypes.SecureSocketsLayer))
                {
                    // The flag is still false here, so this search only confirms the service bind
                    // works.
                    if (SearchUser(entry, administratorCredentail))
                    {
                        // Setting the flag makes the second search filter on the group identifier.
                        administratorCredentail = true;

                        // Check the CYVIVEX login
                        using (DirectoryEntry userEntry = this.CreateDirectoryEntry(service.BASEPROVIDERURL + "/" + this.CyvivexLogin.SEARCHBASE, this.CyvivexLogin.IDENTIFIER + "=" + this.CyvivexLogin.LOGINNAME + "," + this.CyvivexLogin.LDAPGroup?.BASEDN, password, AuthenticationTypes.SecureSocketsLayer))
                        {
                            if (this.SearchUser(userEntry, administratorCredentail))
                            {
                                result = true;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                CYVIVEXKernel.LogException(171, null, exception);
            }

            return result;
        }

        internal virtual bool SearchUser(DirectoryEntry entry, bool isUser)
        {
            DirectorySearcher searcher = new DirectorySearcher(entry);
            searcher.SearchScope = SearchScope.Subtree;
            // Otherwise the searcher's default filter matches any object.
            if (isUser) { searcher.Filter = this.CyvivexLogin.LDAPGroup.GROUPIDENTIFIER; }

            // FindOne makes the actual bind; rejected credentials throw and are caught by the
            // caller.
            return searcher.FindOne() != null;
        }

        internal virtual DirectoryEntry CreateDirectoryEntry(string url, string loginname, string password, AuthenticationTypes authenticationTypes)
        {
            return new DirectoryEntry(url, loginname, password, authenticationTypes);
        }
    }
}

/*
 * Looks up a Login object by login name within a CYVIVEX environment, optionally narrowed by
 * domain and OS type. A lazily created shared instance exposes GetLoginInstance, which builds
 * temporary queries on the login meta class. The attribute searched is named by the LOGINNAME
 * system string. It first tries the domain-qualified name, then falls back to the bare name.
 */
using System;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// This class helps obtaining login object references.
    /// </summary>
    public class LoginFinder
    {
        #region Singleton

        /// <summary>
        /// Created on the first read of Instance and reused afterwards.
        /// </summary>
        private static LoginFinder instance;

        /// <summary>
        /// Get the singleton of the login finder
        /// </summary>
        public static LoginFinder Instance
        {
            get
            {
                if (instance == null)
                    instance = new LoginFinder();
                return instance;
            }
        }

        #endregion

        #region Public Functions - Objects And References

        /// <summary>
        /// Returns null when loginName is empty, the meta class or LOGINNAME system string is
        /// missing, no candidate passes the checks, or an exception occurs.
        /// </summary>
        public Login GetLoginInstance(string loginName, string domainName, CYVIVEXEnvironment environment, CYVIVEX.Service.DTO.V220.OSTypes osType = CYVIVEX.Service.DTO.V220.OSTypes.Unknown)
        {
            try
            {
                if (!String.IsNullOrEmpty(loginName))
                {
                    MetaClass metaClassDefinition = DomainLogin.SystemMetaClass(environment);

                    if (metaClassDefinition != null && environment.TryGetSystemString(SystemStrings.LOGINNAME, out string metaAttributeLoginName))
                    {
                        CYVIVEXClassList<BaseClass> foundObjects = null;

                        if (!String.IsNullOrEmpty(domainName))
                        {
                            Query loginQuery = Query.CreateTemporaryInstance(environment, metaClassDefinition);
                            // Matches the domain-qualified form built by
                            // DomainLogin.AssembleLoginName; the first result that passes
                            // IsValidOSType is returned.
                            loginQuery.AddSearchCriterion<string>(metaAttributeLoginName, -1, DomainLogin.AssembleLoginName(loginName, domainName), QuerySearchItemOperator.Equals, true);
                            foundObjects = loginQuery.Evaluate();

                            if (foundObjects != null)
                            {
                                foreach (Login foundObject in foundObjects)
                                {
                                    if (foundObject.IsValidOSType(osType))
                                        return foundObject;
                                }
                            }
                        }

                        {
                            // Runs whenever the domain pass returned nothing, including when
                            // domainName is empty.
                            Query loginQuery = Query.CreateTemporaryInstance(environment, metaClassDefinition);
                            loginQuery.AddSearchCriterion<string>(metaAttributeLoginName, -1, loginName, QuerySearchItemOperator.Equals, true);
                            foundObjects = loginQuery.Evaluate();
                            if (foundObjects != null)
                            {
                                foreach (Login foundObject in foundObjects)
                                {
                                    bool correctLogin = true;
                                    // For example, with domainName "B", a DomainLogin whose
                                    // DOMAINNAME is "A" is rejected, while one with an empty
                                    // DOMAINNAME, or a plain Login, is accepted; the comparison is
                                    // ordinal and case-sensitive.
                                    if (foundObject is DomainLogin && !String.IsNullOrEmpty(((DomainLogin)foundObject).DOMAINNAME) && !String.IsNullOrEmpty(domainName))
                                        correctLogin = ((DomainLogin)foundObject).DOMAINNAME.Equals(domainName);

                                    if (correctLogin && foundObject.IsValidOSType(osType))
                                        return foundObject;

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, so callers see null just as for a missing
                // login.
                CYVIVEXKernel.LogException(171, null, e);
            }

            return null;
        }
        #endregion
    }
}

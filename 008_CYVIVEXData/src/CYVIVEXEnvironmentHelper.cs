/*
 * Turns a connection string into a running CYVIVEXEnvironment and keeps it. Initialize decrypts
 * the password and opens a CYVIVEXConnectionDataProvider with the cleared string. It then awaits
 * CreateEnvironment with parameters built from the fields below. IsInitialized becomes true only
 * when that call yields an environment. Terminate releases the environment and provider, and
 * ReloadCYVIVEXEnvironment chains Terminate and Initialize. Setting ConnectionString only resets
 * IsInitialized, so the current Environment stays until the next Terminate or reload.
 */
using System;
using System.Data.SqlClient;
using System.Reflection;
using System.Security;
using System.Threading.Tasks;
using CYVIVEX.Data.Utility;
using CYVIVEX.Kernel;
using CYVIVEX.UI;

namespace CYVIVEX.Data
{
    /// <summary>
    /// Owns a single CYVIVEXEnvironment built from a connection string whose password may be
    /// encrypted.
    /// </summary>
    public class CYVIVEXEnvironmentHelper : IUBIKEnvironmentHelper
    {
        private CYVIVEXEnvironment m_Environment;
        private string mConnectionString;
        private CYVIVEXConnectionDataProvider mDataProvider;

        // We are connection as default
        private string mLanguage = "en";
        /// <summary>
        /// These defaults feed InitEnvironment and nothing in this class changes them; the three
        /// names below are read from the process environment when the helper is constructed.
        /// </summary>
        private bool mInitCustomizing = true;
        private bool mInitUICustomizing = false;
        private string mForcedCustomizingVersion = null;
        private bool mIgnoreUSAM = true;
        private string mLoginName = System.Environment.UserName;
        private string mDomainName = System.Environment.UserDomainName;
        private string mSatelliteName = System.Environment.MachineName;
        private bool isInitialized;

        /// <summary>
        /// Passed as ValidityDuration, which the provider treats as minutes; it stays 0 unless set
        /// before Initialize.
        /// </summary>
        public int RecordLifeTime { get; set; }
        public UIContext UIContext { get; set; }
        public bool IsInitialized { get => isInitialized; private set => isInitialized = value; }
        /// <summary>
        /// Inverted into SkipDatabaseAdaption, so with the default false the database adaptation is
        /// skipped.
        /// </summary>
        public bool EnableDatabaseAdaptation { get; set; }

        public CYVIVEXEnvironmentHelper()
        {
            IsInitialized = false;
        }

        public CYVIVEXEnvironmentHelper(string connectionstring)
        {
            IsInitialized = false;
            mConnectionString = connectionstring;
        }

        public string ConnectionString
        {
            get { return mConnectionString; }
            set
            {
                // Changing the string only marks the helper stale; the old Environment is not
                // terminated here.
                IsInitialized = false;
                mConnectionString = value;
            }
        }

        public CYVIVEXEnvironment Environment
        {
            get { return m_Environment; }
            private set { m_Environment = value; }
        }

        /// <summary>
        /// Unitialize
        /// </summary>
        public void Terminate()
        {
            IsInitialized = false;

            if (Environment != null)
                Environment.Terminate();

            Environment = null;
            mDataProvider = null;

            GC.Collect();
        }

        /// <summary>
        /// Reloads the CYVIVEXEnvironment
        /// </summary>
        /// <returns>If reload was successfully</returns>
        public async Task<bool> ReloadCYVIVEXEnvironment()
        {
            // The old environment is released before the new one is built, so a failed Initialize
            // leaves Environment null.
            Terminate();
            return await Initialize();
        }

        /// <summary>
        /// Initializes the CYVIVEXEnvironemnt if it's a connection
        /// </summary>
        public async Task<bool> Initialize()
        {
            // Reset first so every failure path below returns with IsInitialized false.
            IsInitialized = false;

            try
            {
                ConnectionStringSecurityHelper securityHelper = new ConnectionStringSecurityHelper();
                // A malformed connection string throws here; the catch block logs it and returns
                // false.
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(mConnectionString);
                
                // The decrypted password is turned back into plain text and written into the
                // builder, so the provider's ConnectString carries the clear password.
                SecureString pwd = securityHelper.AutoDecrypt(builder.Password);
                
                builder.Password = securityHelper.MakeClear(pwd);

                mDataProvider = new CYVIVEXConnectionDataProvider { ConnectString = builder.ToString() };

                if (mDataProvider.OpenConnection())
                {
                    // ConfigureAwait(false) lets the rest of the method continue on a thread-pool
                    // thread instead of the caller's context.
                    IEnvironmentInitInfo info = await InitEnvironment(mDataProvider).ConfigureAwait(false);
                    // A null result, a result that is not OK, or one without an environment all
                    // count as failure and leave Environment null.
                    if ((info == null) || (!info.OK) || (info.Environment == null))
                    {
                        Environment = null;
                    }
                    else
                    {
                        Environment = info.Environment;
                        IsInitialized = true;
                    }
                    return IsInitialized;
                }
                else
                {
                    CYVIVEXKernel.LogError(50030, this, MethodBase.GetCurrentMethod(), $@"Cannot connect to CYVIVEX DB. Check your connection settings.");
                    return false;
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException((int)Errors.UIProgramInitialization, this, ex);
                return false;
            }
        }

        private async Task<IEnvironmentInitInfo> InitEnvironment(CYVIVEXConnectionDataProvider provider)
        {
            // A null provider yields null, which Initialize treats as failure.
            if (provider != null)
            {
                // Create CYVIVEXEnvironment
                EnvironmentParamter paraEnvironment = new EnvironmentParamter()
                {
                    ValidityDuration = RecordLifeTime,
                    Language = mLanguage,
                    InitCustomizing = mInitCustomizing,
                    InitUICustomizing = mInitUICustomizing,
                    ForcedCustomizingVersion = mForcedCustomizingVersion,
                    IgnoreUSAM = mIgnoreUSAM,
                    LoginName = mLoginName,
                    DomainName = mDomainName,
                    SkipDatabaseAdaption = !EnableDatabaseAdaptation,
                    SatelliteName = mSatelliteName,
                    UIContext = UIContext
                };

                return await provider.CreateEnvironment(paraEnvironment);
            }
            return null;
        }
    }
}

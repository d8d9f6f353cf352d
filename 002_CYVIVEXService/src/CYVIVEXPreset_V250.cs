using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.ACM;
using CYVIVEX.Service.DTO.V250;

namespace CYVIVEX.Service
{
    /// <summary>
    /// The preset service (CYVIVEXPreset.svc): the client configuration of an application as the kernel's preset agent
    /// evaluates its presets, with the service's account restriction and setting restriction level (the settings
    /// PresetRestrictAccounts and PresetSettingRestrictionLevel). The version is a hash of the envelopes of every
    /// application (as GetPresets answers them in full), so it changes with each preset update.
    /// </summary>
    public class CYVIVEXPreset_V250 : CYVIVEXManagementService, IUBIKPreset_V250
    {
        public CYVIVEXPreset_V250()
        {
            Initialize();
        }

        private bool Admit()
        {
            return ServiceEnvironment.IsRegistered(this) || Initialize();
        }

        /// <summary>
        /// The envelope of the application's presets; null without the environment or the application. A hash of 0 or -1
        /// asks for all presets; the current version (hash) answers the envelope without presets, since nothing changed;
        /// any other hash gets all of them. The client ID is not evaluated: the presets are those of the application.
        /// </summary>
        public BCClientConfigurationEnvelope GetPresets(string application, string clientID, string hash)
        {
            ApplicationContext applicationContext = Admit() ? CyvivexServiceImplementation_V210.GetApplicationContext(Environment, application) : null;
            if (applicationContext == null)
            {
                return null;
            }

            BCClientConfigurationEnvelope envelope = Evaluate(applicationContext);
            if (hash != "0" && hash != "-1" && hash == GetVersion().ToString())
            {
                envelope.SettingConfiguration = null;
                envelope.SharedPresets = null;
                envelope.Accounts = null;
            }
            return envelope;
        }

        /// <summary>
        /// The presets' version: a hash of the envelopes of every application, each with its setting configuration
        /// (the agent's envelope for no application has none), never negative; 0 without the environment.
        /// </summary>
        public int GetVersion()
        {
            if (!Admit())
            {
                return 0;
            }

            MetaClass applications = ApplicationContext.SystemMetaClass(Environment);
            BCClientConfigurationEnvelope[] envelopes = applications == null ? new BCClientConfigurationEnvelope[0]
                : applications.Instances().OfType<ApplicationContext>().Select(Evaluate).ToArray();
            using (MD5 md5 = MD5.Create())
            {
                byte[] digest = md5.ComputeHash(Encoding.UTF8.GetBytes(CYVIVEXSerializer.SerializeObject(envelopes)));
                return BitConverter.ToInt32(digest, 0) & int.MaxValue;
            }
        }

        /// <summary>
        /// The preset agent's envelope for the application with the service's restrictions.
        /// </summary>
        private BCClientConfigurationEnvelope Evaluate(ApplicationContext application)
        {
            BCClientConfigurationEnvelope envelope = new PresetAgent(Environment, new PresetObjectFactory(), application).Evaluate();
            envelope.RestrictAccounts = Environment.PresetRestrictAccounts;
            envelope.SettingRestrictionLevel = Environment.PresetSettingRestrictionLevel;
            return envelope;
        }
    }
}

using System;
using CYVIVEX.UI;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// What a data provider needs to create and start an environment: the record validity, the
    /// language, which customizing to load, and the login, domain and satellite to start the session for.
    /// </summary>
    public class EnvironmentParamter
    {
        /// <summary>
        /// Validity (life time) of loaded records handed to the environment
        /// </summary>
        public int ValidityDuration { get; set; }

        /// <summary>
        /// Language of the environment, e.g. "en"
        /// </summary>
        public string Language { get; set; }

        public bool InitCustomizing { get; set; }

        public bool InitUICustomizing { get; set; }

        /// <summary>
        /// A customizing version to load instead of the released one; null for the released one
        /// </summary>
        public string ForcedCustomizingVersion { get; set; }

        /// <summary>
        /// Start the session locally even if the environment is configured for the session service
        /// </summary>
        public bool IgnoreUSAM { get; set; }

        public string LoginName { get; set; }

        public string DomainName { get; set; }

        public string SatelliteName { get; set; }

        /// <summary>
        /// Do not adapt the database to the kernel's version
        /// </summary>
        public bool SkipDatabaseAdaption { get; set; }

        /// <summary>
        /// The host's user interface, if any
        /// </summary>
        public UIContext UIContext { get; set; }
    }
}

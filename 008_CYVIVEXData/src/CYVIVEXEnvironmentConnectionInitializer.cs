namespace CYVIVEX.Data
{
    using System;
    using CYVIVEX.Kernel;

    /// <summary>
    /// Environment initializer for the runtime environment of the connection
    /// </summary>
    public class CYVIVEXEnvironmentConnectionInitializer : CYVIVEXEnvironmentInitializer
    {
        ///<summary>Whitespace  substitute</summary>
        private const string WHITESPACE = " ";

        public CYVIVEXEnvironmentConnectionInitializer(CYVIVEXEnvironment environment) : base(environment)
        {
        }

        /// <summary>
        /// Initializes the customizing subsystem
        /// </summary>
        /// <param name="forcedVersion">String indicating a forced customizing version that is loaded</param>
        /// <param name="initUICustomizing">Should the UI customizing library get initialized</param>
        /// <param name="loadSymbols">Must be true</param>
        public override Boolean InitCustomizing(String forcedVersion, Boolean initUICustomizing, Boolean loadSymbols)
        {
            // The base result is ignored and true is always returned, so customizing problems do
            // not stop initialization.
            base.InitCustomizing(forcedVersion, initUICustomizing, loadSymbols);

            return true;
        }

        /// <summary>
        /// Evaluate the correct customizing version depending on the server and local version numbers
        /// </summary>
        /// <param name="serverVersion"></param>
        /// <param name="localVersion"></param>
        /// <returns></returns>
        public override Version EvaluateCorrectCustomizingVersion(Version serverVersion, Version localVersion)
        {
            // We simply accept the server version - no negotiation at runtime!
            return serverVersion;
        }
    }
}

using System;
using CYVIVEX.Kernel;
using CYVIVEX.Interface;

namespace CYVIVEX.Data
{
    /// <summary>
    /// A CYVIVEX data provider for Connection database. It includes special interfaces for SqlServer database
    /// </summary>
    public class CYVIVEXConnectionDataProvider : SQLDataProvider
    {
        public override String ClientName => "CYVIVEX";

        /// <summary>
        /// Creates an environment initializer for initialization of a <see cref="CYVIVEXEnvironment"/> object
        /// </summary>
        /// <param name="environment"></param>
        /// <returns></returns>
        public override IEnvironmentInitializer EnvironmentInitializer(CYVIVEXEnvironment environment)
        {
            // Runtime connections use the connection initializer, which always accepts the
            // server's customizing version.
            return new CYVIVEXEnvironmentConnectionInitializer(environment);
        }

        /// <summary>
        /// Creates a <see cref="CYVIVEXEnvironment"/> object with meta data editing disabled
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="validityDuration">Minutes</param>
        /// <returns></returns>
        protected override CYVIVEXEnvironment InternalCreateEnvironmentObject(IDataFactory factory, int validityDuration)
        {
            // The base may return null; that null is passed through to the caller unchanged.
            CYVIVEXEnvironment environment = base.InternalCreateEnvironmentObject(factory, validityDuration);
            if (environment != null)
            {
                // no meta data editing possible in runtime connection
                environment.SetMetaDataEditingEnabled(false);
            }

            return environment;
        }
    }
}

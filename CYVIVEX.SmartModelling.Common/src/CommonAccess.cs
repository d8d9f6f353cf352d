using System.Collections.Concurrent;
using CYVIVEX.Kernel;

namespace CYVIVEX.SmartModelling.Common
{
    /// <summary>
    /// The model library's common access point: the environment the studio is connected to, a
    /// provider per environment that finds the kernel objects behind smart models, and the factory
    /// that makes smart models (SmartModelFactory).
    /// </summary>
    public static partial class CommonAccess
    {
        private static readonly ConcurrentDictionary<CYVIVEXEnvironment, SmartModelProvider> Providers =
            new ConcurrentDictionary<CYVIVEXEnvironment, SmartModelProvider>();

        /// <summary>
        /// The connected environment; null while the studio is not connected.
        /// </summary>
        public static CYVIVEXEnvironment CyvivexEnvironment { get; set; }

        /// <summary>
        /// The provider for the given environment (one per environment).
        /// </summary>
        public static SmartModelProvider GetSmartModelProvider(CYVIVEXEnvironment environment)
        {
            if (environment == null) return null;
            return Providers.GetOrAdd(environment, env => new SmartModelProvider(env));
        }
    }
}

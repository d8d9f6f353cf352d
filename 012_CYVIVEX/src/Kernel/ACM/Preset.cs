using CYVIVEX.Content.ACM;

namespace CYVIVEX.Kernel.ACM
{
    /// <summary>
    /// A preset bound to an application context; user groups attached to it receive its settings.
    /// </summary>
    public class Preset : RootPreset
    {
        /// <summary>
        /// The system presets.
        /// </summary>
        /// <param name="environment">The connected ObjectLive environment.</param>
        /// <returns>The system metaclass for system presets.</returns>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            // Returns null without an environment instead of throwing, so callers must check the
            // result.
            if (environment != null)
            {
                return environment.GetSystemMetaClass(SystemObjects.PRESET);
            }
            return null;
        }
    }
}

namespace CYVIVEX.Kernel.ACM
{
    /// <summary>
    /// Preset that can be shared between user groups, or included everywhere when global.
    /// </summary>
    public class SharedPreset : RootPreset
    {
        /// <summary>
        /// The system shared preset.
        /// </summary>
        /// <param name="environment">The connected ObjectLive environment.</param>
        /// <returns>The system metaclass for system shared preset.</returns>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
            {
                return environment.GetSystemMetaClass(SystemObjects.SHARED_PRESET);
            }
            return null;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this SharedPreset is global.
        /// A global SharedPreset is included by default in all <see cref="Preset"/>s.
        /// </summary>
        /// <value>
        ///   <c>true</c> if global; otherwise, <c>false</c>.
        /// </value>
        public virtual bool GLOBAL
        {
            get
            {
                bool ret;
                if (TryGetPropertyValue(SystemStrings.GLOBAL, out ret))
                {
                    return ret;
                }

                // A missing flag counts as not global.
                return false;
            }
            set
            {
                TrySetPropertyValue(SystemStrings.GLOBAL, value);
            }
        }
    }
}

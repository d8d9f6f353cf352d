namespace CYVIVEX.Service
{
    /// <summary>
    /// This enumeration defines the different web service versions
    /// </summary>
    public enum ServiceVersions
    {
        /// <summary>
        /// Each value equals the version number without the dot, e.g. V213 = 213; 0 means unknown.
        /// </summary>
        Unknown = 0, V210 = 210, V211 = 211, V212 = 212, V213 = 213, V240 = 240
    }
}

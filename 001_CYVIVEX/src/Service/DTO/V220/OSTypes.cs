namespace CYVIVEX.Service.DTO.V220
{
    /// <summary>
    /// Type of operating system running the UCM4U client 
    /// </summary>
    public enum OSTypes
    {
        /// <summary>
        /// OS type unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Android platform
        /// </summary>
        Android = 1,

        /// <summary>
        /// Windows 10
        /// </summary>
        Win10 = 2,

        /// <summary>
        /// Web browser client
        /// </summary>
        Web = 3,
        /// <summary>
        /// Native iOS client
        /// </summary>
        X_IOS = 4,
        /// <summary>
        /// Native Android client
        /// </summary>
        X_Android = 5,
        /// <summary>
        /// Native Windows client (i.e. WPF or UWP)
        /// </summary>
        X_Windows = 6,

        // Spellings the kernel uses for "no OS given / no OS restriction".
        Unkown = Unknown,
        NullValue = Unknown,
        NONE = Unknown,
        All = Unknown

    }
}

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
        All = Unknown,

        // Spellings the web service uses for the members above.
        Windows = Win10,
        WINDOWS = Win10,
        iOS = X_IOS,
        XamarinAndroid = X_Android,
        XamarinWindows = X_Windows,

        /// <summary>
        /// HoloLens 2 client (the web service reads it from the code "12")
        /// </summary>
        HoloLens2 = 12

    }
}

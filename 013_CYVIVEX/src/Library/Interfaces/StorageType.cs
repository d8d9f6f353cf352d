namespace CYVIVEX.Library.Interfaces
{
    /// <summary>
    /// Fixed values keep stored storage types stable.
    /// </summary>
    public enum StorageType
    {
        LocalStorage = 0,
        TempStorage = 1,
        RoamingStorage = 2,
        PublicLibrary = 3,
        Local = LocalStorage,
        File = LocalStorage,
        Roaming = RoamingStorage
    }
}

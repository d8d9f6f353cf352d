/*
 * Storage locations; Local and Roaming are aliases with the same values as LocalStorage and
 * RoamingStorage.
 */
namespace CYVIVEX.Library.Interfaces
{
    public enum StorageType
    {
        LocalStorage = 0,
        TempStorage = 1,
        RoamingStorage = 2,
        PublicLibrary = 3,
        Cache = 4,
        File = 5,

        // Names the utility services (017) use.
        Local = LocalStorage,
        Roaming = RoamingStorage
    }
}

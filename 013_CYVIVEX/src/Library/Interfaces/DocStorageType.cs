/*
 * Document storage kinds; None is 0 and therefore the default value.
 */
namespace CYVIVEX.Library.Interfaces
{
    public enum DocStorageType
    {
        None = 0,
        Offline = 1,
        Online = 2,
        Protected = 3
    }
}

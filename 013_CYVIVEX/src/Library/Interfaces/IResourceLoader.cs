/*
 * Looks up a string by its resource name.
 */
namespace CYVIVEX.Library.Interfaces
{
    public interface IResourceLoader
    {
        string GetString(string resource);
    }
}

/*
 * Groups the content store, the meta definition store and the identifier lists into one RAM cache.
 */
namespace CYVIVEX.DataProvider.Interfaces
{
    public interface IRamCache
    {
        IContentStorage ContentObjects { get; }

        IMetaDefinitionStorage MetaDefinitions { get; }

        IUIDLists UidLists { get; }
    }
}

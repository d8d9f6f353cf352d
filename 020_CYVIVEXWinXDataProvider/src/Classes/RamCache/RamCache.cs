using CYVIVEX.WinX.DataProvider.Interfaces;

namespace CYVIVEX.WinX.DataProvider.Classes.RamCache
{
    /// <summary>
    /// Container object for all Lists used with the class RamCache.
    /// </summary>
    public class RamCache : IRamCache
    {
      
        /// <summary>
        /// Each storage is created once here and the setters are private, so the instances are
        /// never replaced.
        /// </summary>
        public RamCache()
        {
            ContentObjects = new ContentStorage();
            MetaDefinitions = new MetaDefinitionStorage();
            UidLists = new UIDLists();
        }

        public IContentStorage ContentObjects { get; private set; }
        public IMetaDefinitionStorage MetaDefinitions { get; private set; }
        public IUIDLists UidLists { get; private set; }
    }
}

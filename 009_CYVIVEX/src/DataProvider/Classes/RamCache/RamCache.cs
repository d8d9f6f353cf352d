using CYVIVEX.DataProvider.Interfaces;

namespace CYVIVEX.DataProvider.Classes.RamCache
{
    /// <summary>
    /// RamCache stellt den Sitz der Repräsentation aller bisher angeforderten Daten aus dem 
    /// Service dar. Content, meta und UIDlisten werden parallel von hier bereitgehalten. 
    /// </summary>
    public class RamCache : IRamCache
    {
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public RamCache()
        {
            // The three stores are created once and never replaced, since the setters are private.
            ContentObjects = new ContentStorage();
            MetaDefinitions = new MetaDefinitionStorage();
            UidLists = new UIDLists();
        }

        /// <summary>
        /// Die Content-Objekte im Cache
        /// </summary>
        public IContentStorage ContentObjects { get; private set; }

        /// <summary>
        /// Die MetaDefinitionen im Cache
        /// </summary>
        public IMetaDefinitionStorage MetaDefinitions { get; private set; }

        /// <summary>
        /// Die im Cache vorhandenen Uid-Listen
        /// </summary>
        public IUIDLists UidLists { get; private set; }
    }
}

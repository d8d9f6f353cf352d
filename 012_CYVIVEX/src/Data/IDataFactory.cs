using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Data
{
    /// <summary>
    /// Pool-backed access to stored objects; objects are handed out from an in-memory pool and
    /// loaded from the database on demand.
    /// </summary>
    public interface IDataFactory
    {
        /// <summary>
        /// The DataProvider is the connection layer between Standard SQL and proprietary data layer
        /// </summary>
        IDataProvider DataProvider { get; set; }    

        /// <summary>
        /// Each DataFactory works on a certain CYVIVEXEnvironment
        /// </summary>
        CYVIVEXEnvironment Environment { get; set; }

        /// <summary>
        /// Factory dependent string to define a certain DateTime format
        /// </summary>
        string DataBaseDateFormatString { get; }

        /// <summary>
        /// Get an instance from pool (will be loaded from DB, if not already in the pool)
        /// </summary>
        /// <param name="metaClass"></param>
        /// <param name="id"></param>
        /// <param name="outOfDate"></param>
        /// <returns></returns>
        BaseClass DeliverObject(MetaClass metaClass, Guid id, out bool outOfDate);

        /// <summary>
        /// Get an instance from pool (no load from DB if not already in pool)
        /// </summary>
        /// <param name="metaClass"></param>
        /// <param name="id"></param>
        /// <param name="outOfDate"></param>
        /// <returns></returns>
        BaseClass GetObjectFromPool(MetaClass metaClass, Guid id, out bool outOfDate);

        /// <summary>
        /// Write all UnsavedItems to database
        /// </summary>
        /// <param name="records"></param>
        /// <param name="conflictedItems"></param>
        /// <returns></returns>
        bool UpdateRecords(IUpdateRecordItem[] records, out CYVIVEXClassList<BaseClass> conflictedItems);

        /// <summary>
        /// Reload Object from Database
        /// </summary>
        /// <param name="dataObject"></param>
        /// <param name="preserveChanges">if set to true, local changes will not be convert to original values</param>
        /// <returns></returns>
        bool ReloadRecord(BaseClass dataObject, bool preserveChanges = false);

        /// <summary>
        /// Perform certain DB-Maintenance actions
        /// </summary>
        /// <param name="typ"></param>
        /// <returns></returns>
        bool ExecuteDatabaseMaintenance(DatabaseMaintenanceType typ);

        /// <summary>
        /// Remove all records of metaclass from database. One can provide a date to slim down the deleted records.
        /// </summary>
        /// <param name="mc"></param>
        /// <param name="markedBefore"></param>
        /// <returns></returns>
        bool HardDeleteRecords(MetaClass mc, DateTime? markedBefore = null);

        /// <summary>
        /// Hard delete a specific list of entries.
        /// </summary>
        /// <param name="mc">MetaClass to be deleted</param>
        /// <param name="idsToDelete">Ids of entries</param>
        /// <returns></returns>
        bool HardDeleteRecords(MetaClass mc, List<Guid> idsToDelete);

        /// <summary>
        /// Add an item to the factory's pool
        /// </summary>
        /// <param name="item"></param>
        void AddItemToPool(BaseClass item);

        /// <summary>
        /// Remove all instances of a given metaclass from the pool
        /// </summary>
        /// <param name="metaClassId"></param>
        void ClearInstancesFromPool(Guid metaClassId);

        /// <summary>
        /// Instances of one metaclass currently held in the pool.
        /// </summary>
        CYVIVEXClassList<BaseClass> AllItemsFromPool(Guid metaClassId);

        CYVIVEXClassList<BaseClass> AllItemsFromPool(Guid metaClassId, bool onlyDirectContent);

        /// <summary>
        /// Time zone used to convert timestamps to and from the database.
        /// </summary>
        TimeZoneInfo DatabaseTimeZone { get; }

        void RemoveInheritance(Guid superId, Guid derivateId);
        void AddInheritance(Guid superId, Guid derivateId);

        object ConvertToDatabaseGeographyObject(Kernel.Geography.Geography geography);
        Type ConvertToDbType(PropertyTypes pType);

        /// <summary>
        /// Returns the next number of the named number group.
        /// </summary>
        int CreateSequence(string numberGroup);
    }
}

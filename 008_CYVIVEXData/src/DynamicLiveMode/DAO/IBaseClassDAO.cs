using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.DynamicLiveMode.DAO
{
    /// <summary>
    /// Data access for the instances of one meta class; every call runs on the connection the
    /// caller passes in.
    /// </summary>
    internal interface IBaseClassDAO
    {
        /// <summary>
        /// The UID of the MetaClass the specialised instances BelongTo
        /// </summary>
        Guid MetaClassID { get; }

        /// <summary>
        /// Will fetch the UID of the meta class this intance derived from.
        /// Will return null if it has no base class
        /// </summary>
        /// <returns></returns>
        Guid? GetParentMetaClassID(SqlConnection connection);

        /// <summary>
        /// Value fetched by GetParentMetaClassID before, read without a database round trip.
        /// </summary>
        Guid? CachedParentMetaClassID { get; }

        /// <summary>
        /// Will delivery metadata about each specialised meta class column
        /// </summary>
        Dictionary<Guid, PropertyColumnDetails> GetColumns(SqlConnection connection);

        /// <summary>
        /// Will insert the base class object in DB
        /// </summary>
        /// <param name="bc">The object</param>
        bool Insert(BaseClass bc, SqlConnection connection);

        /// <summary>
        /// Will update the base class object in DB
        /// </summary>
        /// <param name="bc">The object</param>
        bool Update(BaseClass bc, SqlConnection connection);

        /// <summary>
        /// DEPRECATED, slow performance
        /// Will update all instances in the collection in the database. It is kindly not recommended to do it this way as
        /// database performance is not ideal for this functionality. Insertion or updates will be based on the version/metauid
        /// attributes of each baseclass
        /// </summary>
        /// <param name="instances"></param>
        /// <returns>Number ofaffected base class objects</returns>
        int BulkSave(CYVIVEXClassList<BaseClass> instances, SqlConnection connection);

        /// <summary>
        /// Will return the DB readings for a specific instance 
        /// </summary>
        /// <param name="id">The object's unique identifier</param>
        /// <param name="connection">Database connection</param>
        /// <returns>The Readings of the properties</returns>
        DBPropertyReadings Select(Guid id, SqlConnection connection, bool onlyDirect = false);     

        /// <summary>
        /// Will return the DB readings for a specific instance depending upon a specific collection of property names
        /// </summary>
        /// <param name="id">The object's unique identifier</param>
        /// <param name="connection">Database connection</param>
        /// <returns>The Readings of the properties</returns>
        DBPropertyReadings Select(Guid id, IEnumerable<string> propertyNames, SqlConnection connection);
        
        /// <summary>
        /// MetaClass of Baseclass specified by id. Null if it does not exist.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        Guid? SelectMetaID(Guid id, SqlConnection connection);

        /// <summary>
        /// Will return the DB readings for a specific instances
        /// </summary>
        /// <param name="ids">The objects' unique identifiers</param>
        /// <param name="connection">Database connection</param>
        /// <returns>The Readings of the properties</returns>
        Dictionary<Guid, DBPropertyReadings> Select(IEnumerable<Guid> ids, SqlConnection connection);

        /// <summary>
        /// Will return the DB readings of instances depending upon a query
        /// </summary>
        /// <param name="query">The query</param>
        /// <returns>List of query results</returns>
        Dictionary<Guid, DBPropertyReadings> PerformQuery(Query query, SqlConnection connection);

        /// <summary>
        /// Will return the number of items being found. This function just counts the results, no further
        /// default properties are to be joined in contrast to the PerformQuery method
        /// </summary>
        /// <param name="query">The query</param>
        /// <returns>Number of items</returns>
        int CountQueryResults(Query query, SqlConnection connection);

        /// <summary>
        /// Will set DeleteFlag to true on the DB
        /// </summary>
        /// <param name="bc">The object to be marked as deleted</param>
        bool MarkAsDeleted(BaseClass bc, SqlConnection connection);

        /// <summary>
        /// Will set DeleteFlag to true on the DB
        /// </summary>
        /// <param name="uids">The objects to be marked as deleted</param>
        int MarkAsDeleted(List<Guid> uids, SqlConnection connection);

        /// <summary>
        /// Marks as deleted the instances whose listed dependency properties point at one of the
        /// given ids.
        /// </summary>
        int MarkDependingInstancesAsDeleted(List<string> dependencyProperties, List<Guid> dependencyIds,
            SqlConnection connection);

        /// <summary>
        /// Will fetch all instances which are marked for deletion
        /// </summary>
        /// <param name="maxDate">Date of marking for deletion</param>
        /// <param name="connection">SqlConnection</param>
        /// <returns>List of UIDs</returns>
        List<Guid> GetInstancesMarkedAsDeletedBefore(DateTime? maxDate, SqlConnection connection);

        /// <summary>
        /// Will physically delete the specified
        /// </summary>
        /// <returns></returns>
        int HardDelete(List<Guid> uids, SqlConnection connection);

        /// <summary>
        /// Deletes base object instances. Parameter onlyMarkedAsDeleted states, if only those objects
        /// which are marked as deleted should also be deleted from DB.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="onlyMarkedAsDeleted"></param>
        /// <returns></returns>
        int HardDelete(SqlConnection connection, bool onlyMarkedAsDeleted = true);

        /// <summary>
        /// Will archive all tuples of this type
        /// </summary>
        /// <param name="metaClassId">UID of the meta class</param>
        /// <param name="connection">Database connection</param>
        bool ArchiveTuplesByMetaId(Guid metaClassId, SqlConnection connection);
    
        /// <summary>
        /// Will archive the tuple with the given id
        /// </summary>
        /// <param name="id">The object's unique identifier</param>
        /// <param name="connection">Database connection</param>
        bool ArchiveTupleById(Guid id, SqlConnection connection);
      
        /// <summary>
        /// Will reactivate all tuples of this type
        /// </summary>
        /// <param name="metaClassId">UID of the meta class</param>
        /// <param name="connection">Database connection</param>
        bool ReactivateTuplesByMetaId(Guid metaClassId, SqlConnection connection);
        
        /// <summary>
        /// Will find all instances outside the provided subset which have a higher version than the ones given in that set
        /// </summary>
        /// <param name="instances"></param>
        /// <returns></returns>
        List<Guid> SelectOutversionedInstances(CYVIVEXClassList<BaseClass> instances, SqlConnection connection);

        /// <summary>
        /// Will reset the internal caches and states of the DAO
        /// </summary>
        void Invalidate();
    }
}

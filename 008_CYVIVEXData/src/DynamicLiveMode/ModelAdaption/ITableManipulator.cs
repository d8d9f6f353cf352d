using System;
using System.Collections.Generic;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Kernel;
using System.Data.SqlClient;


namespace CYVIVEX.Data.DynamicLiveMode.ModelAdaption {
    /// <summary>
    /// Changes tables, types, columns, indexes, views, triggers and sequences to follow the model.
    /// </summary>
    public interface ITableManipulator {
        void CreateSystemTablesIfNecessary(SqlConnection connection);

        /// <summary>
        /// Returns true of the Table could be created, false is the table already existed.
        /// </summary>
        /// <param name="entityDefinitionId">The unique identifier of the definition, which should be created</param>
        /// <param name="columnDescriptors"></param>
        /// <param name="connection"></param>
        /// <returns>true if the table was created, false if already existed.</returns>
        bool CreateTable(Guid entityDefinitionId, Dictionary<Guid, PropertyDefinitionTuple> columnDescriptors,
            SqlConnection connection);

        /// <summary>
        /// Keyed the other way round from CreateTable: column details map to property ids.
        /// </summary>
        bool CreateType(Guid entityDefinitionId,
            Dictionary<PropertyColumnDetails, Guid> columnDescriptors, SqlConnection connection);

        /// <summary>
        /// Adds one column for the given property to the table of the entity.
        /// </summary>
        bool CreateColumn(Guid entityDefinitionId, Guid columnId,
            PropertyDefinitionTuple columnDescriptor, SqlConnection connection);

        /// <summary>
        /// Changes an existing column to match the given definition.
        /// </summary>
        bool AlterColumn(Guid entityDefinitionId, Guid columnId,
            PropertyDefinitionTuple columnDescriptor, SqlConnection connection);

        /// <summary>
        /// Drop the old index before CreateIndex when the index type of a column changes.
        /// </summary>
        bool DropIndex(Guid entityId, Guid columnId, SqlConnection connection);

        bool CreateIndex(Guid entityId, Guid columnId, PropertyIndexTypes indexType,
            SqlConnection connection);

        bool DropView(string viewName, Guid entityDefinitionId, SqlConnection connection);

        /// <summary>
        /// columnDetails holds columns per entity in the inheritance chain, so the view can join
        /// the parent tables.
        /// </summary>
        bool CreateView(string viewName, string database, string owner, Guid entityDefinitionId,
            List<Guid> inheritance,
            Dictionary<Guid, Dictionary<Guid, PropertyColumnDetails>>
                columnDetails, SqlConnection connection);

        /// <summary>
        /// Session columns are optional; null leaves that session out of the notification.
        /// </summary>
        bool CreateChangeNotificationTrigger(Guid entityDefinitionId, SqlConnection connection,
            Guid? updateSessionCol, Guid? createSessionCol = null);

        /// <summary>
        /// Will manage to remove the change notification trigger, if the trigger managed to notify about the changes.
        /// Additional, this method will not throw an exception, if the supplied entity definition id cannot be found as 
        /// a valid base class instance.
        /// </summary>
        /// <param name="entityDefinitionId">The entity definition id</param>
        /// <param name="connection">The database connection to use</param>
        void RemoveChangeNotificationTrigger(Guid entityDefinitionId, SqlConnection connection);

        /// <summary>
        /// Creates a number sequence for the given group; the meaning of the returned number is
        /// left to the implementation.
        /// </summary>
        int CreateSequence(string numberGroup, SqlConnection connection);
    }
}

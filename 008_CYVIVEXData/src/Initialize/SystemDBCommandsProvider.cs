/*
 * Builds select commands that read system settings, system strings and system objects from fixed
 * tables through a factory's SQL provider. Each method uses the factory's delete-info column
 * descriptor both to build the WHERE part and to bind the command, so the filter and its
 * parameters come from the same descriptor. Column names go through the factory's naming, but
 * table names are used as they stand. Initializers read the results by field position, so the
 * order of the selected columns is part of each method's contract.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using CYVIVEX.Data.SQLServer;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.Initialize
{
    /// <summary>
    /// Describes a class that provides methods to create db commands to read system relevant information.
    /// </summary>
    /// <version>Version 2.3.1, 05.07.2012</version>
    internal static class SystemDBCommandsProvider
    {
        #region ---------------- members ---------------

        /// <summary>
        /// The key and value column names are shared by the settings query and the strings query,
        /// and the signature column is used only by the strings query.
        /// </summary>
        private const string SYSTEMSETTINGS_TABLE_NAME = "USV_SYSTEMSETTINGS";
        private const string SYSTEMSETTINGS_VALUE_COLUMN_NAME = "VALUE";
        private const string SYSTEMSETTINGS_KEY_COLUMN_NAME = "KEY";
        private const string SYSTEM_PROPERTIES_TABLE_NAME = "USV_SYSTEMPROPERTIES";
        private const string SYSTEM_PROPERTIES_SIGNATURE_COLUMN_NAME = "SIGNATURE";
        private const string SYSTEM_OBJECTS_TABLE_NAME = "USV_SYSTEMOBJECTS";
        private const string CUSTOMIZED_SYSTEM_OBJECTS_TABLE_NAME = "USV_CUSTOMIZED_SYSTEMOBJECTS";

        #endregion
        
        #region ---------------- methods ---------------

        /// <summary>
        /// Retrieves the db command to get the system setting values.
        /// </summary>
        /// <param name="factory">Reference to the SQLDataFactory instance.</param>
        /// <returns>Returns the db command; otherwise null.</returns>
        public static DbCommand SystemSettingsCommand(SQLDataFactory factory)
        {
            // A single descriptor array is built once and passed to both CreateWherePart and
            // BuildSelectCommand, so the WHERE clause and the bound values stay in step.
            DBColumnDescriptor[] columnDescriptors = new DBColumnDescriptor[] { factory.GetDeleteInfoColumnDescriptor() };
            SQLStatement statement = SQLStatement.CreateSelectStatement(
                                                SYSTEMSETTINGS_TABLE_NAME,
                                                SQLStatement.CreateSelectPart(new string[] {factory.ColumnNameManager.CreateName(SYSTEMSETTINGS_KEY_COLUMN_NAME), 
                                                                                            factory.ColumnNameManager.CreateName(SYSTEMSETTINGS_VALUE_COLUMN_NAME)}),
                                                SQLStatement.CreateWherePart(columnDescriptors),
                                                null);
            // Two columns are selected, key then value, which matches InitializeSystemSettings
            // reading the key from field 0 and the value from field 1; its FieldCount > 2 check
            // finds no third field here.
            return factory.SqlProvider.BuildSelectCommand(statement, columnDescriptors);
        }

        /// <summary>
        /// Retrieves the db command to get the system strings.
        /// </summary>
        /// <param name="factory">Reference to the SQLDataFactory instance.</param>
        /// <returns>Returns the db command; otherwise null.</returns>
        public static DbCommand SystemStringsCommand(SQLDataFactory factory)
        {
            DBColumnDescriptor[] columnDescriptors = new DBColumnDescriptor[] { factory.GetDeleteInfoColumnDescriptor() };
            // Reads from the system properties table, reusing the settings key and value names and
            // appending SIGNATURE as field 2, which InitializeSystemStrings reads as a boolean.
            SQLStatement statement = SQLStatement.CreateSelectStatement(
                                                SYSTEM_PROPERTIES_TABLE_NAME,
                                                SQLStatement.CreateSelectPart(new string[] {factory.ColumnNameManager.CreateName(SYSTEMSETTINGS_KEY_COLUMN_NAME), 
                                                                                            factory.ColumnNameManager.CreateName(SYSTEMSETTINGS_VALUE_COLUMN_NAME),
                                                                                            factory.ColumnNameManager.CreateName(SYSTEM_PROPERTIES_SIGNATURE_COLUMN_NAME)}),
                                                SQLStatement.CreateWherePart(columnDescriptors),
                                                null);
            return factory.SqlProvider.BuildSelectCommand(statement, columnDescriptors);
        }

        /// <summary>
        /// Retrieves the db command to get the system objects.
        /// </summary>
        /// <param name="factory">Reference to the SQLDataFactory instance.</param>
        /// <param name="customizedSysObjects">True to read the customized system objects.</param>
        /// <returns>Returns the db command; otherwise null.</returns>
        public static DbCommand SystemObjectsCommand(SQLDataFactory factory, bool customizedSysObjects)
        {
            DBColumnDescriptor[] columnDescriptors = new DBColumnDescriptor[] { factory.GetDeleteInfoColumnDescriptor() };
            // The names come from CreateColumnName on the factory, not from ColumnNameManager, and
            // are checked for emptiness before use.
            string keyColumn = factory.CreateColumnName(SystemStrings.ID);
            string uidColumn = factory.CreateColumnName(SystemStrings.UID);
            string metaClassUidcolumn = factory.CreateColumnName(SystemStrings.METACLASS_UID);
            // If any of the three base names comes back empty, no statement is built and the
            // method falls through to return null, which the callers in SystemObjectsInitializer
            // check for.
            if (keyColumn.Length > 0 && uidColumn.Length > 0 && metaClassUidcolumn.Length > 0)
            {
                List<string> selectPartNames = new List<string>();
                // The order key, UID, meta class UID gives fields 0, 1 and 2, which are KEY_INDEX,
                // UID_INDEX and META_UID_INDEX in SystemObjectsInitializer.
                selectPartNames.Add(keyColumn);
                selectPartNames.Add(uidColumn);
                selectPartNames.Add(metaClassUidcolumn);

                string tableName = SYSTEM_OBJECTS_TABLE_NAME;

                if (customizedSysObjects)
                {
                    // The customized query reads a different table and appends two more columns,
                    // giving fields 3 and 4, which SystemObjectsInitializer_V231 reads as
                    // CUSTOM_UID_INDEX and CUSTOM_META_UID_INDEX.
                    tableName = CUSTOMIZED_SYSTEM_OBJECTS_TABLE_NAME;
                    // Add columns customized uid and meta class uuid
                    string customUidcolumn = factory.CreateColumnName(SystemStrings.CUSTOMIZED_UID);
                    string customMetaClassUidcolumn = factory.CreateColumnName(SystemStrings.CUSTOMIZED_METACLASS_UID);
                    // When either customized name is empty, both extra columns are left out and
                    // the command is still built with only the three base columns.
                    if (customUidcolumn.Length > 0 && customMetaClassUidcolumn.Length > 0)
                    {
                        selectPartNames.Add(customUidcolumn);
                        selectPartNames.Add(customMetaClassUidcolumn);
                    }
                }

                SQLStatement statement = SQLStatement.CreateSelectStatement(
                                                    tableName,
                                                    SQLStatement.CreateSelectPart(selectPartNames.ToArray()),
                                                    SQLStatement.CreateWherePart(columnDescriptors),
                                                    null);
                return factory.SqlProvider.BuildSelectCommand(statement, columnDescriptors);
            }
            // Reached only when a base column name was empty.
            return null;
        }

        #endregion
    }
}

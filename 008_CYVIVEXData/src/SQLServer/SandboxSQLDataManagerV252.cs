/*
 * Extends the 2.0.2 sandbox manager so that DbType.Object columns are handled as geography values.
 * These columns get their own value column name, a function name ending in the "_25" marker, and a
 * GeographyColumnDescriptor rebuilt with the factory's database time zone. Every other type defers
 * to the base class.
 */
using System;
using CYVIVEX.Kernel;
using System.Data;
using CYVIVEX.Kernel.Geography;

namespace CYVIVEX.Data.SQLServer
{
    /// <summary>
    /// 
    /// Provides the column definition for 2.5.2+ sandboxes
    /// 
    /// </summary>
    class SandboxSQLDataManagerV252 : SandboxSQLDataManagerV202
    {
        public SandboxSQLDataManagerV252(Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase dataBase, 
            String idColumnName, String metaIDColumnName, SQLDataFactory factory)
            : base(dataBase, idColumnName, metaIDColumnName, factory)
        {
        }

        protected static String VERSION_MARKER_25 = "_25";
        public const string GEOGRAPHY = "GEOGRAPHY";

        /// <summary>
        /// Static so it can be called without an instance. DbType.Object maps to CreateName of
        /// VALUE_COLUMN plus "_GEOGRAPHY", and every other type uses the 2.0.2 naming.
        /// </summary>
        public static String BuildSandboxValueColumnName(SQLDataFactory factory, DbType dbType)
        {
            if( dbType == DbType.Object )
            {
                return factory.ColumnNameManager.CreateName(SandboxSQLDatabaseManager.VALUE_COLUMN + "_" + GEOGRAPHY);
            }
            else
            {
                return SandboxSQLDataManagerV202.BuildSandboxValueColumnName(factory, dbType);
            }
        }

        /// <summary>
        /// builds a value column name
        /// </summary>
        protected override string BuildValueColumnName( DbType dbType)
        {
            return BuildSandboxValueColumnName(DataFactory, dbType);
        }



        /// <summary>
        /// Object columns take the VERSION_MARKER_25 suffix, while every other type keeps the
        /// inherited VERSION_MARKER.
        /// </summary>
        protected override string BuildColumnFunctionName(DBColumnDescriptor descriptor)
        {
            string thisVersion = VERSION_MARKER;
            if( descriptor.DataBaseType == DbType.Object)
            {
                thisVersion = VERSION_MARKER_25;
            }
            return descriptor.SandBoxPropertyFunctionName() + thisVersion;
        }

        /// <summary>
        /// Geography descriptors are rebuilt under their type's value column name with the database
        /// time zone; for these the insert flag plays no part.
        /// </summary>
        protected override DBColumnDescriptor BuildUpdateColumnDescriptor(DBColumnDescriptor column, bool insert)
        {
            if (column is GeographyColumnDescriptor)
                return new GeographyColumnDescriptor(BuildValueColumnName(column.DataBaseType), column.ColumnValue as Geography, DataFactory.DatabaseTimeZone);
            else
                return base.BuildUpdateColumnDescriptor(column, insert);
        }
    }
}

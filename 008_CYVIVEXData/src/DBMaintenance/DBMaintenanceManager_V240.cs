/*
 * Maintains the database schema behind the meta model through the SQL provider and environment of
 * an SQLDataFactory. PerformDatabaseCleanup derives table and view names from every meta class and
 * hands them to the provider, which builds and runs the delete commands for unused tables and
 * views. ExecuteLanguageFix rebuilds the URV_METAPROPERTIES view with one description column per
 * configured language. It then adds any missing per-language value columns to UST_ATTRIBUTE. Both
 * methods depend on the factory's language count and name managers, and subclasses can override
 * either step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Data.SQLServer;
using System.Data.Common;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Data.DBMaintenance
{
    /// <summary>
    /// Provides functionality for controlling the maintenance of a data base.
    /// </summary>
    /// <version>    Version 2.4.0, 05.10.2012      </version>
    internal class DBMaintenanceManager_V240 : IDbMaintenanceManager_V240
    {
        
        #region -------------- members ---------------

        /// <summary>
        /// Marks the spot in an SQL template where generated text is inserted; string.Replace swaps
        /// every occurrence, so this sequence must appear in a template only where a substitution
        /// is meant.
        /// </summary>
        protected const string PLACEHOLDER = "~~~~~";
        /// <summary>
        /// Used to drop the existing view before it is re-created; it must match the view name
        /// written in the CREATE VIEW text of CreateLanguageFixCreateSql.
        /// </summary>
        protected const string METAPROPERTIES_VIEW_NAME = "URV_METAPROPERTIES";

        /// <summary>
        /// Gets or sets a reference to the used data factory instance.
        /// </summary>
        protected SQLDataFactory Factory { get; set; }

        #endregion

        #region -------------- constructor --------------

        public DBMaintenanceManager_V240(SQLDataFactory factory)
        {
            // The factory is stored without a check, and every method reads its provider, name
            // managers and environment through this property.
            this.Factory = factory;
        }
              
        #endregion

        #region -------------- methods -------------

        /// <summary>
        /// Removes the unused tables and views from the data base.
        /// </summary>
        /// <returns>Returns true if clean up was successful; otherwise false.</returns>
        public virtual bool PerformDatabaseCleanup()
        {
            try
            {
                // Two name lists are collected in one pass over the meta classes, and then each
                // list goes to its own delete-command builder.
                List<string> mClassTables = new List<string>();
                List<string> views = new List<string>();
                foreach (MetaClass metaClass in this.Factory.MetaClasses())
                {
                    // Every meta class contributes its view name, whether or not it is released.
                    views.Add(this.Factory.ViewNameManager.CreateName(metaClass));
                    string tableName = this.Factory.TableNameManager.CreateName(metaClass);
                    // Only classes released to live mode have their table name put in the table
                    // list; for any other class, the table name goes into the view list instead.
                    if (metaClass.ReleasedToLiveMode)
                    {
                        mClassTables.Add(tableName);
                    }
                    else
                    {
                        views.Add(tableName);
                    }
                }

                // Table commands come first and view commands are appended, so the whole cleanup
                // runs as one ordered batch in a single ExecuteDBCommands call.
                List<DbCommand> dbCommands = this.Factory.SqlProvider.BuildDeleteUnusedTablesCommands(mClassTables.ToArray());
                dbCommands.AddRange(this.Factory.SqlProvider.BuildDeleteUnusedViewsCommands(views.ToArray()));
                this.Factory.SqlProvider.ExecuteDBCommands(dbCommands.ToArray());

                return true;
            }
            catch (Exception exc)
            {
                // Any failure while building or running the commands is logged under the cleanup
                // error code, and the method then returns false.
                CYVIVEXKernel.LogException(ErrorCodes.ERROR_CYVIVEX_DBMAINTENANCEMANAGER_PERFORMDATABASECLEANUP, this, exc);
            }
            return false;
        }

        /// <summary>
        /// Overridable method that create the sql command text to fix the language issue in view URV_METAPROPERTIES.
        /// </summary>
        /// <returns>Returns the sql string to use when crerate URV_METAPROPERTIES.</returns>
        protected virtual string CreateLanguageFixCreateSql()
        {
            string sql = "CREATE VIEW [dbo].[URV_METAPROPERTIES] AS SELECT dbo.URV_SYSREL_METAPROPERTY.PR_RIGHTUID AS ID, dbo.USV_METAPROPERTYROOT.METAID, dbo.USV_METAPROPERTY.PR_TYPE, dbo.USV_METAPROPERTY.PR_STRLEN, dbo.USV_METAPROPERTY.PR_MULTILANGUAGE, dbo.USV_METAPROPERTY.PR_REFERENCE, dbo.USV_METAPROPERTY.PR_INDEXKEYS, dbo.USV_METAPROPERTY.PR_INDEXCOUNT, dbo.USV_METAPROPERTY.PR_SELECTIVELIST, dbo.USV_METAPROPERTY.PR_ORDER, dbo.USV_METAPROPERTY.PR_SERIALIZE, dbo.USV_METAPROPERTY.PR_UNITITEM, dbo.USV_METAPROPERTY.PR_FORMAT, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE, dbo.USV_METAPROPERTY.PR_INITIALVALUE_L0, dbo.USV_METAPROPERTY.PR_INITIALVALUE_L1, dbo.USV_METAPROPERTY.PR_INITIALVALUE_L3, dbo.USV_METAPROPERTY.PR_INITIALVALUE_L4, dbo.USV_METAPROPERTY.PR_INITIALVALUE_L5, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE_L2, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE_L1, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE_L0, dbo.USV_METAPROPERTY.PR_INITIALVALUE_L9, dbo.USV_METAPROPERTY.PR_INITIALVALUE_L8, dbo.USV_METAPROPERTY.PR_INITIALVALUE_L7, dbo.USV_METAPROPERTY.PR_INITIALVALUE_L6, dbo.USV_METAPROPERTY.PR_INITIALVALUE_L2, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE_L9, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE_L8, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE_L7, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE_L6, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE_L5, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE_L4, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE_L3, dbo.USV_METAPROPERTY.PR_INITIALVALUE, dbo.URV_SYSREL_METAPROPERTY.PR_LEFTUID AS PR_METACLASS, dbo.URV_SYSREL_METAPROPERTY.PR_RIGHTUID, dbo.URV_SYSREL_METAPROPERTY.PR_DELSTATUS AS PR_RELDELSTATUS, dbo.URV_SYSREL_METAPROPERTY.PR_LEFTUID, dbo.USV_METAPROPERTYROOT.PR_VERSION, dbo.USV_METAPROPERTYROOT.PR_UTS, dbo.USV_METAPROPERTYROOT.PR_CTS, ISNULL(dbo.USV_METAPROPERTYROOT.PR_DELSTATUS, 0) AS PR_DELSTATUS, dbo.USV_METAPROPERTYROOT.PR_NAME, dbo.USV_METAPROPERTYROOT.PR_NAMESPACE, " + PLACEHOLDER + ", dbo.USV_METAPROPERTY.PR_INDEXTYPE, dbo.USV_METAPROPERTY.PR_CATEGORY, dbo.USV_METAPROPERTY.PR_BYTESTREAMTYPE, dbo.URV_SYSREL_METAPROPERTY.pr_CHANGELOG_ACTIVE FROM dbo.USV_METAPROPERTY RIGHT OUTER JOIN dbo.URV_SYSREL_METAPROPERTY ON dbo.USV_METAPROPERTY.ID = dbo.URV_SYSREL_METAPROPERTY.PR_RIGHTUID LEFT OUTER JOIN dbo.USV_METAPROPERTYROOT ON dbo.URV_SYSREL_METAPROPERTY.PR_RIGHTUID = dbo.USV_METAPROPERTYROOT.ID WHERE (dbo.URV_SYSREL_METAPROPERTY.PR_DELSTATUS = 0)";
            // Builds the column list that replaces PLACEHOLDER, starting at L0 and adding one
            // column for each further language; with a language count of 3 this gives PR_DESCR_L0,
            // PR_DESCR_L1 and PR_DESCR_L2, and a count of 0 or 1 still yields L0 alone.
            string langProperties = "dbo.USV_METAPROPERTYROOT.PR_DESCR_L0";
            for (int i = 1; i < Factory.Environment.GetLanguageCount(); i++)
            {
                langProperties += string.Format(", dbo.USV_METAPROPERTYROOT.PR_DESCR_L{0}", i);
            }

            sql = sql.Replace(PLACEHOLDER, langProperties);
            return sql;
        }

        /// <summary>
        /// Alters the data base to support multi language strings.
        /// </summary>
        /// <returns>Returns true if successful; otherwise false.</returns>
        public virtual bool ExecuteLanguageFix()
        {
            List<DbCommand> commands = new List<DbCommand>();

            MetaClass attribMetaClass = Factory.Environment.GetSystemMetaClass(SystemObjects.META_ATTRIBUTE);
            // The drop commands are built outside the try and go into the same batch as the
            // CREATE, so the drop is only executed when a create command was built.
            commands.AddRange(Factory.SqlProvider.BuildDropViewCommands(attribMetaClass, METAPROPERTIES_VIEW_NAME, null));
            try
            {
                DbCommand c = Factory.SqlProvider.BuildSqlCommand(CreateLanguageFixCreateSql());
                // If the provider returns no command or throws, nothing from this batch runs, and
                // the error is swallowed so the column step below still runs.
                if (c != null)
                {
                    commands.Add(c);
                    Factory.SqlProvider.ExecuteDBCommands(commands.ToArray());
                }
            }
            catch (Exception)
            {
            }

            // Each language index gets its own statement, and each runs in its own try, so one
            // failing column does not stop the rest.
            for (int i = 0; i < Factory.Environment.GetLanguageCount(); i++)
            {
                string sql = "IF COL_LENGTH('[dbo].[UST_ATTRIBUTE]','PR_VALUE_L~~~~~') IS NULL BEGIN ALTER TABLE dbo.UST_ATTRIBUTE ADD PR_VALUE_L~~~~~ nvarchar(2000) NULL END ";
                // Both placeholders in the template are replaced with the index, so for i = 2 the
                // check and the ALTER both name PR_VALUE_L2; the COL_LENGTH guard adds a column
                // only when it is absent, so running the fix again leaves existing columns alone.
                sql = sql.Replace(PLACEHOLDER, i.ToString());
                try
                {
                    Factory.SqlProvider.ExecuteNonQuery(sql);
                }
                catch (Exception)
                {
                }
            }
            // True is returned whatever happened above, because every failure in the view and
            // column steps is caught and discarded.
            return true;
        }

        #endregion
    }
}

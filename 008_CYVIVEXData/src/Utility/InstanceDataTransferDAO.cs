/*
 * Copies instance rows and change-log rows between two SQL Server databases reachable over one
 * connection, by building INSERT ... SELECT statements that use three-part names such as
 * db.dbo.table. Callers reach the single shared object through Instance. The three Check methods
 * probe a database, table or column by running a small query and reporting only whether it
 * succeeded. TransferInstances groups a meta class's property mappings by target table and emits
 * one insert per table, bracketed by SET ANSI_WARNINGS OFF and ON on the same connection.
 * TransferChangeLogEntries copies every UST_CHANGELOG row of the source database into
 * UST_CHANGE_LOG of the connection's current database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Content;

namespace CYVIVEX.Data.Utility
{
    using CYVIVEX.Data.Retro;

    public class InstanceDataTransferDAO
    {
        /// <summary>
        /// Created on the first read of Instance and then shared by every caller.
        /// </summary>
        private static InstanceDataTransferDAO instance = null;

        public static InstanceDataTransferDAO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new InstanceDataTransferDAO();
                }
                return instance;
            }
        }

        /// <summary>
        /// Protected, so outside code must go through Instance while subclasses can still
        /// construct.
        /// </summary>
        protected InstanceDataTransferDAO()
        {
        }


        public bool CheckDatabaseAccessibility(string dbName, SqlConnection conn)
        {
            bool accessible = false;

            // The database name is concatenated into the three-part table name, so one connection
            // can probe any database on the same server.
            SqlCommand cmd = new SqlCommand("SELECT PR_VALUE FROM " + dbName + ".dbo.UST_SYSTEMSETTINGS WHERE PR_KEY = 13", conn);

            try
            {
                using (SqlDataReader rdr = cmd.ExecuteReader())
                {
                    // The result is true only when a row with key 13 exists and its PR_VALUE reads
                    // as a string. A missing database, a missing row, a SQL NULL (GetString throws
                    // on it) or any other exception leaves false.
                    if (rdr.Read())
                    {
                        int idxVERSION = rdr.GetOrdinal("PR_VALUE");

                        if (rdr.GetString(idxVERSION) != null)
                        {
                            accessible = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return accessible;
        }

        public bool CheckTableAccessibility(string dbName, string tblName, SqlConnection conn)
        {
            bool accessible = false;

            // TOP 1 * only has to compile and run; no rows are read, so reaching the assignment
            // below is the whole test.
            SqlCommand cmd = new SqlCommand("SELECT TOP 1 * FROM " + dbName + ".dbo." + tblName, conn);

            try
            {
                // Disposing the reader closes it, which frees the connection for the next command.
                using (SqlDataReader rdr = cmd.ExecuteReader())
                {
                }
                accessible = true;
            }
            catch (Exception)
            {
            }
            return accessible;
        }

        public bool CheckColumnAccessibility(string dbName, string tblName, string colName, SqlConnection conn)
        {
            bool accessible = false;

            // Naming just the column makes an unknown column fail even when the table itself is
            // readable.
            SqlCommand cmd = new SqlCommand("SELECT TOP 1 " + colName + " FROM " + dbName + ".dbo." + tblName, conn);

            try
            {
                using (SqlDataReader rdr = cmd.ExecuteReader())
                {
                }
                accessible = true;
            }
            catch (Exception)
            {
            }
            return accessible;
        }

        /// <summary>
        /// Returns true only when every generated statement ran. Source rows are limited to meta id
        /// mcId, and the IDs in except are skipped.
        /// </summary>
        public bool TransferInstances(Guid mcId, List<Guid> except, string sourceDB, string targetDB, MetaClassDataTransferState mapping, SqlConnection conn)
        {
            bool success = false;
            string sourceTblName = null;

            // calculate how many tables will appear in the script and how many columns will be changed per table
            Dictionary<string, List<MetaPropertyDataTransferState>> sourcesPerTable = new Dictionary<string, List<MetaPropertyDataTransferState>>();
            // Every target table gets an entry even with no mapped properties, so it still
            // receives an insert of ID and METAID.
            foreach (string tbl in mapping.TargetTables)
            {
                List<MetaPropertyDataTransferState> sources;
                if (!sourcesPerTable.TryGetValue(tbl, out sources))
                {
                    sources = new List<MetaPropertyDataTransferState>();
                    sourcesPerTable.Add(tbl, sources);
                }
            }
            // The first detail fixes sourceTblName. A detail naming another source table throws.
            // With no details, sourceTblName stays null.
            foreach (MetaPropertyIdentifier mpi in mapping.Details.Keys)
            {
                MetaPropertyDataTransferState details = mapping.Details[mpi];
                string targetTblName = details.TargetTableName;
                if (sourceTblName == null)
                {
                    sourceTblName = details.SourceTableName;
                }
                else if (sourceTblName != details.SourceTableName)
                {
                    throw new Exception("Different source tables/views for same meta class are specified - this can't be right.");
                }
                List<MetaPropertyDataTransferState> sources;
                if (!sourcesPerTable.TryGetValue(targetTblName, out sources))
                {
                    sources = new List<MetaPropertyDataTransferState>();
                    sourcesPerTable.Add(targetTblName, sources);
                }
                sources.Add(details);
            }


            // construct the script
            List<string> cmdStrings = new List<string>();
            // With ANSI_WARNINGS off, SQL Server truncates over-long strings on insert instead of
            // failing the statement.
            cmdStrings.Add("SET ANSI_WARNINGS OFF");
            foreach (string targetTbl in sourcesPerTable.Keys)
            {
                List<string> targetColNames = new List<string>();
                List<string>    sourceColNames = new List<string>();
                // ID and METAID lead both lists at the same positions, because target and source
                // columns are paired by index.
                targetColNames.Add("ID");
                sourceColNames.Add(ColumnNameManager.Instance.IDName);
                targetColNames.Add("METAID");
                sourceColNames.Add(ColumnNameManager.Instance.MetaIDName);

                foreach (MetaPropertyDataTransferState mapDetails in sourcesPerTable[targetTbl])
                {
                    // an actual mapping only takes effect, if the target property exists and it isn't a collection type
                    if (mapDetails.Status == TransferStatus.OK || mapDetails.Status == TransferStatus.Resolved)
                    {
                        foreach (ColumnDataTransferState colTransferState in mapDetails.Details.Values)
                        {
                            // and the target column exists and the source column exists
                            if (colTransferState.Status == TransferStatus.OK)
                            {
                                targetColNames.Add(colTransferState.TargetColumnName);
                                sourceColNames.Add(colTransferState.SourceColumnName);
                            }
                        }
                    }
                }

                if (targetColNames.Count > 0)       // if the source column/target column mapping can take place at all!
                {
                    // Example: target T with one OK column NAME from SRC_NAME gives "INSERT INTO
                    // tgt.dbo.T (ID, METAID, NAME) SELECT <IDName>, <MetaIDName>, SRC_NAME FROM
                    // src.dbo.S WHERE ...".
                    string flattenCmd = "INSERT INTO " + targetDB + ".dbo." + targetTbl + " (";
                    for (int i = 0; i <  targetColNames.Count; i++)
                    {
                        if (i > 0)
                        {
                            flattenCmd += ", ";
                        }
                        flattenCmd += targetColNames[i];
                    }
                    flattenCmd += ") SELECT ";
                    for (int i = 0; i < sourceColNames.Count; i++)
                    {
                        if (i > 0)
                        {
                            flattenCmd += ", ";
                        }
                        flattenCmd += sourceColNames[i];
                    }
                    flattenCmd += " FROM " + sourceDB + ".dbo." + sourceTblName;
                    // mcId is formatted as a quoted Guid literal to filter the source rows to this
                    // meta class.
                    flattenCmd += string.Format(" WHERE {0}.dbo.{1}.{2} = '{3}'", sourceDB, sourceTblName, ColumnNameManager.Instance.MetaIDName, mcId);
                    // Rows whose ID is already in the target table are left out, so a repeated run
                    // does not insert those IDs again.
                    flattenCmd += " AND " + sourceDB + ".dbo." + sourceTblName + "." + ColumnNameManager.Instance.IDName + " NOT IN (SELECT ID FROM " + targetDB + ".dbo." + targetTbl + ")";
                    if (except.Count > 0)
                    {
                        string exceptList = "";
                        foreach (Guid exception in except)
                        {
                            // The first Guid goes in without a separator because exceptList is
                            // still empty. For two Guids a and b the result is "'a', 'b'".
                            if (!string.IsNullOrWhiteSpace(exceptList))
                            {
                                exceptList += ", ";
                            }
                            exceptList += string.Format("'{0}'", exception);
                        }
                        flattenCmd += " AND " + sourceDB + ".dbo." + sourceTblName + "." + ColumnNameManager.Instance.IDName + " NOT IN (" + exceptList + ")";
                    }
                    cmdStrings.Add(flattenCmd);
                }
            }
            // Restores the session setting once all inserts have been queued.
            cmdStrings.Add("SET ANSI_WARNINGS ON");


            // execute the script
            try
            {
                // Statements run in list order on one connection, so the SET applies to the
                // inserts that follow it. The first failure stops all later statements.
                foreach (string cmdString in cmdStrings)
                {
                    DbCommand cmd = new SqlCommand(cmdString, conn);
                    cmd.CommandTimeout = 0;         // that's the magical trick against timeouts!
                    cmd.ExecuteNonQuery();
                }
                success = true;
            }
            catch (Exception ex)
            {
				// The failure is logged under code 6001 and the method returns false.
				CYVIVEXKernel.LogException(6001, this, ex);
            }
            finally
            {
                // After a failure the queued SET ANSI_WARNINGS ON may never have run, so it is
                // sent here to restore the connection's setting. An error here is ignored.
                if (!success)
                {
                    try
                    {
                        DbCommand resetCmd = new SqlCommand("SET ANSI_WARNINGS ON", conn);
                        resetCmd.ExecuteNonQuery();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return success;
        }

        // transfers the UST_CHANGELOG entries of the source database; returns the number of rows that have actually been inserted, -1 on error
        public int TransferChangeLogEntries(string sourceDB, SqlConnection conn)
        {
            // Holds the affected-row count returned by ExecuteNonQuery.
            int success = 0;

            // execute the script
            try
            {
                // UST_CHANGE_LOG is unqualified, so it resolves in the connection's current
                // database. Columns pair by position, mapping source PR_NAME to NAME and so on. No
                // WHERE clause, so every source row is selected.
                DbCommand cmd = new SqlCommand("insert into UST_CHANGE_LOG(ID, NAME, VERSION, IDX , TS, UPDATESESSION, VALIDATION_TS, VALIDATION_LOGIN,  VALUE_STR, VALUE_BOOL, VALUE_DATETIME, VALUE_DOUBLE, VALUE_GUID, VALUE_INT) select id,PR_NAME, PR_VERSION, PR_IDX, PR_TS, PR_UPDATESESSION, PR_VALIDATION_TS, PR_VALIDATION_LOGIN, PR_VALUE_STR, PR_VALUE_BOOL, PR_VALUE_DATETIME, PR_VALUE_DOUBLE, PR_VALUE_GUID, PR_VALUE_INT from " + sourceDB + ".dbo.UST_CHANGELOG", conn);
                // A CommandTimeout of 0 lets the copy run with no time limit.
                cmd.CommandTimeout = 0;         // that's the magical trick against timeouts!
                success = cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
				CYVIVEXKernel.LogException(6001, this, ex);
                // -1 marks a failure, apart from a successful copy of zero rows.
                return -1;
            }
            return success;
        }
    }
}

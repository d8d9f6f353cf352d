/*
 * Copies instance data from a separate source database into the current one in two phases that
 * callers run in order. EstablishMapping checks each transferable metaclass and its ancestors,
 * pairs source view columns with target table columns and grades each pair. PerformTransfer then
 * moves instances only for classes graded ready or mixed, inside one long ambient transaction, and
 * afterwards carries over the code library of the newest older release info. Both phases report
 * per-class progress through an optional callback and honour a cancellation token. A separate
 * change-log path copies source change logs and rewrites each property's history so every entry
 * carries the value that followed it, plus a new version-0 entry holding the earliest value.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using System;
using System.Reflection;
using System.Threading;
using System.Linq;
using System.Transactions;
using CYVIVEX.Data.DynamicLiveMode;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.DynamicLiveMode.ModelAdaption;
using CYVIVEX.Data.DynamicLiveMode.UpdateFromChangeNotification;
using CYVIVEX.Data.SystemDefinitions;
using CYVIVEX.Kernel;
using IDataFactory = CYVIVEX.Data.IDataFactory;
using CYVIVEX.Kernel.ChangeLog;
using CYVIVEX.Content;

namespace CYVIVEX.Data.Utility
{
    using CYVIVEX.Data.Retro;

    public class InstanceDataTransferManager : IInstanceDataTransferManager
    {
        CYVIVEXEnvironment environment;
        /// <summary>
        /// Bracket-quoted source database name that is passed to every DAO call as the source; it
        /// stays null when the constructor gets a null or empty name.
        /// </summary>
        private string m_sourceDBName;

        /// <summary>
        /// Metaclasses with these four UIDs are left out of transfer by
        /// PreventTransferForMetaClass, together with plant-structure classes.
        /// </summary>
        public static readonly Guid UID_MC_RELDATA_MC2MP = Guid.Parse("416ebf61-8f9f-4d79-8fda-827c10176f26");
        public static readonly Guid UID_MC_RELDATA_MPX2MP = Guid.Parse("75542108-7ef4-457e-bdd6-841012a502ea");
        public static readonly Guid UID_MC_RELDATA_MC2CLS = Guid.Parse("b7620851-3f96-455f-b7df-b76c7b721951");
        public static readonly Guid UID_MC_RELDATA_MC2WFL = Guid.Parse("d0d17305-67de-4cb9-90f4-f4f92909020c");

        public InstanceDataTransferManager(CYVIVEXEnvironment environment, string sourceDBName)
        {
            // Null or empty names skip the assignment, so m_sourceDBName stays null.
            if (!string.IsNullOrEmpty(sourceDBName))
            {
                // A name that already starts with a bracket is taken as quoted; otherwise it is
                // wrapped in brackets with every closing bracket doubled, so my]db becomes
                // [my]]db].
                if (sourceDBName.StartsWith("["))
                {
                    m_sourceDBName = sourceDBName;
                }
                else
                {
                    m_sourceDBName = "[" + sourceDBName.Replace("]", "]]") + "]";
                }
             }
            this.environment = environment;
        }

        /// <summary>
        /// Checks if the source database specified in the constructor is accessible.
        /// </summary>
        /// <returns>true if the source database can be accessed, otherwise false</returns>
        public bool CheckSourceDBConnection()
        {
            bool result = false;
            Guid tempTransactionId = Guid.NewGuid();
            // The connection is keyed by a fresh id so that finally can release it by that id,
            // whether or not the check throws.
            System.Data.SqlClient.SqlConnection conn = environment.CYVIVEXDataFactory().DataProvider.GetConnection(tempTransactionId);

            try
            {
                result = InstanceDataTransferDAO.Instance.CheckDatabaseAccessibility(m_sourceDBName, conn);
            }
            catch (Exception)
            {
                // Any exception from the accessibility check yields false; finally still releases
                // the connection.
                return result;
            }
            finally
            {
                environment.CYVIVEXDataFactory().DataProvider.ReleaseConnection(tempTransactionId);
            }
            

            return result;
        }

        protected bool PreventTransferForMetaClass(MetaClass mc)
        {
            // Returns true for classes to leave out of transfer: plant-structure classes and the
            // four relation-data classes; null yields false.
            if(mc == null)
            {
                return false;
            }
            if(mc.ClassType == MetaClassTypes.PLANTSTRUCTURE)
            {
                return true;
            }
            else if (mc.UID.Equals(InstanceDataTransferManager.UID_MC_RELDATA_MC2MP) ||
                mc.UID.Equals(InstanceDataTransferManager.UID_MC_RELDATA_MPX2MP) ||
                mc.UID.Equals(InstanceDataTransferManager.UID_MC_RELDATA_MC2CLS) ||
                mc.UID.Equals(InstanceDataTransferManager.UID_MC_RELDATA_MC2WFL))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the mapping without moving data. For each class it finds the first accessible
        /// source view, maps every property of the class and of each ancestor, index by index, to a
        /// target column, and grades each one. Grades then roll up from column to property to class
        /// to overall. Any exception, including cancellation, sets the overall status to ERROR,
        /// logs it and reports it through the callback. The partly filled result is still returned.
        /// </summary>
        public DataTransferState EstablishMapping(TransferProgressCallback progressCallback, CancellationToken cancelToken)
        {
            int totalClasses = 0; int progressCompletedClasses = 0;
            InstanceDataTransferDAO DAO = InstanceDataTransferDAO.Instance;

            DataTransferState result = new DataTransferState
            {
                Details = new Dictionary<MetaClassIdentifier, MetaClassDataTransferState>(),
                Status = TransferStatus.NONE
            };

            // Get SQL connection:
            Guid tempTransactionId = Guid.NewGuid();
            SqlConnection conn = environment.CYVIVEXDataFactory().DataProvider.GetConnection(tempTransactionId);
            try
            {
                CYVIVEXClassList<MetaClass> metaClasses = environment.CYVIVEXDataFactory().MetaClasses();
                // Excluded classes are dropped first, so they get no entry in Details and are not
                // counted in the progress totals.
                metaClasses.RemoveAll((mc) => PreventTransferForMetaClass(mc));
                foreach (var mc in metaClasses)
                {
                    MetaClassDataTransferState mcState = new MetaClassDataTransferState
                    {
                        Details = new Dictionary<MetaPropertyIdentifier, MetaPropertyDataTransferState>(),
                        Status = TransferStatus.NONE,
                        TargetTables = new List<string>()
                    };
                    MetaClassIdentifier mcKey = new MetaClassIdentifier
                    {
                        Name = mc.Name,
                        ID = mc.UID
                    };
                    // If two classes share a key, only the first state is stored in Details; the
                    // later one is still graded and reported.
                    if (!result.Details.ContainsKey(mcKey))
                    {
                        result.Details.Add(mcKey, mcState);
                    }                 

                    // Four view-name variants are tried in order: first flipping the second flag,
                    // then the organizational flag, then both. The first variant found accessible
                    // in the source database is used.
                    string sourceView = ViewNameManager.Instance.CreateName(mc, true, mc.IsOrganizationalSystemObject());
                    bool viewExists = DAO.CheckTableAccessibility(m_sourceDBName, sourceView, conn);
                    if (!viewExists)
                    {
                        // Maybe it is named in a different way here (e.g. UserRight__V)
                        sourceView = ViewNameManager.Instance.CreateName(mc, false, mc.IsOrganizationalSystemObject());
                        viewExists = DAO.CheckTableAccessibility(m_sourceDBName, sourceView, conn);
                    }
                    // Fix for developer layers.
                    if (!viewExists)
                    {
                        sourceView = ViewNameManager.Instance.CreateName(mc, true, !mc.IsOrganizationalSystemObject());
                        viewExists = DAO.CheckTableAccessibility(m_sourceDBName, sourceView, conn);
                    }
                    if (!viewExists)
                    {
                        sourceView = ViewNameManager.Instance.CreateName(mc, false, !mc.IsOrganizationalSystemObject());
                        viewExists = DAO.CheckTableAccessibility(m_sourceDBName, sourceView, conn);
                    }

                    // Every class counts towards the total, whether or not its view exists.
                    ++totalClasses;
                    if (viewExists)
                    {
                        mcState.SourceTable = sourceView;
                        MetaClass prcMC = mc;
                        // Walks the class and then each ancestor through Inheritance, adding one
                        // target table per level, because each level's properties map to that
                        // level's own table.
                        while(!(prcMC is null))
                        {
                            string targetTable = TableManipulator.ConvertToTableName(prcMC.UID);
                            mcState.TargetTables.Add(targetTable);
                            foreach (MetaProperty mp in prcMC.MetaProperties)
                            {
                                MetaPropertyIdentifier mpKey = new MetaPropertyIdentifier
                                {
                                    MCName = prcMC.Name,
                                    MCID = prcMC.UID,
                                    ID = mp.UID,
                                    Name = mp.Name
                                };
                                MetaPropertyDataTransferState mpState = new MetaPropertyDataTransferState
                                {
                                    Details = new Dictionary<int, ColumnDataTransferState>(),
                                    SourceTableName = sourceView,
                                    TargetTableName = targetTable,
                                    Status = TransferStatus.NONE
                                };
                                if (mcState.Details.ContainsKey(mpKey))
                                {
                                    // Duplicate meta properties should cause an error.
                                    CYVIVEXKernel.LogError(6000, this, MethodBase.GetCurrentMethod(), "Duplicate meta property: " + prcMC.Name + "." + mp.Name + " when transferring data for " + mc.Name + ".");
                                }
                                // Dictionary.Add throws on a duplicate key, so after the log entry
                                // the whole mapping ends in the catch with ERROR.
                                mcState.Details.Add(mpKey, mpState);
                                // Column count: a BLOB always gets 3 columns; any other type gets
                                // IndexCount, with a negative count treated as 0.
                                var loopTo = mp.PropertyType == PropertyTypes.BLOB ? 3 : Math.Max(0, mp.IndexCount);
                                TransferStatus mpStatus = TransferStatus.NONE;
                                int j = -1;
                                // Indexes start at -1 except for BLOBs and multilingual strings,
                                // which start at 0. For example, a plain property with IndexCount
                                // 0 maps only index -1, with IndexCount 1 it maps -1 and 0, and a
                                // BLOB maps 0, 1 and 2.
                                if (mp.PropertyType == PropertyTypes.BLOB || (mp.PropertyType == PropertyTypes.STRING && mp.MultiLanguage))
                                {
                                    j = 0;
                                }
                                for (int i = j; i < loopTo; i++)
                                {
                                    // A missing assignment for this class, property and index
                                    // means no target column exists, so the column is graded
                                    // COLUMN_EXISTENCE_PROBLEM.
                                    Entity2PropertyAssignmentTuple e2pa = DynamicLiveModeProvider.GetInstance(environment).Entity2PropertyAssignmentDAO.GetEntity2PropertyAssignment(prcMC.UID, mp.UID, i, conn);
                                    string targetColumn = e2pa is null ? null : TableManipulator.ConvertToColumnName(e2pa.ColumnId);
                                    ColumnDataTransferState ds = new ColumnDataTransferState
                                    {
                                        SourceColumnName = ColumnNameManager.Instance.CreateName(mp.Name, i),
                                        TargetColumnName = targetColumn,
                                        Status = e2pa is null ? TransferStatus.COLUMN_EXISTENCE_PROBLEM : TransferStatus.NONE
                                    };
                                    if (mpState.Details.ContainsKey(i))
                                    {
                                        // Duplicate meta property columns should cause an error.
                                        CYVIVEXKernel.LogError(6000, this, MethodBase.GetCurrentMethod(), string.Format("Duplicate meta property index: {0}.{1}.{2} when transferring data for {3}.", prcMC.Name,  mp.Name, i, mc.Name));
                                    }
                                    mpState.Details.Add(i, ds);
                                    // Property roll-up: the first column sets the grade, and a
                                    // later mix of ready and non-ready columns gives
                                    // MIXED_READYABLE. For example, source problem then ready
                                    // gives SOURCE_PROBLEM, then MIXED_READYABLE. A missing column
                                    // followed by a source problem stays COLUMN_EXISTENCE_PROBLEM.
                                    if (e2pa is null)
                                    {
                                        // We have a mapping problem:
                                        if(mpStatus == TransferStatus.NONE)
                                        {
                                            mpStatus = TransferStatus.COLUMN_EXISTENCE_PROBLEM;
                                        }
                                        else if (mpStatus == TransferStatus.DATA_READY)
                                        {
                                            mpStatus = TransferStatus.MIXED_READYABLE;
                                        }
                                    }
                                    else
                                    {
                                        // Let us give the source table a chance here!
                                        if (DAO.CheckColumnAccessibility(m_sourceDBName, sourceView, ds.SourceColumnName, conn))
                                        {
                                            ds.Status = TransferStatus.DATA_READY;
                                            if (mpStatus == TransferStatus.NONE)
                                            {
                                                mpStatus = TransferStatus.DATA_READY;
                                            }
                                            else if (mpStatus != TransferStatus.DATA_READY)
                                            {
                                                mpStatus = TransferStatus.MIXED_READYABLE;
                                            }
                                        }
                                        else
                                        {
                                            ds.Status = TransferStatus.SOURCE_PROBLEM;
                                            if (mpStatus == TransferStatus.NONE)
                                            {
                                                mpStatus = TransferStatus.SOURCE_PROBLEM;
                                            }
                                            else if (mpStatus == TransferStatus.DATA_READY)
                                            {
                                                mpStatus = TransferStatus.MIXED_READYABLE;
                                            }
                                        }
                                    }
                                }
                                // A property with no columns keeps NONE, which still turns a
                                // DATA_READY class into MIXED_READYABLE below.
                                mpState.Status = mpStatus;
                                // Class roll-up: the first property grade is taken. After that,
                                // DATA_READY becomes MIXED_READYABLE when any property is not
                                // ready, and SOURCE_PROBLEM becomes MIXED_READYABLE when a
                                // property is ready or mixed; other grades are kept. For example,
                                // properties graded READY, READY, SOURCE_PROBLEM give READY,
                                // READY, MIXED_READYABLE.
                                if (mcState.Status == TransferStatus.NONE)
                                {
                                    mcState.Status = mpStatus;
                                }
                                else if (
                                    (mcState.Status == TransferStatus.DATA_READY && mpStatus != TransferStatus.DATA_READY) ||
                                    (mcState.Status == TransferStatus.SOURCE_PROBLEM && 
                                        ( mpStatus == TransferStatus.DATA_READY || mpStatus == TransferStatus.MIXED_READYABLE)
                                    )
                                   )
                                {
                                    mcState.Status = TransferStatus.MIXED_READYABLE;
                                }
                            }
                            // The overall grade follows the same rule, applied once per
                            // inheritance level with the class grade reached so far.
                            if (result.Status == TransferStatus.NONE)
                            {
                                result.Status = mcState.Status;
                            }
                            else if (
                                (result.Status == TransferStatus.DATA_READY && mcState.Status != TransferStatus.DATA_READY) ||
                                (result.Status == TransferStatus.SOURCE_PROBLEM &&
                                    (mcState.Status == TransferStatus.DATA_READY || mcState.Status == TransferStatus.MIXED_READYABLE)
                                )
                               )
                            {
                                result.Status = TransferStatus.MIXED_READYABLE;
                            }
                            prcMC = prcMC.Inheritance;
                            // Cancellation is checked once per inheritance level; the exception
                            // lands in the catch below.
                            cancelToken.ThrowIfCancellationRequested();
                        }
                        // Only ready or mixed classes count as completed for progress.
                        if(mcState.Status == TransferStatus.DATA_READY || mcState.Status == TransferStatus.MIXED_READYABLE)
                        {
                            ++progressCompletedClasses;
                        }
                    }
                    else
                    {
                        // With no source view found, the class is graded a source problem and is
                        // not folded into the overall grade.
                        mcState.Status = TransferStatus.SOURCE_PROBLEM;
                    }
                    if (!(progressCallback is null))
                    {
                        // The second argument is the remaining count: classes seen so far minus
                        // completed ones, so classes with problems count as remaining.
                        progressCallback.ReceiveTransferProgress(progressCompletedClasses, totalClasses - progressCompletedClasses, mcKey.Name, mcState.Status, null);
                    }
                }
            }
            catch (Exception exc)
            {
                result.Status = TransferStatus.ERROR;
                CYVIVEXKernel.LogException(6000, this, exc);
                if (!(progressCallback is null))
                {
                    progressCallback.ReceiveTransferProgress(progressCompletedClasses, totalClasses - progressCompletedClasses, null, TransferStatus.ERROR, exc);
                }
            }
            finally
            {
                environment.CYVIVEXDataFactory().DataProvider.ReleaseConnection(tempTransactionId);
            }

            return result;
        }

        /// <summary>
        /// Moves instances for each class the mapping grades DATA_READY or MIXED_READYABLE. It
        /// writes DONE or ERROR into each class state and into mapping.Status, and returns the same
        /// mapping object it was given.
        /// </summary>
        public DataTransferState PerformTransfer(DataTransferState mapping, TransferProgressCallback progressCallback, CancellationToken cancelToken)
        {
            InstanceDataTransferDAO DAO = InstanceDataTransferDAO.Instance;
            SqlConnection conn; Guid tempTransactionId = Guid.Empty;
            TransactionScope dataTransaction = null;
            int totalClasses = 0; int progressCompletedClasses = 0;
            // Outer scope with a 72-hour timeout. Each per-class scope below uses Required and so
            // joins this ambient transaction, which means nothing is committed until
            // trans.Complete runs after all classes and the code library.
            using (TransactionScope trans = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(72)))
            {
                ChangeNotificationPoller changeNotificationPoller = DynamicLiveModeProvider.GetInstance(environment).ChangeNotificationPoller;
                try
                {
                    // Change notifications stay off while data is moved; finally below switches
                    // them back on, whether the transfer succeeds or fails.
                    changeNotificationPoller.Deinitialize();

                    foreach (MetaClassIdentifier id in mapping.Details.Keys)
                    {
                        MetaClassDataTransferState state = mapping.Details[id];
                        if (state.Status == TransferStatus.MIXED_READYABLE || state.Status == TransferStatus.DATA_READY)
                        {
                            using (dataTransaction = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(12)))
                            {
                                try
                                {
                                    tempTransactionId = Guid.NewGuid();
                                    conn = environment.CYVIVEXDataFactory().DataProvider.GetConnection(tempTransactionId);
                                    string target = "[" + environment.DataFactory.DataProvider.DatabaseName + "]";
                                    List<Guid> toBeMigrated = new List<Guid>();
                                    // The instance UIDs to migrate come from this environment's
                                    // pool for the class and are handed to the DAO together with
                                    // the class's column mapping.
                                    toBeMigrated.AddRange(environment.CYVIVEXDataFactory().AllItemsFromPool(id.ID).Select(bc => bc.UID));
                                    
                                    bool result = InstanceDataTransferDAO.Instance.TransferInstances(id.ID, toBeMigrated, m_sourceDBName, target, state, conn);
                                    // On a false result the inner scope is disposed without
                                    // Complete, which under System.Transactions rolls back the
                                    // ambient transaction it joined.
                                    state.Status = result ? TransferStatus.DONE : TransferStatus.ERROR;
                                    ++totalClasses;
                                    if (result)
                                    {
                                        dataTransaction.Complete();
                                        ++progressCompletedClasses;
                                    }
                                }
                                finally
                                {
                                    // Always release the "Guid conn" instead of "SqlConnection conn",
                                    // since the "conn" may be any of these	1. A new connection		2. A reused connection		3. An existing connection
                                    environment.CYVIVEXDataFactory().DataProvider.ReleaseConnection(tempTransactionId);                                
                                }
                            }
                            // Progress is reported only for classes that were attempted.
                            if (!(progressCallback is null))
                            {
                                progressCallback.ReceiveTransferProgress(progressCompletedClasses, totalClasses - progressCompletedClasses, id.Name, state.Status, null);
                            }
                        }
                        // Cancellation is checked after every class, attempted or not; the
                        // exception goes to the catch, so the outer scope is never completed.
                        cancelToken.ThrowIfCancellationRequested();
                    }
                    // The code library is carried over inside the same outer transaction, after
                    // all classes.
                    TransferCodeLibrary();
                    mapping.Status = TransferStatus.DONE;
                    trans.Complete();
                }
                catch (Exception exc)
                {
                    // Releases the connection id of the last class attempted, or Guid.Empty if
                    // none was taken yet.
                    environment.CYVIVEXDataFactory().DataProvider.ReleaseConnection(tempTransactionId);

                    CYVIVEXKernel.LogException(6001, this, exc);
                    mapping.Status = TransferStatus.ERROR;
                    if (!(progressCallback is null))
                    {
                        progressCallback.ReceiveTransferProgress(progressCompletedClasses, totalClasses - progressCompletedClasses, null, TransferStatus.ERROR, exc);
                    }
                }
                finally
                {
                    changeNotificationPoller.Initialize();
                }
            }
            return mapping;
        }

        protected void TransferCodeLibrary()
        {

            // Take over the source code of the release info with the highest older kernel version
            MetaClass releaseInfoMC = ReleaseInfo.SystemMetaClass(environment);
            // Finds the release info with the highest kernel version below V400 and copies its
            // source code into the system release info.
            ReleaseInfo sysReleaseInfo = (ReleaseInfo)releaseInfoMC.GetOrCreateInstance(SystemDefinitions_V400.RELEASE_INFO_ID);
            // Setting V400 before the loop makes the system record fail the lower-than check, so
            // it can never pick itself.
            sysReleaseInfo.KernelVersion = KernelVersions.V400;

            ReleaseInfo relinfoWithLargestBuildnumber = null;
            foreach (ReleaseInfo ri in releaseInfoMC.Instances().Cast<ReleaseInfo>())
            {
                // A candidate replaces the best so far only when it is higher and still below
                // V400. For example, scanning versions A < B < V400 in any order ends with B, and
                // any instance at V400 or above is skipped.
                if ((relinfoWithLargestBuildnumber == null) || (ri.KernelVersion > relinfoWithLargestBuildnumber.KernelVersion))
                {
                    if(ri.KernelVersion < sysReleaseInfo.KernelVersion)
                    {
                        relinfoWithLargestBuildnumber = ri;
                    }
                }
            }
            
            // With no older release info, nothing is saved.
            if (relinfoWithLargestBuildnumber != null)
            {
                sysReleaseInfo.SourceCode = relinfoWithLargestBuildnumber.SourceCode;
                sysReleaseInfo.Save();
            }            
        }

        protected string GetSourceViewName(MetaClass mc)
        {            
            // Uses the two-argument CreateName, unlike the four-variant lookup in
            // EstablishMapping.
            return ViewNameManager.Instance.CreateName(mc, true);            
        }

        protected string GetSourceColumnName(MetaProperty mp, int i)
        {
            // Same source-column naming per index as EstablishMapping uses.
            return ColumnNameManager.Instance.CreateName(mp.Name, i);
        }

        #region ChangeLog handling

        /// <summary>
        /// A negative read count from the copy step signals failure, and then no conversion runs.
        /// The connection taken here is released when the method ends.
        /// </summary>
        public bool TransferChangeLogEntries(out int nbrOfReadChangeLogs, out int nbrOfWrittenChangeLogs)
        {
            bool returnValue = false;
            nbrOfWrittenChangeLogs = 0;
            Guid tempTransactionId = Guid.NewGuid();
            SqlConnection conn = environment.CYVIVEXDataFactory().DataProvider.GetConnection(tempTransactionId);

            InstanceDataTransferDAO DAO = InstanceDataTransferDAO.Instance;
            // Exceptions from the copy or the conversion propagate to the caller after finally
            // releases the connection.
            try
            {
                nbrOfReadChangeLogs = DAO.TransferChangeLogEntries(m_sourceDBName, conn);

                // A count of zero still counts as success and runs the conversion.
                if (nbrOfReadChangeLogs >=0)
                {
                    returnValue = true;
                    nbrOfWrittenChangeLogs = ConvertAllChangeLogsToV4(conn);
                }
            }
            finally
            {
                environment.CYVIVEXDataFactory().DataProvider.ReleaseConnection(tempTransactionId);
            }
            return returnValue;
        }

        /// <summary>
        /// Converts all Changelogs from the V3 to corresponding V4 change logs.
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        public int ConvertAllChangeLogsToV4(SqlConnection conn)
        {
            // Groups all change logs by UID, property name and index, converts each group to V4
            // form and writes it back: the new version-0 item is inserted and the existing items
            // are updated.
            Dictionary<string, List<IPropertyChangeLogItem>> resultDict = new Dictionary<string, List<IPropertyChangeLogItem>>(); 

            List<IPropertyChangeLogItem> listOfAllV3Changelogs = ReadAllV4ChangeLogs(conn);

            foreach (IPropertyChangeLogItem item in listOfAllV3Changelogs)
            {
                // The key holds UID, property name and index joined by ~~, so each index of a
                // property forms its own history.
                string key = item.UID.ToString() + "~~" +
                    item.PropertyName + "~~" + item.Index.ToString();

                List<IPropertyChangeLogItem> list;

                if(!resultDict.TryGetValue(key, out list))
                {
                    list = new List<IPropertyChangeLogItem>();
                    resultDict.Add(key, list);
                }
                
                list.Add(item);
            }

            // Example: 5 change logs spread over 2 keys lead to 5 updates and 2 inserts, and the
            // method returns 7.
            foreach(var kvPair in resultDict)
            { 
                var listOfConvertedChangeLog = new List<IPropertyChangeLogItem>();
                listOfConvertedChangeLog.AddRange(ConvertChangeLogsToV4(kvPair.Value));

                var listOfInsert = new List<IPropertyChangeLogItem>();
                // Index 0 is the newly created version-0 item. It always exists, because every
                // group holds at least one entry and the conversion puts a new item first.
                listOfInsert.Add(listOfConvertedChangeLog[0]);
                listOfConvertedChangeLog.RemoveAt(0);

                WriteV4ChangeLogs(conn, listOfConvertedChangeLog, listOfInsert);                
            }

            // Returning the number of updated changelogs plus one inserted initial changelog per property
            return listOfAllV3Changelogs.Count + resultDict.Count;
        }

        internal virtual void WriteV4ChangeLogs(SqlConnection conn, List<IPropertyChangeLogItem> listOfConvertedChangeLog, List<IPropertyChangeLogItem> listOfInsert)
        {
            // Insert the first change log item which will have infinity updatetimestamp
            DynamicLiveModeProvider.GetInstance(environment).ChangeLogDAO.Insert(listOfInsert, conn);

            // Update the rest of the change log items whit the correct UpdateTimeStamp
            DynamicLiveModeProvider.GetInstance(environment).ChangeLogDAO.Update(listOfConvertedChangeLog, conn);
        }

        internal virtual List<IPropertyChangeLogItem> ReadAllV4ChangeLogs(SqlConnection conn)
        {
            // Reads every change log row through the given connection; ConvertAllChangeLogsToV4
            // treats these as the entries to convert.
            return DynamicLiveModeProvider.GetInstance(environment).ChangeLogDAO.SelectAll(conn);
        }

        /// <summary>
        /// Converts from V3 changeLog to V4 change log style
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        internal virtual List<IPropertyChangeLogItem> ConvertChangeLogsToV4(List<IPropertyChangeLogItem> list)
        {
            // Null input yields an empty list.
            List<IPropertyChangeLogItem> result = new List<IPropertyChangeLogItem>();

            if (list != null)
            { 
                // Sorting by Version means each entry's successor is the next version.
                List<IPropertyChangeLogItem> listOfItem = list.OrderBy(o => o.Version).ToList();

                IPropertyChangeLogItem item = listOfItem[0];

                ChangeLogItem firstItem = new ChangeLogItem();
                // The first item is built before the shift below, so it takes the values of the
                // earliest entry rather than those of its successor.
                firstItem = CreateNewFirstItem(item);
                
                // each item takes over the values of its successor
                for (int i = 1; i < listOfItem.Count(); i++)
                {
                    // Entries that are not ChangeLogItem keep their own values instead of taking
                    // their successor's.
                    if (listOfItem[i - 1] is ChangeLogItem )
                    {
                        CopyValues((ChangeLogItem)listOfItem[i - 1], listOfItem[i]);
                    }
                }

                IPropertyChangeLogItem lastItem = listOfItem.Last();

                // The last entry has no successor, so it takes the content object's current value.
                // For example, versions 1, 2 and 3 holding a, b and c, with current value d,
                // become v0=a, v1=b, v2=c and v3=d.
                if (lastItem is ChangeLogItem)
                {
                    ChangeLogItem item1 = (ChangeLogItem)listOfItem.Last();
                    SetCurrentValue(item1.UID, item1.PropertyName, item1);
                }

                // The new item goes first so the caller can insert index 0 and update the rest.
                result.Add(firstItem);
                result.AddRange(listOfItem);
            }

            return result;
        }

        /// <summary>
        /// Creates the initial changelog item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        internal virtual ChangeLogItem CreateNewFirstItem(IPropertyChangeLogItem item)
        {
            // Built as version 0, with the content's creation time in UTC as its timestamp, and
            // values copied from the earliest entry given.
            ChangeLogItem result = new ChangeLogItem();

            result.UID = item.UID;
            result.PropertyName = item.PropertyName;
            result.Timestamp = GetInitialTimeStamp(result.UID).ToUniversalTime(); ;
            result.Version = 0;
            result.Index = item.Index;

            CopyValues(result, item);
            
            return result;
        }

        /// <summary>
        /// Gets the creation timestamp of the contentClass given by the id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal virtual DateTime GetInitialTimeStamp(Guid id)
        { 
            // Returns default DateTime when no content object exists for the id.
            DateTime date = default(DateTime);

            ContentClass c = environment.CYVIVEXDataFactory().ContentObject(id);

            if (c != null)
            {
                date = c.CreationTimeStamp;
            }

            return date;
        }

        /// <summary>
        /// Gets the value of the contentclass given in the content-paramater and with the propertyName-paramater
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="content"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        internal virtual T GetValue<T>(ContentClass content, string propertyName)
        {
            // Null content and a failed TryGetValue both give default(T).
            T result = default(T);

            if (content != null && !content.TryGetValue<T>(propertyName, out result))
            {
                result = default(T);
            }

            return result;
        }

        /// <summary>
        /// Set the current value for the contentclass, with the giben id and name in the metaobject, into the item
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="item"></param>
        internal virtual void SetCurrentValue(Guid id, string name, ChangeLogItem item)
        {
            // Missing content or a missing property leaves the item unchanged.
            ContentClass content = environment.CYVIVEXDataFactory().ContentObject(id);

            if (content !=  null)
            {
                MetaProperty metaProp = content.MetaClass.GetMetaProperty(name);

                if (metaProp != null)
                {
                    // Each property type writes only its matching value field. XML, hyperlink, geo
                    // and text go to ValueStr, DATETIME is stored in UTC, and BLOB and unknown
                    // types write nothing.
                    switch (metaProp.PropertyType)
                    {
                        case PropertyTypes.BOOL:
                            item.ValueBool = this.GetValue<bool>(content, name);
                            break;
                        case PropertyTypes.STRING:
                        case PropertyTypes.XML:
                        case PropertyTypes.HYPERLINK:
                        case PropertyTypes.GEO:
                        case PropertyTypes.TEXT:
                            item.ValueStr = this.GetValue<string>(content, name);
                            break;
                        case PropertyTypes.INT:
                            item.ValueInt = this.GetValue<int>(content, name);
                            break;
                        case PropertyTypes.DOUBLE:
                            item.ValueDouble = this.GetValue<double>(content, name);
                            break;
                        case PropertyTypes.DATETIME:
                            item.ValueDateTime = this.GetValue<DateTime>(content, name).ToUniversalTime();
                            break;
                        case PropertyTypes.GUID:
                            item.ValueGuid = this.GetValue<Guid>(content, name);                            
                            break;
                        case PropertyTypes.BLOB:
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the values in the copyFrom-paramater into the copyTo-paramater
        /// </summary>
        /// <param name="copyTo"></param>
        /// <param name="copyFrom"></param>
        internal virtual void CopyValues(ChangeLogItem copyTo, IPropertyChangeLogItem copyFrom)
        {
            // Null on either side does nothing; otherwise all seven value fields are copied,
            // whatever the property type.
            if (copyFrom != null && copyTo != null)
            {
                copyTo.ValueBool = copyFrom.ValueBool;
                copyTo.ValueDateTime = copyFrom.ValueDateTime;
                copyTo.ValueDouble = copyFrom.ValueDouble;
                copyTo.ValueGuid = copyFrom.ValueGuid;
                copyTo.ValueInt = copyFrom.ValueInt;
                copyTo.ValueStr = copyFrom.ValueStr;
                copyTo.ValueXML = copyFrom.ValueXML;
            }
        }

        #endregion
    }
}

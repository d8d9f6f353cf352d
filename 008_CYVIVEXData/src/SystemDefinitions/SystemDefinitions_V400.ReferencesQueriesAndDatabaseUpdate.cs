/*
 * Seeds the fixed system Reference instances, each pointing at a system meta class by UID, and
 * registers a subset of them with the environment as system objects. It also builds two template
 * scan queries when a custom scan-query meta class is available. During database updates it adds
 * missing default indexes to entity tables before the update, and after the update it rebuilds
 * change notification triggers for meta classes without a parent when upgrading from a version
 * older than V440a. Every database step leases a connection under a fresh request Guid and
 * releases that same Guid in a finally block, so the lease is returned even when a command throws.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Implementation of system definitions for Version 4.0.0
    /// </summary>
    partial class SystemDefinitions_V400 : SystemDefinitionsBase
    {
        /// <summary>
        /// Defines the references to system instances of the system meta-classes
        /// </summary>
        /// <param name="environment"></param>
        /// <param name="mc"></param>
        protected void DefineSystemReferences(CYVIVEXEnvironment environment, ReferenceMetaClass mc)
        {
            // Each block below follows one pattern: get or create the instance by a fixed UID,
            // name it, store the target meta class UID in the METACLASS value, and save. Because
            // the UIDs are constants, running this again on an existing database reuses the same
            // instances rather than adding new ones, and it rewrites their name and target.
            var preset = mc.GetOrCreateInstance(REF_UID_SYSREF_PRESET) as Reference;
            preset.Name = "SYSREF_PRESET";
            preset.TrySetValue<Guid?>(SystemStrings.METACLASS, PresetRootMetaClass.UID);
            preset.Save();

            var presetGroup = mc.GetOrCreateInstance(REF_UID_SYSREF_PRESET_USERGROUP) as Reference;
            presetGroup.Name = "SYSREF_PRESET_USERGROUP";
            // Unlike the other blocks, the METACLASS value here is a relation GUID constant
            // (SYSREL_PRESET_USERGROUP_GUID) rather than the UID of a meta class type.
            presetGroup.TrySetValue<Guid?>(SystemStrings.METACLASS, SYSREL_PRESET_USERGROUP_GUID);
            presetGroup.Save();

            var replicaConfig = mc.GetOrCreateInstance(REF_UID_SYSREF_INSTANCE_REPLICATION) as Reference;
            replicaConfig.Name = "SYSREF_INSTANCE_REPLICATION";
            replicaConfig.TrySetValue<Guid?>(SystemStrings.METACLASS, InstanceReplicationConfigurationMetaClass.UID);
            replicaConfig.Save();
            
            var reference = mc.GetOrCreateInstance(REF_UID_SYSREF_REFERENCE) as Reference;
            reference.Name = "SYSREF_REFERENCE";
            reference.TrySetValue<Guid?>(SystemStrings.METACLASS, ReferenceMetaClass.UID);
            reference.Save();
            // Registration happens after Save, so the environment holds the persisted instance
            // under this system object key. Only some references in this method are registered
            // this way; the rest are only saved.
            environment.AddSystemObject(SystemObjects.REFERENCE_METACLASS, reference);

            var selectivelist = mc.GetOrCreateInstance(REF_UID_SYSREF_SELECTIVELIST) as Reference;
            selectivelist.Name = "SYSREF_SELECTIVELIST";
            selectivelist.TrySetValue<Guid?>(SystemStrings.METACLASS, SelectiveListMetaClass.UID);
            selectivelist.Save();
            environment.AddSystemObject(SystemObjects.SELECTIVELIST_METACLASS, selectivelist);

            var unitItem = mc.GetOrCreateInstance(REF_UID_SYSREF_UNITITEM) as Reference;
            unitItem.Name = "SYSREF_UNITITEM";
            unitItem.TrySetValue<Guid?>(SystemStrings.METACLASS, UnitItemMetaClass.UID);
            unitItem.Save();
            environment.AddSystemObject(SystemObjects.UNITITEM_METACLASS, unitItem);

            var session = mc.GetOrCreateInstance(REF_UID_SYSREF_UBIKSESSION) as Reference;
            session.Name = "SYSREF_UBIKSESSION";
            session.TrySetValue<Guid?>(SystemStrings.METACLASS, SessionMetaClass.UID);
            session.Save();
            environment.AddSystemObject(SystemObjects.UBIKSESSION_METACLASS, session);

            var termlistvalue = mc.GetOrCreateInstance(REF_UID_SYSREF_VALUEVALIDATION) as Reference;
            termlistvalue.Name = "SYSREF_VALUEVALIDATION";
            termlistvalue.TrySetValue<Guid?>(SystemStrings.METACLASS, PropertyValueValidationMetaClass.UID);
            termlistvalue.Save();
            environment.AddSystemObject(SystemObjects.VALUEVALIDATION_METACLASS, termlistvalue);

            var module = mc.GetOrCreateInstance(REF_UID_SYSREF_MODULE) as Reference;
            module.Name = "SYSREF_MODULE";
            module.TrySetValue<Guid?>(SystemStrings.METACLASS, ModuleMetaClass.UID);
            module.Save();
            environment.AddSystemObject(SystemObjects.MODULE_METACLASS, module);

            var tenant = mc.GetOrCreateInstance(REF_UID_SYSREF_TENANT) as Reference;
            tenant.Name = "SYSREF_TENANT";
            tenant.TrySetValue<Guid?>(SystemStrings.METACLASS, TenantMetaClass.UID);
            tenant.Save();
            environment.AddSystemObject(SystemObjects.TENANT_METACLASS, tenant);


            var metaclassdisplaydata = mc.GetOrCreateInstance(REF_UID_SYSREF_DISPLAYDATAMETACLASS) as Reference;
            metaclassdisplaydata.Name = "SYSREF_DISPLAYDATAMETACLASS";
            metaclassdisplaydata.TrySetValue<Guid?>(SystemStrings.METACLASS, MetaClassDisplayDataMetaClass.UID);
            metaclassdisplaydata.Save();
            environment.AddSystemObject(SystemObjects.DISPLAYDATAMETACLASS_METACLASS, metaclassdisplaydata);


            var version = mc.GetOrCreateInstance(REF_UID_SYSREF_VERSION) as Reference;
            version.Name = "SYSREF_VERSION";
            version.TrySetValue<Guid?>(SystemStrings.METACLASS, CustomizingMetaClass.UID);
            version.Save();

            var siBase = mc.GetOrCreateInstance(REF_UID_SYSREF_SIBASE) as Reference;
            siBase.Name = "SYSREF_SIBASE";
            siBase.TrySetValue<Guid?>(SystemStrings.METACLASS, UnitMetaClass.UID);
            siBase.Save();

            var mpRoot = mc.GetOrCreateInstance(REF_UID_SYS_REF_ROOTPROPERTY) as Reference;
            mpRoot.Name = "SYS_REF_ROOTPROPERTY";
            mpRoot.TrySetValue<Guid?>(SystemStrings.METACLASS, MetaPropertyRootMetaClass.UID);
            mpRoot.Save();

            // Both target-type references, LEFT here and RIGHT below, point at MetaClassMetaClass
            // and differ only in UID and name.
            var left = mc.GetOrCreateInstance(REF_TARGETTYPE_LEFT_GUID) as Reference;
            left.Name = "SYSREF_TARGETTYPE_LEFT";
            left.TrySetValue<Guid?>(SystemStrings.METACLASS, MetaClassMetaClass.UID);
            left.Save();

            var right = mc.GetOrCreateInstance(REF_TARGETTYPE_RIGHT_GUID) as Reference;
            right.Name = "SYSREF_TARGETTYPE_RIGHT";
            right.TrySetValue<Guid?>(SystemStrings.METACLASS, MetaClassMetaClass.UID);
            right.Save();

            var query = mc.GetOrCreateInstance(REF_UID_SYSREF_QUERY) as Reference;
            query.Name = "SYSREF_QUERY";
            query.TrySetValue<Guid?>(SystemStrings.METACLASS, QueryMetaClass.UID);
            query.Save();

            var rule = mc.GetOrCreateInstance(REF_RULE_GUID) as Reference;
            rule.Name = "SYSREF_RULE";
            rule.TrySetValue<Guid?>(SystemStrings.METACLASS, RuleMetaClass.UID);
            rule.Save();

            var namingrules = mc.GetOrCreateInstance(REF_UID_SYSREF_NAMECONFIG) as Reference;
            namingrules.Name = "SYSREF_NAMECONFIG";
            namingrules.TrySetValue<Guid?>(SystemStrings.METACLASS, NameRulesConfigMetaClass.UID);
            namingrules.Save();

            var consumer = mc.GetOrCreateInstance(REF_UID_SYSREF_CONSUMER) as Reference;
            consumer.Name = "SYSREF_CONSUMER";
            consumer.TrySetValue<Guid?>(SystemStrings.METACLASS, ConsumerMetaClass.UID);
            consumer.Save();

            var lvDatapoint = mc.GetOrCreateInstance(REF_UID_SYSREF_LIVEVALUE_DATAPOINT) as Reference;
            lvDatapoint.Name = "SYSREF_LIVEVALUE_DATAPOINT";
            lvDatapoint.TrySetValue<Guid?>(SystemStrings.METACLASS, LiveValueDataPointMetaClass.UID);
            lvDatapoint.Save();
            environment.AddSystemObject(SystemObjects.LIVEVALUE_DATAPOINT_METACLASS, lvDatapoint);

            var location = mc.GetOrCreateInstance(REF_REFERENCE_LOCATION_GUID) as Reference;
            location.Name = "SYSREF_REFERENCE_LOCATION";
            location.TrySetValue<Guid?>(SystemStrings.METACLASS, ReferenceLocationMetaClass.UID);
            location.Save();

            var context = mc.GetOrCreateInstance(REF_UID_SYSREF_CONTEXT) as Reference;
            context.Name = "SYSREF_CONTEXT";
            context.TrySetValue<Guid?>(SystemStrings.METACLASS, ContextMetaClass.UID);
            context.Save();

            var contextView = mc.GetOrCreateInstance(REF_UID_SYSREF_VIEW) as Reference;
            contextView.Name = "SYSREF_VIEW";
            contextView.TrySetValue<Guid?>(SystemStrings.METACLASS, ViewMetaClass.UID);
            contextView.Save();

            var ldapGroup = mc.GetOrCreateInstance(REF_UID_REF_LDAP_GROUP) as Reference;
            ldapGroup.Name = "REF_LDAP_GROUP";
            ldapGroup.TrySetValue<Guid?>(SystemStrings.METACLASS, LDAPGroupMetaClass.UID);
            ldapGroup.Save();

            var ldapService = mc.GetOrCreateInstance(REF_UID_REF_LDAP_SERVICE) as Reference;
            ldapService.Name = "REF_LDAP_SERVICE";
            ldapService.TrySetValue<Guid?>(SystemStrings.METACLASS, LDAPServiceMetaClass.UID);
            ldapService.Save();

            var serviceLogin = mc.GetOrCreateInstance(REF_UID_SERVICE_LOGIN) as Reference;
            serviceLogin.Name = "REF_SERVICE_LOGIN";
            serviceLogin.TrySetValue<Guid?>(SystemStrings.METACLASS, ServiceLoginMetaClass.UID);
            serviceLogin.Save();

            var applicationLogin = mc.GetOrCreateInstance(REF_UID_SYSREF_LOGIN) as Reference;
            applicationLogin.Name = "SYSREF_LOGIN";
            applicationLogin.TrySetValue<Guid?>(SystemStrings.METACLASS, LoginMetaClass.UID);
            applicationLogin.Save();

            var userGroup = mc.GetOrCreateInstance(REF_UID_SYSREF_USER_GROUP) as Reference;
            userGroup.Name = "SYSREF_USER_GROUP";
            userGroup.TrySetValue<Guid?>(SystemStrings.METACLASS, UserGroupMetaClass.UID);
            userGroup.Save();

            var satellite = mc.GetOrCreateInstance(REF_UID_SYSREF_SATELLITE) as Reference;
            satellite.Name = "SYSREF_SATELLITE";
            satellite.TrySetValue<Guid?>(SystemStrings.METACLASS, SatelliteMetaClass.UID);
            satellite.Save();

            var relationData = mc.GetOrCreateInstance(REF_UID_SYSREF_RELATIONDATA) as Reference;
            relationData.Name = "SYSREF_RELATIONDATA";
            // This reference targets MetaClassMetaClass, the same UID used by SYSREF_METACLASS and
            // the two target-type references, not a relation-data meta class.
            relationData.TrySetValue<Guid?>(SystemStrings.METACLASS, MetaClassMetaClass.UID);
            relationData.Save();

            var relation = mc.GetOrCreateInstance(REF_UID_SYSREF_RELATION) as Reference;
            relation.Name = "SYSREF_RELATION";
            relation.TrySetValue<Guid?>(SystemStrings.METACLASS, RelationMetaClass.UID);
            relation.Save();

            var proxyRoot = mc.GetOrCreateInstance(REF_UID_SYSREF_PROXYROOT) as Reference;
            proxyRoot.Name = "SYSREF_PROXYROOT";
            proxyRoot.TrySetValue<Guid?>(SystemStrings.METACLASS, ProxyRootMetaClass.UID);
            proxyRoot.Save();

            var metaProperty = mc.GetOrCreateInstance(REF_UID_SYSREF_METAPROPERTY) as Reference;
            metaProperty.Name = "SYSREF_METAPROPERTY";
            metaProperty.TrySetValue<Guid?>(SystemStrings.METACLASS, MetaPropertyMetaClass.UID);
            metaProperty.Save();

            var metaClass = mc.GetOrCreateInstance(REF_UID_SYSREF_METACLASS) as Reference;
            metaClass.Name = "SYSREF_METACLASS";
            metaClass.TrySetValue<Guid?>(SystemStrings.METACLASS, MetaClassMetaClass.UID);
            metaClass.Save();

            var queryScope = mc.GetOrCreateInstance(REF_UID_REF_QUERY_SCOPE) as Reference;
            queryScope.Name = "REF_QUERY_SCOPE";
            queryScope.TrySetValue<Guid?>(SystemStrings.METACLASS, QueryScopeMetaClass.UID);
            queryScope.Save();

            var opcServer = mc.GetOrCreateInstance(REF_UID_REF_OPC_SERVER) as Reference;
            opcServer.Name = "REF_OPC_SERVER";
            opcServer.TrySetValue<Guid?>(SystemStrings.METACLASS, OPCServerMetaClass.UID);
            opcServer.Save();
        }

        /// <summary>
        /// Define the system queries during the system meta-class bootstrapping
        /// </summary>
        /// <param name="environment"></param>
        protected virtual void DefineQueries(CYVIVEXEnvironment environment)
        {
            // The RFID query is created and saved before the ID marker query. Each Create method
            // may return null, and only non-null results are saved, so either query can be absent.
            Query rfid = CreateRFIDScanQuery(environment);
            if (rfid != null)
                rfid.Save();

            // A null from the Create method means no template was created, so nothing is saved.
            Query idm = CreateIDMarkerScanQuery(environment);
            if (idm != null)
                idm.Save();
        }

        /// <summary>
        /// Creates a default RFIDScanQuery instance and stores it in the CYVIVEX environment
        /// </summary>
        /// <param name="environment">the current <see cref="CYVIVEXEnvironment" /></param>
        /// <returns>the created query</returns>
        /// <remarks>Method separated for designer inheritance</remarks>
        protected virtual Query CreateRFIDScanQuery(CYVIVEXEnvironment environment)
        {
            // Both this method and CreateIDMarkerScanQuery check the same
            // CustomRFIDTagScanQueryMetaClass. When it is null, neither query exists and both
            // methods return null.
            if (CustomRFIDTagScanQueryMetaClass != null)
            {
                // The fixed query UID means repeated bootstrapping returns the existing query
                // instead of adding another template.
                var rfid = CustomRFIDTagScanQueryMetaClass.GetOrCreateInstance(QRY_RFIDSCANQUERY_GUID) as Query;
                rfid.Name = "QRY_RFIDSCANQUERY";
                rfid.Namespace = "Templates";
                // The query is not saved here. Saving is left to the caller, as DefineQueries
                // does, so an override can change the query before it is persisted.
                rfid.FilterClass = environment.GetSystemMetaClass(SystemObjects.UBIKOBJECT_METACLASS);

                return rfid;
            }
            return null;
        }

        /// <summary>
        /// Creates a default IDMarkerScanQuery instance and stores it in the CYVIVEX environment
        /// </summary>
        /// <param name="environment">the current <see cref="CYVIVEXEnvironment" /></param>
        /// <returns>the created query</returns>
        /// <remarks>Method separated for designer inheritance</remarks>
        protected virtual Query CreateIDMarkerScanQuery(CYVIVEXEnvironment environment)
        {
            if (CustomRFIDTagScanQueryMetaClass != null)
            {
                // This is the same meta class as the RFID query. Only the UID and name separate
                // the two templates.
                var rfid = CustomRFIDTagScanQueryMetaClass.GetOrCreateInstance(QRY_IDMARKERSCANQUERY_GUID) as Query;
                rfid.Name = "QRY_IDMARKERSCANQUERY";
                rfid.Namespace = "Templates";
                rfid.FilterClass = environment.GetSystemMetaClass(SystemObjects.UBIKOBJECT_METACLASS);

                return rfid;
            }
            return null;
        }

        /// <summary>
        /// If a system upgrade is executed, add missing default indexes
        /// </summary>
        /// <param name="previousVersion"></param>
        /// <param name="environment"></param>
        public override void PreProcessDatabaseUpdate(Version previousVersion, CYVIVEXEnvironment environment)
        {
            // The base update runs first. Then indexes are checked. Last, the META2METAPROPERTY
            // system object is registered with the MC2MP relation GUID and the RelationMetaClass
            // UID.
            base.PreProcessDatabaseUpdate(previousVersion, environment);

            AddDefaultIndexesIfNecessary(environment);
            environment.AddSystemObject(SystemObjects.META2METAPROPERTY, SYSREL_MC2MP_GUID, RelationMetaClass.UID, null, null);
        }

        /// <summary>
        /// Add default indexes on default columns (MetaID, ArchiveStatus) if they are missing
        /// </summary>
        /// <param name="env"></param>
        protected virtual void AddDefaultIndexesIfNecessary(CYVIVEXEnvironment env)
        {
            // This Guid names the connection lease. The finally block passes the same value to
            // ReleaseConnection, so each GetConnection made here is matched by a release.
            var reqId = Guid.NewGuid();

            try
            {
                var connection = env.CYVIVEXDataFactory().DataProvider.GetConnection(reqId);

                // Step 1: Find all entity tables...
                var command = new System.Data.SqlClient.SqlCommand("SELECT t.object_id, t.name from sys.tables t WHERE t.name LIKE 'TBL_%'", connection);
                // In SQL LIKE the underscore matches any single character, so 'TBL_%' matches
                // every table name of four or more characters that starts with TBL. The lookup is
                // limited to 30 seconds.
                command.CommandTimeout = 30;

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Rows with a null object_id are skipped. Otherwise column 0 is read as
                        // the int object id and column 1 as the table name, and both go to the
                        // per-table overload along with this connection.
                        if (!reader.IsDBNull(0))
                        {
                            int objectid = reader.GetInt32(0);
                            string tablename = reader.GetString(1);
                            // The per-table check runs on the same connection while this reader is
                            // still open, once for each matching table.
                            AddDefaultIndexesIfNecessary(env, objectid, tablename, connection);
                        }
                    }
                }
            }
            finally
            {
                env.CYVIVEXDataFactory().DataProvider.ReleaseConnection(reqId);
            }
        }

        /// <summary>
        /// Add default indexes on default columns (MetaID, ArchiveStatus) of a given table if they are missing
        /// </summary>
        /// <param name="env"></param>
        /// <param name="objectId"></param>
        /// <param name="tableName"></param>
        /// <param name="conn"></param>
        protected virtual void AddDefaultIndexesIfNecessary(CYVIVEXEnvironment env, int objectId, string tableName, System.Data.SqlClient.SqlConnection conn)
        {
            // Step 2: Look for indexes and fill flags
            var idxCheckCommand = new System.Data.SqlClient.SqlCommand("SELECT * FROM sys.indexes i WHERE i.object_id = @objectId AND (i.name LIKE '%METAID' OR i.name LIKE '%ARCHIVESTATUS')", conn);
            // The object id is passed as a parameter rather than concatenated, so it alone scopes
            // the index lookup to one table.
            idxCheckCommand.Parameters.AddWithValue("@objectId", objectId);
            idxCheckCommand.CommandTimeout = 30;
            bool found;
            using (var reader = idxCheckCommand.ExecuteReader())
            {
                // HasRows is true if any index on the table has a name ending in METAID or
                // ARCHIVESTATUS. One match is enough. For example, a table with only an index
                // named IDX_TBL_X_METAID counts as found, and no statements are run for it.
                found = reader.HasRows;
            }

            // Step 3: Add default indexes if something is missing...
            if (!found)
            {
                // The table manipulator builds the SQL text that adds the MetaID and ArchiveStatus
                // indexes for this table name, and it runs as a single command on the shared
                // connection.
                var cmd = new System.Data.SqlClient.SqlCommand(DynamicLiveMode.ModelAdaption.TableManipulator.CreateAddMetaIdAndArchiveStatusIndexStatements(tableName), conn);
                // A CommandTimeout of 0 means SqlCommand waits without limit, so index creation on
                // a large table is not cut off the way the 30-second lookups above would be.
                cmd.CommandTimeout = 0;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Fix live value change notification triggers for all entities
        /// </summary>
        /// <param name="previousVersion"></param>
        /// <param name="environment"></param>
        public override void PostProcessDatabaseUpdate(Version previousVersion, CYVIVEXEnvironment environment)
        {
            base.PostProcessDatabaseUpdate(previousVersion, environment);


            // Triggers are rebuilt only during an upgrade from a known older version. A null
            // previousVersion skips this step, and so does a previous version equal to or newer
            // than V440a. For example, coming from 4.3 rebuilds them, but coming from V440a itself
            // does not.
            if (previousVersion != null && previousVersion < SystemDefinitions_V440a.VERSION)
            {
                // Only meta classes whose Inheritance is null are visited, so each trigger is
                // rebuilt once for a class without a parent and never for a derived class.
                foreach (var mc in GetMetaClassList().Where((m) => m.Inheritance == null))
                {
                    // The table manipulator is fetched from the Dynamic Live Mode provider on each
                    // pass and handed to UpdateChangeNotificationTrigger, which leases its own
                    // connection for each meta class.
                    UpdateChangeNotificationTrigger(mc, environment, DynamicLiveMode.DynamicLiveModeProvider.GetInstance(environment).DatabaseAdaptionManager.TableManipulator);
                }
            }
        }

        /// <summary>
        /// Recreates the change notification trigger of the given meta class
        /// </summary>
        /// <param name="mc"></param>
        /// <param name="env"></param>
        /// <param name="tman"></param>
        public void UpdateChangeNotificationTrigger(MetaClass mc, CYVIVEXEnvironment env, DynamicLiveMode.ModelAdaption.ITableManipulator tman)
        {
            // Each call takes its own connection lease, separate from any lease the caller holds,
            // and releases it in the finally block.
            var reqId = Guid.NewGuid();
            try
            {
                var connection = env.CYVIVEXDataFactory().DataProvider.GetConnection(reqId);

                // The assignment DAO maps a meta class and a system meta property to its storage
                // column; the ColumnId values read below come from these assignments.
                DynamicLiveMode.DAO.IEntity2PropertyAssignmentDAO entity2PropertyDAO = DynamicLiveMode.DynamicLiveModeProvider.GetInstance(env).Entity2PropertyAssignmentDAO;

                // if mc is a relation class, we need the create session, too...
                var asscreate = (SystemDefinitions.RelationDataMetaClass.UID.Equals(mc.UID) ?
                    entity2PropertyDAO.GetEntity2PropertyAssignment(mc.UID, MainSystemMetaProperties.PROPERTY_UID_CREATESESSION, -1, connection) : null);
                // The create-session assignment is looked up only when mc is the relation data
                // meta class; for every other class asscreate stays null. The update-session
                // assignment is looked up for every class, with -1 passed as the third argument in
                // both calls.
                var assupdate = entity2PropertyDAO.GetEntity2PropertyAssignment(mc.UID, MainSystemMetaProperties.PROPERTY_UID_UPDATESESSION, -1, connection);
                // If the class has no update-session assignment, its existing trigger is left
                // untouched. Otherwise the old trigger is removed before the new one is created,
                // so each table ends with at most the trigger created here.
                if (assupdate != null)
                {
                    tman.RemoveChangeNotificationTrigger(mc.UID, connection);
                    // The update-session column is always passed. The create-session column is
                    // null for every class other than relation data, so only that class gets a
                    // trigger that also covers the create session column.
                    tman.CreateChangeNotificationTrigger(mc.UID, connection, assupdate?.ColumnId, asscreate?.ColumnId);
                }
            }
            finally
            {
                // The lease is released even if the lookup or the trigger statements throw. The
                // exception still propagates, which stops the loop in PostProcessDatabaseUpdate at
                // that meta class.
                env.CYVIVEXDataFactory().DataProvider.ReleaseConnection(reqId);
            }
        }
    }
}

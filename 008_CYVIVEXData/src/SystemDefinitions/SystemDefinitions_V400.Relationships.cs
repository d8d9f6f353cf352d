/*
 * Registers the built-in relationship definitions as part of SystemDefinitions_V400's setup. Each
 * method follows the same path. It asks the Relationship meta class for the instance with a fixed
 * GUID constant and fills in its name, description, source and destination meta classes and its
 * relation data meta class, plus a target data meta class in two cases. It then registers the
 * instance with the environment and saves it. The relation data meta classes are passed in by the
 * caller, so they must exist before these methods run, while most source and destination classes
 * come from the environment's system meta classes.
 */
using CYVIVEX.Kernel;
using CYVIVEX.Data;

namespace CYVIVEX.Data.SystemDefinitions
{
    internal partial class SystemDefinitions_V400 : SystemDefinitionsBase
    {
        // Definitions --------------------------------------------------------

        protected void DefineSystemRelationship_SelectiveList2SelectiveItem(CYVIVEXEnvironment environment, MetaClass relationDataMetaClass)
        {
            // The GUID constant is the identity of this relationship, so every call targets the
            // same instance. The `as` cast yields null if the instance is not a Relationship, and
            // the first property assignment below would then throw a NullReferenceException.
            Relationship sr = environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).GetOrCreateInstance(SYSREL_SL2SI_GUID) as Relationship;

            sr.Name = "SYSREL_SELECTIVELIST";
            sr.Description = "Selective items";
            // The three indexer slots hold the relationship's endpoint classes and the class of
            // the data attached to each link. They are filled with meta class objects, not with
            // names or ids, so each referenced system meta class must already be registered in the
            // environment.
            sr[SystemStrings.CTX_SOURCECLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.SelectiveListMetaClass));
            sr[SystemStrings.CTX_DESTINATIONCLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.SelectiveItemMetaClass));
            sr[SystemStrings.CTX_RELATIONDATACLASS].SetValue(relationDataMetaClass);

            // Registration under a SystemObjects key comes before Save, so the environment holds
            // the object under that key even if the save then fails.
            environment.AddSystemObject(SystemObjects.SelectiveListToSelectiveItem, sr);

            // Save runs last, after every slot has been set, so the stored state includes all of
            // the assignments above.
            sr.Save();
        }

        /// <summary>
        /// Uses the generic classification meta class as both endpoints, so this relationship links
        /// classifications to other classifications rather than to meta classes as the method name
        /// suggests.
        /// </summary>
        protected void DefineSystemRelationship_MetaClass2Classification(CYVIVEXEnvironment environment, MetaClass relationDataMetaClass)
        {
            Relationship sr = environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).GetOrCreateInstance(SYSREL_MC2CL_GUID) as Relationship;

            sr.Name = "SYSREL_CLASSIFICATION";
            sr.Description = "Classifications";
            // Source and destination are the same meta class. Every link of this relationship
            // therefore joins two objects of one class.
            sr[SystemStrings.CTX_SOURCECLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.GenericClassificationMetaClass));
            sr[SystemStrings.CTX_DESTINATIONCLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.GenericClassificationMetaClass));
            sr[SystemStrings.CTX_RELATIONDATACLASS].SetValue(relationDataMetaClass);

            // Registered under the MetaClassToClassification key even though both endpoints are
            // the classification class.
            environment.AddSystemObject(SystemObjects.MetaClassToClassification, sr);

            sr.Save();
        }

        /// <summary>
        /// Unlike most methods here, the source class is a parameter. The caller must pass the team
        /// session meta class it created, because it is not fetched from the environment.
        /// </summary>
        protected void DefineSystemRelationship_Team2Member(CYVIVEXEnvironment environment, MetaClass relationDataMetaClass, TeamSessionMetaClass teamSessionMetaClass)
        {
            Relationship sr = environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).GetOrCreateInstance(SYSREL_TM2MB_GUID) as Relationship;

            sr.Name = "SYSREL_TEAM_MEMBER";
            sr.Description = "Team <-> Member (Login)";
            // The passed-in teamSessionMetaClass becomes the source, and the environment's user
            // meta class is the destination.
            sr[SystemStrings.CTX_SOURCECLASS].SetValue(teamSessionMetaClass);
            sr[SystemStrings.CTX_DESTINATIONCLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.UserMetaClass));
            sr[SystemStrings.CTX_RELATIONDATACLASS].SetValue(relationDataMetaClass);

            environment.AddSystemObject(SystemObjects.TeamToMember, sr);

            sr.Save();
        }

        /// <summary>
        /// All three meta classes come from the caller, so none of the replication classes need to
        /// be registered as system meta classes before this runs.
        /// </summary>
        protected void DefineSystemRelationship_Replication2RelationReplication(CYVIVEXEnvironment environment, ReplicationRelationRelationDataMetaClass replicationRelationRelationDataMetaClass, ReplicationConfigurationMetaClass replicationConfigurationMetaClass, RelationReplicationConfigurationMetaClass relationReplicationConfigurationMetaClass)
        {
            Relationship sr = environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).GetOrCreateInstance(SYSREL_REP2RELREP_GUID) as Relationship;

            sr.Name = "SYSREL_REPLICATION_RELATION";
            sr.Description = "Replication <-> Relation replication";
            // The replication configuration is the source. The relation replication configuration
            // is the destination, and the replication relation data class describes each link.
            sr[SystemStrings.CTX_SOURCECLASS].SetValue(replicationConfigurationMetaClass);
            sr[SystemStrings.CTX_DESTINATIONCLASS].SetValue(relationReplicationConfigurationMetaClass);
            sr[SystemStrings.CTX_RELATIONDATACLASS].SetValue(replicationRelationRelationDataMetaClass);

            environment.AddSystemObject(SystemObjects.ReplicationToRelationReplication, sr);

            sr.Save();
        }

        /// <summary>
        /// Same shape as the relation replication method, but the destination is the instance
        /// replication configuration class. The result is registered under the reference
        /// replication key.
        /// </summary>
        protected void DefineSystemRelationship_Replication2ReferenceReplication(CYVIVEXEnvironment environment, ReplicationReferenceRelationDataMetaClass replicationReferenceRelationDataMetaClass, ReplicationConfigurationMetaClass replicationConfigurationMetaClass, InstanceReplicationConfigurationMetaClass instanceReplicationConfigurationMetaClass)
        {
            Relationship sr = environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).GetOrCreateInstance(SYSREL_REP2REFREP_GUID) as Relationship;

            sr.Name = "SYSREL_REPLICATION_REFERENCE";
            sr.Description = "Replication <-> Reference replication";
            // Source and destination are both supplied by the caller, and the relation data class
            // is the reference variant.
            sr[SystemStrings.CTX_SOURCECLASS].SetValue(replicationConfigurationMetaClass);
            sr[SystemStrings.CTX_DESTINATIONCLASS].SetValue(instanceReplicationConfigurationMetaClass);
            sr[SystemStrings.CTX_RELATIONDATACLASS].SetValue(replicationReferenceRelationDataMetaClass);

            environment.AddSystemObject(SystemObjects.ReplicationToReferenceReplication, sr);

            sr.Save();
        }

        /// <summary>
        /// Links a replication configuration to meta properties. Only the source and the relation
        /// data class come from parameters.
        /// </summary>
        protected void DefineSystemRelationship_Replication2Property(CYVIVEXEnvironment environment, ReplicationPropertiesRelationDataMetaClass replicationPropertiesRelationDataMetaClass, ReplicationConfigurationMetaClass replicationConfigurationMetaClass)
        {
            Relationship sr = environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).GetOrCreateInstance(SYSREL_REP2PROPREP_GUID) as Relationship;

            sr.Name = "SYSREL_REPLICATION_PROPERTIES";
            sr.Description = "Replication <-> MetaProperty";
            sr[SystemStrings.CTX_SOURCECLASS].SetValue(replicationConfigurationMetaClass);
            // The destination is the environment's MetaPropertyMetaClass, which is the same class
            // used as the source of the property classification relationship at the end of this
            // file.
            sr[SystemStrings.CTX_DESTINATIONCLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.MetaPropertyMetaClass));
            sr[SystemStrings.CTX_RELATIONDATACLASS].SetValue(replicationPropertiesRelationDataMetaClass);

            // Registered under ReplicationToPropsReplication, a key whose name differs from the
            // SYSREL_REPLICATION_PROPERTIES name given above.
            environment.AddSystemObject(SystemObjects.ReplicationToPropsReplication, sr);

            sr.Save();
        }

        /// <summary>
        /// Links any object of the base class meta class to file objects, with the document
        /// relation data class carried on each link.
        /// </summary>
        protected void DefineSystemRelationship_BaseClass2Document(CYVIVEXEnvironment environment, DocumentRelationDataMetaClass documentRelationDataMetaClass)
        {
            Relationship sr = environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).GetOrCreateInstance(SYSREL_BC2DOC_GUID) as Relationship;

            sr.Name = "SYSREL_DOCUMENT";
            sr.Description = "BaseClass <-> Document";
            // The base class meta class is the source, so objects of any class derived from it can
            // presumably take part. The destination is the file meta class.
            sr[SystemStrings.CTX_SOURCECLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.BaseClassMetaClass));
            sr[SystemStrings.CTX_DESTINATIONCLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.FileMetaClass));
            sr[SystemStrings.CTX_RELATIONDATACLASS].SetValue(documentRelationDataMetaClass);

            environment.AddSystemObject(SystemObjects.BaseClass2Document, sr);

            sr.Save();
        }

        /// <summary>
        /// This method and the next two share the view definition meta class as their source. They
        /// differ in destination and in the relation data class passed in.
        /// </summary>
        protected void DefineSystemRelationship_View2Item(CYVIVEXEnvironment environment, ViewItemRelationDataMetaClass viewItemRelationDataMetaClass)
        {
            Relationship sr = environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).GetOrCreateInstance(SYSREL_V2VI_GUID) as Relationship;

            sr.Name = "SYSREL_VIEW";
            sr.Description = "View <-> ViewItem";
            // The view definition is the source and the view item is the destination.
            sr[SystemStrings.CTX_SOURCECLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.ViewDefinitionMetaClass));
            sr[SystemStrings.CTX_DESTINATIONCLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.ViewItemMetaClass));
            sr[SystemStrings.CTX_RELATIONDATACLASS].SetValue(viewItemRelationDataMetaClass);

            environment.AddSystemObject(SystemObjects.ViewDefinition2ViewItem, sr);

            sr.Save();
        }

        /// <summary>
        /// Links a view definition to the queries that select its root objects.
        /// </summary>
        protected void DefineSystemRelationship_View2RootObjectQuery(CYVIVEXEnvironment environment, ViewRootQueryRelationDataMetaClass viewRootQueryRelationDataMetaClass)
        {
            Relationship sr = environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).GetOrCreateInstance(SYSREL_V2RQ_GUID) as Relationship;

            sr.Name = "SYSREL_VIEWROOTQUERY";
            sr.Description = "View <-> Query (root objects)";
            sr[SystemStrings.CTX_SOURCECLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.ViewDefinitionMetaClass));
            // The destination is the query meta class, which the infrastructure query relationship
            // below also uses as its destination.
            sr[SystemStrings.CTX_DESTINATIONCLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.QueryMetaClass));
            sr[SystemStrings.CTX_RELATIONDATACLASS].SetValue(viewRootQueryRelationDataMetaClass);

            environment.AddSystemObject(SystemObjects.ViewRoot2RootObjectQuery, sr);

            sr.Save();
        }

        /// <summary>
        /// Links a view definition directly to root objects of the base class meta class, alongside
        /// the query-based variant above.
        /// </summary>
        protected void DefineSystemRelationship_View2RootObject(CYVIVEXEnvironment environment, ViewRootRelationDataMetaClass viewRootRelationDataMetaClass)
        {
            Relationship sr = environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).GetOrCreateInstance(SYSREL_V2R_GUID) as Relationship;

            sr.Name = "SYSREL_VIEWROOT";
            sr.Description = "View <-> BaseClass (root objects)";
            sr[SystemStrings.CTX_SOURCECLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.ViewDefinitionMetaClass));
            sr[SystemStrings.CTX_DESTINATIONCLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.BaseClassMetaClass));
            sr[SystemStrings.CTX_RELATIONDATACLASS].SetValue(viewRootRelationDataMetaClass);

            environment.AddSystemObject(SystemObjects.ViewRoot2RootObject, sr);

            sr.Save();
        }

        /// <summary>
        /// This method and the next both start from the context meta class. One targets base class
        /// objects and the other targets queries, each with its own relation data class.
        /// </summary>
        protected void DefineSystemRelationship_Context2InfrastructureObject(CYVIVEXEnvironment environment, InfrastructureRelationDataMetaClass infrastructureRelationDataMetaClass)
        {
            Relationship sr = environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).GetOrCreateInstance(SYSREL_CT2IF_GUID) as Relationship;

            sr.Name = "SYSREL_INFRASTRUCTURE";
            sr.Description = "Context <-> BaseClass (infrastructure objects)";
            sr[SystemStrings.CTX_SOURCECLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.ContextMetaClass));
            // The destination is the base class meta class, so any object of that class can be
            // linked as infrastructure of a context.
            sr[SystemStrings.CTX_DESTINATIONCLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.BaseClassMetaClass));
            sr[SystemStrings.CTX_RELATIONDATACLASS].SetValue(infrastructureRelationDataMetaClass);

            environment.AddSystemObject(SystemObjects.ContextInfrastructure, sr);

            sr.Save();
        }

        /// <summary>
        /// The query counterpart of the infrastructure relationship, with the same source and a
        /// separate registration key.
        /// </summary>
        protected void DefineSystemRelationship_Context2InfrastructureQuery(CYVIVEXEnvironment environment, InfrastructureQueryRelationDataMetaClass infrastructureQueryRelationDataMetaClass)
        {
            Relationship sr = environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).GetOrCreateInstance(SYSREL_CT2IFQ_GUID) as Relationship;

            // The name differs from the previous one only by its trailing Q.
            sr.Name = "SYSREL_INFRASTRUCTUREQ";
            sr.Description = "Context <-> Query (infrastructure objects)";
            sr[SystemStrings.CTX_SOURCECLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.ContextMetaClass));
            sr[SystemStrings.CTX_DESTINATIONCLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.QueryMetaClass));
            sr[SystemStrings.CTX_RELATIONDATACLASS].SetValue(infrastructureQueryRelationDataMetaClass);

            environment.AddSystemObject(SystemObjects.ContextInfrastructureQuery, sr);

            sr.Save();
        }

        /// <summary>
        /// Links applications to contexts. Together with the context-scope and scope relationships
        /// below, it forms a chain from application to context to scope.
        /// </summary>
        protected void DefineSystemRelationship_Application2Context(CYVIVEXEnvironment environment, ApplicationContextRelationDataMetaClass applicationContextRelationDataMetaClass)
        {
            Relationship sr = environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).GetOrCreateInstance(SYSREL_A2CT_GUID) as Relationship;

            sr.Name = "SYSREL_CONTEXT";
            sr.Description = "Application <-> Context";
            sr[SystemStrings.CTX_SOURCECLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.ApplicationMetaClass));
            sr[SystemStrings.CTX_DESTINATIONCLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.ContextMetaClass));
            sr[SystemStrings.CTX_RELATIONDATACLASS].SetValue(applicationContextRelationDataMetaClass);

            environment.AddSystemObject(SystemObjects.ApplicationContext, sr);

            sr.Save();
        }

        /// <summary>
        /// One of the two methods here that also take a template meta class, which goes into the
        /// CTX_TARGETDATACLASS slot.
        /// </summary>
        protected void DefineSystemRelationship_Scope2MetaProperty(CYVIVEXEnvironment environment, ScopeMetaPropertyRelationDataTemplateMetaClass scopeMetaPropertyRelationDataTemplateMetaClass, ScopeMetaPropertyRelationDataMetaClass scopeMetaPropertyRelationDataMetaClass)
        {
            Relationship sr = environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).GetOrCreateInstance(SYSREL_SC2MP_GUID) as Relationship;

            sr.Name = "SYSREL_METAPROPERTIES";
            sr.Description = "Scope <-> MetaProperty";
            sr[SystemStrings.CTX_SOURCECLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.ScopeMetaClass));
            sr[SystemStrings.CTX_DESTINATIONCLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.MetaPropertyDefinitionMetaClass));
            // CTX_TARGETDATACLASS is set only here and in the context-scope method. The other
            // relationships leave it unassigned.
            sr[SystemStrings.CTX_TARGETDATACLASS].SetValue(scopeMetaPropertyRelationDataTemplateMetaClass);
            sr[SystemStrings.CTX_RELATIONDATACLASS].SetValue(scopeMetaPropertyRelationDataMetaClass);

            // Registered under ScopeMetaPropertyList. The destination above is the meta property
            // definition class, not the MetaPropertyMetaClass used by other relationships.
            environment.AddSystemObject(SystemObjects.ScopeMetaPropertyList, sr);

            sr.Save();
        }

        /// <summary>
        /// Links scopes to generic classifications and carries only a relation data class, with no
        /// target data template.
        /// </summary>
        protected void DefineSystemRelationship_Scope2Classification(CYVIVEXEnvironment environment, ScopeClassificationRelationDataMetaClass scopeClassificationRelationDataMetaClass)
        {
            Relationship sr = environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).GetOrCreateInstance(SYSREL_SC2CL_GUID) as Relationship;

            sr.Name = "SYSREL_SCOPE_CLASSIFICATION";
            sr.Description = "Scope <-> Classification";
            sr[SystemStrings.CTX_SOURCECLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.ScopeMetaClass));
            // The destination is the generic classification meta class, shared with the
            // classification and property classification relationships.
            sr[SystemStrings.CTX_DESTINATIONCLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.GenericClassificationMetaClass));
            sr[SystemStrings.CTX_RELATIONDATACLASS].SetValue(scopeClassificationRelationDataMetaClass);

            environment.AddSystemObject(SystemObjects.ScopeClassificationList, sr);

            sr.Save();
        }

        /// <summary>
        /// Takes both a template meta class and a relation data meta class, like the
        /// scope-to-meta-property method.
        /// </summary>
        protected void DefineSystemRelationship_Context2Scope(CYVIVEXEnvironment environment, ContextScopeRelationDataTemplateMetaClass contextScopeRelationDataTemplateMetaClass, ContextScopeRelationDataMetaClass contextScopeRelationDataMetaClass)
        {
            Relationship sr = environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).GetOrCreateInstance(SYSREL_CT2SC_GUID) as Relationship;

            sr.Name = "SYSREL_CONTEXTSCOPE";
            sr.Description = "Context <-> Scope";
            sr[SystemStrings.CTX_SOURCECLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.ContextMetaClass));
            sr[SystemStrings.CTX_DESTINATIONCLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.ScopeMetaClass));
            // The template class fills CTX_TARGETDATACLASS, and the relation data class fills
            // CTX_RELATIONDATACLASS on the next line.
            sr[SystemStrings.CTX_TARGETDATACLASS].SetValue(contextScopeRelationDataTemplateMetaClass);
            sr[SystemStrings.CTX_RELATIONDATACLASS].SetValue(contextScopeRelationDataMetaClass);

            environment.AddSystemObject(SystemObjects.ContextScope, sr);

            sr.Save();
        }

        /// <summary>
        /// The source is the meta interface execution class and the destination is the meta proxy
        /// class.
        /// </summary>
        protected void DefineSystemRelationship_InterfaceExecution2Proxy(CYVIVEXEnvironment environment, InterfaceExecutionProxyRelationDataMetaClass interfaceExecutionProxyRelationDataMetaClass)
        {
            Relationship sr = environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).GetOrCreateInstance(SYSREL_IE2PX_GUID) as Relationship;

            sr.Name = "SYSREL_INTERFACE_ADMIN_ROOT_PROXYROOT";
            sr.Description = "Interface Execution <-> Proxy";
            sr[SystemStrings.CTX_SOURCECLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.MetaInterfaceExecutionMetaClass));
            sr[SystemStrings.CTX_DESTINATIONCLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.MetaProxyMetaClass));
            sr[SystemStrings.CTX_RELATIONDATACLASS].SetValue(interfaceExecutionProxyRelationDataMetaClass);

            // The registration key InterfaceAdminRootProxyRoot and the name set above follow the
            // interface admin wording, while the source is the interface execution class.
            environment.AddSystemObject(SystemObjects.InterfaceAdminRootProxyRoot, sr);

            sr.Save();
        }

        /// <summary>
        /// Links the interface admin meta class to the view meta proxy class.
        /// </summary>
        protected void DefineSystemRelationship_InterfaceAdmin2MetaProxy(CYVIVEXEnvironment environment, InterfaceAdminMetaProxyRelationDataMetaClass interfaceAdminMetaProxyRelationDataMetaClass)
        {
            Relationship sr = environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).GetOrCreateInstance(SYSREL_IA2MPX_GUID) as Relationship;

            sr.Name = "SYSREL_INTERFACE_ADMIN_METAPROXY";
            sr.Description = "InterfaceAdmin <-> MetaProxy";
            sr[SystemStrings.CTX_SOURCECLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.InterfaceAdminMetaClass));
            // The destination is ViewMetaProxyMetaClass, which is also the source of the next
            // relationship.
            sr[SystemStrings.CTX_DESTINATIONCLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.ViewMetaProxyMetaClass));
            sr[SystemStrings.CTX_RELATIONDATACLASS].SetValue(interfaceAdminMetaProxyRelationDataMetaClass);

            environment.AddSystemObject(SystemObjects.InterfaceAdminMetaProxy, sr);

            sr.Save();
        }

        /// <summary>
        /// Continues from the relationship above. A view meta proxy is linked to its meta proxy
        /// meta properties, giving a chain from interface admin to proxy to property.
        /// </summary>
        protected void DefineSystemRelationship_MetaProxy2MetaProperty(CYVIVEXEnvironment environment, MetaProxyMetaPropertyRelationDataMetaClass metaProxyMetaPropertyRelationDataMetaClass)
        {
            Relationship sr = environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).GetOrCreateInstance(SYSREL_MPX2MPP_GUID) as Relationship;

            sr.Name = "SYSREL_METAPROXY_PROPERTY";
            sr.Description = "MetaProxy <-> MetaProxyProperty";
            // Uses the view meta proxy class as the source, the same class that is the destination
            // of the interface admin relationship.
            sr[SystemStrings.CTX_SOURCECLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.ViewMetaProxyMetaClass));
            sr[SystemStrings.CTX_DESTINATIONCLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.MetaProxyMetaPropertyMetaClass));
            sr[SystemStrings.CTX_RELATIONDATACLASS].SetValue(metaProxyMetaPropertyRelationDataMetaClass);

            environment.AddSystemObject(SystemObjects.MetaProxyMetaPropertyList, sr);

            sr.Save();
        }

        /// <summary>
        /// The parameter name starts with an upper-case letter. It is used as it stands for the
        /// relation data class.
        /// </summary>
        protected void DefineSystemRelationship_MetaProperty2Classification(CYVIVEXEnvironment environment, MetaPropertyClassificationRelationDataMetaClass PropertyClassificationRelationDataMetaClass)
        {
            Relationship sr = environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).GetOrCreateInstance(SYSREL_MP2CL_GUID) as Relationship;

            sr.Name = "SYSREL_PROPERTY_CLASSIFICATION";
            sr.Description = "MetaProperty <-> Classification";
            // The source is MetaPropertyMetaClass and the destination is the generic
            // classification class.
            sr[SystemStrings.CTX_SOURCECLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.MetaPropertyMetaClass));
            sr[SystemStrings.CTX_DESTINATIONCLASS].SetValue(environment.GetSystemMetaClass(SystemObjects.GenericClassificationMetaClass));
            sr[SystemStrings.CTX_RELATIONDATACLASS].SetValue(PropertyClassificationRelationDataMetaClass);

            // This is the only method here that uses the AddSystemObject overload without a
            // SystemObjects key, so this relationship is not registered under a named key like the
            // others.
            environment.AddSystemObject(sr);

            sr.Save();
        }
    }
}

/*
 * Declares system metaclasses for display data, documents, replication configuration, dynamic
 * selective lists, exclusive access, ID marker scan queries, relation data, and interface
 * administration and execution, each a SystemDesignMetaClass with a fixed static UID. Every
 * constructor runs the same sequence: InitUidAndEnvironment with the UID and environment, then
 * InitStrings with name, namespace and description. Some constructors then call SetSystemObject,
 * and each then calls DefineMetaProperties, sometimes followed or preceded by
 * DefineClassifications, with property and classification GUIDs. Parents come either from the
 * environment through a SystemObjects key, looked up each time Inheritance is read, or from a
 * parent instance passed to the constructor, which must therefore be built first. ClassType
 * setters ignore assignments, and overridden Inheritance setters throw.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Kernel.Classification.DynamicSelectiveLists;

namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Registered under SystemObjects.DISPLAYDATA, this is the key InstanceDisplayDataMetaClass
    /// uses to find its parent, and both classes report VIEWDEFINITION and the same DisplayData
    /// runtime type.
    /// </summary>
    public class DisplayDataMetaClass : SystemDesignMetaClass
    {
        private const string NAME = @"DISPLAYDATA";
        private const string NAMESPACE = @"System.Display";
        private const string DESCRIPTION = @"Displaydata objects";

        /// <summary>
        /// Static, so the identity is reachable without an instance; the constructor hands it to
        /// InitUidAndEnvironment.
        /// </summary>
        public static Guid UID = Guid.Parse("6d7995cf-51f7-4804-a957-6837fb8c829a");

        public DisplayDataMetaClass(CYVIVEXEnvironment environment)
        {
            // Runs before anything else, so the environment that the Inheritance getter reads is
            // handed over at construction time.
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            SetSystemObject(SystemObjects.DISPLAYDATA);

            // Parameters:
            CYVIVEXClassList<MetaProperty> metaProps = new CYVIVEXClassList<MetaProperty>();
            // The list is empty, so this class defines no meta properties of its own.
            DefineMetaProperties(metaProps);
        }

        public override MetaClass Inheritance
        {
            // Looked up on every read rather than stored, so the SYSTEM metaclass only has to be
            // obtainable from the environment when Inheritance is queried, not when this
            // constructor runs.
            get { return Environment.GetSystemMetaClass(SystemObjects.SYSTEM); }
            // Assigning throws NotImplementedException, so the parent can only come from the
            // getter.
            set { throw new System.NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.VIEWDEFINITION;
            }
            // Assignments are discarded, so ClassType always reads VIEWDEFINITION.
            set { }
        }

        public override Type GetRuntimeType()
        {
            return typeof(CYVIVEX.Display.DisplayData);
        }

        /// <summary>
        /// Returns the same type as GetRuntimeType, so the runtime and system runtime types of this
        /// class never differ.
        /// </summary>
        public override Type GetSystemRuntimeType()
        {
            return typeof(CYVIVEX.Display.DisplayData);
        }
    }

    /// <summary>
    /// Does not override Inheritance, so its parent comes from the base class.
    /// FileDocumentMetaClass takes an instance of this class as its parent.
    /// </summary>
    public class DocumentMetaClass : SystemDesignMetaClass
    {
        private const string NAME = @"DOCUMENT";
        private const string NAMESPACE = @"System.Main.Base";
        private const string DESCRIPTION = @"Document objects";

        public static Guid UID = Guid.Parse("9325d9b2-8f0a-4bc6-b878-9e1acbdc9830");

        public DocumentMetaClass(CYVIVEXEnvironment environment)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            SetSystemObject(SystemObjects.DOCUMENT);

            // Seven MainSystemMetaProperties are referenced by GUID. The relation settings below
            // cover six of them and leave TENANT without one.
            DefineMetaProperties(new List<Guid>()
            {
                MainSystemMetaProperties.PROPERTY_UID_CTS,
                MainSystemMetaProperties.PROPERTY_UID_UTS,
                MainSystemMetaProperties.PROPERTY_UID_VERSION,
                MainSystemMetaProperties.PROPERTY_UID_DELSTATUS,
                MainSystemMetaProperties.PROPERTY_UID_CREATESESSION,
                MainSystemMetaProperties.PROPERTY_UID_UPDATESESSION,
                MainSystemMetaProperties.PROPERTY_UID_TENANT
            });
            // Each call attaches SystemStrings.SESSION and two numbers to one property defined
            // just above. UPDATESESSION and CREATESESSION share 1000, CTS, UTS, VERSION and
            // DELSTATUS get 1002 to 1005 in that order, and all six pass -1 as the last argument.
            SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_UPDATESESSION, SystemStrings.SESSION, 1000, -1);
            SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_CREATESESSION, SystemStrings.SESSION, 1000, -1);
            SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_CTS, SystemStrings.SESSION, 1002, -1);
            SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_UTS, SystemStrings.SESSION, 1003, -1);
            SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_VERSION, SystemStrings.SESSION, 1004, -1);
            SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_DELSTATUS, SystemStrings.SESSION, 1005, -1);

            // Classifications are set after the properties and their relation values.
            // FileDocumentMetaClass declares ThumbnailedFileClassification in its own constructor
            // instead of repeating this one.
            DefineClassifications(new List<Guid>()
            {
                DocumentClassification.GUID,
            });
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                // Assignments through the empty setter are ignored, so every instance reports
                // DOCUMENT. FileDocumentMetaClass reports the same type.
                return MetaClassTypes.DOCUMENT;
            }
            set { }
        }

        public override Type GetRuntimeType()
        {
            // Both runtime type methods return DocumentClass. FileDocumentMetaClass overrides
            // neither method.
            return typeof(CYVIVEX.Document.DocumentClass);
        }

        public override Type GetSystemRuntimeType()
        {
            return typeof(CYVIVEX.Document.DocumentClass);
        }
    }

    /// <summary>
    /// Makes no SetSystemObject call and defines no properties of its own. It inherits from the
    /// RELATIONDATA system metaclass and maps to Kernel.RelationData, the same shape used by both
    /// infrastructure relation data classes further down.
    /// </summary>
    public class DocumentRelationDataMetaClass : SystemDesignMetaClass
    {
        private const string NAME = @"SYSREL_DOCUMENT";
        private const string NAMESPACE = @"System.Relation.Data";
        private const string DESCRIPTION = @"Document relation data";

        public static Guid UID = Guid.Parse("9f71013f-3a77-4b7e-95cf-c1837fabf4a5");

        public DocumentRelationDataMetaClass(CYVIVEXEnvironment environment)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Parameters:
            CYVIVEXClassList<MetaProperty> metaProps = new CYVIVEXClassList<MetaProperty>();
            DefineMetaProperties(metaProps);
        }

        public override MetaClass Inheritance
        {
            // Resolved from the environment at each read, like the other RELATIONDATA children in
            // this file.
            get { return Environment.GetSystemMetaClass(SystemObjects.RELATIONDATA); }
            set { throw new System.NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.RELATIONDATA;
            }
            set { }
        }

        public override Type GetRuntimeType()
        {
            return typeof(CYVIVEX.Kernel.RelationData);
        }

        public override Type GetSystemRuntimeType()
        {
            return typeof(CYVIVEX.Kernel.RelationData);
        }
    }

    /// <summary>
    /// Last link of a constructor-supplied chain: ReplicationConfigurationMetaClass feeds
    /// InstanceReplicationConfigurationMetaClass, which feeds this class.
    /// </summary>
    public class DocumentReplicationConfigurationMetaClass : SystemDesignMetaClass
    {
        private const string NAME = @"DOCUMENT_REPLICATION";
        private const string NAMESPACE = @"System.Replication";
        private const string DESCRIPTION = @"Document replication configuration objects";

        public static Guid UID = Guid.Parse("3be7d82a-5539-4352-a097-d1043abd6923");
        /// <summary>
        /// Set once in the constructor and returned unchanged by Inheritance, so a null argument
        /// yields a null parent.
        /// </summary>
        private InstanceReplicationConfigurationMetaClass _parent;

        /// <summary>
        /// The InstanceReplicationConfigurationMetaClass must already exist, and it needs a
        /// ReplicationConfigurationMetaClass, so the replication metaclasses must be constructed
        /// top down.
        /// </summary>
        public DocumentReplicationConfigurationMetaClass(CYVIVEXEnvironment environment, InstanceReplicationConfigurationMetaClass mc)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            SetSystemObject(SystemObjects.DOCUMENT_REPLICATION);
            _parent = mc;

            // Parameters:
            CYVIVEXClassList<MetaProperty> metaProps = new CYVIVEXClassList<MetaProperty>();
            DefineMetaProperties(metaProps);
        }

        public override MetaClass Inheritance
        {
            get { return _parent; }
            set { throw new System.NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                // Shares the BINDICT type with the instance replication and exclusive access
                // classes. The runtime type below tells it apart.
                return MetaClassTypes.BINDICT;
            }
            set { }
        }

        public override Type GetRuntimeType()
        {
            return typeof(CYVIVEX.Kernel.Replication.DocumentReplication);
        }

        public override Type GetSystemRuntimeType()
        {
            return typeof(CYVIVEX.Kernel.Replication.DocumentReplication);
        }
    }

    /// <summary>
    /// Makes no SetSystemObject call and overrides neither runtime type method, so those come from
    /// the base class. All six of its properties come from DynSelectiveListMetaProperties, and
    /// unlike most classes here it defines its classification before its properties.
    /// </summary>
    public class DynSelectiveListCriterionMetaClass : SystemDesignMetaClass
    {
        private const string NAME = @"DYNAMIC_SELECTIVE_LIST_CRITERION";
        private const string NAMESPACE = @"System.List";
        private const string DESCRIPTION = @"Dynamic selective list criterion";

        public static Guid UID = Guid.Parse("4c787b1f-3cff-4803-be66-1c092de61391");

        public DynSelectiveListCriterionMetaClass(CYVIVEXEnvironment environment)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Classifications
            DefineClassifications(new List<Guid>()
            {
                DynamicSelectiveListCriterionClassification.GUID,
            });

            // Parameters:
            DefineMetaProperties(new List<Guid>()
            {
                DynSelectiveListMetaProperties.PROPERTY_UID_DYN_SL,
                DynSelectiveListMetaProperties.PROPERTY_UID_IS_MULTI_VALUE_STRING,
                DynSelectiveListMetaProperties.PROPERTY_UID_DEPENDENCY_CLASS,
                DynSelectiveListMetaProperties.PROPERTY_UID_DEPENDENCY_PROPERTY_NAME,
                DynSelectiveListMetaProperties.PROPERTY_UID_QUERY_CRITERION_NAME,
                DynSelectiveListMetaProperties.PROPERTY_UID_IGNORE_NULL
            });
        }

        public override MetaClass Inheritance
        {
            // Parent resolved from the SYSTEM key at each read, the same parent
            // DisplayDataMetaClass uses.
            get { return Environment.GetSystemMetaClass(SystemObjects.SYSTEM); }
            set { throw new System.NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.DYNSELLISTCRI;
            }
            set { }
        }
    }

    /// <summary>
    /// A dynamic selective list inherits from the QueryMetaClass instance passed to its
    /// constructor, and its criteria are described by DynSelectiveListCriterionMetaClass above.
    /// </summary>
    public class DynSelectiveListMetaClass : SystemDesignMetaClass
    {
        private const string NAME = @"DYNAMIC_SELECTIVE_LIST";
        private const string NAMESPACE = @"System.List";
        private const string DESCRIPTION = @"Dynamic selective list";

        public static Guid UID = Guid.Parse("8343737d-94b7-4122-b27a-df37f9c066b8");
        /// <summary>
        /// Stored at construction and returned by Inheritance. Reassigning is impossible because
        /// the setter throws.
        /// </summary>
        private QueryMetaClass _parent;

        public DynSelectiveListMetaClass(CYVIVEXEnvironment environment, QueryMetaClass parent)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            _parent = parent;

            // Classifications
            DefineClassifications(new List<Guid>()
            {
                DynamicSelectiveListClassification.GUID,
            });

            // Parameters:
            CYVIVEXClassList<MetaProperty> metaProps = new CYVIVEXClassList<MetaProperty>();
            // Empty, so all meta properties of this class come through inheritance from the query
            // parent, if at all.
            DefineMetaProperties(metaProps);
        }

        public override MetaClass Inheritance
        {
            get { return _parent; }
            set { throw new System.NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.DYNSELLIST;
            }
            set { }
        }
    }

    /// <summary>
    /// Makes no SetSystemObject call and does not override Inheritance. It combines four checkout,
    /// owner and release properties and the login property from SessionMetaProperties with six of
    /// the seven bookkeeping properties DocumentMetaClass defines, all but TENANT, and it sets no
    /// relation values for them.
    /// </summary>
    public class ExclusiveAccessMetaClass : SystemDesignMetaClass
    {
        private const string NAME = @"EXCLUSIVE_ACCESS";
        private const string NAMESPACE = @"System.Main.Base";
        private const string DESCRIPTION = @"Exclusive Access";

        public static Guid UID = Guid.Parse("B36F3743-81C0-40F0-B70A-CB89A1095E1F");

        public ExclusiveAccessMetaClass(CYVIVEXEnvironment environment)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Attributes:
            DefineMetaProperties(new List<Guid>()
            {
                MainSystemMetaProperties.PROPERTY_UID_CHECKOUT_STATUS,
                MainSystemMetaProperties.PROPERTY_UID_CHECKOUT_TS,
                MainSystemMetaProperties.PROPERTY_UID_OWNER,
                MainSystemMetaProperties.PROPERTY_UID_RELEASE_TS,
                SessionMetaProperties.PROPERTY_UID_LOGIN,
                MainSystemMetaProperties.PROPERTY_UID_CTS,
                MainSystemMetaProperties.PROPERTY_UID_UTS,
                MainSystemMetaProperties.PROPERTY_UID_VERSION,
                MainSystemMetaProperties.PROPERTY_UID_CREATESESSION,
                MainSystemMetaProperties.PROPERTY_UID_UPDATESESSION,
                MainSystemMetaProperties.PROPERTY_UID_DELSTATUS
            });
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                // BINDICT, the same type used by the replication configuration classes and by the
                // exclusive access query below.
                return MetaClassTypes.BINDICT;
            }
            set { }
        }
    }

    /// <summary>
    /// A query metaclass with a single property, LOGIN_RESTRICTIVE. Its type is BINDICT, not the
    /// QUERYDEFINITION that IDMarkerScanQueryMetaClass reports.
    /// </summary>
    public class ExclusiveAccessQueryMetaClass : SystemDesignMetaClass
    {
        private const string NAME = @"EXCLUSIVE_ACCESS_QUERY";
        private const string NAMESPACE = @"System.Query";
        private const string DESCRIPTION = @"Exclusive Access Query";

        public static Guid UID = Guid.Parse("DD778765-43F9-41D1-82FA-A83ECABEF8D0");

        public ExclusiveAccessQueryMetaClass(CYVIVEXEnvironment environment)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Attributes:
            DefineMetaProperties(new List<Guid>()
            {
                MainSystemMetaProperties.PROPERTY_UID_LOGIN_RESTRICTIVE
            });
        }

        public override MetaClass Inheritance
        {
            // Parent resolved from the QUERY key at each read.
            get { return Environment.GetSystemMetaClass(SystemObjects.QUERY); }
            set { throw new System.NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.BINDICT;
            }
            set { }
        }
    }

    /// <summary>
    /// Registered under FILEDOCUMENT. Its parent is the DocumentMetaClass instance passed in, and
    /// it reports the same DOCUMENT type. It adds eight properties for thumbnail, description,
    /// paths, offline and local state, file type and binaries.
    /// </summary>
    public class FileDocumentMetaClass : SystemDesignMetaClass
    {
        private const string NAME = @"FILEDOCUMENT";
        private const string NAMESPACE = @"System.Document";
        private const string DESCRIPTION = @"File documents";

        public static Guid UID = Guid.Parse("15d10009-916d-4a32-a4a4-6546438cda1b");
        /// <summary>
        /// Kept only so that Inheritance can return it. The caller decides which DocumentMetaClass
        /// instance this is.
        /// </summary>
        private DocumentMetaClass _parent;

        public FileDocumentMetaClass(CYVIVEXEnvironment environment, DocumentMetaClass parent)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            SetSystemObject(SystemObjects.FILEDOCUMENT);
            _parent = parent;

            // Parameters:
            DefineMetaProperties(new List<Guid>()
            {
                DocumentMetaProperties.PROPERTY_UID_THUMBNAIL,
                MainSystemMetaProperties.PROPERTY_UID_DESCR,
                DocumentMetaProperties.PROPERTY_UID_FULLPATH,
                DocumentMetaProperties.PROPERTY_UID_OFFLINE_AVAILABLE,
                DocumentMetaProperties.PROPERTY_UID_LOCALDOC,
                DocumentMetaProperties.PROPERTY_UID_LOCALPATH,
                DocumentMetaProperties.PROPERTY_UID_FILETYPE,
                MainSystemMetaProperties.PROPERTY_UID_BINARIES
            });

            // Declares the thumbnail classification that goes with the THUMBNAIL property listed
            // above.
            DefineClassifications(new List<Guid>()
            {
                ThumbnailedFileClassification.GUID,
            });
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.DOCUMENT;
            }
            set { }
        }

        public override MetaClass Inheritance
        {
            // Returns the constructor argument as is, with no environment lookup.
            get { return _parent; }
            set { throw new System.NotImplementedException(); }
        }
    }

    /// <summary>
    /// Registered under IDMARKERSCANQUERY and inheriting from the QUERY system metaclass. It
    /// defines an empty property list and carries only its classification.
    /// </summary>
    public class IDMarkerScanQueryMetaClass : SystemDesignMetaClass
    {
        private const string NAME = @"IDMARKERSCANQUERY";
        private const string NAMESPACE = @"System.Query";
        private const string DESCRIPTION = @"ID marker scan queries";

        public static Guid UID = Guid.Parse("ca87033e-28f3-45b9-8320-4c18bb8f767b");

        public IDMarkerScanQueryMetaClass(CYVIVEXEnvironment environment)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // The system object key is set before the empty property list and the classification
            // are defined.
            SetSystemObject(SystemObjects.IDMARKERSCANQUERY);

            // Attributes:
            DefineMetaProperties(new List<Guid>()
            {
            });

            // Classifications
            DefineClassifications(new List<Guid>()
            {
                IDMarkerScanQueryClassification.GUID,
            });
        }

        public override MetaClass Inheritance
        {
            get { return Environment.GetSystemMetaClass(SystemObjects.QUERY); }
            set { throw new System.NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                // QUERYDEFINITION, unlike ExclusiveAccessQueryMetaClass, which shares the same
                // QUERY parent but reports BINDICT.
                return MetaClassTypes.QUERYDEFINITION;
            }
            set { }
        }
    }

    /// <summary>
    /// Relation data class with no SetSystemObject call and no properties of its own. It has the
    /// same shape as InfrastructureRelationDataMetaClass below and differs from it only by UID and
    /// name.
    /// </summary>
    public class InfrastructureQueryRelationDataMetaClass : SystemDesignMetaClass
    {
        private const string NAME = @"SYSREL_INFRASTRUCTUREQ";
        private const string NAMESPACE = @"System.Relation.Data";
        private const string DESCRIPTION = @"Context to infrastructure query relation data";

        public static Guid UID = Guid.Parse("544cfed2-6e9b-4b43-8632-fe7ab8ba13dc");

        public InfrastructureQueryRelationDataMetaClass(CYVIVEXEnvironment environment)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Parameters:
            CYVIVEXClassList<MetaProperty> metaProps = new CYVIVEXClassList<MetaProperty>();
            DefineMetaProperties(metaProps);
        }

        public override MetaClass Inheritance
        {
            get { return Environment.GetSystemMetaClass(SystemObjects.RELATIONDATA); }
            set { throw new System.NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.RELATIONDATA;
            }
            set { }
        }

        public override Type GetRuntimeType()
        {
            // Maps to the shared Kernel.RelationData type used by every RELATIONDATA class here
            // that overrides the runtime type methods.
            return typeof(CYVIVEX.Kernel.RelationData);
        }

        public override Type GetSystemRuntimeType()
        {
            return typeof(CYVIVEX.Kernel.RelationData);
        }
    }

    /// <summary>
    /// Has the same description text as InfrastructureQueryRelationDataMetaClass, so the UID and
    /// the name SYSREL_INFRASTRUCTURE are what tell the two apart.
    /// </summary>
    public class InfrastructureRelationDataMetaClass : SystemDesignMetaClass
    {
        private const string NAME = @"SYSREL_INFRASTRUCTURE";
        private const string NAMESPACE = @"System.Relation.Data";
        private const string DESCRIPTION = @"Context to infrastructure query relation data";

        public static Guid UID = Guid.Parse("954dbf6a-a2b7-47f0-97d5-e703b57441e0");

        public InfrastructureRelationDataMetaClass(CYVIVEXEnvironment environment)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Parameters:
            CYVIVEXClassList<MetaProperty> metaProps = new CYVIVEXClassList<MetaProperty>();
            DefineMetaProperties(metaProps);
        }

        public override MetaClass Inheritance
        {
            get { return Environment.GetSystemMetaClass(SystemObjects.RELATIONDATA); }
            set { throw new System.NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.RELATIONDATA;
            }
            set { }
        }

        public override Type GetRuntimeType()
        {
            return typeof(CYVIVEX.Kernel.RelationData);
        }

        public override Type GetSystemRuntimeType()
        {
            return typeof(CYVIVEX.Kernel.RelationData);
        }
    }

    /// <summary>
    /// Registered under INSTANCEDISPLAYDATA. It adds the ICON property and otherwise matches
    /// DisplayDataMetaClass in type and runtime type.
    /// </summary>
    public class InstanceDisplayDataMetaClass : SystemDesignMetaClass
    {
        private const string NAME = @"DISPLAYDATAINSTANCE";
        private const string NAMESPACE = @"System.Display";
        private const string DESCRIPTION = @"Instance displaydata objects";

        public static Guid UID = Guid.Parse("c53727a5-a780-47e6-ab83-d98aeb118964");

        public InstanceDisplayDataMetaClass(CYVIVEXEnvironment environment)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            SetSystemObject(SystemObjects.INSTANCEDISPLAYDATA);

            // Parameters:
            DefineMetaProperties(new List<Guid>()
            {
                MainSystemMetaProperties.PROPERTY_UID_ICON
            });
        }

        public override MetaClass Inheritance
        {
            // Resolves its parent at each read through DISPLAYDATA, the key DisplayDataMetaClass
            // registers itself with via SetSystemObject.
            get { return Environment.GetSystemMetaClass(SystemObjects.DISPLAYDATA); }
            set { throw new System.NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.VIEWDEFINITION;
            }
            set { }
        }

        public override Type GetRuntimeType()
        {
            return typeof(CYVIVEX.Display.DisplayData);
        }

        public override Type GetSystemRuntimeType()
        {
            return typeof(CYVIVEX.Display.DisplayData);
        }
    }

    /// <summary>
    /// Middle link of the replication chain: it receives a ReplicationConfigurationMetaClass and is
    /// passed on to DocumentReplicationConfigurationMetaClass.
    /// </summary>
    public class InstanceReplicationConfigurationMetaClass : SystemDesignMetaClass
    {
        private const string NAME = @"INSTANCE_REPLICATION";
        private const string NAMESPACE = @"System.Replication";
        private const string DESCRIPTION = @"Instance replication configuration objects";

        public static Guid UID = Guid.Parse("5a076f03-fc0d-4422-9324-74ae5f35a116");
        /// <summary>
        /// Returned unchanged by Inheritance. A null constructor argument leaves this class without
        /// a parent.
        /// </summary>
        private ReplicationConfigurationMetaClass _parent;

        public InstanceReplicationConfigurationMetaClass(CYVIVEXEnvironment environment, ReplicationConfigurationMetaClass mc)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // The system object key is set before the parent is stored and the single METACLASS
            // property is defined.
            SetSystemObject(SystemObjects.INSTANCE_REPLICATIONCONFIGURATION);
            _parent = mc;

            // Parameters:
            DefineMetaProperties(new List<Guid>()
            {
                MainSystemMetaProperties.PROPERTY_UID_METACLASS
            });
        }

        public override MetaClass Inheritance
        {
            get { return _parent; }
            set { throw new System.NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.BINDICT;
            }
            set { }
        }

        public override Type GetRuntimeType()
        {
            // Both runtime type methods return InstanceReplication, while the document child
            // returns DocumentReplication.
            return typeof(CYVIVEX.Kernel.Replication.InstanceReplication);
        }

        public override Type GetSystemRuntimeType()
        {
            return typeof(CYVIVEX.Kernel.Replication.InstanceReplication);
        }
    }

    /// <summary>
    /// Registered under INTERFACE_ADMIN. This key is what InterfaceExecutionMetaClass uses as the
    /// class of every execution. It inherits from ROOT and defines eight InterfacingMetaProperties.
    /// </summary>
    public class InterfaceAdminMetaClass : SystemDesignMetaClass
    {
        private const string NAME = @"INTERFACE_ADMIN";
        private const string NAMESPACE = @"System.Interface.Administration";
        private const string DESCRIPTION = @"Dispatching Interface Administration";

        public static Guid UID = Guid.Parse("c21c2d23-5586-42ba-9953-6caf441e29d0");

        public InterfaceAdminMetaClass(CYVIVEXEnvironment environment)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            SetSystemObject(SystemObjects.INTERFACE_ADMIN);

            // Parameters:
            DefineMetaProperties(new List<Guid>()
            {
                InterfacingMetaProperties.PROPERTY_UID_INTERFACE_UPDATETYPE,
                InterfacingMetaProperties.PROPERTY_UID_HANDSHAKE_MODE,
                InterfacingMetaProperties.PROPERTY_UID_ENABLE_EXTENSIVE_LOGGING,
                InterfacingMetaProperties.PROPERTY_UID_ROOT_NODES,
                InterfacingMetaProperties.PROPERTY_UID_UPDATE_INTERVAL,
                InterfacingMetaProperties.PROPERTY_UID_SERVICE_LOGIN,
                InterfacingMetaProperties.PROPERTY_UID_LAST_SCAN,
                InterfacingMetaProperties.PROPERTY_UID_CONFIG
            });
        }

        public override MetaClass Inheritance
        {
            // Parent metaclass from the ROOT key, read at each access. InheritanceUID below
            // resolves the same key to a UID only.
            get { return Environment.GetSystemMetaClass(SystemObjects.ROOT); }
            set { throw new System.NotImplementedException(); }
        }

        /// <summary>
        /// Returns the ROOT UID when the environment has one and Guid.Empty otherwise, so the
        /// nullable result always has a value, unlike InterfaceExecutionMetaClass.GetMetaClassId,
        /// which can return null.
        /// </summary>
        public override Guid? InheritanceUID()
        {
            if (Environment.TryGetSystemObjectUID(SystemObjects.ROOT, out var rootUid))
            {
                return rootUid;
            }

            // Reached only when TryGetSystemObjectUID fails for ROOT.
            return Guid.Empty;
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.INTERFACEDEFINITION;
            }
            set { }
        }
    }

    /// <summary>
    /// Relation data class with no properties of its own and no runtime type overrides, inheriting
    /// from RELATIONDATA.
    /// </summary>
    public class InterfaceAdminMetaProxyRelationDataMetaClass : SystemDesignMetaClass
    {
        private const string NAME = @"SYSREL_INTERFACE_ADMIN_METAPROXYDEFINITION";
        private const string NAMESPACE = @"System.Relation.Data";
        private const string DESCRIPTION = @"InterfaceAdmin to MetaProxy relation data";

        public static Guid UID = Guid.Parse("6059b9d9-a840-4469-a426-5e6063ac5eeb");

        public InterfaceAdminMetaProxyRelationDataMetaClass(CYVIVEXEnvironment environment)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Parameters:
            CYVIVEXClassList<MetaProperty> metaProps = new CYVIVEXClassList<MetaProperty>();
            DefineMetaProperties(metaProps);
        }

        public override MetaClass Inheritance
        {
            get { return Environment.GetSystemMetaClass(SystemObjects.RELATIONDATA); }
            set { throw new System.NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.RELATIONDATA;
            }
            set { }
        }
    }

    /// <summary>
    /// Registered under INTERFACE_ATTRIBUTE, defines no properties of its own, and inherits from
    /// the INFOCUBE system metaclass, read at each access.
    /// </summary>
    public class InterfaceAttributeMetaClass : SystemDesignMetaClass
    {
        private const string NAME = @"INTERFACE_ATTRIBUTE";
        private const string NAMESPACE = @"System.Interface";
        private const string DESCRIPTION = @"Interface attributes";

        public static Guid UID = Guid.Parse("0f080ddc-1432-4eb6-bfb0-28111e13807a");

        public InterfaceAttributeMetaClass(CYVIVEXEnvironment environment)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            SetSystemObject(SystemObjects.INTERFACE_ATTRIBUTE);

            // Parameters:
            CYVIVEXClassList<MetaProperty> metaProps = new CYVIVEXClassList<MetaProperty>();
            DefineMetaProperties(metaProps);
        }

        public override MetaClass Inheritance
        {
            get { return Environment.GetSystemMetaClass(SystemObjects.INFOCUBE); }
            set { throw new System.NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.INTERFACEATTRIBUTE;
            }
            set { }
        }
    }

    /// <summary>
    /// Registered under INTERFACE_ADMIN_ROOT. Its own parent is FINALEXECUTABLE, while its
    /// metaclass id, MetaClass and meta-meta instance all point at INTERFACE_ADMIN, so it ties an
    /// execution object to the interface administration definition.
    /// </summary>
    public class InterfaceExecutionMetaClass : SystemDesignMetaClass
    {
        private const string NAME = @"INTERFACE_ADMIN_ROOT";
        private const string NAMESPACE = @"Custom.Interface.Administration";
        private const string DESCRIPTION = @"Interface execution objects";

        public static Guid UID = Guid.Parse("c65480bb-da32-4a51-95d0-2a570ca8b8f4");

        public InterfaceExecutionMetaClass(CYVIVEXEnvironment environment)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            SetSystemObject(SystemObjects.INTERFACE_ADMIN_ROOT);

            // Parameters:
            DefineMetaProperties(new List<Guid>()
            {
                InterfacingMetaProperties.PROPERTY_UID_INTERFACE_UPDATETYPE,
                InterfacingMetaProperties.PROPERTY_UID_INTERFACE_EXECUTION_STATUS,
                InterfacingMetaProperties.PROPERTY_UID_INTERFACE_SCHEDULE_TS,
                InterfacingMetaProperties.PROPERTY_UID_INTERFACE_EXECUTION_TS,
                InterfacingMetaProperties.PROPERTY_UID_INTERFACE_EXECUTION_END_TS,
                InterfacingMetaProperties.PROPERTY_UID_ENABLE_EXTENSIVE_LOGGING,
                InterfacingMetaProperties.PROPERTY_UID_INFO_TAG
            });
        }

        public override MetaClass Inheritance
        {
            // Inheritance and MetaClass resolve different keys: the parent is FINALEXECUTABLE, the
            // class is INTERFACE_ADMIN.
            get { return Environment.GetSystemMetaClass(SystemObjects.FINALEXECUTABLE); }
            set { throw new System.NotImplementedException(); }
        }
        /// <summary>
        /// Three-step fallback: the base id when it has a value, otherwise the UID registered for
        /// INTERFACE_ADMIN, otherwise null. For example, if the base returns null and the
        /// environment knows INTERFACE_ADMIN, its UID is returned.
        /// </summary>
        protected override Guid? GetMetaClassId()
        {
            Guid? id = base.GetMetaClassId();
            if (id.HasValue)
            {
                return id.Value;
            }

            // By definition each interface execution is a InterfaceAdmin.
            if (Environment.TryGetSystemObjectUID(SystemObjects.INTERFACE_ADMIN, out Guid classUid))
            {
                // Returned only after the base id was empty.
                return classUid;
            }

            // Reached when neither the base nor the environment supplies an id.
            return null;
        }

        public override MetaClass MetaClass
        {
            get
            {
                // Always the system INTERFACE_ADMIN definition, even when a customized one exists.
                // DeliverMetaMetaClassInstance below is where a customized version is preferred.
                return Environment.GetSystemMetaClass(SystemObjects.INTERFACE_ADMIN);
            }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.INTERFACEEXECUTION;
            }
            set { }
        }

        /// <summary>
        /// Prefers a customized INTERFACE_ADMIN metaclass, falls back to the system definition, and
        /// yields null without an environment.
        /// </summary>
        protected override MetaClass DeliverMetaMetaClassInstance()
        {
            if (Environment != null)
            {
                // The boolean result is discarded and the type test below decides, so a null or
                // non-MetaClass out value falls through to the system definition.
                Environment.TryGetCustomizedSystemObject(SystemObjects.INTERFACE_ADMIN, out var customizedMetaClass);
                if (customizedMetaClass is MetaClass customizedInstance)
                {
                    return customizedInstance;
                }

                // If no customized metaclass is present at the moment, use the intentional system definition
                return Environment.GetSystemMetaClass(SystemObjects.INTERFACE_ADMIN);
            }

            // Without an environment neither lookup can run, so null is returned instead of
            // throwing.
            return null;
        }
    }

    /// <summary>
    /// Relation data class with no properties of its own and no runtime type overrides, inheriting
    /// from RELATIONDATA like InterfaceAdminMetaProxyRelationDataMetaClass.
    /// </summary>
    public class InterfaceExecutionProxyRelationDataMetaClass : SystemDesignMetaClass
    {
        private const string NAME = @"SYSREL_INTERFACE_ADMIN_ROOT_PROXYROOTOBJECT";
        private const string NAMESPACE = @"System.Relation.Data";
        private const string DESCRIPTION = @"InterfaceExecution to Proxy relation data";

        public static Guid UID = Guid.Parse("dddbd062-9bda-47d3-aac6-1b01ed77ac39");

        public InterfaceExecutionProxyRelationDataMetaClass(CYVIVEXEnvironment environment)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Parameters:
            CYVIVEXClassList<MetaProperty> metaProps = new CYVIVEXClassList<MetaProperty>();
            DefineMetaProperties(metaProps);
        }

        public override MetaClass Inheritance
        {
            // Looked up at each read, so RELATIONDATA only has to be obtainable from the
            // environment when Inheritance is queried.
            get { return Environment.GetSystemMetaClass(SystemObjects.RELATIONDATA); }
            set { throw new System.NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.RELATIONDATA;
            }
            set { }
        }
    }
}

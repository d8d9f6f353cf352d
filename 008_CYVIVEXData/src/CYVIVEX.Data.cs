/*
 * Declares system meta classes, each describing one kind of stored object: its identifying GUID,
 * its name, namespace and description, its parent meta class, its class type, the .NET types its
 * objects are built as, and the meta properties it carries. Every constructor runs the same steps
 * in the same order: InitUidAndEnvironment, then InitStrings, then optionally SetSystemObject with
 * a SystemObjects key, then DefineMetaProperties with either a list of property GUIDs or an empty
 * MetaProperty list. Parents are not stored but looked up through Environment.GetSystemMetaClass
 * on every read of Inheritance, often by a key that another class in this file registers, so
 * parent and child classes are tied together only through those shared SystemObjects keys. Every
 * Inheritance setter throws, and wherever ClassType is overridden its setter discards the value,
 * so both are fixed by the code rather than by callers.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data;

using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classes.DataObjects;

using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Display;

namespace CYVIVEX.Data
{
    namespace SystemDefinitions
    {
        #region Meta Classes

        /// <summary>
        /// Meta class for language objects: registered under META_LANGUAGE, stored with the text
        /// class type, and materialized as Language for both the runtime and the system runtime
        /// type.
        /// </summary>
        [DAFHelpText("Language objects")] // System ID = 1f2f2a06-dfc1-4e41-a195-73018e8a62fa object
        public class LanguageMetaClass : SystemDesignMetaClass
        {
            /// <summary>
            /// NAME, NAMESPACE and DESCRIPTION are handed to InitStrings in that order; DESCRIPTION
            /// repeats the DAFHelpText text above the class, so the two should be changed together.
            /// </summary>
            private const string NAME = "LANGUAGE";
            private const string NAMESPACE = "System.Main.Language";
            private const string DESCRIPTION = "Language objects";

            public LanguageMetaClass( CYVIVEXEnvironment environment )
            {
                // Runs before anything else in the constructor so that Environment is in place for
                // later steps; the static UID has already been parsed at this point, because the
                // type's static field initializers complete before the static field is first read.
                InitUidAndEnvironment( UID, environment );

                InitStrings( NAME, NAMESPACE, DESCRIPTION );

                // Passes the META_LANGUAGE key, the same kind of SystemObjects value that the
                // Inheritance getters in this file hand to Environment.GetSystemMetaClass.
                SetSystemObject( SystemObjects.META_LANGUAGE );

                // Three properties: the reference language, an order value and a date-time format;
                // the list is built fresh on each construction.
                DefineMetaProperties( new List<Guid>() { 
                    MainSystemMetaProperties.PROPERTY_UID_REFERENCELANG, 
                    MainSystemMetaProperties.PROPERTY_UID_ORDER, 
                    MainSystemMetaProperties.PROPERTY_UID_DATETIMEFORMAT } );
            }

            /// <summary>
            /// The parent is fetched from the environment on every read rather than cached, so it
            /// reflects whatever is registered under META_BASECONFIGURATIONCLASS at the time of the
            /// call.
            /// </summary>
            public override MetaClass Inheritance
            {
                get { return Environment.GetSystemMetaClass( SystemObjects.META_BASECONFIGURATIONCLASS ); }
                // The hierarchy is fixed in code; any attempt to assign a parent fails at runtime
                // with NotImplementedException.
                set { throw new NotImplementedException(); }
            }

            public override MetaClassTypes ClassType
            {
                get
                {
                    // Text type; this is the only class in this file that returns CLASSTYPE_TEXT.
                    return MetaClassTypes.CLASSTYPE_TEXT;
                }
                // Writes are accepted but discarded, so reading ClassType after a set still
                // returns the constant above.
                set
                {
                    // nothing to do here
                }
            }

            /// <summary>
            /// Both runtime-type methods return the same type here, so code that picks either one
            /// builds a Language object.
            /// </summary>
            public override Type GetRuntimeType()
            {
                return typeof( Language );
            }

            public override Type GetSystemRuntimeType()
            {
                return typeof( Language );
            }

            /// <summary>
            /// Public static and parsed once per type; Guid.Parse throws on malformed text, which
            /// would surface as a TypeInitializationException the first time the class is touched.
            /// </summary>
            public static System.Guid UID = System.Guid.Parse( "1f2f2a06-dfc1-4e41-a195-73018e8a62fa" );
        }

        /// <summary>
        /// Meta class for LDAP groups; it registers no system object key of its own and hangs under
        /// the LDAP service meta class.
        /// </summary>
        [DAFHelpText( "Group object for LDAP authentication" )] // System ID = 89a53073-abc5-4c39-885d-d8562933fc8e object
        public class LDAPGroupMetaClass : SystemDesignMetaClass
        {
            private const string NAME = "LDAPGROUP";
            private const string NAMESPACE = "System.LDAP";
            private const string DESCRIPTION = "Group object for LDAP authentication";

            public LDAPGroupMetaClass( CYVIVEXEnvironment environment )
            {
                InitUidAndEnvironment( UID, environment );

                InitStrings( NAME, NAMESPACE, DESCRIPTION );

                // An LDAP group carries a reference to its LDAP service, a group identifier and a
                // base DN.
                DefineMetaProperties( new List<Guid>() { 
                    SessionMetaProperties.PROPERTY_UID_LDAPSERVICE, 
                    SessionMetaProperties.PROPERTY_UID_GROUPIDENTIFIER, 
                    SessionMetaProperties.PROPERTY_UID_BASEDN } );
            }

            public override MetaClass Inheritance
            {
                // Looks up META_LDAP_SERVICE, the key that LDAPServiceMetaClass passes to
                // SetSystemObject, so an LDAP group's parent is the LDAP service meta class.
                get { return Environment.GetSystemMetaClass( SystemObjects.META_LDAP_SERVICE ); }
                set { throw new NotImplementedException(); }
            }

            public override MetaClassTypes ClassType
            {
                get
                {
                    // Mask type, shared by all three LDAP meta classes and by
                    // LoginEventsMetaClass.
                    return MetaClassTypes.CLASSTYPE_MASK;
                }
                set
                {
                    // nothing to do here
                }
            }

            public override Type GetRuntimeType()
            {
                return typeof( LDAPGroup );
            }

            public override Type GetSystemRuntimeType()
            {
                return typeof( LDAPGroup );
            }

            public static System.Guid UID = System.Guid.Parse( "89a53073-abc5-4c39-885d-d8562933fc8e" );
        }

        /// <summary>
        /// Meta class for logins authenticated through LDAP; it has no system object key and sits
        /// under the generic login meta class.
        /// </summary>
        [DAFHelpText( "Login Object for LDAP authentication" )] // System ID = 3341250e-d899-49ba-aa67-85a712668c2f object
        public class LDAPLoginMetaClass : SystemDesignMetaClass
        {
            private const string NAME = "LDAPLOGIN";
            private const string NAMESPACE = "System.LDAP";
            private const string DESCRIPTION = "Login Object for LDAP authentication";

            public LDAPLoginMetaClass( CYVIVEXEnvironment environment )
            {
                InitUidAndEnvironment( UID, environment );

                InitStrings( NAME, NAMESPACE, DESCRIPTION );

                // Search base, LDAP group reference and identifier; the search base GUID is the
                // same one the LDAP service class lists.
                DefineMetaProperties( new List<Guid>() { 
                    SessionMetaProperties.PROPERTY_UID_SEARCHBASE, 
                    SessionMetaProperties.PROPERTY_UID_LDAPGROUP, 
                    SessionMetaProperties.PROPERTY_UID_IDENTIFIER } );
            }

            public override MetaClass Inheritance
            {
                // Looks up META_LOGIN, the key that LoginMetaClass registers, so the LDAP login is
                // a child of the login meta class.
                get { return Environment.GetSystemMetaClass( SystemObjects.META_LOGIN ); }
                set { throw new NotImplementedException(); }
            }

            public override MetaClassTypes ClassType
            {
                get
                {
                    return MetaClassTypes.CLASSTYPE_MASK;
                }
                set
                {
                    // nothing to do here
                }
            }

            public override Type GetRuntimeType()
            {
                return typeof( LDAPLogin );
            }

            public override Type GetSystemRuntimeType()
            {
                return typeof( LDAPLogin );
            }

            public static System.Guid UID = System.Guid.Parse( "3341250e-d899-49ba-aa67-85a712668c2f" );
        }

        /// <summary>
        /// Meta class for LDAP service configuration objects, the registered parent of
        /// LDAPGroupMetaClass.
        /// </summary>
        [DAFHelpText( "Service Object for LDAP authentication" )] // System ID = 32382ef6-1930-4931-968f-89918f77db4d object
        public class LDAPServiceMetaClass : SystemDesignMetaClass
        {
            private const string NAME = "LDAPSERVICE";
            private const string NAMESPACE = "System.LDAP";
            private const string DESCRIPTION = "Service Object for LDAP authentication";

            public LDAPServiceMetaClass( CYVIVEXEnvironment environment )
            {
                InitUidAndEnvironment( UID, environment );

                InitStrings( NAME, NAMESPACE, DESCRIPTION );

                // Registered as the LDAP service system object, the parent of the LDAP groups.
                SetSystemObject( SystemObjects.META_LDAP_SERVICE );

                // Four connection settings: search base, principal, credentials and base provider
                // URL.
                DefineMetaProperties( new List<Guid>() { 
                    SessionMetaProperties.PROPERTY_UID_SEARCHBASE, 
                    SessionMetaProperties.PROPERTY_UID_PRINCIPAL, 
                    SessionMetaProperties.PROPERTY_UID_CREDENTIALS, 
                    SessionMetaProperties.PROPERTY_UID_BASEPROVIDERURL } );
            }

            public override MetaClass Inheritance
            {
                // Unlike its LDAP children, the service hangs directly under the base
                // configuration class.
                get { return Environment.GetSystemMetaClass( SystemObjects.META_BASECONFIGURATIONCLASS ); }
                set { throw new NotImplementedException(); }
            }

            public override MetaClassTypes ClassType
            {
                get
                {
                    return MetaClassTypes.CLASSTYPE_MASK;
                }
                set
                {
                    // nothing to do here
                }
            }

            public override Type GetRuntimeType()
            {
                return typeof( LDAPService );
            }

            public override Type GetSystemRuntimeType()
            {
                return typeof( LDAPService );
            }

            public static System.Guid UID = System.Guid.Parse( "32382ef6-1930-4931-968f-89918f77db4d" );
        }

        /// <summary>
        /// Meta class for live value data points, registered under META_LIVE_VALUE_DATAPOINT, with
        /// its property list supplied by an overridable method.
        /// </summary>
        [DAFHelpText( "Live value data points" )] // System ID = 84c1ddf0-a232-431c-a425-89a58c5cbc80 object
        public class LiveValueDataPointMetaClass : SystemDesignMetaClass
        {
            private const string NAME = "LIVEVALUE_DATAPOINT";
            private const string NAMESPACE = "System.Interface.LiveValue";
            private const string DESCRIPTION = "Live value data points";

            public LiveValueDataPointMetaClass( CYVIVEXEnvironment environment )
            {
                InitUidAndEnvironment( UID, environment );

                InitStrings( NAME, NAMESPACE, DESCRIPTION );

                SetSystemObject( SystemObjects.META_LIVE_VALUE_DATAPOINT );

                // GetMetaProperties is virtual and called from this constructor, so an override in
                // a subclass runs before that subclass's own constructor body and must not rely on
                // fields that body sets.
                DefineMetaProperties( GetMetaProperties() );
            }

            /// <summary>
            /// Returns a new list on each call, holding the subscribe flag and the type property;
            /// subclasses can replace or extend this list.
            /// </summary>
            protected virtual List<Guid> GetMetaProperties()
            {
                return new List<Guid>() { 
                   LiveValueMetaProperties.PROPERTY_UID_SUBSCRIBE,
                   MainSystemMetaProperties.PROPERTY_UID_TYPE };
            }

            public override MetaClass Inheritance
            {
                get { return Environment.GetSystemMetaClass( SystemObjects.META_BASECONFIGURATIONCLASS ); }
                set { throw new NotImplementedException(); }
            }

            public override MetaClassTypes ClassType
            {
                get
                {
                    // Live value class type; no runtime-type methods are overridden in this class,
                    // so those come from the base.
                    return MetaClassTypes.CLASSTYPE_LIVE_VALUE;
                }
                set
                {
                    // nothing to do here
                }
            }

            public static System.Guid UID = System.Guid.Parse( "84c1ddf0-a232-431c-a425-89a58c5cbc80" );
        }

        /// <summary>
        /// Meta class for live value meta properties; it registers META_LIVE_VALUE_METAPROPERTY and
        /// defines no properties of its own.
        /// </summary>
        [DAFHelpText( "Live value MetaProperties" )] // System ID = be5ed043-1ec5-4106-9667-28b61485cc66 object
        public class LiveValueMetaPropertyMetaClass : SystemDesignMetaClass
        {
            private const string NAME = "LIVEVALUE_METAPROPERTY";
            private const string NAMESPACE = "System.Interface.LiveValue";
            private const string DESCRIPTION = "Live value MetaProperties";

            public LiveValueMetaPropertyMetaClass( CYVIVEXEnvironment environment )
            {
                InitUidAndEnvironment( UID, environment );

                InitStrings( NAME, NAMESPACE, DESCRIPTION );

                SetSystemObject( SystemObjects.META_LIVE_VALUE_METAPROPERTY );

                // set meta properties
                // none
                CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
                // Uses the DefineMetaProperties overload that takes MetaProperty objects rather
                // than GUIDs; passing an empty list is the pattern this file uses for classes
                // without their own properties.
                DefineMetaProperties( metaProperties );
            }

            public override MetaClass Inheritance
            {
                // Looks up META_META_PROPERTY, the key MetaPropertyMetaClass registers, placing
                // this class beneath the general meta property class.
                get { return Environment.GetSystemMetaClass( SystemObjects.META_META_PROPERTY ); }
                set { throw new NotImplementedException(); }
            }

            public override MetaClassTypes ClassType
            {
                get
                {
                    // Its own class type, distinct from CLASSTYPE_META_PROPERTY used by its
                    // parent.
                    return MetaClassTypes.CLASSTYPE_LIVE_VALUE_METAPROPERTY;
                }
                set
                {
                    // nothing to do here
                }
            }

            public static System.Guid UID = System.Guid.Parse( "be5ed043-1ec5-4106-9667-28b61485cc66" );
        }

        /// <summary>
        /// Meta class for localization entries, in the same namespace as LanguageMetaClass and
        /// registered under META_LOCALIZATION.
        /// </summary>
        [DAFHelpText( "Localization objects" )] // System ID = 5ff70dda-d68f-4570-b9ad-311c1f679c4a object
        public class LocalizationMetaClass : SystemDesignMetaClass
        {
            private const string NAME = "LOCALIZATION";
            private const string NAMESPACE = "System.Main.Language";
            private const string DESCRIPTION = "Localization objects";

            public LocalizationMetaClass( CYVIVEXEnvironment environment )
            {
                InitUidAndEnvironment( UID, environment );

                InitStrings( NAME, NAMESPACE, DESCRIPTION );

                SetSystemObject( SystemObjects.META_LOCALIZATION );

                // set meta properties
                DefineMetaProperties( new List<Guid>() { 
                    MainSystemMetaProperties.PROPERTY_UID_VALUE,
                    MainSystemMetaProperties.PROPERTY_UID_LOCALIZABLEOBJECT } );
            }

            public override MetaClass Inheritance
            {
                // Parent is the base configuration class, as for LanguageMetaClass.
                get { return Environment.GetSystemMetaClass( SystemObjects.META_BASECONFIGURATIONCLASS ); }
                set { throw new NotImplementedException(); }
            }

            public override MetaClassTypes ClassType
            {
                get
                {
                    // platt Speichern
                    return MetaClassTypes.CLASSTYPE_OPTIONSET;
                }
                set
                {
                    // nothing to do here
                }
            }

            /// <summary>
            /// Localization entries are built as the generic ContentClass, unlike languages, which
            /// have their own Language type.
            /// </summary>
            public override Type GetRuntimeType()
            {
                return typeof( ContentClass );
            }

            public override Type GetSystemRuntimeType()
            {
                return typeof( ContentClass );
            }

            public static System.Guid UID = System.Guid.Parse( "5ff70dda-d68f-4570-b9ad-311c1f679c4a" );
        }

        // Location Root Class
        [DAFHelpText( "Objects with geo location" )] // System ID = 87d0afc7-58c7-4a78-809b-2354d39424d7 object
        public class LocationRootMetaClass : SystemDesignMetaClass
        {
            private const string NAME = "LOCATION_ROOT";
            private const string NAMESPACE = "System.Geo";
            private const string DESCRIPTION = "Objects with geo location";

            /// <summary>
            /// Meta class for objects with a geo location; it registers no system object key and
            /// carries only the geo property, which LoginEventsMetaClass also lists.
            /// </summary>
            public LocationRootMetaClass( CYVIVEXEnvironment environment )
            {
                InitUidAndEnvironment( UID, environment );

                InitStrings( NAME, NAMESPACE, DESCRIPTION );

                DefineMetaProperties( new List<Guid>() { 
                    ARMapsMetaProperties.PROPERTY_UID_GEO } );
            }

            public override MetaClass Inheritance
            {
                // Parent is looked up under META_MAP_ROOT.
                get { return Environment.GetSystemMetaClass( SystemObjects.META_MAP_ROOT ); }
                set { throw new NotImplementedException(); }
            }

            public override MetaClassTypes ClassType
            {
                get
                {
                    // Location root type; no runtime-type methods are overridden here.
                    return MetaClassTypes.CLASSTYPE_LOCATION_ROOT;
                }
                set
                {
                    // nothing to do here
                }
            }

            public static System.Guid UID = System.Guid.Parse( "87d0afc7-58c7-4a78-809b-2354d39424d7" );
        }

        /// <summary>
        /// Meta class for login events; it is the only class in this file whose parent is passed
        /// into the constructor rather than looked up by key.
        /// </summary>
        [DAFHelpText( "Login Events" )] // System ID = 36902ecc-eb0c-47fd-928e-1f3f069701c3 object
        public class LoginEventsMetaClass : SystemDesignMetaClass
        {
            private const string NAME = "LOGIN_EVENT";
            private const string NAMESPACE = "System.Main.Base";
            private const string DESCRIPTION = "Login Events";

            /// <summary>
            /// Holds the event meta class given to the constructor; it is never reassigned, so
            /// Inheritance returns that same instance on every read, or null if null was passed.
            /// </summary>
            private CyvivexEventMetaClass _parent;

            public LoginEventsMetaClass( CYVIVEXEnvironment environment, CyvivexEventMetaClass parent )
            {
                InitUidAndEnvironment( UID, environment );

                InitStrings( NAME, NAMESPACE, DESCRIPTION );

                // Set after InitStrings and before DefineMetaProperties; nothing in this
                // constructor reads it, but Inheritance depends on it afterwards.
                _parent = parent;

                // Nine properties drawn from four groups: login status, geo position, session data
                // (login name, domain, OS type, satellite and satellite id) and ACM context and
                // application names.
                DefineMetaProperties( new List<Guid>() { 
                    LoginEventsMetaProperties.PROPERTY_UID_STATUS, 
                    ARMapsMetaProperties.PROPERTY_UID_GEO, 
                    SessionMetaProperties.PROPERTY_UID_LOGINNAME, 
                    SessionMetaProperties.PROPERTY_UID_DOMAINNAME,
                    SessionMetaProperties.PROPERTY_UID_OSTYPE,
                    SessionMetaProperties.PROPERTY_UID_SATELLITE,
                    SessionMetaProperties.PROPERTY_UID_SATELLITE_ID,
                    ACMMetaProperties.PROPERTY_UID_CONTEXTNAME,
                    ACMMetaProperties.PROPERTY_UID_APPLICATIONNAME } );
            }

            public override MetaClass Inheritance
            {
                // Returns the stored parent directly, with no environment lookup.
                get { return _parent; }
                set { throw new NotImplementedException(); }
            }

            public override MetaClassTypes ClassType
            {
                get
                {
                    return MetaClassTypes.CLASSTYPE_MASK;
                }
                set
                {
                    // nothing to do here
                }
            }

            /// <summary>
            /// Copies LoginEvent.METACLASS_UID when this type's statics initialize; Guid is a value
            /// type, so a later change to that field would not be seen here.
            /// </summary>
            public static System.Guid UID = LoginEvent.METACLASS_UID;
        }

        /// <summary>
        /// Meta class for user logins: registered under META_LOGIN, which LDAPLoginMetaClass uses
        /// as its parent, and materialized as DomainLogin.
        /// </summary>
        [DAFHelpText( "Login objects" )] // System ID = 22f20123-1710-45b8-bc01-6a33602e9b9a object
        public class LoginMetaClass : SystemDesignMetaClass
        {
            private const string NAME = "LOGIN";
            private const string NAMESPACE = "System.Main.User";
            private const string DESCRIPTION = "Login objects";

            public LoginMetaClass( CYVIVEXEnvironment environment )
            {
                InitUidAndEnvironment( UID, environment );

                InitStrings( NAME, NAMESPACE, DESCRIPTION );

                SetSystemObject( SystemObjects.META_LOGIN );

                // Same virtual-call-from-constructor pattern as LiveValueDataPointMetaClass: an
                // override runs before the subclass constructor body.
                DefineMetaProperties( GetMetaProperties() );
            }

            /// <summary>
            /// Eight properties covering domain credential use, consumer, password and its hash,
            /// admin and sysadmin rights, domain name and login name.
            /// </summary>
            protected virtual List<Guid> GetMetaProperties()
            {
                return new List<Guid>() { 
                    SessionMetaProperties.PROPERTY_UID_USE_DOMAIN_CREDENTIALS, 
                    SessionMetaProperties.PROPERTY_UID_CONSUMER, 
                    SessionMetaProperties.PROPERTY_UID_PASSWORD, 
                    MainSystemMetaProperties.PROPERTY_UID_ADMINRIGHTS, 
                    SessionMetaProperties.PROPERTY_UID_DOMAINNAME, 
                    SessionMetaProperties.PROPERTY_UID_SYSADMINRIGHTS, 
                    SessionMetaProperties.PROPERTY_UID_LOGINNAME, 
                    SessionMetaProperties.PROPERTY_UID_PASSWORDHASH };
            }

            /// <summary>
            /// Builds a new list on every read, so callers that modify the returned list do not
            /// affect later reads.
            /// </summary>
            public override CYVIVEXClassList<MetaClass> ClassificationInterfaces
            {
                get
                {
                    CYVIVEXClassList<MetaClass> ret = new CYVIVEXClassList<MetaClass>();
                    // The single entry is fetched through the data factory by the login
                    // classification GUID on each read, not stored.
                    ret.Add( Environment.CYVIVEXDataFactory().MetaClass( Kernel.Classification.LoginClassification.GUID ) );
                    return ret;
                }
            }

            public override MetaClass Inheritance
            {
                get { return Environment.GetSystemMetaClass( SystemObjects.META_BASECONFIGURATIONCLASS ); }
                set { throw new NotImplementedException(); }
            }

            public override MetaClassTypes ClassType
            {
                get
                {
                    // Login class type, the only class here that returns CLASSTYPE_LOGIN.
                    return MetaClassTypes.CLASSTYPE_LOGIN;
                }
                set
                {
                    // nothing to do here
                }
            }

            public override Type GetRuntimeType()
            {
                return typeof( DomainLogin );
            }

            public override Type GetSystemRuntimeType()
            {
                return typeof( DomainLogin );
            }

            /// <summary>
            /// Cache for Rules; stays null until the getter first runs.
            /// </summary>
            CYVIVEXList<IRule> rules;
            public override CYVIVEXList<IRule> Rules
            {
                get
                {
                    // The first read creates the list with one LoginNameRule bound to this
                    // environment; later reads return that same list instance, so rules that
                    // callers add remain for the lifetime of this object.
                    if ( rules == null )
                    {
                        rules = new CYVIVEXList<IRule>();

                        rules.Add( new Kernel.Classes.DataObjects.Rule.LoginNameRule( this.Environment ) );
                    }
                    return rules;
                }
            }

            public static System.Guid UID = System.Guid.Parse( "22f20123-1710-45b8-bc01-6a33602e9b9a" );
        }

        // Meta Class Display Data Root MetaClass
        [DAFHelpText( "Meta class displaydata objects" )] // System ID = a365027d-73d1-4c5a-961c-e880dfdc1301 object
        public class MetaClassDisplayDataMetaClass : SystemDesignMetaClass
        {
            private const string NAME = "DISPLAYDATAMETACLASS";
            private const string NAMESPACE = "System.Display";
            private const string DESCRIPTION = "Meta class displaydata objects";

            /// <summary>
            /// Meta class for display data attached to meta classes; it registers
            /// META_META_CLASS_DISPLAYDATA, carries icon and code, and sits under the general
            /// display data class.
            /// </summary>
            public MetaClassDisplayDataMetaClass( CYVIVEXEnvironment environment )
            {
                InitUidAndEnvironment( UID, environment );

                InitStrings( NAME, NAMESPACE, DESCRIPTION );

                
                SetSystemObject( SystemObjects.META_META_CLASS_DISPLAYDATA );

                // set meta properties
                DefineMetaProperties( new List<Guid>() { 
                     MainSystemMetaProperties.PROPERTY_UID_ICON,
                     MainSystemMetaProperties.PROPERTY_UID_CODE} );
            }

            public override MetaClass Inheritance
            {
                // Parent is looked up under META_DISPLAYDATA.
                get { return Environment.GetSystemMetaClass( SystemObjects.META_DISPLAYDATA ); }
                set { throw new NotImplementedException(); }
            }

            public override MetaClassTypes ClassType
            {
                get
                {
                    // Its own class type, CLASSTYPE_META_CLASS_DISPLAYDATA.
                    return MetaClassTypes.CLASSTYPE_META_CLASS_DISPLAYDATA;
                }
                set
                {
                    // nothing to do here
                }
            }

            public override Type GetRuntimeType()
            {
                // The fully qualified name is used because DisplayDataMetaClass lives in
                // CYVIVEX.Display and must not be confused with similar names in this namespace.
                return typeof( CYVIVEX.Display.DisplayDataMetaClass );
            }

            /// <summary>
            /// Same type as GetRuntimeType, so both paths build a
            /// CYVIVEX.Display.DisplayDataMetaClass.
            /// </summary>
            public override Type GetSystemRuntimeType()
            {
                return typeof( CYVIVEX.Display.DisplayDataMetaClass );
            }

            public static System.Guid UID = System.Guid.Parse( "a365027d-73d1-4c5a-961c-e880dfdc1301" );
        }

        // Meta Class Root MetaClass
        [DAFHelpText( "MetaClass for MetaClasses" )] // System ID = 95634a8d-4ded-4b93-87ea-878183658f9c object
        public class MetaClassMetaClass : SystemDesignMetaClass
        {
            private const string NAME = "METACLASS";
            private const string NAMESPACE = "System.Main.Base";
            private const string DESCRIPTION = "MetaClass for MetaClasses";

            /// <summary>
            /// Meta class that describes meta classes themselves, registered under META_META_CLASS.
            /// </summary>
            public MetaClassMetaClass( CYVIVEXEnvironment environment )
            {
                InitUidAndEnvironment( UID, environment );

                InitStrings( NAME, NAMESPACE, DESCRIPTION );
                                
                SetSystemObject( SystemObjects.META_META_CLASS );

                // set meta properties
                DefineMetaProperties( new List<Guid>() { 
                    MetaClassMetaProperties.PROPERTY_UID_INHERITANCE,
                    MetaClassMetaProperties.PROPERTY_UID_CLASSTYPE,
                    MetaClassMetaProperties.PROPERTY_UID_ORDERID,
                    MetaClassMetaProperties.PROPERTY_UID_DISPLAYOBJECT,
                    MetaClassMetaProperties.PROPERTY_UID_METADISPLAYOBJECT,
                    MetaClassMetaProperties.PROPERTY_UID_PRELOAD,
                    MetaClassMetaProperties.PROPERTY_UID_MODULE,
                    MetaClassMetaProperties.PROPERTY_UID_CUSTOM_INHERIT } );
            }

            public override MetaClass Inheritance
            {
                // Parent is the base configuration class.
                get { return Environment.GetSystemMetaClass( SystemObjects.META_BASECONFIGURATIONCLASS ); }
                set { throw new NotImplementedException(); }
            }

            public override MetaClassTypes ClassType
            {
                get
                {
                    return MetaClassTypes.CLASSTYPE_META_CLASS;
                }
                set
                {
                    // nothing to do here
                }
            }

            /// <summary>
            /// This class reports no meta class of its own; callers reading MetaClass on it get
            /// null and must handle that.
            /// </summary>
            public override MetaClass MetaClass => null;

            public override Guid ClassID =>
                //eine leere GUID für die DB, somit wird der Datensatz mit NULL verbunden
                Guid.Empty;

            /// <summary>
            /// Objects of this class are built as MetaClass, the same type that every Inheritance
            /// property in this file returns.
            /// </summary>
            public override Type GetRuntimeType()
            {
                return typeof( MetaClass );
            }

            public override Type GetSystemRuntimeType()
            {
                return typeof( MetaClass );
            }

            public static System.Guid UID = System.Guid.Parse( "95634a8d-4ded-4b93-87ea-878183658f9c" );
        }

        /// <summary>
        /// Meta class for the data stored on a meta class to meta property relation; it registers
        /// no system object key.
        /// </summary>
        [DAFHelpText( "MetaClass to MetaProperty relation data" )] // System ID = 416ebf61-8f9f-4d79-8fda-827c10176f26 object
        public class MetaClassMetaPropertyRelationDataMetaClass : SystemDesignMetaClass
        {
            private const string NAME = "SYSREL_METAPROPERTY";
            private const string NAMESPACE = "System.Relation.Data";
            private const string DESCRIPTION = "MetaClass to MetaProperty relation data";

            public MetaClassMetaPropertyRelationDataMetaClass( CYVIVEXEnvironment environment )
            {
                InitUidAndEnvironment( UID, environment );

                InitStrings( NAME, NAMESPACE, DESCRIPTION );

                // Eight values per relation; six of these GUIDs (order, category, value
                // validation, initial value, default value, index type) also appear in
                // MetaPropertyMetaClass's own list, the other two being changelog activation and
                // description.
                DefineMetaProperties( new List<Guid>() {
                    MetaPropertyMetaProperties.PROPERTY_UID_ORDER,
                    MetaPropertyMetaProperties.PROPERTY_UID_CHANGELOG_ACTIVE,
                    MetaPropertyMetaProperties.PROPERTY_UID_PROPERTY_CATEGORY,
                    MetaPropertyMetaProperties.PROPERTY_UID_VALUEVALIDATION,
                    MainSystemMetaProperties.PROPERTY_UID_DESCR,
                    MetaPropertyMetaProperties.PROPERTY_UID_INITIALVALUE,
                    MetaPropertyMetaProperties.PROPERTY_UID_DEFAULTVALUE,
                    MetaPropertyMetaProperties.PROPERTY_UID_INDEXTYPE
                } );
            }

            public override MetaClass Inheritance
            {
                // Parent key META_METACLASS_PROPERTY_RELATION_DATA; the rule, workflow and
                // classification relation classes below look up the same key.
                get { return Environment.GetSystemMetaClass( SystemObjects.META_METACLASS_PROPERTY_RELATION_DATA ); }
                set { throw new NotImplementedException(); }
            }

            public override MetaClassTypes ClassType
            {
                get
                {
                    // Relation data type, shared by all four relation classes here, all of which
                    // are built as RelationData.
                    return MetaClassTypes.CLASSTYPE_RELATION_DATA;
                }
                set
                {
                    // nothing to do here
                }
            }

            public override Type GetRuntimeType()
            {
                return typeof( RelationData );
            }

            public override Type GetSystemRuntimeType()
            {
                return typeof( RelationData );
            }

            public static System.Guid UID = System.Guid.Parse( "416ebf61-8f9f-4d79-8fda-827c10176f26" );
        }

        // Meta Class Rule Meta
        [DAFHelpText( "MetaClass to rule relation data" )] // System ID = 3233a912-ea30-4db3-8215-f20fcc141025 object
        public class MetaClassRuleRelationDataMetaClass : SystemDesignMetaClass
        {
            private const string NAME = "SYSREL_METARULE";
            private const string NAMESPACE = "System.Relation.Data";
            private const string DESCRIPTION = "MetaClass to rule relation data";

            /// <summary>
            /// Meta class for meta class to rule relation data; it defines no properties and shares
            /// parent, class type and runtime type with the property relation class.
            /// </summary>
            public MetaClassRuleRelationDataMetaClass( CYVIVEXEnvironment environment )
            {
                InitUidAndEnvironment( UID, environment );

                InitStrings( NAME, NAMESPACE, DESCRIPTION );

                // set default meta properties
                CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
                // The empty MetaProperty list means relations of this kind carry no values of
                // their own.
                DefineMetaProperties( metaProperties );
            }

            public override MetaClass Inheritance
            {
                get { return Environment.GetSystemMetaClass( SystemObjects.META_METACLASS_PROPERTY_RELATION_DATA ); }
                set { throw new NotImplementedException(); }
            }

            public override MetaClassTypes ClassType
            {
                get
                {
                    return MetaClassTypes.CLASSTYPE_RELATION_DATA;
                }
                set
                {
                    // nothing to do here
                }
            }

            public override Type GetRuntimeType()
            {
                return typeof( RelationData );
            }

            public override Type GetSystemRuntimeType()
            {
                return typeof( RelationData );
            }

            public static System.Guid UID = System.Guid.Parse( "3233a912-ea30-4db3-8215-f20fcc141025" );
        }

        /// <summary>
        /// Meta class for meta class scopes, registered under META_META_CLASS_SCOPE and built as
        /// MetaClassScope.
        /// </summary>
        [DAFHelpText( "MetaClass scope objects" )] // System ID = b1198627-91ca-4148-a84d-9bf1bee1688a object
        public class MetaClassScopeMetaClass : SystemDesignMetaClass
        {
            private const string NAME = "METACLASSSCOPE";
            private const string NAMESPACE = "System.ACM.Scopes";
            private const string DESCRIPTION = "MetaClass scope objects";

            public MetaClassScopeMetaClass(CYVIVEXEnvironment environment)
            {
                InitUidAndEnvironment(UID, environment);

                InitStrings(NAME, NAMESPACE, DESCRIPTION);

                SetSystemObject(SystemObjects.META_META_CLASS_SCOPE);

                // A scope names the meta class it covers and a read-only flag.
                DefineMetaProperties(new List<Guid>()
                {
                    MainSystemMetaProperties.PROPERTY_UID_METACLASS,
                    ACMMetaProperties.PROPERTY_UID_READONLY
                });
            }

            public override MetaClass Inheritance
            {
                // Parent is looked up under META_ACM_TENANT.
                get { return Environment.GetSystemMetaClass(SystemObjects.META_ACM_TENANT); }
                set { throw new NotImplementedException(); }
            }

            public override MetaClassTypes ClassType
            {
                get
                {
                    // Scope class type, the only class in this file that returns CLASSTYPE_SCOPE.
                    return MetaClassTypes.CLASSTYPE_SCOPE;
                }
                set
                {
                    // nothing to do here
                }
            }

            public override Type GetRuntimeType()
            {
                return typeof(MetaClassScope);
            }

            public override Type GetSystemRuntimeType()
            {
                return typeof(MetaClassScope);
            }

            public static System.Guid UID = System.Guid.Parse( "b1198627-91ca-4148-a84d-9bf1bee1688a" );
        }

        [DAFHelpText( "MetaClass to workflow relation data" )] // System ID = d0d17305-67de-4cb9-90f4-f4f92909020c object
        public class MetaClassWorkflowRelationDataMetaClass : SystemDesignMetaClass
        {
            private const string NAME = "SYSREL_METAWORKFLOW";
            private const string NAMESPACE = "System.Relation.Data";
            private const string DESCRIPTION = "MetaClass to workflow relation data";

            /// <summary>
            /// Meta class for meta class to workflow relation data; like the rule relation class it
            /// defines no properties and inherits from the property relation data key.
            /// </summary>
            public MetaClassWorkflowRelationDataMetaClass( CYVIVEXEnvironment environment )
            {
                InitUidAndEnvironment( UID, environment );

                InitStrings( NAME, NAMESPACE, DESCRIPTION );

                // set default meta properties
                CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
                DefineMetaProperties( metaProperties );
            }

            public override MetaClass Inheritance
            {
                get { return Environment.GetSystemMetaClass( SystemObjects.META_METACLASS_PROPERTY_RELATION_DATA ); }
                set { throw new NotImplementedException(); }
            }

            public override MetaClassTypes ClassType
            {
                get
                {
                    return MetaClassTypes.CLASSTYPE_RELATION_DATA;
                }
                set
                {
                    // nothing to do here
                }
            }

            public override Type GetRuntimeType()
            {
                return typeof( RelationData );
            }

            public override Type GetSystemRuntimeType()
            {
                return typeof( RelationData );
            }

            public static System.Guid UID = System.Guid.Parse( "d0d17305-67de-4cb9-90f4-f4f92909020c" );
        }

        /// <summary>
        /// Relation data between meta properties and classifications; it shares the relation data
        /// parent and class type but is placed in System.Main.Base rather than
        /// System.Relation.Data.
        /// </summary>
        [DAFHelpText( "MetaProperty <-> Classification" )] // System ID = 8bf1a284-f9ab-4083-a31f-8bd084cf035d object
        public class MetaPropertyClassificationRelationDataMetaClass : SystemDesignMetaClass
        {
            private const string NAME = "SYSREL_PROPERTY_CLASSIFICATION";
            private const string NAMESPACE = "System.Main.Base";
            private const string DESCRIPTION = "MetaProperty <-> Classification";

            public MetaPropertyClassificationRelationDataMetaClass( CYVIVEXEnvironment environment )
            {
                InitUidAndEnvironment( UID, environment );

                InitStrings( NAME, NAMESPACE, DESCRIPTION );

                // set default meta properties
                CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
                // No properties of its own, so the relation carries no values here.
                DefineMetaProperties( metaProperties );
            }

            public override MetaClass Inheritance
            {
                get { return Environment.GetSystemMetaClass( SystemObjects.META_METACLASS_PROPERTY_RELATION_DATA ); }
                set { throw new NotImplementedException(); }
            }

            public override MetaClassTypes ClassType
            {
                get
                {
                    return MetaClassTypes.CLASSTYPE_RELATION_DATA;
                }
                set
                {
                    // nothing to do here
                }
            }

            public override Type GetRuntimeType()
            {
                return typeof( RelationData );
            }

            public override Type GetSystemRuntimeType()
            {
                return typeof( RelationData );
            }

            public static System.Guid UID = System.Guid.Parse( "8bf1a284-f9ab-4083-a31f-8bd084cf035d" );
        }

        /// <summary>
        /// Meta class for meta properties, registered under META_META_PROPERTY, which
        /// LiveValueMetaPropertyMetaClass uses as its parent.
        /// </summary>
        [DAFHelpText( "MetaProperties" )] // System ID = 5994a4e7-d752-40e8-8b33-f142d33bcdb3 object
        public class MetaPropertyMetaClass : SystemDesignMetaClass
        {
            private const string NAME = "METAPROPERTY";
            private const string NAMESPACE = "System.Main.Base";
            private const string DESCRIPTION = "MetaProperties";

            public MetaPropertyMetaClass( CYVIVEXEnvironment environment )
            {
                InitUidAndEnvironment( UID, environment );

                InitStrings( NAME, NAMESPACE, DESCRIPTION );

                // Registering this key is what LiveValueMetaPropertyMetaClass's Inheritance lookup
                // resolves against.
                SetSystemObject( SystemObjects.META_META_PROPERTY );

                // set meta properties
                DefineMetaProperties( new List<Guid>() { 
                    MetaPropertyMetaProperties.PROPERTY_UID_TYPE,
                    MetaPropertyMetaProperties.PROPERTY_UID_REFERENCE,
                    MetaPropertyMetaProperties.PROPERTY_UID_VALUEVALIDATION,
                    MetaPropertyMetaProperties.PROPERTY_UID_BYTESTREAMTYPE,
                    MetaPropertyMetaProperties.PROPERTY_UID_INDEXTYPE,
                    MetaPropertyMetaProperties.PROPERTY_UID_PROPERTY_CATEGORY,
                    MetaPropertyMetaProperties.PROPERTY_UID_INITIALVALUE,
                    MetaPropertyMetaProperties.PROPERTY_UID_DEFAULTVALUE,
                    MetaPropertyMetaProperties.PROPERTY_UID_FORMAT,
                    MetaPropertyMetaProperties.PROPERTY_UID_METAATTRIBUTE,
                    MetaPropertyMetaProperties.PROPERTY_UID_SERIALIZE,
                    MetaPropertyMetaProperties.PROPERTY_UID_UNITITEM,
                    MetaPropertyMetaProperties.PROPERTY_UID_SELECTIVELIST,
                    MetaPropertyMetaProperties.PROPERTY_UID_INDEXCOUNT,
                    MetaPropertyMetaProperties.PROPERTY_UID_INDEXKEYS,
                    MetaPropertyMetaProperties.PROPERTY_UID_MULTILANGUAGE,
                    MetaPropertyMetaProperties.PROPERTY_UID_STRLEN,
                    MetaPropertyMetaProperties.PROPERTY_UID_ORDER
                } );
            }

            public override MetaClass Inheritance
            {
                // Looks up META_META_PROPERTY_ROOT, the key MetaPropertyRootMetaClass registers,
                // forming the chain root, then meta property, then live value meta property.
                get { return Environment.GetSystemMetaClass( SystemObjects.META_META_PROPERTY_ROOT ); }
                set { throw new NotImplementedException(); }
            }

            public override MetaClassTypes ClassType
            {
                get
                {
                    return MetaClassTypes.CLASSTYPE_META_PROPERTY;
                }
                set
                {
                    // nothing to do here
                }
            }

            /// <summary>
            /// Meta properties are built as CustomMetaProperty for both runtime-type methods.
            /// </summary>
            public override Type GetRuntimeType()
            {
                return typeof( CustomMetaProperty );
            }

            public override Type GetSystemRuntimeType()
            {
                return typeof( CustomMetaProperty );
            }

            public static System.Guid UID = System.Guid.Parse( "5994a4e7-d752-40e8-8b33-f142d33bcdb3" );
        }

        [DAFHelpText( "MetaProperty Root MetaClass" )] // System ID = 38879d59-c1fb-4312-9f0b-584ef013abcc object
        public class MetaPropertyRootMetaClass : SystemDesignMetaClass
        {
            private const string NAME = "METAPROPERTYROOT";
            private const string NAMESPACE = "System.Main.Base";
            private const string DESCRIPTION = "MetaProperty Root MetaClass";

            /// <summary>
            /// Root of the meta property chain: it registers META_META_PROPERTY_ROOT, defines no
            /// properties and overrides only Inheritance, so ClassType and the runtime types come
            /// from the base class.
            /// </summary>
            public MetaPropertyRootMetaClass( CYVIVEXEnvironment environment )
            {
                InitUidAndEnvironment( UID, environment );

                InitStrings( NAME, NAMESPACE, DESCRIPTION );

                SetSystemObject( SystemObjects.META_META_PROPERTY_ROOT );

                // set default meta properties
                CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
                DefineMetaProperties( metaProperties );
            }

            public override MetaClass Inheritance
            {
                // The root itself hangs under the base configuration class.
                get { return Environment.GetSystemMetaClass( SystemObjects.META_BASECONFIGURATIONCLASS ); }
                set { throw new NotImplementedException(); }
            }

            public static System.Guid UID = System.Guid.Parse( "38879d59-c1fb-4312-9f0b-584ef013abcc" );
        }

        #endregion Meta Classes
    }
}

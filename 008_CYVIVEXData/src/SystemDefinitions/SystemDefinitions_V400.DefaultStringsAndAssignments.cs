/*
 * Fills a CYVIVEXEnvironment with two kinds of defaults. AddDefaultSystemStrings maps each
 * SystemStrings key to the text stored for it. AddDefaultSystemObjectAssignments binds each
 * ReferenceSystemIndex slot to a fixed UID, together with the UID of that object's metaclass. Both
 * methods only write into the environment passed to them and keep no state of their own, so
 * neither depends on the other having run first. Both are protected virtual, so a subclass can
 * replace either list or extend it by overriding the method and calling the base method.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions {
    internal partial class SystemDefinitions_V400 : SystemDefinitionsBase {

        /// <summary>
        /// Registers each default system string by calling environment.AddSystemString once per
        /// entry, in the order listed, with a SystemStrings key first and the stored text second.
        /// For most keys the stored text matches the key's own name, for example SystemStrings.NAME
        /// maps to "NAME", but several entries below differ. An override that keeps these defaults
        /// must call base.AddDefaultSystemStrings, and anything it registers after that call comes
        /// later than all of these entries.
        /// </summary>
        protected virtual void AddDefaultSystemStrings(CYVIVEXEnvironment environment) {
            environment.AddSystemString(SystemStrings.NAME, "NAME");
            environment.AddSystemString(SystemStrings.NAMESPACE, "NAMESPACE");
            // DESCRIPTION is stored as the shortened text "DESCR", one of the entries where the
            // key name and the stored text are not the same.
            environment.AddSystemString(SystemStrings.DESCRIPTION, "DESCR");
            // DELSTATUS is the first call that passes a third argument, true. The two-argument
            // calls compile only because AddSystemString has an overload or a default value for
            // that parameter. In this method the flag is passed just for DELSTATUS, VERSION,
            // CREATINGTIMESTAMP, UPDATINGTIMESTAMP, CREATE_SESSION, UPDATE_SESSION and
            // METADISPLAYOBJECT.
            environment.AddSystemString(SystemStrings.DELSTATUS, "DELSTATUS", true);

            // VERSION carries the same true flag as DELSTATUS, while TENANT on the next line is
            // registered without it.
            environment.AddSystemString(SystemStrings.VERSION, "VERSION", true);
            environment.AddSystemString(SystemStrings.TENANT, "TENANT");

            // The timestamp keys are stored in abbreviated form, CREATINGTIMESTAMP as "CTS" and
            // UPDATINGTIMESTAMP as "UTS", and both are passed the true flag.
            environment.AddSystemString(SystemStrings.CREATINGTIMESTAMP, "CTS", true);
            environment.AddSystemString(SystemStrings.UPDATINGTIMESTAMP, "UTS", true);

            // The session keys lose the underscore of their key names: CREATE_SESSION is stored as
            // "CREATESESSION" and UPDATE_SESSION as "UPDATESESSION". Both are flagged true, like
            // the timestamps above.
            environment.AddSystemString(SystemStrings.CREATE_SESSION, "CREATESESSION", true);
            environment.AddSystemString(SystemStrings.UPDATE_SESSION, "UPDATESESSION", true);

            environment.AddSystemString(SystemStrings.INHERIT, "INHERIT");
            // This is the reverse of the session keys: CUSTOMINHERIT has no underscore in its key
            // name but is stored as "CUSTOM_INHERIT".
            environment.AddSystemString(SystemStrings.CUSTOMINHERIT, "CUSTOM_INHERIT");
            
            environment.AddSystemString(SystemStrings.CLASSTYPE, "CLASSTYPE");
            environment.AddSystemString(SystemStrings.ORDERID, "ORDERID");
            environment.AddSystemString(SystemStrings.MODULE, "MODULE");
            environment.AddSystemString(SystemStrings.TYPE, "TYPE");
            environment.AddSystemString(SystemStrings.VALUEVALIDATION, "VALUEVALIDATION");
            environment.AddSystemString(SystemStrings.MIN_VALUE, "MIN_VALUE");
            environment.AddSystemString(SystemStrings.MIN_WARNING, "MIN_WARNING");
            environment.AddSystemString(SystemStrings.MAX_WARNING, "MAX_WARNING");
            environment.AddSystemString(SystemStrings.MAX_VALUE, "MAX_VALUE");
            environment.AddSystemString(SystemStrings.BYTESTREAMTYPE, "BYTESTREAMTYPE");
            environment.AddSystemString(SystemStrings.INDEXTYPE, "INDEXTYPE");
            environment.AddSystemString(SystemStrings.CATEGORY, "CATEGORY");
            environment.AddSystemString(SystemStrings.INITIALVALUE, "INITIALVALUE");
            environment.AddSystemString(SystemStrings.DEFAULTVALUE, "DEFAULTVALUE");
            environment.AddSystemString(SystemStrings.FORMAT, "FORMAT");
            environment.AddSystemString(SystemStrings.METAATTRIBUTE, "METAATTRIBUTE");
            environment.AddSystemString(SystemStrings.SERIALIZE, "SERIALIZE");
            environment.AddSystemString(SystemStrings.UNITITEM, "UNITITEM");
            environment.AddSystemString(SystemStrings.SELECTIVELIST, "SELECTIVELIST");

            environment.AddSystemString(SystemStrings.INDEXCOUNT, "INDEXCOUNT");
            environment.AddSystemString(SystemStrings.INDEXKEYS, "INDEXKEYS");

            // REFERENCED_METACLASS is stored as the shorter "REFERENCE", so its text does not
            // match its key name.
            environment.AddSystemString(SystemStrings.REFERENCED_METACLASS, "REFERENCE");
            environment.AddSystemString(SystemStrings.MULTILANGUAGE, "MULTILANGUAGE");

            environment.AddSystemString(SystemStrings.STRLEN, "STRLEN");
            environment.AddSystemString(SystemStrings.ORDER, "ORDER");

            // SYS_MNTC keeps its underscore and is stored exactly as the key name reads, like most
            // entries here.
            environment.AddSystemString(SystemStrings.SYS_MNTC, "SYS_MNTC");

            environment.AddSystemString(SystemStrings.LK_METAPROPERTY, "LK_METAPROPERTY");

            environment.AddSystemString(SystemStrings.FILTEROBJECT, "FILTEROBJECT");
            environment.AddSystemString(SystemStrings.FILTERVALUE, "FILTERVALUE");
            environment.AddSystemString(SystemStrings.ISNULL, "ISNULL");
            environment.AddSystemString(SystemStrings.LIKECOMPARISON, "LIKECOMPARISON");
            environment.AddSystemString(SystemStrings.INDEX, "INDEX");
            environment.AddSystemString(SystemStrings.LOGICALAND, "LOGICALAND");
            environment.AddSystemString(SystemStrings.OPERATOR, "OPERATOR");

            environment.AddSystemString(SystemStrings.TARGETTYPE, "TARGETTYPE");
            environment.AddSystemString(SystemStrings.IMPORT_TARGET, "IMPORT_TARGET");
            environment.AddSystemString(SystemStrings.TARGETTYPELEFT, "TARGETTYPELEFT");
            environment.AddSystemString(SystemStrings.TARGETTYPERIGHT, "TARGETTYPERIGHT");
            environment.AddSystemString(SystemStrings.RELATIONDATA, "RELATIONDATA");
            environment.AddSystemString(SystemStrings.RELATIONDATAMETACLASS, "RELATIONDATAMETACLASS");
            environment.AddSystemString(SystemStrings.LEFTUID, "LEFTUID");
            environment.AddSystemString(SystemStrings.RIGHTUID, "RIGHTUID");
            environment.AddSystemString(SystemStrings.ORDER, "ORDER");

            environment.AddSystemString(SystemStrings.CHANGELOG_ACTIVE, "CHANGELOG_ACTIVE");
            environment.AddSystemString(SystemStrings.CATEGORY, "CATEGORY");
            environment.AddSystemString(SystemStrings.VALUEVALIDATION, "VALUEVALIDATION");
            environment.AddSystemString(SystemStrings.INITIALVALUE, "INITIALVALUE");
            environment.AddSystemString(SystemStrings.DEFAULTVALUE, "DEFAULTVALUE");
            environment.AddSystemString(SystemStrings.INDEXTYPE, "INDEXTYPE");

            environment.AddSystemString(SystemStrings.LOGIN, "LOGIN");
            environment.AddSystemString(SystemStrings.LOGINTS, "LOGINTS");
            environment.AddSystemString(SystemStrings.LOGOUTTS, "LOGOUTTS");
            environment.AddSystemString(SystemStrings.USE_DOMAIN_CREDENTIALS, "USE_DOMAIN_CREDENTIALS");

            environment.AddSystemString(SystemStrings.CONSUMER, "CONSUMER");
            environment.AddSystemString(SystemStrings.PASSWORD, "PASSWORD");
            environment.AddSystemString(SystemStrings.ADMINRIGHTS, "ADMINRIGHTS");
            environment.AddSystemString(SystemStrings.DOMAINNAME, "DOMAINNAME");
            environment.AddSystemString(SystemStrings.LOGINNAME, "LOGINNAME");

            environment.AddSystemString(SystemStrings.PASSWORDHASH, "PASSWORDHASH");

            environment.AddSystemString(SystemStrings.LK_SUPERGROUP, "LK_SUPERGROUP");

            environment.AddSystemString(SystemStrings.VALIDATIONUSER, "VALIDATIONUSER");
            environment.AddSystemString(SystemStrings.VTS, "VTS");

            environment.AddSystemString(SystemStrings.KEY, "KEY");
            environment.AddSystemString(SystemStrings.OWNER, "OWNER");

            environment.AddSystemString(SystemStrings.SYMBOL, "SYMBOL");
            environment.AddSystemString(SystemStrings.BASEUNIT, "BASEUNIT");
            environment.AddSystemString(SystemStrings.SIOFFSET, "SIOFFSET");
            environment.AddSystemString(SystemStrings.SYMBOL, "SYMBOL");
            environment.AddSystemString(SystemStrings.SIFACTOR, "SIFACTOR");
            environment.AddSystemString(SystemStrings.SIBASE, "SIBASE");
            environment.AddSystemString(SystemStrings.TYPE, "TYPE");
            environment.AddSystemString(SystemStrings.VALUE, "VALUE");
            environment.AddSystemString(SystemStrings.ORDER, "ORDER");

            environment.AddSystemString(SystemStrings.REFERENCELANG, "REFERENCELANG");
            environment.AddSystemString(SystemStrings.DATETIMEFORMAT, "DATETIMEFORMAT");

            environment.AddSystemString(SystemStrings.ICON, "ICON");

            environment.AddSystemString(SystemStrings.CODE, "CODE");
            environment.AddSystemString(SystemStrings.DISPLAYOBJECT, "DISPLAYOBJECT");
            // METADISPLAYOBJECT is the only key after the session keys that is passed the true
            // flag. DISPLAYOBJECT, on the line above, is registered without it.
            environment.AddSystemString(SystemStrings.METADISPLAYOBJECT, "METADISPLAYOBJECT", true);
            environment.AddSystemString(SystemStrings.ISMETARULE, "ISMETARULE");
            environment.AddSystemString(SystemStrings.ISSYSTEMRULE, "ISSYSTEMRULE");
            environment.AddSystemString(SystemStrings.PROPERTYNAME, "PROPERTYNAME");
            environment.AddSystemString(SystemStrings.OPERATOR, "OPERATOR");
            environment.AddSystemString(SystemStrings.CONDITION, "CONDITION");
            environment.AddSystemString(SystemStrings.SOURCECODE, "SOURCECODE");
            environment.AddSystemString(SystemStrings.VERSIONMAJOR, "VERSIONMAJOR");
            environment.AddSystemString(SystemStrings.VERSIONMINOR, "VERSIONMINOR");
            environment.AddSystemString(SystemStrings.VERSIONREVISION, "VERSIONREVISION");
            environment.AddSystemString(SystemStrings.ASSEMBLYFILE, "ASSEMBLYFILE");
            environment.AddSystemString(SystemStrings.ASSEMBLYUIFILE, "ASSEMBLYUIFILE");
            environment.AddSystemString(SystemStrings.COMMENT, "COMMENT");
            environment.AddSystemString(SystemStrings.ORIGIN, "ORIGIN");
            environment.AddSystemString(SystemStrings.RELEASED, "RELEASED");
            environment.AddSystemString(SystemStrings.KERNEL_VERSION, "KERNEL_VERSION");
            environment.AddSystemString(SystemStrings.RUNONINSTANCE, "RUNONINSTANCE");
            environment.AddSystemString(SystemStrings.RUNONMETACLASS, "RUNONMETACLASS");
            environment.AddSystemString(SystemStrings.XAML, "XAML");
            environment.AddSystemString(SystemStrings.CATEGORY, "CATEGORY");
            environment.AddSystemString(SystemStrings.RESTRICTION, "RESTRICTION");
            environment.AddSystemString(SystemStrings.ENABLED, "ENABLED");
            environment.AddSystemString(SystemStrings.RELATION, "RELATION");
            environment.AddSystemString(SystemStrings.METACLASS, "METACLASS");
            environment.AddSystemString(SystemStrings.REPLICATION, "REPLICATION");
            environment.AddSystemString(SystemStrings.VIEW, "VIEW");
            environment.AddSystemString(SystemStrings.DATETIMEFORMAT, "DATETIMEFORMAT");
            environment.AddSystemString(SystemStrings.CREATIONENABLED, "CREATIONENABLED");
            environment.AddSystemString(SystemStrings.METADEFINITION, "METADEFINITION");
            environment.AddSystemString(SystemStrings.XML_USERGROUPS, "XML_USERGROUPS");
            environment.AddSystemString(SystemStrings.PERSISTENTMETADEFS, "PERSISTENTMETADEFS");
            environment.AddSystemString(SystemStrings.METACLASS, "METACLASS");
            environment.AddSystemString(SystemStrings.READONLY, "READONLY");
            environment.AddSystemString(SystemStrings.QUERY, "QUERY");

            environment.AddSystemString(SystemStrings.DEFMETACLASS, "DEFMETACLASS");
            environment.AddSystemString(SystemStrings.REVERSE, "REVERSE");
            environment.AddSystemString(SystemStrings.REVERSEREFTYPE, "REVERSEREFTYPE");
            environment.AddSystemString(SystemStrings.LOCKSTATUS, "LOCKSTATUS");

            environment.AddSystemString(SystemStrings.PRIORITY, "PRIORITY");
            environment.AddSystemString(SystemStrings.ACMVISIBILITY, "ACMVISIBILITY");

            environment.AddSystemString(SystemStrings.SATELLITE, "SATELLITE");
            environment.AddSystemString(SystemStrings.DELETE_CONFIG, "DELETE_CONFIG");
            environment.AddSystemString(SystemStrings.EXTERNAL_KEY, "EXTERNAL_KEY");
            environment.AddSystemString(SystemStrings.EXTERNAL_PK, "EXTERNAL_PK");

            // These four keys are stored exactly as their key names read, underscores included,
            // with no flag.
            environment.AddSystemString(SystemStrings.IMP_SYSMP_UID, "IMP_SYSMP_UID");
            environment.AddSystemString(SystemStrings.IMP_REF_SYSMP_UID, "IMP_REF_SYSMP_UID");
            environment.AddSystemString(SystemStrings.EXP_SYSMP_UID, "EXP_SYSMP_UID");
            environment.AddSystemString(SystemStrings.EXP_REF_SYSMP_UID, "EXP_REF_SYSMP_UID");

            environment.AddSystemString(SystemStrings.PROXYTYPE, "PROXYTYPE");

            environment.AddSystemString(SystemStrings.UPDATE_TYPE, "UPDATE_TYPE");
            environment.AddSystemString(SystemStrings.TARGET_PROPERTYNAME, "TARGET_PROPERTYNAME");
            // SYSTEMPROPERTY_CYVIVEX_UID maps to "CYVIVEX_UID", so the key and the stored string differ.
            // Lookups must go through the key.
            environment.AddSystemString(SystemStrings.SYSTEMPROPERTY_CYVIVEX_UID, "CYVIVEX_UID");

            // From here the EXPORT_ and IMPORT_ keys are registered in pairs, each stored under
            // its own key name and without the flag.
            environment.AddSystemString(SystemStrings.EXPORT_STATUS, "EXPORT_STATUS");
            environment.AddSystemString(SystemStrings.IMPORT_STATUS, "IMPORT_STATUS");

            environment.AddSystemString(SystemStrings.EXPORT_HASH, "EXPORT_HASH");
            environment.AddSystemString(SystemStrings.IMPORT_HASH, "IMPORT_HASH");

            environment.AddSystemString(SystemStrings.EXPORT_DELETE_STATUS, "EXPORT_DELETE_STATUS");
            environment.AddSystemString(SystemStrings.IMPORT_DELETE_STATUS, "IMPORT_DELETE_STATUS");

            environment.AddSystemString(SystemStrings.ITS, "ITS");
            environment.AddSystemString(SystemStrings.TARGET_PROPERTYINDEX, "TARGET_PROPERTYINDEX");

            environment.AddSystemString(SystemStrings.IMPORT_TARGETVERSION, "IMPORT_TARGETVERSION");
            environment.AddSystemString(SystemStrings.EXPORT_TARGETVERSION, "EXPORT_TARGETVERSION");

            environment.AddSystemString(SystemStrings.IMPORT_VERSION, "IMPORT_VERSION");
            environment.AddSystemString(SystemStrings.EXPORT_VERSION, "EXPORT_VERSION");

            environment.AddSystemString(SystemStrings.EXTERNAL_EXPORT_TS, "EXTERNAL_EXPORT_TS");
            environment.AddSystemString(SystemStrings.EXTERNAL_IMPORT_TS, "EXTERNAL_IMPORT_TS");

            environment.AddSystemString(SystemStrings.THUMBNAIL, "THUMBNAIL");
            environment.AddSystemString(SystemStrings.OFFLINE_AVAILABLE, "OFFLINE_AVAILABLE");
            environment.AddSystemString(SystemStrings.LOCALDOC, "LOCALDOC");
            environment.AddSystemString(SystemStrings.LOCALPATH, "LOCALPATH");
            environment.AddSystemString(SystemStrings.FILETYPE, "FILETYPE");
            environment.AddSystemString(SystemStrings.FULLPATH, "FULLPATH");

            environment.AddSystemString(SystemStrings.ACTION_KEY, "ACTION_KEY");

            environment.AddSystemString(SystemStrings.INTERFACE_UPDATE_TYPE, "INTERFACE_UPDATE_TYPE");
            environment.AddSystemString(SystemStrings.INTERFACE_EXECUTION_STATUS, "INTERFACE_EXECUTION_STATUS");

            environment.AddSystemString(SystemStrings.RFIDTAG, "RFIDTAG");
            environment.AddSystemString(SystemStrings.BARCODE, "BARCODE");
            environment.AddSystemString(SystemStrings.QRCODE, "QRCODE");
            // MARKERID is the last string registered. A key added to SystemStrings gets no text in
            // the environment from this method until a matching line is added here or in an
            // override.
            environment.AddSystemString(SystemStrings.MARKERID, "MARKERID");
        }

        /// <summary>
        /// Binds each ReferenceSystemIndex slot through environment.AddSystemObject(index, uid,
        /// metaclassUid). Each slot gets a fixed UID held by this class or SystemDefinitionsBase,
        /// plus the UID of the metaclass that object belongs to. The enum values are cast
        /// explicitly because C# has no implicit conversion from an enum to int, so AddSystemObject
        /// receives each slot as an int. An override that keeps these assignments must call the
        /// base method.
        /// </summary>
        protected virtual void AddDefaultSystemObjectAssignments(CYVIVEXEnvironment environment) {
            // The RELATION_..._UID slots each get a SYSREL_..._GUID value and the same metaclass,
            // SystemDefinitions.RelationMetaClass.UID. For example, RELATION_MC2MP_UID, cast to
            // its int value, is bound to SYSREL_MC2MP_GUID under RelationMetaClass.UID.
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_MC2MP_UID, SYSREL_MC2MP_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_RU2RI_UID, SYSREL_RU2RI_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_MC2RU_UID, SYSREL_MC2RU_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_MC2WF_UID, SYSREL_MC2WF_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_UI2WF_UID, SYSREL_UI2WF_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_UI2PARAM_UID, SYSREL_UI2PARAM_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_GR2LOGIN_UID, SYSREL_GR2LOGIN_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_QY2QI_UID, SYSREL_QY2QI_GUID, SystemDefinitions.RelationMetaClass.UID);
            // RELATION_S2S_UID breaks the naming pattern of its neighbours: its value is
            // SYSREL_PRESET_USERGROUP_GUID, so searching for a constant by the slot's abbreviation
            // alone will not find it.
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_S2S_UID, SYSREL_PRESET_USERGROUP_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_SL2SI_UID, SYSREL_SL2SI_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_MC2CL_UID, SYSREL_MC2CL_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_TM2MB_UID, SYSREL_TM2MB_GUID, SystemDefinitions.RelationMetaClass.UID);

            // The blank lines only group entries for reading. Every call from here to the REF_UID
            // block still pairs a RELATION slot with a SYSREL value under RelationMetaClass.UID.
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_REP2RELREP_UID, SYSREL_REP2RELREP_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_REP2REFREP_UID, SYSREL_REP2REFREP_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_REP2PROPREP_UID, SYSREL_REP2PROPREP_GUID, SystemDefinitions.RelationMetaClass.UID);

            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_BC2DOC_UID, SYSREL_BC2DOC_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_V2VI_UID, SYSREL_V2VI_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_V2RQ_UID, SYSREL_V2RQ_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_V2R_UID, SYSREL_V2R_GUID, SystemDefinitions.RelationMetaClass.UID);

            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_CT2IF_UID, SYSREL_CT2IF_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_CT2IFQ_UID, SYSREL_CT2IFQ_GUID, SystemDefinitions.RelationMetaClass.UID);

            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_A2CT_UID, SYSREL_A2CT_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_SC2MP_UID, SYSREL_SC2MP_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_SC2CL_UID, SYSREL_SC2CL_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_CT2SC_UID, SYSREL_CT2SC_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_IE2PX_UID, SYSREL_IE2PX_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_IA2MPX_UID, SYSREL_IA2MPX_GUID, SystemDefinitions.RelationMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.RELATION_MPX2MPP_UID, SYSREL_MPX2MPP_GUID, SystemDefinitions.RelationMetaClass.UID);

            // From here the slots are REF_UID_SYSREF_... entries. Each value is the member of the
            // same name as the enum slot, and the metaclass is
            // SystemDefinitions.ReferenceMetaClass.UID rather than RelationMetaClass.UID. For
            // example, REF_UID_SYSREF_MODULE is bound to the REF_UID_SYSREF_MODULE value under
            // ReferenceMetaClass.UID.
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.REF_UID_SYSREF_REFERENCE, REF_UID_SYSREF_REFERENCE, SystemDefinitions.ReferenceMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.REF_UID_SYSREF_SELECTIVELIST, REF_UID_SYSREF_SELECTIVELIST, SystemDefinitions.ReferenceMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.REF_UID_SYSREF_UNITITEM, REF_UID_SYSREF_UNITITEM, SystemDefinitions.ReferenceMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.REF_UID_SYSREF_UBIKSESSION, REF_UID_SYSREF_UBIKSESSION, SystemDefinitions.ReferenceMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.REF_UID_SYSREF_VALUEVALIDATION, REF_UID_SYSREF_VALUEVALIDATION, SystemDefinitions.ReferenceMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.REF_UID_SYSREF_MODULE, REF_UID_SYSREF_MODULE, SystemDefinitions.ReferenceMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.REF_UID_SYSREF_TENANT, REF_UID_SYSREF_TENANT, SystemDefinitions.ReferenceMetaClass.UID);
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.REF_UID_SYSREF_DISPLAYDATAMETACLASS, REF_UID_SYSREF_DISPLAYDATAMETACLASS, SystemDefinitions.ReferenceMetaClass.UID);
            // REF_UID_SYSREF_LIVEVALUE_DATAPOINT is the last assignment. A slot added to
            // ReferenceSystemIndex gets no object from this method until a matching call is added
            // here or supplied by an override.
            environment.AddSystemObject((int)SystemDefinitions.ReferenceSystemIndex.REF_UID_SYSREF_LIVEVALUE_DATAPOINT, REF_UID_SYSREF_LIVEVALUE_DATAPOINT, SystemDefinitions.ReferenceMetaClass.UID);
        }
    }
}

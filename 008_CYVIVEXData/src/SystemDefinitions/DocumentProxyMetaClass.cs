/*
 * Defines the document proxy metaclass. It has two meta properties for the import and export file
 * hashes, and five proxy properties that each pair a proxy property UID with a target meta
 * property UID: key, file name, file path, content type and file creation time. All five use the
 * EXPORT_AND_IMPORT update mode. The parent is the proxy class design system metaclass, and unlike
 * most sibling classes the constructor binds no system object.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Interface;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class DocumentProxyMetaClass : SystemDesignMetaProxy
    {
        public static Guid UID = new Guid("58c1a444-3867-41e7-84a2-bd655fb04755");
		private const string NAME = "PX_DOCUMENT";
		private const string NAMESPACE = "Custom.Interface";
		private const string DESCRIPTION = "Document Proxy";

        // ----------------------------------------------------------------------------------
		public DocumentProxyMetaClass(CYVIVEXEnvironment environment)
        {
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			// The two hash UIDs are plain meta properties, not proxy entries, so they get no proxy
			// mapping below.
			DefineMetaProperties(new List<Guid> (){
				MetaProperties_V480a.IMP_FILE_HASH_PROP_UID,
				MetaProperties_V480a.EXP_FILE_HASH_PROP_UID
			});
			// Each entry passes the environment, a proxy property UID, a flag, -1, the update
			// mode, a target meta property UID and an empty string. The flag is true only for the
			// key entry, which sets it apart from the other four.
			DefineMetaProxyProperties(new List<MetaProxyPropertyInfo> ()
			{
				new MetaProxyPropertyInfo(environment,
				                          MetaProxyProperties_V480a.PROPERTY_UID_KEY, 
				                          true,
				                          -1,
				                          ProxyUpdateModes.EXPORT_AND_IMPORT,
				                          MetaProperties_V480a.PROPERTY_UID_KEY, 
				                          ""),
				new MetaProxyPropertyInfo(environment,
				                          MetaProxyProperties_V480a.PROPERTY_UID_FILE_NAME, 
				                          false,
				                          -1,
				                          ProxyUpdateModes.EXPORT_AND_IMPORT,
				                          MetaProperties_V480a.FILE_NAME_PROP_UID, 
				                          ""),
				new MetaProxyPropertyInfo(environment,
				                          MetaProxyProperties_V480a.PROPERTY_UID_FILE_PATH, 
				                          false,
				                          -1,
				                          ProxyUpdateModes.EXPORT_AND_IMPORT,
				                          MetaProperties_V480a.PATH_PROP_UID, 
				                          ""),
				new MetaProxyPropertyInfo(environment,
				                          MetaProxyProperties_V480a.PROPERTY_UID_CONTENT_TYPE, 
				                          false,
				                          -1,
				                          ProxyUpdateModes.EXPORT_AND_IMPORT,
				                          MetaProperties_V480a.CONTENT_TYPE_PROP_UID, 
				                          ""),
				new MetaProxyPropertyInfo(environment,
				                          MetaProxyProperties_V480a.PROPERTY_UID_FILE_CREATION_TIME, 
				                          false,
				                          -1,
				                          ProxyUpdateModes.EXPORT_AND_IMPORT,
				                          MetaProperties_V480a.CREATED_PROP_UID, 
				                          ""),
			});
        }

        // ----------------------------------------------------------------------------------
        public override MetaClass Inheritance
        {
            get
            {
                // The parent is resolved through the environment on each read.
                return this.Environment.GetSystemMetaClass(SystemObjects.MC_CLASSES__CODED_PROXYCLASSDESIGN);
            }
            // Setting throws NotImplementedException, so the parent stays fixed.
            set { throw new System.NotImplementedException(); }
        }

        // ----------------------------------------------------------------------------------
        public override MetaClassTypes ClassType
        {
			// Always GLOBAL_CLASS_DOCUMENT_PROXY; the setter below ignores writes.
			get { return MetaClassTypes.GLOBAL_CLASS_DOCUMENT_PROXY; }
            set { }
        }
    }
}

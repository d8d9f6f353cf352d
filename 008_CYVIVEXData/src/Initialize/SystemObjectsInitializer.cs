using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.Initialize
{
    /// <summary>
    /// Provides functionality to initialize the system objects from the data base.
    /// </summary>
    /// <version>Version 2.3.1 05.07.2012</version>
    internal class SystemObjectsInitializer : SystemSettingsInitializer
    {
        #region ----------------- members ----------------

        /// <summary>
        /// Represents a collection of values that describes a system object.
        /// </summary>
        protected struct InternalSystemObject
        {
            /// <summary>The UID of the system object.</summary>
            public Guid uid;
            /// <summary>The customized UID of the system object; otherwise null</summary>
            public Guid? customizedUID;
            /// <summary>The UID of the meta class of the system object.</summary>
            public Guid metaClassUID;
            /// <summary>The customized UID of the meta class of the system object; otherwise null</summary>
            public Guid? customizedMetaClassUID;
        }

        /// <summary>
        /// These must match the column order built in
        /// SystemDBCommandsProvider.SystemObjectsCommand.
        /// </summary>
        protected const int KEY_INDEX = 0;
        protected const int UID_INDEX = 1;
        protected const int META_UID_INDEX = 2;

        #endregion

        #region ------------ constructor ------------
        
        /// <summary>
        /// Create a new instance of the SystemObjectsInitializer class.
        /// </summary>
        /// <param name="factory">An instance of a SQLDataFactory.</param>
        public SystemObjectsInitializer(SQLDataFactory factory)
            : base(factory)
        {
        }

        #endregion

        #region ------------ methods --------------

        /// <summary>
        /// Retrieves the system objects from the data base.
        /// </summary>
        /// <returns>Returns a dictionary of system object descriptions; otherwise null.</returns>
        protected virtual Dictionary<int, InternalSystemObject> GetSystemObjects()
        {
            try
            {
                // Keyed by system object id; a later row with the same id replaces the earlier
                // one.
                Dictionary<int, InternalSystemObject> systemObjects = new Dictionary<int, InternalSystemObject>();
                //retrieve command for system objects
                DbCommand hCommandSysObject = SystemDBCommandsProvider.SystemObjectsCommand(this.Factory, false);
                // A null command yields an empty dictionary, not null.
                if (hCommandSysObject != null)
                {
                    //Execute command: reader object
                    using (IDataReader dr = Factory.SqlProvider.ExecuteReader(hCommandSysObject))
                    {
                        while (dr.Read())
                        {
                            int sysObj = dr.GetInt32(KEY_INDEX);
                            // Rows with a null UID or meta class UID are skipped.
                            if ((!dr.IsDBNull(UID_INDEX)) && (!dr.IsDBNull(META_UID_INDEX)))
                            {
                                Guid uid = System.Guid.Empty;
                                Guid uidMC = System.Guid.Empty;
                                
                                // The UIDs are stored as strings; rows whose text does not parse
                                // as a Guid are silently skipped.
                                if (System.Guid.TryParse(dr.GetString(UID_INDEX), out uid) && System.Guid.TryParse(dr.GetString(META_UID_INDEX), out uidMC))
                                {
                                    InternalSystemObject newSysObject = new InternalSystemObject();
                                    newSysObject.uid = uid;
                                    newSysObject.metaClassUID = uidMC;
                                    //remove old entries if key already exists
                                    if (systemObjects.ContainsKey(sysObj))
                                    {
                                        systemObjects.Remove(sysObj);
                                    }
                                    //add system object
                                    systemObjects.Add(sysObj, newSysObject);
                                }
                            }
                        }
                    }
                }
                // Null is returned only when an exception was thrown and logged.
                return systemObjects;
            }
            catch (Exception exc)
            {
                CYVIVEXKernel.LogException(ErrorCodes.ERROR_CYVIVEX_SYSTEMOBJECTSINITIALIZER_GETSYSTEMOBJECTS, this, exc);
            }
            return null;
        }

        /// <summary>
        /// Initializes the system settings and the system objects and add them to the environment.
        /// </summary>
        /// <returns>Returns true if initialization was successful; otherwise false.</returns>
        public override bool Initialize()
        {
            try
            {
                // Settings and strings must load first; if they fail, system objects are never
                // read.
                if (base.Initialize())
                {
                    Dictionary<int, InternalSystemObject> systemObjects = GetSystemObjects();
                    // A null result from GetSystemObjects still counts as success.
                    if (systemObjects != null)
                    {
                        foreach (KeyValuePair<int, InternalSystemObject> dbSysObject in systemObjects)
                        {
                            Factory.Environment.AddSystemObject(dbSysObject.Key, dbSysObject.Value.uid, dbSysObject.Value.metaClassUID, dbSysObject.Value.customizedUID, dbSysObject.Value.customizedMetaClassUID);
                        }
                    }
                    // Any exception here is swallowed without logging and reported as false.
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        
        #endregion
    }
}

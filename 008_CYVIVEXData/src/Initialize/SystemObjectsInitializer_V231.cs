using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.Initialize
{
    /// <summary>
    /// Provides functionality to initialize the system objects from the database.
    /// </summary>
    /// <version>Version 2.3.1 05.07.2012</version>
    internal class SystemObjectsInitializer_V231 : SystemObjectsInitializer
    {
        #region --------------- members ---------------

        /// <summary>
        /// Columns 3 and 4 exist only when the command was built with customized columns.
        /// </summary>
        private const int CUSTOM_UID_INDEX = 3;
        private const int CUSTOM_META_UID_INDEX = 4;

        #endregion

        #region ------------ constructor ------------

        /// <summary>
        /// Create a new instance of the SystemObjectsInitializer_V231 class.
        /// </summary>
        /// <param name="factory">An instance of a SQLDataFactory.</param>
        public SystemObjectsInitializer_V231(SQLDataFactory factory)
            : base(factory)
        {
        }

        #endregion

        #region ------------ methods --------------

        /// <summary>
        /// Retrieves the systems objects from the dataabse.
        /// </summary>
        /// <returns>
        /// Returns a dictionary that describes the system objects.
        /// </returns>
        protected override System.Collections.Generic.Dictionary<int, SystemObjectsInitializer.InternalSystemObject> GetSystemObjects()
        {
            // A failed base read gives an empty dictionary, so customized rows then find nothing
            // to attach to.
            Dictionary<int, InternalSystemObject> systemObjects = base.GetSystemObjects();
            if (systemObjects == null)
            {
                systemObjects = new Dictionary<int, InternalSystemObject>();
            }
            //retrieve command for customized system objects
            System.Data.Common.DbCommand hCommandSysObject = SystemDBCommandsProvider.SystemObjectsCommand(this.Factory, true);
            if (hCommandSysObject != null)
            {
                //Execute command: reader object
                using (System.Data.IDataReader dr = Factory.SqlProvider.ExecuteReader(hCommandSysObject))
                {
                    while (dr.Read())
                    {
                        int sysObj = dr.GetInt32(KEY_INDEX);
                        // Both customized values must be non-null for the row to be used.
                        if ((!dr.IsDBNull(CUSTOM_UID_INDEX)) && (!dr.IsDBNull(CUSTOM_META_UID_INDEX)))
                        {
                            InternalSystemObject newSysObject;
                            // Customizations apply only to ids already read from the standard
                            // system objects; others are ignored.
                            if (systemObjects.TryGetValue(sysObj, out newSysObject))
                            {
                                // InternalSystemObject is a struct, so the changed copy must be
                                // written back into the dictionary.
                                newSysObject.customizedUID = dr.GetGuid(CUSTOM_UID_INDEX);
                                newSysObject.customizedMetaClassUID = dr.GetGuid(CUSTOM_META_UID_INDEX);
                                //remove old entries
                                systemObjects.Remove(sysObj);
                                //add new system object
                                systemObjects.Add(sysObj, newSysObject);
                            }
                        }
                    }
                }
            }
            // Exceptions from the customized read are not caught here.
            return systemObjects;
        }

        #endregion
    }
}

/*
 * Defines the SYSREL_CONTEXTS meta class for Application-to-Context relation data. It is a
 * storable connector class whose parent is the RelationData system class and whose only own meta
 * property is the display object.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ApplicationContextRelationDataMetaClass : SystemDesignMetaClass
    {


        #region Constants

        private const string NAME = "SYSREL_CONTEXTS";
        private const string NAMESPACE = "System.Relation.Data";
        private const string DESCRIPTION = "Application to Context relation data";

        #endregion

        public ApplicationContextRelationDataMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            #region MetaClassProperties

            // Unlike AbstractScopeMetaClass, this class passes property UIDs as a List<Guid> and
            // calls no SetSystemObject, so it has no SystemObjects key of its own.
            List<Guid> clsList = new List<Guid>() { MetaClassMetaProperties.PROPERTY_UID_DISPLAYOBJECT };


            #endregion

            DefineMetaProperties(clsList);

        }

        #region ICyvivexObject Members

        public override MetaClass Inheritance
        {
            get
            {
                // Resolved from Environment on each read. The setter throws, so the parent stays
                // fixed.
                return Environment.GetSystemMetaClass(SystemObjects.RelationData);
            }
            set
            {
                throw new NotImplementedException();
            }
        }



        /// <summary>
        /// Fix the property Type of the object described
        /// </summary>
        public override MetaClassTypes ClassType
        {
            get
            {
                // Same flag combination as ClassificationRelationDataMetaClass. The empty setter
                // drops any assigned value, so these flags never change.
                return MetaClassTypes.Connector | MetaClassTypes.Storable | MetaClassTypes.RelationData;
            }
            set
            {
            }
        }

        static public Guid UID = Guid.Parse("84D4F37A-6BF3-42A4-A552-74902E855D92");

        #endregion

    }
}
